using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Bluetooth.Gatt
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattObservableCallback']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/gatt/GattObservableCallback", DoNotGenerateAcw=true)]
	public class GattObservableCallback : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/gatt/GattObservableCallback", typeof (GattObservableCallback));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected GattObservableCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Told of each notified change of a characteristic on the device it was added for.
		/// </summary>
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/interface[@name='GattObservableCallback.CharacteristicChangedListener']"
		[Register ("com/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener", "", "Com.Lanrofen.Sdk.Bluetooth.Gatt.GattObservableCallback/ICharacteristicChangedListenerInvoker")]
		public interface ICharacteristicChangedListener : IJavaObject, global::Java.Interop.IJavaPeerable {
			/// <summary>
			/// The connector names the handler method and its assembly, so renaming
			/// GetOnCharacteristicChanged_..._Handler stops Java from reaching C# implementations.
			/// </summary>
			[Register ("onCharacteristicChanged", "(Landroid/bluetooth/BluetoothGattCharacteristic;)V", "GetOnCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_Handler:Com.Lanrofen.Sdk.Bluetooth.Gatt.GattObservableCallback/ICharacteristicChangedListenerInvoker, ZennoRex")]
			void OnCharacteristicChanged (global::Android.Bluetooth.BluetoothGattCharacteristic p0);
		}

		/// <summary>
		/// Lets C# call a Java object that implements the listener. DoNotGenerateAcw is set because
		/// the Java type already exists.
		/// </summary>
		[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener", DoNotGenerateAcw=true)]
		internal class ICharacteristicChangedListenerInvoker : global::Java.Lang.Object, ICharacteristicChangedListener {
			IntPtr class_ref;

			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Method lookups use the instance's own class, not the interface type.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public static ICharacteristicChangedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ICharacteristicChangedListener> (handle, transfer);
			}

			/// <summary>
			/// This runs before the base constructor, so a handle of the wrong Java type throws
			/// InvalidCastException before it is wrapped.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.bluetooth.gatt.GattObservableCallback.CharacteristicChangedListener"));
				return handle;
			}

			/// <summary>
			/// The global class reference is freed once and then zeroed, so a second Dispose does
			/// not delete it again.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ICharacteristicChangedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is valid only in the current JNI
				// frame. The global copy keeps the class for the invoker's lifetime, and then the
				// local one is freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_;
#pragma warning disable 0169
			/// <summary>
			/// Created on the first request and reused for every later registration.
			/// </summary>
			static Delegate GetOnCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_Handler ()
			{
				if (cb_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_ == null)
					cb_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_);
				return cb_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_;
			}

			/// <summary>
			/// Entry point from Java. Both references belong to the caller's frame, so they are
			/// wrapped with DoNotTransfer and not freed here.
			/// </summary>
			static void n_OnCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				ICharacteristicChangedListener __this = global::Java.Lang.Object.GetObject<ICharacteristicChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Bluetooth.BluetoothGattCharacteristic p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGattCharacteristic> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnCharacteristicChanged (p0);
			}
#pragma warning restore 0169

			IntPtr id_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_;
			public unsafe void OnCharacteristicChanged (global::Android.Bluetooth.BluetoothGattCharacteristic p0)
			{
				// The method ID is looked up on the first call and cached per instance.
				if (id_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_ == IntPtr.Zero)
					id_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_ = JNIEnv.GetMethodID (class_ref, "onCharacteristicChanged", "(Landroid/bluetooth/BluetoothGattCharacteristic;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCharacteristicChanged_Landroid_bluetooth_BluetoothGattCharacteristic_, __args);
			}

			static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener", typeof (ICharacteristicChangedListenerInvoker));
		}
	}
}
