/*
 * Lets managed code drive a Java Bluetooth device scanner through JNI, in both directions. Calls
 * from managed code pack each argument as a JNI handle and invoke the Java method with the
 * matching name and signature through the shared _members table, which looks up method IDs by
 * signature string. Calls from Java to a managed override enter through the static n_ methods.
 * Each of those is reached by a delegate that a Get...Handler method creates on first request and
 * caches in a static field. The nested invoker wraps a Java object that implements the start/stop
 * scan callback, and it holds a global class reference until it is disposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Bluetooth.Gatt {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner", DoNotGenerateAcw=true)]
	public class GattDeviceScanner : global::Java.Lang.Object {


		/// <summary>
		/// The Java class name here must match the Java class exactly, because every instance call
		/// and the class handle below are resolved through this table. All instances share it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner", typeof (GattDeviceScanner));

		/// <summary>
		/// Class handle read from the shared peer table, so every instance gets the same value.
		/// Nothing in this class deletes this reference.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime the same shared table, so calls made on any instance resolve method
		/// IDs through one cache keyed by signature strings.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime reads ThresholdClass and ThresholdType when dispatching calls, to tell
		/// whether an instance is exactly this bound type or a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. The transfer value says
		/// whether this wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected GattDeviceScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/constructor[@name='GattDeviceScanner' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothManager']]"
		[Register (".ctor", "(Landroid/bluetooth/BluetoothManager;)V", "")]
		public unsafe GattDeviceScanner (global::Android.Bluetooth.BluetoothManager bluetoothManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already non-zero when the Java side created the object first and is now
			// activating its managed peer. In that case a second Java object must not be created,
			// so the constructor returns early.
			if (Handle != IntPtr.Zero)
				return;

			// One-slot argument array on the stack. A null manager is passed as a null Java
			// reference, not rejected here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((bluetoothManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bluetoothManager).Handle);
			// For the exact type, StartCreateInstance constructs the Java object. For a managed
			// subclass it only allocates the object, SetHandle takes over the returned local
			// reference, and FinishCreateInstance then runs the Java constructor. Registering the
			// peer before the constructor runs lets callbacks made during construction find it.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/bluetooth/BluetoothManager;)V", base.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/bluetooth/BluetoothManager;)V", this, __args);
		}
		/// <summary>
		/// Cached delegate for the Java-to-managed setScanCallback entry point. It stays null until
		/// the runtime first asks for it, and one field exists per overload, told apart by the
		/// signature suffix.
		/// </summary>
		static Delegate cb_setScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on SetScanCallback and called when native methods are
		/// registered for a managed subclass. The null check is not synchronized, so concurrent
		/// first calls may each build a delegate, and the last write is kept.
		/// </summary>
		static Delegate GetSetScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_Handler ()
		{
			if (cb_setScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_ == null)
				cb_setScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_);
			return cb_setScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_;
		}

		/// <summary>
		/// Java reaches this when a managed subclass overrides setScanCallback. It finds the
		/// existing managed peers for the scanner and the callback without taking ownership of
		/// either JNI reference. It then calls the virtual method, which lands in the override.
		/// </summary>
		static void n_SetScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.SetScanCallback (__callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/method[@name='setScanCallback' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattDeviceScanner.DeviceScanCallback']]"
		[Register ("setScanCallback", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner$DeviceScanCallback;)V", "GetSetScanCallback_Lcom_lanrofen_sdk_bluetooth_gatt_GattDeviceScanner_DeviceScanCallback_Handler")]
		protected virtual unsafe void SetScanCallback (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback callback)
		{
			// The lookup key is the Java method name plus its JNI signature. If the two differ
			// from the Java declaration, method ID lookup fails at call time.
			const string __id = "setScanCallback.(Lcom/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner$DeviceScanCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Only the callback's handle is borrowed for the call; no reference is created or
			// released, so the caller keeps ownership of the callback object.
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// The dispatch form, virtual or nonvirtual, is chosen inside _members from the runtime
			// type of this. Java exceptions thrown by the call surface as managed exceptions.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for the two-argument (settings, callback) startDeviceDiscovery entry point. It is
		/// kept apart from the other overloads because each JNI signature needs its own delegate.
		/// </summary>
		static Delegate cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate, building it on first request. Its Action shape has four
		/// IntPtr parameters: env, this, settings and callback.
		/// </summary>
		static Delegate GetStartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler ()
		{
			if (cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ == null)
				cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_StartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_);
			return cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
		}

		/// <summary>
		/// Converts each raw handle to its managed peer without taking ownership, then calls the
		/// two-argument overload on the managed instance.
		/// </summary>
		static void n_StartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_settings, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanSettingsCompat settings = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanSettingsCompat> (native_settings, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback _callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.StartDeviceDiscovery (settings, _callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/method[@name='startDeviceDiscovery' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.compat.ScanSettingsCompat'] and parameter[2][@type='com.lanrofen.sdk.bluetooth.gatt.GattScanCallback']]"
		[Register ("startDeviceDiscovery", "(Lcom/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "GetStartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler")]
		public virtual unsafe void StartDeviceDiscovery (global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanSettingsCompat settings, global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback callback)
		{
			// Key for the settings-and-callback overload; the argument order in __args below must
			// follow this signature.
			const string __id = "startDeviceDiscovery.(Lcom/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null settings or callback becomes IntPtr.Zero, so the Java method receives null
			// for that parameter.
			__args [0] = new JniArgumentValue ((settings == null) ? IntPtr.Zero : ((global::Java.Lang.Object) settings).Handle);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for the callback-only startDeviceDiscovery entry point.
		/// </summary>
		static Delegate cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate for the three-IntPtr entry point below and keeps it for
		/// later registrations.
		/// </summary>
		static Delegate GetStartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler ()
		{
			if (cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ == null)
				cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_);
			return cb_startDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
		}

		/// <summary>
		/// Java-to-managed path for the one-argument overload. It resolves the scanner and callback
		/// peers, then dispatches to the managed override.
		/// </summary>
		static void n_StartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.StartDeviceDiscovery (__callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/method[@name='startDeviceDiscovery' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattScanCallback']]"
		[Register ("startDeviceDiscovery", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "GetStartDeviceDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler")]
		public virtual unsafe void StartDeviceDiscovery (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback callback)
		{
			// This signature has a single callback parameter, so only one argument slot is
			// allocated.
			const string __id = "startDeviceDiscovery.(Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null callback is sent as a null Java reference, and the Java method decides what
			// that means.
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for the filters, settings and callback overload, the widest startDeviceDiscovery
		/// form.
		/// </summary>
		static Delegate cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Builds, on first use, the delegate with five IntPtr parameters: env, this, filters,
		/// settings and callback.
		/// </summary>
		static Delegate GetStartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler ()
		{
			if (cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ == null)
				cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_StartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_);
			return cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
		}

		/// <summary>
		/// Java calls this when a managed override of the three-argument overload exists.
		/// </summary>
		static void n_StartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_filters, IntPtr native_settings, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java list handle as a managed IList of filters. DoNotTransfer leaves the
			// incoming reference with the Java caller.
			global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat> filters = (global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat>) global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat>.FromJniHandle (native_filters, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanSettingsCompat settings = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanSettingsCompat> (native_settings, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback _callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			// Hands the wrapped list, settings and callback to the managed override in the same
			// order as the Java signature.
			__this.StartDeviceDiscovery (filters, settings, _callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/method[@name='startDeviceDiscovery' and count(parameter)=3 and parameter[1][@type='java.util.List&lt;com.lanrofen.sdk.bluetooth.compat.ScanFilterCompat&gt;'] and parameter[2][@type='com.lanrofen.sdk.bluetooth.compat.ScanSettingsCompat'] and parameter[3][@type='com.lanrofen.sdk.bluetooth.gatt.GattScanCallback']]"
		[Register ("startDeviceDiscovery", "(Ljava/util/List;Lcom/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "GetStartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_compat_ScanSettingsCompat_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler")]
		public virtual unsafe void StartDeviceDiscovery (global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat> filters, global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanSettingsCompat settings, global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback callback)
		{
			// Key for the list-based overload. The list appears as plain java/util/List because
			// JNI signatures carry no generic element type.
			const string __id = "startDeviceDiscovery.(Ljava/util/List;Lcom/lanrofen/sdk/bluetooth/compat/ScanSettingsCompat;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V";
			// Converts the managed filter list into a Java list local reference. That reference
			// belongs to this method until the finally block deletes it.
			IntPtr native_filters = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat>.ToLocalJniHandle (filters);
			// The try/finally makes the local reference get deleted even when the Java call
			// throws. Without it, local references would pile up until the native frame returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_filters);
				__args [1] = new JniArgumentValue ((settings == null) ? IntPtr.Zero : ((global::Java.Lang.Object) settings).Handle);
				__args [2] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the list reference created above; settings and callback were only borrowed
				// and are not released.
				JNIEnv.DeleteLocalRef (native_filters);
			}
		}

		/// <summary>
		/// Cache for the filters-and-callback overload of startDeviceDiscovery.
		/// </summary>
		static Delegate cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the four-IntPtr delegate for the entry point below.
		/// </summary>
		static Delegate GetStartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler ()
		{
			if (cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ == null)
				cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_StartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_);
			return cb_startDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
		}

		/// <summary>
		/// Java-to-managed path for the filters-and-callback overload. The list and callback are
		/// wrapped without taking ownership.
		/// </summary>
		static void n_StartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_filters, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat> filters = (global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat>) global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat>.FromJniHandle (native_filters, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback _callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.StartDeviceDiscovery (filters, _callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/method[@name='startDeviceDiscovery' and count(parameter)=2 and parameter[1][@type='java.util.List&lt;com.lanrofen.sdk.bluetooth.compat.ScanFilterCompat&gt;'] and parameter[2][@type='com.lanrofen.sdk.bluetooth.gatt.GattScanCallback']]"
		[Register ("startDeviceDiscovery", "(Ljava/util/List;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "GetStartDeviceDiscovery_Ljava_util_List_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler")]
		public virtual unsafe void StartDeviceDiscovery (global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat> filters, global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback callback)
		{
			// Key for the two-argument list overload; it differs from the settings overload only
			// in its first parameter type.
			const string __id = "startDeviceDiscovery.(Ljava/util/List;Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V";
			// Creates a local Java list reference owned by this call. It is released in the
			// finally block whether or not the call succeeds.
			IntPtr native_filters = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Bluetooth.Compat.ScanFilterCompat>.ToLocalJniHandle (filters);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_filters);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes the list reference made by ToLocalJniHandle; the callback handle is
				// borrowed and left alone.
				JNIEnv.DeleteLocalRef (native_filters);
			}
		}

		/// <summary>
		/// Cache for the stopDiscovery entry point.
		/// </summary>
		static Delegate cb_stopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the stopDiscovery delegate once and returns the cached copy after that.
		/// </summary>
		static Delegate GetStopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler ()
		{
			if (cb_stopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ == null)
				cb_stopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_);
			return cb_stopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_;
		}

		/// <summary>
		/// Java calls this when a managed subclass overrides stopDiscovery. It resolves the peers
		/// and calls the managed override.
		/// </summary>
		static void n_StopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.StopDiscovery (__callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner']/method[@name='stopDiscovery' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattScanCallback']]"
		[Register ("stopDiscovery", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V", "GetStopDiscovery_Lcom_lanrofen_sdk_bluetooth_gatt_GattScanCallback_Handler")]
		public virtual unsafe void StopDiscovery (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.IGattScanCallback callback)
		{
			// Key for stopDiscovery. Its single callback argument matches the start methods'
			// callback type.
			const string __id = "stopDiscovery.(Lcom/lanrofen/sdk/bluetooth/gatt/GattScanCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null callback becomes a null Java reference.
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
		
		[global::Android.Runtime.Register ("com/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner$DeviceScanCallback", DoNotGenerateAcw=true)]
		internal class IDeviceScanCallbackInvoker : global::Java.Lang.Object, IDeviceScanCallback {
			/// <summary>
			/// Global reference to the wrapped object's actual Java class, not the interface.
			/// Method IDs are looked up on it, and Dispose releases it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Cache for the onScanStarted entry point, used when Java calls into a managed
			/// implementation of the interface.
			/// </summary>
			static Delegate cb_onScanStarted;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attributes on OnScanStarted. It builds the two-IntPtr delegate
			/// on first request.
			/// </summary>
			static Delegate GetOnScanStartedHandler ()
			{
				if (cb_onScanStarted == null)
					cb_onScanStarted = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnScanStarted);
				return cb_onScanStarted;
			}

			/// <summary>
			/// Resolves the managed implementation behind the Java handle without taking ownership,
			/// then calls its OnScanStarted.
			/// </summary>
			static void n_OnScanStarted (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnScanStarted ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID looked up on class_ref the first time OnScanStarted is called; zero until
			/// then.
			/// </summary>
			IntPtr id_onScanStarted;
			/// <summary>
			/// Cache for the onScanStopped entry point, handled the same way as onScanStarted.
			/// </summary>
			static Delegate cb_onScanStopped;
#pragma warning disable 0169
			/// <summary>
			/// Lazily builds the onScanStopped delegate and keeps it.
			/// </summary>
			static Delegate GetOnScanStoppedHandler ()
			{
				if (cb_onScanStopped == null)
					cb_onScanStopped = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnScanStopped);
				return cb_onScanStopped;
			}

			/// <summary>
			/// Resolves the managed implementation and forwards the stop notification to it.
			/// </summary>
			static void n_OnScanStopped (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnScanStopped ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID for onScanStopped; zero until the first call.
			/// </summary>
			IntPtr id_onScanStopped;
			/// <summary>
			/// Class handle of the callback interface itself. Only Validate uses it, to check that
			/// a handle implements the interface.
			/// </summary>
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Unlike the scanner, this returns the wrapped object's own class taken in the
			/// constructor, not the interface handle.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns the managed peer for a callback handle, reusing one that already exists.
			/// transfer decides whether the caller's reference is taken over.
			/// </summary>
			public static global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner.IDeviceScanCallback> (handle, transfer);
			}

			/// <summary>
			/// Runs as the base constructor's argument, before the handle is stored. An object that
			/// does not implement the interface throws InvalidCastException with its Java class
			/// name, and no wrapper is created.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.bluetooth.gatt.GattDeviceScanner.DeviceScanCallback"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference before base disposal. Zeroing it means a second
			/// Dispose call skips the delete.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs before the base constructor stores the handle, so an object that does
			/// not implement the interface is rejected before any state is set.
			/// </summary>
			public IDeviceScanCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is valid only in the current
				// native frame. It is promoted to a global reference kept for the wrapper's
				// lifetime, then the local one is freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Peer table for the interface, shared by all invoker instances. It supplies
			/// JniPeerMembers, ThresholdType and the java_class_ref used by Validate.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner$DeviceScanCallback", typeof (IDeviceScanCallbackInvoker));

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner.DeviceScanCallback']/method[@name='onScanStarted' and count(parameter)=0]"
			[Register ("onScanStarted", "()V", "GetOnScanStartedHandler:Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner/IDeviceScanCallbackInvoker, ZennoRex")]
			public unsafe void OnScanStarted ()
			{
				// The lookup is lazy and not synchronized, but repeated lookups on the same class
				// give the same ID. A race costs only an extra GetMethodID call.
				if (id_onScanStarted == IntPtr.Zero)
					id_onScanStarted = JNIEnv.GetMethodID (class_ref, "onScanStarted", "()V");
				// A plain virtual JNI call on the wrapped object, so its own Java implementation
				// of onScanStarted runs.
				JNIEnv.CallVoidMethod  (Handle, id_onScanStarted);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner.DeviceScanCallback']/method[@name='onScanStopped' and count(parameter)=0]"
			[Register ("onScanStopped", "()V", "GetOnScanStoppedHandler:Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner/IDeviceScanCallbackInvoker, ZennoRex")]
			public unsafe void OnScanStopped ()
			{
				// Looks up the onScanStopped ID once per instance on the wrapped object's class.
				if (id_onScanStopped == IntPtr.Zero)
					id_onScanStopped = JNIEnv.GetMethodID (class_ref, "onScanStopped", "()V");
				// Calls the wrapped object's onScanStopped directly. Any Java exception it throws
				// is raised again on the managed side.
				JNIEnv.CallVoidMethod  (Handle, id_onScanStopped);
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/interface[@name='GattDeviceScanner.DeviceScanCallback']"
		[Register ("com/lanrofen/sdk/bluetooth/gatt/GattDeviceScanner$DeviceScanCallback", "", "Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner/IDeviceScanCallbackInvoker")]
		public interface IDeviceScanCallback : IJavaObject, IDisposable, IJavaPeerable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner.DeviceScanCallback']/method[@name='onScanStarted' and count(parameter)=0]"
			[Register ("onScanStarted", "()V", "GetOnScanStartedHandler:Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner/IDeviceScanCallbackInvoker, ZennoRex")]
			void OnScanStarted ();

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattDeviceScanner.DeviceScanCallback']/method[@name='onScanStopped' and count(parameter)=0]"
			[Register ("onScanStopped", "()V", "GetOnScanStoppedHandler:Com.Lanrofen.Sdk.Bluetooth.Gatt.GattDeviceScanner/IDeviceScanCallbackInvoker, ZennoRex")]
			void OnScanStopped ();
			
		}
	}
}
