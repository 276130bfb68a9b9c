/*
 * Managed face of a Java device monitor: its methods forward directly to Java instance methods
 * that enable or disable the monitor, query status and low-battery counts by device address, and
 * link, unlink or fetch history and linked devices, passing an ICallback. Arguments go into
 * stack-allocated JNI argument arrays; strings become temporary Java strings that are deleted in
 * finally blocks, and object arguments go through HandleOf. The Event and RecordsUpdate events are
 * built on SetEventListener and SetRecordsUpdateListener: adding the first handler creates one
 * listener implementor and registers it with Java, and removing the last handler unregisters it by
 * passing null. The two weak-reference fields hold those implementors between add and remove.
 */
using Android.Bluetooth;
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Com.Lanrofen.Sdk
{
    [Register("com/lanrofen/sdk/TCDeviceMonitor", DoNotGenerateAcw = true)]
    public sealed class TCDeviceMonitor : Java.Lang.Object
    {
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/lanrofen/sdk/TCDeviceMonitor", typeof(TCDeviceMonitor));

        /// <summary>
        /// Holds the implementor that carries TCEventListener calls to the Event handlers; the
        /// reference is weak, so this object does not keep the implementor alive on its own.
        /// </summary>
        private WeakReference eventListenerImplementor;
        /// <summary>
        /// Same role as eventListenerImplementor, for the RecordsUpdate handlers.
        /// </summary>
        private WeakReference recordsUpdateListenerImplementor;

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

        internal TCDeviceMonitor(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Returns the Java handle of a peer, or zero for null so that Java receives null. An
        /// argument that is not a Java.Lang.Object, such as an ICallback implemented by a plain
        /// managed class, fails the cast with InvalidCastException.
        /// </summary>
        private static IntPtr HandleOf(object peer)
        {
            return peer == null ? IntPtr.Zero : ((Java.Lang.Object)peer).Handle;
        }

        [Register("disable", "()V", "")]
        public unsafe void Disable()
        {
            _members.InstanceMethods.InvokeAbstractVoidMethod("disable.()V", this, null);
        }

        /// <summary>
        /// Calls the no-argument Java enable; the overload below also takes a nullable Java Boolean
        /// for continuous scanning.
        /// </summary>
        [Register("enable", "()V", "")]
        public unsafe void Enable()
        {
            _members.InstanceMethods.InvokeAbstractVoidMethod("enable.()V", this, null);
        }

        /// <summary>
        /// Takes Java.Lang.Boolean rather than bool so that null can be passed, which HandleOf
        /// sends as a null reference.
        /// </summary>
        [Register("enable", "(Ljava/lang/Boolean;)V", "")]
        public unsafe void Enable(Java.Lang.Boolean continuousScanning)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(HandleOf(continuousScanning));
            _members.InstanceMethods.InvokeAbstractVoidMethod("enable.(Ljava/lang/Boolean;)V", this, args);
        }

        /// <summary>
        /// Looks up status by device address; the address becomes a temporary Java string that is
        /// deleted after the call.
        /// </summary>
        [Register("getDeviceStatus", "(Ljava/lang/String;)Ljava/util/List;", "")]
        public unsafe IList<TCCapStatus> GetDeviceStatus(string deviceAddress)
        {
            IntPtr nativeAddress = JNIEnv.NewString(deviceAddress);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeAddress);
                JniObjectReference result = _members.InstanceMethods.InvokeAbstractObjectMethod("getDeviceStatus.(Ljava/lang/String;)Ljava/util/List;", this, args);
                return JavaList<TCCapStatus>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeAddress);
            }
        }

        /// <summary>
        /// Returns nothing itself; anything produced comes back only through callback.
        /// </summary>
        [Register("getHistory", "(Ljava/lang/String;Lcom/lanrofen/sdk/Callback;)V", "")]
        public unsafe void GetHistory(string capCode, ICallback callback)
        {
            IntPtr nativeCapCode = JNIEnv.NewString(capCode);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(nativeCapCode);
                args[1] = new JniArgumentValue(HandleOf(callback));
                _members.InstanceMethods.InvokeAbstractVoidMethod("getHistory.(Ljava/lang/String;Lcom/lanrofen/sdk/Callback;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeCapCode);
            }
        }

        /// <summary>
        /// Same callback pattern as GetHistory, with no other input.
        /// </summary>
        [Register("getLinkedDevices", "(Lcom/lanrofen/sdk/Callback;)V", "")]
        public unsafe void GetLinkedDevices(ICallback callback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(HandleOf(callback));
            _members.InstanceMethods.InvokeAbstractVoidMethod("getLinkedDevices.(Lcom/lanrofen/sdk/Callback;)V", this, args);
        }

        [Register("getLowBatteryMeasurements", "(Ljava/lang/String;)I", "")]
        public unsafe int GetLowBatteryMeasurements(string deviceAddress)
        {
            IntPtr nativeAddress = JNIEnv.NewString(deviceAddress);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeAddress);
                return _members.InstanceMethods.InvokeAbstractInt32Method("getLowBatteryMeasurements.(Ljava/lang/String;)I", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeAddress);
            }
        }

        /// <summary>
        /// Passes the Android BluetoothDevice's own Java handle, so the Java side receives that
        /// same device object.
        /// </summary>
        [Register("linkDevice", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/Callback;)V", "")]
        public unsafe void LinkDevice(BluetoothDevice bluetoothDevice, ICallback callback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(HandleOf(bluetoothDevice));
            args[1] = new JniArgumentValue(HandleOf(callback));
            _members.InstanceMethods.InvokeAbstractVoidMethod("linkDevice.(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/Callback;)V", this, args);
        }

        /// <summary>
        /// Two overloads share the Java name linkMedication and differ in the second argument, a
        /// BluetoothDevice or an address string; each binds to its own signature key.
        /// </summary>
        [Register("linkMedication", "(JLandroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/Callback;)V", "")]
        public unsafe void LinkMedication(long medicationId, BluetoothDevice bluetoothDevice, ICallback callback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[3];
            args[0] = new JniArgumentValue(medicationId);
            args[1] = new JniArgumentValue(HandleOf(bluetoothDevice));
            args[2] = new JniArgumentValue(HandleOf(callback));
            _members.InstanceMethods.InvokeAbstractVoidMethod("linkMedication.(JLandroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/Callback;)V", this, args);
        }

        [Register("linkMedication", "(JLjava/lang/String;Lcom/lanrofen/sdk/Callback;)V", "")]
        public unsafe void LinkMedication(long medicationId, string deviceAddress, ICallback callback)
        {
            IntPtr nativeAddress = JNIEnv.NewString(deviceAddress);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[3];
                args[0] = new JniArgumentValue(medicationId);
                args[1] = new JniArgumentValue(nativeAddress);
                args[2] = new JniArgumentValue(HandleOf(callback));
                _members.InstanceMethods.InvokeAbstractVoidMethod("linkMedication.(JLjava/lang/String;Lcom/lanrofen/sdk/Callback;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeAddress);
            }
        }

        /// <summary>
        /// The Event accessors call this with their implementor or with null; calling it directly
        /// passes the given listener straight to the Java setter.
        /// </summary>
        [Register("setEventListener", "(Lcom/lanrofen/sdk/TCEventListener;)V", "")]
        public unsafe void SetEventListener(ITCEventListener deviceCallback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(HandleOf(deviceCallback));
            _members.InstanceMethods.InvokeAbstractVoidMethod("setEventListener.(Lcom/lanrofen/sdk/TCEventListener;)V", this, args);
        }

        /// <summary>
        /// The RecordsUpdate accessors call this in the same way as SetEventListener.
        /// </summary>
        [Register("setRecordsUpdateListener", "(Lcom/lanrofen/sdk/TCRecordsUpdateListener;)V", "")]
        public unsafe void SetRecordsUpdateListener(ITCRecordsUpdateListener callback)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(HandleOf(callback));
            _members.InstanceMethods.InvokeAbstractVoidMethod("setRecordsUpdateListener.(Lcom/lanrofen/sdk/TCRecordsUpdateListener;)V", this, args);
        }

        [Register("unlinkDevice", "(Ljava/lang/String;Lcom/lanrofen/sdk/Callback;)V", "")]
        public unsafe void UnlinkDevice(string capCode, ICallback callback)
        {
            IntPtr nativeCapCode = JNIEnv.NewString(capCode);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(nativeCapCode);
                args[1] = new JniArgumentValue(HandleOf(callback));
                _members.InstanceMethods.InvokeAbstractVoidMethod("unlinkDevice.(Ljava/lang/String;Lcom/lanrofen/sdk/Callback;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeCapCode);
            }
        }

        public event EventHandler<TCEventEventArgs> Event
        {
            add
            {
                // Adds value to the implementor's Handler; when no live implementor is held,
                // EventHelper first creates one with CreateEventListenerImplementor and registers
                // it through SetEventListener.
                EventHelper.AddEventHandler<ITCEventListener, ITCEventListenerImplementor>(
                    ref eventListenerImplementor,
                    CreateEventListenerImplementor,
                    SetEventListener,
                    implementor => implementor.Handler += value);
            }
            remove
            {
                // Removes value from the Handler; once ITCEventListenerImplementor.__IsEmpty
                // reports no handlers left, the Java listener is cleared with
                // SetEventListener(null) and the stored reference is reset.
                EventHelper.RemoveEventHandler<ITCEventListener, ITCEventListenerImplementor>(
                    ref eventListenerImplementor,
                    ITCEventListenerImplementor.__IsEmpty,
                    listener => SetEventListener(null),
                    implementor => implementor.Handler -= value);
            }
        }

        /// <summary>
        /// Factory handed to EventHelper; it runs only when no live implementor is held.
        /// </summary>
        private ITCEventListenerImplementor CreateEventListenerImplementor()
        {
            return new ITCEventListenerImplementor(this);
        }

        public event EventHandler<TCRecordsUpdateEventArgs> RecordsUpdate
        {
            add
            {
                // Same add path as Event, using recordsUpdateListenerImplementor and
                // SetRecordsUpdateListener.
                EventHelper.AddEventHandler<ITCRecordsUpdateListener, ITCRecordsUpdateListenerImplementor>(
                    ref recordsUpdateListenerImplementor,
                    CreateRecordsUpdateListenerImplementor,
                    SetRecordsUpdateListener,
                    implementor => implementor.Handler += value);
            }
            remove
            {
                // Same remove path as Event: the Java listener is cleared with null once the last
                // RecordsUpdate handler is gone.
                EventHelper.RemoveEventHandler<ITCRecordsUpdateListener, ITCRecordsUpdateListenerImplementor>(
                    ref recordsUpdateListenerImplementor,
                    ITCRecordsUpdateListenerImplementor.__IsEmpty,
                    listener => SetRecordsUpdateListener(null),
                    implementor => implementor.Handler -= value);
            }
        }

        /// <summary>
        /// Factory for the RecordsUpdate implementor, run only when none is live.
        /// </summary>
        private ITCRecordsUpdateListenerImplementor CreateRecordsUpdateListenerImplementor()
        {
            return new ITCRecordsUpdateListenerImplementor(this);
        }
    }
}
