using System;
using Android.Runtime;

namespace Com.Lanrofen.Sdk.Bluetooth.Gatt
{
	/// <summary>
	/// Told of each device a scan finds.
	/// </summary>
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/interface[@name='GattScanCallback']"
	[Register ("com/lanrofen/sdk/bluetooth/gatt/GattScanCallback", "", "Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallbackInvoker")]
	public interface IGattScanCallback : IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// The handler is found by method and assembly name, so GetOnDeviceFound_..._Handler must
		/// keep its name.
		/// </summary>
		[Register ("onDeviceFound", "(Landroid/bluetooth/BluetoothDevice;)V", "GetOnDeviceFound_Landroid_bluetooth_BluetoothDevice_Handler:Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallbackInvoker, ZennoRex")]
		void OnDeviceFound (global::Android.Bluetooth.BluetoothDevice p0);
	}

	[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/gatt/GattScanCallback", DoNotGenerateAcw=true)]
	internal class IGattScanCallbackInvoker : global::Java.Lang.Object, IGattScanCallback {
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

		public static IGattScanCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IGattScanCallback> (handle, transfer);
		}

		/// <summary>
		/// Checks the Java type before the base constructor wraps the handle; a mismatch throws
		/// InvalidCastException.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.bluetooth.gatt.GattScanCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference at most once; zeroing it makes repeated Dispose calls
		/// harmless.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IGattScanCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class comes back as a local reference. A global copy outlives this JNI frame,
			// and the local one is released.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onDeviceFound_Landroid_bluetooth_BluetoothDevice_;
#pragma warning disable 0169
		static Delegate GetOnDeviceFound_Landroid_bluetooth_BluetoothDevice_Handler ()
		{
			if (cb_onDeviceFound_Landroid_bluetooth_BluetoothDevice_ == null)
				cb_onDeviceFound_Landroid_bluetooth_BluetoothDevice_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDeviceFound_Landroid_bluetooth_BluetoothDevice_);
			return cb_onDeviceFound_Landroid_bluetooth_BluetoothDevice_;
		}

		/// <summary>
		/// Called from Java. The device and the this-reference stay owned by the caller, hence
		/// DoNotTransfer.
		/// </summary>
		static void n_OnDeviceFound_Landroid_bluetooth_BluetoothDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IGattScanCallback __this = global::Java.Lang.Object.GetObject<IGattScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDeviceFound (p0);
		}
#pragma warning restore 0169

		IntPtr id_onDeviceFound_Landroid_bluetooth_BluetoothDevice_;
		public unsafe void OnDeviceFound (global::Android.Bluetooth.BluetoothDevice p0)
		{
			// Looked up once per instance against the object's runtime class.
			if (id_onDeviceFound_Landroid_bluetooth_BluetoothDevice_ == IntPtr.Zero)
				id_onDeviceFound_Landroid_bluetooth_BluetoothDevice_ = JNIEnv.GetMethodID (class_ref, "onDeviceFound", "(Landroid/bluetooth/BluetoothDevice;)V");
			// One argument slot on the stack, used only for the duration of the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDeviceFound_Landroid_bluetooth_BluetoothDevice_, __args);
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/gatt/GattScanCallback", typeof (IGattScanCallbackInvoker));
	}
}
