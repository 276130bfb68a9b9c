using System;
using Android.Bluetooth;
using Android.Runtime;

namespace Com.Lanrofen.Sdk {
    /// <summary>
    /// Carries the two callback arguments unchanged. P0 is the device and P1 is the records result,
    /// in Java parameter order.
    /// </summary>
    public class TCRecordsUpdateEventArgs: EventArgs {
        private global::Android.Bluetooth.BluetoothDevice p0;
        private global::Com.Lanrofen.Sdk.TCRecordsResult p1;
        public TCRecordsUpdateEventArgs (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCRecordsResult p1)
        {
            this.p0 = p0;
            this.p1 = p1;
        }
        public global::Android.Bluetooth.BluetoothDevice P0 {
            get { return p0; }
        }
        public global::Com.Lanrofen.Sdk.TCRecordsResult P1 {
            get { return p1; }
        }
    }
    /// <summary>
    /// This Java class name must equal the one passed to StartCreateInstance in the constructor.
    /// </summary>
    [global::Android.Runtime.RegisterAttribute("mono/com/lanrofen/sdk/TCRecordsUpdateListenerImplementor")]
    internal sealed class ITCRecordsUpdateListenerImplementor : global::Java.Lang.Object, global::Com.Lanrofen.Sdk.ITCRecordsUpdateListener {
        object sender;

        public EventHandler<TCRecordsUpdateEventArgs> Handler;

        /// <summary>
        /// Creates the Java peer through its no-argument constructor and takes ownership of the
        /// returned local reference.
        /// </summary>
        public ITCRecordsUpdateListenerImplementor (object sender): base (
            global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/lanrofen/sdk/TCRecordsUpdateListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
            this.sender = sender;
        }

        public void OnRecordsUpdated (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCRecordsResult p1)
        {
            // Copying first means a handler removed between the check and the call cannot cause a
            // null invocation.
            var __h = Handler;
            if (__h != null)
                __h (sender, new TCRecordsUpdateEventArgs (p0, p1));
        }

        /// <summary>
        /// True once every handler has been removed.
        /// </summary>
        internal static bool __IsEmpty (ITCRecordsUpdateListenerImplementor value)
        {
            return value.Handler == null;
        }
    }
}
