/*
 * Exposes a Java request object to managed code. Each method packs its arguments into JNI argument
 * values and calls the Java instance method with the same name and signature through the shared
 * _members table. Every method except the two listener methods then wraps the returned Java Task
 * reference in a managed Task, so the outcome of an operation is carried by that Task and not by
 * the call itself. Strings and lists are turned into temporary Java local references, and each
 * method that makes one frees it in a finally block. No public constructor exists, so instances
 * only wrap Java objects that already exist.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCBluetoothRequests", DoNotGenerateAcw=true)]
	public sealed class TCBluetoothRequests : global::Java.Lang.Object {

		/// <summary>
		/// Shared by every instance: it ties the Java class name to this managed type and resolves
		/// the method IDs that the __id strings below name. A misspelt class name here would break
		/// every call, not only one.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCBluetoothRequests", typeof (TCBluetoothRequests));

		/// <summary>
		/// Raw JNI handle of the Java class. It is read from _members, so it refers to the same
		/// class object that the method lookups use.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the static table, so the instance calls below and any base-class logic resolve
		/// members against the same Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and
		/// managed type mark the binding's own level. The class is sealed and every call goes
		/// through the InvokeAbstract* helpers, so the Java object's own implementation is what
		/// runs.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered in _members, which is TCBluetoothRequests itself; a subclass
		/// cannot exist because the class is sealed.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. transfer decides whether the wrapper takes over the
		/// reference or copies it; passing the wrong ownership value leads to a reference that is
		/// freed twice or never freed.
		/// </summary>
		internal TCBluetoothRequests (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='addCharacteristicChangedListener' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothDevice'] and parameter[2][@type='com.lanrofen.sdk.bluetooth.gatt.GattObservableCallback.CharacteristicChangedListener']]"
		[global::Android.Runtime.Register ("addCharacteristicChangedListener", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener;)V", "")]
		public unsafe void AddCharacteristicChangedListener (global::Android.Bluetooth.BluetoothDevice device, global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattObservableCallback.ICharacteristicChangedListener listener)
		{
			// Method name plus the exact JNI signature; the lookup only succeeds if both match the
			// Java method, and the trailing V marks a void return. The $ in the listener type is
			// how JNI spells a nested Java type.
			const string __id = "addCharacteristicChangedListener.(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener;)V";
			// The argument block lives on the stack, so nothing is allocated on the heap and the
			// pointer is valid only until this method returns. The Java side must not keep it.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null device becomes IntPtr.Zero, which Java receives as null; what the Java method
			// does with a null device is decided there.
			__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
			// The listener is typed as an interface, so the cast to Java.Lang.Object is needed to
			// reach a JNI handle. An implementation that does not derive from Java.Lang.Object
			// fails this cast with InvalidCastException before any Java code runs.
			__args [1] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			// Uses virtual dispatch on the Java object; nothing is returned. Any Java exception
			// thrown here comes back as a managed exception.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='authenticate' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("authenticate", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/lang/String;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task Authenticate (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, string capCode)
		{
			// The return part of the signature names the Java Task type; GetObject below relies on
			// the result being of that type.
			const string __id = "authenticate.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/lang/String;)Lcom/lanrofen/sdk/bolts/Task;";
			// Turns the managed string into a new Java string local reference. A null capCode
			// gives IntPtr.Zero, so Java sees null, not an empty string.
			IntPtr native_capCode = JNIEnv.NewString (capCode);
			// The try starts right after the string is made, so the reference is freed on both the
			// normal path and when the Java call throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// GattConnection already derives from Java.Lang.Object, so its Handle is read
				// directly without the cast used for interface parameters.
				__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
				__args [1] = new JniArgumentValue (native_capCode);
				// __rm holds the raw local reference to the returned Task, or a zero handle if
				// Java returned null.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// TransferLocalRef hands the local reference to the new wrapper, which owns and
				// frees it, so no separate delete is needed. A zero handle yields null, not an
				// exception.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the temporary string. The local reference table is limited in size, so
				// leaving this out would leak one entry per call and could overflow it when calls
				// are made in a loop.
				JNIEnv.DeleteLocalRef (native_capCode);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='cancelAllAlarmTimers' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("cancelAllAlarmTimers", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task CancelAllAlarmTimers (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// A single GattConnection argument, so the block below holds one slot; the slot count
			// must match the parameter count in the signature.
			const string __id = "cancelAllAlarmTimers.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			// The same lookup and dispatch used by every Task-returning method here; only the __id
			// and the argument block change between them.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			// The returned Task is only a wrapper; whatever the Java method does happens on the
			// Java side and is seen through that Task.
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='connect' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothDevice']]"
		[global::Android.Runtime.Register ("connect", "(Landroid/bluetooth/BluetoothDevice;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task Connect (global::Android.Bluetooth.BluetoothDevice device)
		{
			// This overload has only the device in its signature; the other Connect overload
			// differs by the trailing I, and each __id picks exactly one of them.
			const string __id = "connect.(Landroid/bluetooth/BluetoothDevice;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A device is passed here and not a GattConnection, unlike most operations in this
			// class; a null device goes across as null.
			__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='connect' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothDevice'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("connect", "(Landroid/bluetooth/BluetoothDevice;I)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task Connect (global::Android.Bluetooth.BluetoothDevice device, int retries)
		{
			const string __id = "connect.(Landroid/bluetooth/BluetoothDevice;I)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
			// The int constructor of JniArgumentValue fills the slot as a primitive, so no Java
			// object or local reference is made and nothing needs freeing.
			__args [1] = new JniArgumentValue (retries);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='disableHistoryNotification' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("disableHistoryNotification", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task DisableHistoryNotification (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Same single-connection pattern as the other history and notification methods; the
			// operation itself is entirely up to the Java implementation.
			const string __id = "disableHistoryNotification.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='disconnect' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothDevice']]"
		[global::Android.Runtime.Register ("disconnect", "(Landroid/bluetooth/BluetoothDevice;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task Disconnect (global::Android.Bluetooth.BluetoothDevice device)
		{
			// Takes a BluetoothDevice like the Connect overloads, so it can be called with the
			// same device object that was passed to Connect.
			const string __id = "disconnect.(Landroid/bluetooth/BluetoothDevice;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='enableCapStatusNotification' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("enableCapStatusNotification", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task EnableCapStatusNotification (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// A null connection is sent as null to Java; no managed check stops it, so any failure
			// shows up as a Java exception or in the Task.
			const string __id = "enableCapStatusNotification.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='enableHistoryNotification' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("enableHistoryNotification", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task EnableHistoryNotification (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Mirror of DisableHistoryNotification with the same signature shape; only the Java
			// method name in __id differs.
			const string __id = "enableHistoryNotification.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='link' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='java.util.List&lt;com.lanrofen.sdk.characteristics.AlarmTimerCharacteristic&gt;']]"
		[global::Android.Runtime.Register ("link", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task Link (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> timers)
		{
			// The generic element type does not appear in the JNI signature; Java sees a raw
			// java.util.List, so the element type is enforced only on the managed side.
			const string __id = "link.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;";
			// Makes a Java local reference to a list holding the timers. A null list gives
			// IntPtr.Zero, so Java receives null and not an empty list; an empty list still
			// arrives as a real, empty list.
			IntPtr native_timers = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.ToLocalJniHandle (timers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
				__args [1] = new JniArgumentValue (native_timers);
				// The timers list reference stays valid for the whole call because it is only
				// freed in the finally block below.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the list reference made before the try; the elements keep their own
				// references through their managed wrappers.
				JNIEnv.DeleteLocalRef (native_timers);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readCapCode' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readCapCode", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCapCode (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Result of the read travels in the returned Task, not as a managed string; this
			// method only starts it and wraps the Task.
			const string __id = "readCapCode.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readCapStatus' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readCapStatus", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCapStatus (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Same single-argument pattern; any status value is carried by the returned Task.
			const string __id = "readCapStatus.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readCentralMacAddress' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readCentralMacAddress", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCentralMacAddress (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Reads through the given connection; the format of any address in the result is set
			// by the Java side.
			const string __id = "readCentralMacAddress.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readCurrentRecord' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readCurrentRecord", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCurrentRecord (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Single-connection request like ReadCapStatus; only the __id differs.
			const string __id = "readCurrentRecord.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readDeviceName' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readDeviceName", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadDeviceName (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Any device name comes back inside the Task, so a caller must read the Task's result
			// and not this return value directly.
			const string __id = "readDeviceName.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readHistoryInfo' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readHistoryInfo", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadHistoryInfo (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Takes only the connection; which history records are read is chosen through
			// ReadHistoryRecords and its request argument.
			const string __id = "readHistoryInfo.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readHistoryRecords' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='com.lanrofen.sdk.characteristics.HistoryRequestCharacteristic']]"
		[global::Android.Runtime.Register ("readHistoryRecords", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Lcom/lanrofen/sdk/characteristics/HistoryRequestCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadHistoryRecords (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::Com.Lanrofen.Sdk.Characteristics.HistoryRequestCharacteristic historyRequestCharacteristic)
		{
			// Second parameter is a HistoryRequestCharacteristic, a Java-backed object, so it is
			// passed by handle and needs no conversion or cleanup.
			const string __id = "readHistoryRecords.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Lcom/lanrofen/sdk/characteristics/HistoryRequestCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			// A null request is sent as IntPtr.Zero; no default request is built on the managed
			// side.
			__args [1] = new JniArgumentValue ((historyRequestCharacteristic == null) ? IntPtr.Zero : historyRequestCharacteristic.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='readPeripheralMacAddress' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("readPeripheralMacAddress", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadPeripheralMacAddress (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// Counterpart of ReadCentralMacAddress with the same shape; only the method name
			// differs.
			const string __id = "readPeripheralMacAddress.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='removeCharacteristicChangedListener' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothDevice'] and parameter[2][@type='com.lanrofen.sdk.bluetooth.gatt.GattObservableCallback.CharacteristicChangedListener']]"
		[global::Android.Runtime.Register ("removeCharacteristicChangedListener", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener;)V", "")]
		public unsafe void RemoveCharacteristicChangedListener (global::Android.Bluetooth.BluetoothDevice device, global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattObservableCallback.ICharacteristicChangedListener listener)
		{
			// The signature matches AddCharacteristicChangedListener exactly, so the same device
			// and listener objects should be passed to both calls.
			const string __id = "removeCharacteristicChangedListener.(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/bluetooth/gatt/GattObservableCallback$CharacteristicChangedListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
			__args [1] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			// Void result like the add call; whether removing a listener that was never added is
			// an error depends on the Java method.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='resetActionsAndTimers' and count(parameter)=3 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='java.util.List&lt;com.lanrofen.sdk.characteristics.AlarmActionCharacteristic&gt;'] and parameter[3][@type='java.util.List&lt;com.lanrofen.sdk.characteristics.AlarmTimerCharacteristic&gt;']]"
		[global::Android.Runtime.Register ("resetActionsAndTimers", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ResetActionsAndTimers (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmActionCharacteristic> actions, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> timers)
		{
			// Of the two overloads, this three-argument one takes actions before timers; the order
			// of the list slots must follow the signature.
			const string __id = "resetActionsAndTimers.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;";
			// Each list gets its own local reference, and both are freed in the finally block
			// below.
			IntPtr native_actions = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmActionCharacteristic>.ToLocalJniHandle (actions);
			// The second conversion runs before the try, like the first; both references exist
			// before the Java call is made.
			IntPtr native_timers = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.ToLocalJniHandle (timers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
				__args [1] = new JniArgumentValue (native_actions);
				// Slot 2 must hold the timers list because the Java signature lists actions first;
				// swapping the slots would hand each list to the wrong parameter without any type
				// error, since both are raw java.util.List.
				__args [2] = new JniArgumentValue (native_timers);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both temporary lists are freed in turn, on the normal path and when the Java
				// call throws.
				JNIEnv.DeleteLocalRef (native_actions);
				JNIEnv.DeleteLocalRef (native_timers);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='resetActionsAndTimers' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='java.util.List&lt;com.lanrofen.sdk.characteristics.AlarmTimerCharacteristic&gt;']]"
		[global::Android.Runtime.Register ("resetActionsAndTimers", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ResetActionsAndTimers (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> timers)
		{
			// The two-argument overload takes timers only; the __id signature with one List picks
			// it over the three-argument form.
			const string __id = "resetActionsAndTimers.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;";
			// A null timers list goes across as null, with the same conversion and cleanup rules
			// as in Link.
			IntPtr native_timers = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.ToLocalJniHandle (timers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
				__args [1] = new JniArgumentValue (native_timers);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_timers);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='writeAlarmActions' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='java.util.List&lt;com.lanrofen.sdk.characteristics.AlarmActionCharacteristic&gt;']]"
		[global::Android.Runtime.Register ("writeAlarmActions", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteAlarmActions (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmActionCharacteristic> actions)
		{
			// Writes the given actions through the connection; WriteDefaultAlarmActions takes no
			// list at all.
			const string __id = "writeAlarmActions.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;";
			// The actions list is converted once per call; changes made to the managed list
			// afterwards are not carried into this call.
			IntPtr native_actions = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmActionCharacteristic>.ToLocalJniHandle (actions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
				__args [1] = new JniArgumentValue (native_actions);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_actions);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='writeAlarmTimers' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='java.util.List&lt;com.lanrofen.sdk.characteristics.AlarmTimerCharacteristic&gt;']]"
		[global::Android.Runtime.Register ("writeAlarmTimers", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteAlarmTimers (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> timers)
		{
			// Same conversion, call and cleanup as Link and the two-argument
			// ResetActionsAndTimers; only the Java method differs.
			const string __id = "writeAlarmTimers.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Ljava/util/List;)Lcom/lanrofen/sdk/bolts/Task;";
			// The local reference made here is freed in the finally block even if the Java method
			// throws.
			IntPtr native_timers = global::Android.Runtime.JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.ToLocalJniHandle (timers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
				__args [1] = new JniArgumentValue (native_timers);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_timers);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='writeDefaultAlarmActions' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection']]"
		[global::Android.Runtime.Register ("writeDefaultAlarmActions", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteDefaultAlarmActions (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection)
		{
			// No list argument; whatever default actions are written is set entirely by the Java
			// side.
			const string __id = "writeDefaultAlarmActions.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCBluetoothRequests']/method[@name='writeEarlyLimit' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bluetooth.gatt.GattConnection'] and parameter[2][@type='com.lanrofen.sdk.characteristics.EarlyTimeLimitCharacteristic']]"
		[global::Android.Runtime.Register ("writeEarlyLimit", "(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Lcom/lanrofen/sdk/characteristics/EarlyTimeLimitCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteEarlyLimit (global::Com.Lanrofen.Sdk.Bluetooth.Gatt.GattConnection connection, global::Com.Lanrofen.Sdk.Characteristics.EarlyTimeLimitCharacteristic earlyTimeLimitCharacteristic)
		{
			// Passes a single EarlyTimeLimitCharacteristic by handle, the same way
			// ReadHistoryRecords passes its request.
			const string __id = "writeEarlyLimit.(Lcom/lanrofen/sdk/bluetooth/gatt/GattConnection;Lcom/lanrofen/sdk/characteristics/EarlyTimeLimitCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((connection == null) ? IntPtr.Zero : connection.Handle);
			// A null characteristic is sent as null; like the other object arguments, it makes no
			// temporary reference, so this method has no finally block.
			__args [1] = new JniArgumentValue ((earlyTimeLimitCharacteristic == null) ? IntPtr.Zero : earlyTimeLimitCharacteristic.Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
