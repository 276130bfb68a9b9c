/*
 * Extends the Gatt device scanner wrapper with two overloads of startGalvoToDeviceDiscovery, each
 * forwarding to the Java method with the same signature on this instance. One overload takes scan
 * settings and a scan callback, and the other takes only the callback; both send null arguments as
 * null Java references.
 */
using System;
using Android.Runtime;
using Com.Lanrofen.Sdk.Bluetooth.Compat;
using Com.Lanrofen.Sdk.Bluetooth.Gatt;
using Java.Interop;

namespace Com.Lanrofen.Sdk
{
    [Register("com/lanrofen/sdk/TCDeviceScanner", DoNotGenerateAcw = true)]
    public sealed class TCDeviceScanner : GattDeviceScanner
    {
        /// <summary>
        /// Table used for this class's own methods; JniPeerMembers below returns it instead of the
        /// base class's table, so these calls resolve against this Java class.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/lanrofen/sdk/TCDeviceScanner", typeof(TCDeviceScanner));

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// The only constructor is internal and wraps an existing Java reference, so scanners are
        /// not created in managed code.
        /// </summary>
        internal TCDeviceScanner(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        [Register("startGalvoToDeviceDiscovery", "(Lcom/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "")]
        public unsafe void StartGalvoToDeviceDiscovery(ScanSettingsCompat settings, IGattScanCallback callback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(settings == null ? IntPtr.Zero : settings.Handle);
            // The callback must be a Java.Lang.Object; otherwise the cast throws
            // InvalidCastException.
            args[1] = new JniArgumentValue(callback == null ? IntPtr.Zero : ((Java.Lang.Object)callback).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("startGalvoToDeviceDiscovery.(Lcom/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", this, args);
        }

        /// <summary>
        /// Overload without settings; the Java side decides which settings apply in that case.
        /// </summary>
        [Register("startGalvoToDeviceDiscovery", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "")]
        public unsafe void StartGalvoToDeviceDiscovery(IGattScanCallback callback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(callback == null ? IntPtr.Zero : ((Java.Lang.Object)callback).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("startGalvoToDeviceDiscovery.(Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", this, args);
        }
    }
}
