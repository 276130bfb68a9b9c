/*
 * Lets .NET and Java pass a single onRecordsUpdated(BluetoothDevice, TCRecordsResult) callback in
 * both directions. ITCRecordsUpdateListenerInvoker wraps a Java object that implements the Java
 * listener interface, so managed code can call OnRecordsUpdated through JNI. In the other
 * direction, the interface's Register attribute names a handler getter whose delegate leads Java
 * calls into the static n_ method. That method wraps the raw handles as managed peers and calls
 * the managed implementation. ITCRecordsUpdateListenerImplementor is a Java-visible listener that
 * turns each callback into one EventHandler call with TCRecordsUpdateEventArgs, passing the sender
 * it was built with.
 */
using System;
using Android.Runtime;

namespace Com.Lanrofen.Sdk
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk']/interface[@name='TCRecordsUpdateListener']"
	[Register ("com/lanrofen/sdk/TCRecordsUpdateListener", DoNotGenerateAcw=true)]
	internal class ITCRecordsUpdateListenerInvoker : global::Java.Lang.Object, ITCRecordsUpdateListener {

		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object, not the interface
		/// class. It is created in the constructor, used for the method ID lookup and as
		/// ThresholdClass, and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The interface's own class handle, used only by Validate to check that a handle
		/// implements the interface.
		/// </summary>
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

		public static new ITCRecordsUpdateListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITCRecordsUpdateListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so an object that does not implement
		/// the interface is rejected with InvalidCastException and never wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.TCRecordsUpdateListener"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it means a second Dispose skips the delete rather than
		/// freeing the same global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITCRecordsUpdateListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is only valid in the current JNI frame,
			// so it is promoted to a global one before the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Created on the first request and then reused, so every request returns the same
		/// delegate, and the static field keeps it referenced.
		/// </summary>
		static Delegate? cb_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_;
#pragma warning disable 0169
		static Delegate GetOnRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_Handler ()
		{
			if (cb_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_ == null)
				cb_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_);
			return cb_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_;
		}

		/// <summary>
		/// Java calls this with its JNI environment, its own object and the two arguments.
		/// DoNotTransfer is used because the JNI caller still owns those handles.
		/// </summary>
		static void n_OnRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			ITCRecordsUpdateListener __this = global::Java.Lang.Object.GetObject<ITCRecordsUpdateListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Lanrofen.Sdk.TCRecordsResult p1 = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCRecordsResult> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnRecordsUpdated (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache, looked up on class_ref by name and JNI signature on the first call,
		/// then reused.
		/// </summary>
		IntPtr id_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_;
		public unsafe void OnRecordsUpdated (global::Android.Bluetooth.BluetoothDevice? p0, global::Com.Lanrofen.Sdk.TCRecordsResult? p1)
		{
			if (id_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_ == IntPtr.Zero)
				id_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_ = JNIEnv.GetMethodID (class_ref, "onRecordsUpdated", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/TCRecordsResult;)V");
			// The two slots follow the parameter order of the JNI signature: device first, then
			// result.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_, __args);
		}

		/// <summary>
		/// Peer members keyed by the Java interface name, shared by all invoker instances.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCRecordsUpdateListener", typeof (ITCRecordsUpdateListenerInvoker));
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk']/interface[@name='TCRecordsUpdateListener']"
	[Register ("com/lanrofen/sdk/TCRecordsUpdateListener", "", "Com.Lanrofen.Sdk.ITCRecordsUpdateListenerInvoker")]
	public interface ITCRecordsUpdateListener : IJavaObject, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/interface[@name='TCRecordsUpdateListener']/method[@name='onRecordsUpdated' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothDevice'] and parameter[2][@type='com.lanrofen.sdk.TCRecordsResult']]"
		[Register ("onRecordsUpdated", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/TCRecordsResult;)V", "GetOnRecordsUpdated_Landroid_bluetooth_BluetoothDevice_Lcom_lanrofen_sdk_TCRecordsResult_Handler:Com.Lanrofen.Sdk.ITCRecordsUpdateListenerInvoker, ZennoRex")]
		void OnRecordsUpdated (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCRecordsResult p1);
	}

    /// <summary>
    /// Carries the two callback arguments to event subscribers unchanged and read-only.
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
    /// Registered under its own Java name, so Java sees a concrete listener class backed by this
    /// managed object.
    /// </summary>
    [global::Android.Runtime.RegisterAttribute("mono/com/lanrofen/sdk/TCRecordsUpdateListenerImplementor")]
    internal sealed class ITCRecordsUpdateListenerImplementor : global::Java.Lang.Object, global::Com.Lanrofen.Sdk.ITCRecordsUpdateListener {
        /// <summary>
        /// Passed as the sender on every event this instance raises.
        /// </summary>
        object sender;

        /// <summary>
        /// Multicast delegate. Null means nobody is subscribed, and callbacks are then dropped.
        /// </summary>
        public EventHandler<TCRecordsUpdateEventArgs> Handler;

        public ITCRecordsUpdateListenerImplementor (object sender): base (
            global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/lanrofen/sdk/TCRecordsUpdateListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            // Runs after the base constructor has taken ownership of the local reference from
            // StartCreateInstance, completing the Java no-argument constructor call.
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
            this.sender = sender;
        }

        public void OnRecordsUpdated (global::Android.Bluetooth.BluetoothDevice p0, global::Com.Lanrofen.Sdk.TCRecordsResult p1)
        {
            // Copying to a local first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var __h = Handler;
            if (__h != null)
                __h (sender, new TCRecordsUpdateEventArgs (p0, p1));
        }

        /// <summary>
        /// Reports whether every subscriber has been removed from Handler.
        /// </summary>
        internal static bool __IsEmpty (ITCRecordsUpdateListenerImplementor value)
        {
            return value.Handler == null;
        }
    }
}
