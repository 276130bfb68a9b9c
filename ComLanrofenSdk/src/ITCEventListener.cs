using System;
using Android.Runtime;

namespace Com.Lanrofen.Sdk
{
	/// <summary>
	/// Told of each event on a monitored device: the device, then the TCEventType.
	/// </summary>
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk']/interface[@name='TCEventListener']"
	[Register ("com/lanrofen/sdk/TCEventListener", "", "Com.Lanrofen.Sdk.ITCEventListenerInvoker")]
	public interface ITCEventListener : IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// The third string names the connector method, the invoker type and the assembly, which
		/// the runtime looks up by text; renaming any of them breaks calls from Java into a managed
		/// implementation.
		/// </summary>
		[Register ("onEvent", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/TCEventType;)V", "GetOnEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_Handler:Com.Lanrofen.Sdk.ITCEventListenerInvoker, ZennoRex")]
		void OnEvent (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCEventType p1);
	}

	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCEventListener", DoNotGenerateAcw=true)]
	internal class ITCEventListenerInvoker : global::Java.Lang.Object, ITCEventListener {
		/// <summary>
		/// Global reference to the wrapped object's own runtime class. The onEvent method ID is
		/// looked up against it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static ITCEventListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITCEventListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// This check runs before the base constructor. A handle of another Java type therefore
			// throws here, and no peer is ever made for it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.TCEventListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITCEventListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is valid only until the current JNI frame returns. It is
			// kept as a global reference, and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_;
#pragma warning disable 0169
		static Delegate GetOnEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_Handler ()
		{
			// Held in a static, so the delegate stays reachable while Java can call it. The check
			// is not locked, so two threads may each build one, and both wrap the same method.
			if (cb_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_ == null)
				cb_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_);
			return cb_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_;
		}

		static void n_OnEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Java's references are borrowed (DoNotTransfer) and stay owned by the caller. A null
			// device or event type reaches OnEvent as null.
			ITCEventListener __this = global::Java.Lang.Object.GetObject<ITCEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.TCEventType p1 = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCEventType> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnEvent (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_;
		public unsafe void OnEvent (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCEventType p1)
		{
			if (id_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_ == IntPtr.Zero)
				id_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_ = JNIEnv.GetMethodID (class_ref, "onEvent", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/TCEventType;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onEvent_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCEventType_, __args);
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCEventListener", typeof (ITCEventListenerInvoker));
	}

    /// <summary>
    /// Carries the two callback arguments unchanged. P0 is the device and P1 is the event type, in
    /// Java parameter order.
    /// </summary>
    public class TCEventEventArgs : EventArgs {
        private global::Android.Bluetooth.BluetoothDevice p0;
        private global::Com.Lanrofen.Sdk.TCEventType p1;
        public TCEventEventArgs (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCEventType p1)
        {
            this.p0 = p0;
            this.p1 = p1;
        }
        public global::Android.Bluetooth.BluetoothDevice P0 {
            get { return p0; }
        }
        public global::Com.Lanrofen.Sdk.TCEventType P1 {
            get { return p1; }
        }
    }

    [global::Android.Runtime.RegisterAttribute("mono/com/lanrofen/sdk/TCEventListenerImplementor")]
    internal sealed class ITCEventListenerImplementor : global::Java.Lang.Object, global::Com.Lanrofen.Sdk.ITCEventListener {
        object sender;

        public EventHandler<TCEventEventArgs> Handler;

        /// <summary>
        /// The class name here must match the RegisterAttribute string. TransferLocalRef gives the
        /// new local reference to this peer.
        /// </summary>
        public ITCEventListenerImplementor (object sender): base (
            global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/lanrofen/sdk/TCEventListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            // The "()V" here must equal the signature given to StartCreateInstance. Handle is set
            // only once the base constructor has taken the reference, so this call cannot move
            // earlier.
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
            this.sender = sender;
        }

        public void OnEvent (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCEventType p1)
        {
            // Reading the field once means a handler removed between the check and the call cannot
            // cause a null invocation.
            var __h = Handler;
            if (__h != null)
                __h (sender, new TCEventEventArgs (p0, p1));
        }

        /// <summary>
        /// Returns true once every handler has been removed. A null value throws
        /// NullReferenceException.
        /// </summary>
        internal static bool __IsEmpty (ITCEventListenerImplementor value)
        {
            return value.Handler == null;
        }
    }
}
