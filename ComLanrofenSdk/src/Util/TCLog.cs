/*
 * Forwards logging calls from managed code to static methods of a Java logging class through JNI,
 * and lets managed code take part in the Java listener interface for logged messages. Most
 * wrappers fill a stack-allocated JNI argument buffer, turn .NET strings and arrays into Java
 * local references, release those in a finally block, and wrap any returned Java reference. The
 * level constants rise from Verbose 2 through Debug, Info, Warn and Error to Assert 7, with None
 * at 2147483647 above them all; LogLevel reads and writes the Java-side level. Listener traffic
 * runs both ways. IListenerInvoker calls a Java listener from managed code and routes Java calls
 * to managed listeners through its static n_ method. IListenerImplementor turns each callback into
 * a Handler event carrying TCLog.EventArgs.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Util {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/util/TCLog", DoNotGenerateAcw=true)]
	public sealed class TCLog : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='ASSERT']"
		[Register ("ASSERT")]
		public const int Assert = (int) 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public const int Debug = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='ERROR']"
		[Register ("ERROR")]
		public const int Error = (int) 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='INFO']"
		[Register ("INFO")]
		public const int Info = (int) 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='NONE']"
		[Register ("NONE")]
		public const int None = (int) 2147483647;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='VERBOSE']"
		[Register ("VERBOSE")]
		public const int Verbose = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/field[@name='WARN']"
		[Register ("WARN")]
		public const int Warn = (int) 5;

		/// <summary>
		/// Single lookup table for the Java class. Member keys join the Java method name and its
		/// JNI signature, as in "d.(Ljava/lang/Object;)V". Each key must match a Java method
		/// exactly, because that string is the only link between a wrapper and its Java method.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/util/TCLog", typeof (TCLog));

		/// <summary>
		/// Raw JNI handle of the Java class, shared with other types in this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the base class which Java class and managed type
		/// this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance. transfer says whether the wrapper
		/// takes over the reference, and no public constructor is exposed here.
		/// </summary>
		internal TCLog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds an int level compared against the constants above. For example, Warn is 5, which
		/// lies between Info 4 and Error 6.
		/// </summary>
		public static unsafe int LogLevel {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='getLogLevel' and count(parameter)=0]"
			[Register ("getLogLevel", "()I", "")]
			get {
				// Reads the level from Java on every access. Nothing is cached on the managed
				// side, so a value set from Java code is seen at once.
				return _members.StaticMethods.InvokeInt32Method ("getLogLevel.()I", null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='setLogLevel' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setLogLevel", "(I)V", "")]
			set {
				// The int is passed as-is with no range check here, so any value, None included,
				// reaches Java unchanged.
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.StaticMethods.InvokeVoidMethod ("setLogLevel.(I)V", __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='d' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("d", "(Ljava/lang/Object;)V", "")]
		public static unsafe void D (global::Java.Lang.Object obj)
		{
			var __args = stackalloc JniArgumentValue [1];
			// A null obj becomes a null Java reference. Its handle is borrowed, not released here.
			__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
			_members.StaticMethods.InvokeVoidMethod ("d.(Ljava/lang/Object;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='d' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[Register ("d", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static unsafe void D (string format, params global::Java.Lang.Object[] args)
		{
			// Both references made here are local and must be released in finally, even when the
			// Java call throws.
			IntPtr native_format = JNIEnv.NewString (format);
			// params turns D("a=%s", x) into a one-element array, so NewArray builds a Java
			// Object[1] holding x's reference.
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_format);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("d.(Ljava/lang/String;[Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_format);
				// CopyArray writes the Java array's elements back into args before the release, so
				// any change the Java method makes to the array appears in the caller's array.
				// With a null args, the copy-back and release are skipped.
				if (args != null) {
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='e' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("e", "(Ljava/lang/Object;)V", "")]
		public static unsafe void E (global::Java.Lang.Object obj)
		{
			var __args = stackalloc JniArgumentValue [1];
			// Same borrowed-handle pattern as D(obj), targeting the Java e method.
			__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
			_members.StaticMethods.InvokeVoidMethod ("e.(Ljava/lang/Object;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='e' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[Register ("e", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static unsafe void E (string format, params global::Java.Lang.Object[] args)
		{
			// Same sequence as the D format overload, but invoking e: local references for the
			// format and the array, the call, then copy-back and release.
			IntPtr native_format = JNIEnv.NewString (format);
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_format);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("e.(Ljava/lang/String;[Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_format);
				if (args != null) {
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='i' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("i", "(Ljava/lang/Object;)V", "")]
		public static unsafe void I (global::Java.Lang.Object obj)
		{
			var __args = stackalloc JniArgumentValue [1];
			// Borrowed handle, null passed as a null reference, as in D(obj).
			__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
			_members.StaticMethods.InvokeVoidMethod ("i.(Ljava/lang/Object;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='i' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[Register ("i", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static unsafe void I (string format, params global::Java.Lang.Object[] args)
		{
			// Mirrors the D format overload for the Java i method. The args array is copied back
			// after the call.
			IntPtr native_format = JNIEnv.NewString (format);
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_format);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("i.(Ljava/lang/String;[Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_format);
				if (args != null) {
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='isLoggable' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("isLoggable", "(I)Z", "")]
		public static unsafe bool IsLoggable (int level)
		{
			// The result is whatever the Java isLoggable returns for level; no comparison with
			// LogLevel happens in managed code.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (level);
			return _members.StaticMethods.InvokeBooleanMethod ("isLoggable.(I)Z", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='logReturn' and count(parameter)=3 and parameter[1][@type='T'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='java.lang.String']]"
		[Register ("logReturn", "(Ljava/lang/Object;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)Ljava/lang/Object;", "")]
		[global::Java.Interop.JavaTypeParameters (new [] {"TResult"})]
		public static unsafe global::Java.Lang.Object LogReturn (global::Java.Lang.Object result, global::Android.Bluetooth.BluetoothDevice device, string message)
		{
			// ToLocalJniHandle creates a new local reference to result, which the finally block
			// deletes. The device handle is only borrowed.
			IntPtr native_result = JNIEnv.ToLocalJniHandle (result);
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_result);
				__args [1] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [2] = new JniArgumentValue (native_message);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("logReturn.(Ljava/lang/Object;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)Ljava/lang/Object;", __args);
				// The return is wrapped as a plain Java.Lang.Object because the JNI signature
				// returns java/lang/Object. Callers cast it to the type they expect.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_result);
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='logReturnTask' and count(parameter)=3 and parameter[1][@type='com.lanrofen.sdk.bolts.Task&lt;TResult&gt;'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='java.lang.String']]"
		[Register ("logReturnTask", "(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		[global::Java.Interop.JavaTypeParameters (new [] {"TResult"})]
		public static unsafe global::Com.Lanrofen.Sdk.Bolts.Task LogReturnTask (global::Com.Lanrofen.Sdk.Bolts.Task task, global::Android.Bluetooth.BluetoothDevice device, string successMessage)
		{
			// Only the message needs a local reference of its own. The task and device handles are
			// borrowed from their wrappers.
			IntPtr native_successMessage = JNIEnv.NewString (successMessage);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (task == null ? IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
				__args [1] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [2] = new JniArgumentValue (native_successMessage);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("logReturnTask.(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)Lcom/lanrofen/sdk/bolts/Task;", __args);
				// The returned local reference is wrapped as a Task, and the wrapper takes
				// ownership of it.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_successMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='logReturnTask' and count(parameter)=4 and parameter[1][@type='com.lanrofen.sdk.bolts.Task&lt;TResult&gt;'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("logReturnTask", "(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;Ljava/lang/String;)Lcom/lanrofen/sdk/bolts/Task;", "")]
		[global::Java.Interop.JavaTypeParameters (new [] {"TResult"})]
		public static unsafe global::Com.Lanrofen.Sdk.Bolts.Task LogReturnTask (global::Com.Lanrofen.Sdk.Bolts.Task task, global::Android.Bluetooth.BluetoothDevice device, string successMessage, string errorMessage)
		{
			// Success and error messages each get a local reference, and the finally block deletes
			// both.
			IntPtr native_successMessage = JNIEnv.NewString (successMessage);
			IntPtr native_errorMessage = JNIEnv.NewString (errorMessage);
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (task == null ? IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
				__args [1] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [2] = new JniArgumentValue (native_successMessage);
				__args [3] = new JniArgumentValue (native_errorMessage);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("logReturnTask.(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;Ljava/lang/String;)Lcom/lanrofen/sdk/bolts/Task;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_successMessage);
				JNIEnv.DeleteLocalRef (native_errorMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='logReturnVoid' and count(parameter)=3 and parameter[1][@type='com.lanrofen.sdk.bolts.Task&lt;TResult&gt;'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='java.lang.String']]"
		[Register ("logReturnVoid", "(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)Ljava/lang/Void;", "")]
		[global::Java.Interop.JavaTypeParameters (new [] {"TResult"})]
		public static unsafe global::Java.Lang.Void LogReturnVoid (global::Com.Lanrofen.Sdk.Bolts.Task task, global::Android.Bluetooth.BluetoothDevice device, string successMessage)
		{
			// Argument handling matches the three-argument LogReturnTask. The Java method returns
			// Void, so the result is wrapped as Java.Lang.Void.
			IntPtr native_successMessage = JNIEnv.NewString (successMessage);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (task == null ? IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
				__args [1] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [2] = new JniArgumentValue (native_successMessage);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("logReturnVoid.(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;)Ljava/lang/Void;", __args);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Void> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_successMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='logReturnVoid' and count(parameter)=4 and parameter[1][@type='com.lanrofen.sdk.bolts.Task&lt;TResult&gt;'] and parameter[2][@type='android.bluetooth.BluetoothDevice'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("logReturnVoid", "(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Void;", "")]
		[global::Java.Interop.JavaTypeParameters (new [] {"TResult"})]
		public static unsafe global::Java.Lang.Void LogReturnVoid (global::Com.Lanrofen.Sdk.Bolts.Task task, global::Android.Bluetooth.BluetoothDevice device, string successMessage, string errorMessage)
		{
			// Two-message variant: both strings are created up front and both are freed in
			// finally.
			IntPtr native_successMessage = JNIEnv.NewString (successMessage);
			IntPtr native_errorMessage = JNIEnv.NewString (errorMessage);
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (task == null ? IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
				__args [1] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
				__args [2] = new JniArgumentValue (native_successMessage);
				__args [3] = new JniArgumentValue (native_errorMessage);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("logReturnVoid.(Lcom/lanrofen/sdk/bolts/Task;Landroid/bluetooth/BluetoothDevice;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Void;", __args);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Void> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_successMessage);
				JNIEnv.DeleteLocalRef (native_errorMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='setListener' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.util.TCLog.Listener']]"
		[Register ("setListener", "(Lcom/lanrofen/sdk/util/TCLog$Listener;)V", "")]
		public static unsafe void SetListener (global::Com.Lanrofen.Sdk.Util.TCLog.IListener listener)
		{
			// The cast requires listener to be a Java.Lang.Object; an IListener implemented any
			// other way makes the cast throw InvalidCastException. Null is passed as a null Java
			// reference.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.StaticMethods.InvokeVoidMethod ("setListener.(Lcom/lanrofen/sdk/util/TCLog$Listener;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='v' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("v", "(Ljava/lang/Object;)V", "")]
		public static unsafe void V (global::Java.Lang.Object obj)
		{
			// Verbose-level counterpart of D(obj), with the same null handling.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
			_members.StaticMethods.InvokeVoidMethod ("v.(Ljava/lang/Object;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='v' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[Register ("v", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static unsafe void V (string format, params global::Java.Lang.Object[] args)
		{
			// Same conversion, copy-back and cleanup as the D format overload, for the Java v
			// method.
			IntPtr native_format = JNIEnv.NewString (format);
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_format);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("v.(Ljava/lang/String;[Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_format);
				if (args != null) {
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='w' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("w", "(Ljava/lang/Object;)V", "")]
		public static unsafe void W (global::Java.Lang.Object obj)
		{
			// Borrowed handle passed to the Java w method.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
			_members.StaticMethods.InvokeVoidMethod ("w.(Ljava/lang/Object;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='w' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[Register ("w", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static unsafe void W (string format, params global::Java.Lang.Object[] args)
		{
			// Mirrors the D format overload for w. The local string and array references are freed
			// even if the call throws.
			IntPtr native_format = JNIEnv.NewString (format);
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_format);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("w.(Ljava/lang/String;[Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_format);
				if (args != null) {
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='wtf' and count(parameter)=0]"
		[Register ("wtf", "()V", "")]
		public static unsafe void Wtf ()
		{
			// With no arguments, null is passed in place of an argument buffer.
			_members.StaticMethods.InvokeVoidMethod ("wtf.()V", null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='wtf' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("wtf", "(Ljava/lang/Object;)V", "")]
		public static unsafe void Wtf (global::Java.Lang.Object obj)
		{
			// Single-object variant of Wtf, with the same null handling as D(obj).
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
			_members.StaticMethods.InvokeVoidMethod ("wtf.(Ljava/lang/Object;)V", __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/method[@name='wtf' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[Register ("wtf", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static unsafe void Wtf (string format, params global::Java.Lang.Object[] args)
		{
			// Format variant of Wtf, with the array copied back into args before its local
			// reference is deleted.
			IntPtr native_format = JNIEnv.NewString (format);
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_format);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("wtf.(Ljava/lang/String;[Ljava/lang/Object;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_format);
				if (args != null) {
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
			}
		}

		/// <summary>
		/// Builds an implementor whose sender is this TCLog instance, so Handler subscribers
		/// receive it as the event sender.
		/// </summary>
		IListenerImplementor __CreateIListenerImplementor ()
		{
			return new IListenerImplementor (this);
		}

		/// <summary>
		/// Managed proxy for a Java object that implements the listener interface. Calls to
		/// OnMessageLogged go to that Java object through JNI, and the static n_ method routes Java
		/// calls on a listener to the managed IListener bound to it.
		/// </summary>
		[global::Android.Runtime.Register ("com/lanrofen/sdk/util/TCLog$Listener", DoNotGenerateAcw=true)]
		internal class IListenerInvoker : global::Java.Lang.Object, IListener {
			/// <summary>
			/// Separate table bound to the listener interface; java_class_ref below reads it for
			/// the instance check in Validate.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/util/TCLog$Listener", typeof (IListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns this instance's class_ref field, which hides the outer TCLog.class_ref. The
			/// threshold is therefore the wrapped object's concrete class, not the interface.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's runtime class. It is set in the
			/// constructor, deleted in Dispose, and used by OnMessageLogged to look up its method
			/// ID.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed IListener for a JNI handle, with transfer deciding who owns the
			/// reference.
			/// </summary>
			public static IListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return GetObject<IListener> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Runs inside the base-constructor argument, before the handle is stored. A Java
				// object that does not implement the interface is rejected with
				// InvalidCastException naming both types.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.util.TCLog.Listener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Deletes the global class reference and zeroes the field so a second Dispose
				// cannot delete it twice. The base class then releases the object handle.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is valid only during this call. It
				// is promoted to a global one, and the local is released at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed callback. It is built on first request and
			/// reused afterwards.
			/// </summary>
			static Delegate cb_onMessageLogged_ILjava_lang_String_Ljava_lang_String_;
			#pragma warning disable 0169
			/// <summary>
			/// Found by name through the connector string in IListener's Register attribute, so
			/// renaming it breaks that lookup.
			/// </summary>
			static Delegate GetOnMessageLogged_ILjava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onMessageLogged_ILjava_lang_String_Ljava_lang_String_ == null)
					cb_onMessageLogged_ILjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr, IntPtr>) n_OnMessageLogged_ILjava_lang_String_Ljava_lang_String_);
				return cb_onMessageLogged_ILjava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Entry point Java calls. It finds the managed listener for native__this without
			/// taking over the reference, converts both Java strings to .NET strings, and forwards
			/// p0, p1 and p2 in order.
			/// </summary>
			static void n_OnMessageLogged_ILjava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2)
			{
				global::Com.Lanrofen.Sdk.Util.TCLog.IListener __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Util.TCLog.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
				__this.OnMessageLogged (p0, p1, p2);
			}
			#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID cache; it stays zero until the first OnMessageLogged call.
			/// </summary>
			IntPtr id_onMessageLogged_ILjava_lang_String_Ljava_lang_String_;
			public unsafe void OnMessageLogged (int p0, string p1, string p2)
			{
				// The ID is looked up on the object's own class once and then reused.
				if (id_onMessageLogged_ILjava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_onMessageLogged_ILjava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onMessageLogged", "(ILjava/lang/String;Ljava/lang/String;)V");
				// Both strings become local references that are deleted after the call returns.
				IntPtr native_p1 = JNIEnv.NewString (p1);
				IntPtr native_p2 = JNIEnv.NewString (p2);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onMessageLogged_ILjava_lang_String_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}

		}

		/// <summary>
		/// Carries one callback's values in the order onMessageLogged receives them: P0 is the int,
		/// and P1 and P2 are the two strings. The values are fixed at construction and exposed
		/// read-only.
		/// </summary>
		public class EventArgs : global::System.EventArgs
		{
			public EventArgs (int p0, string p1, string p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			public int P0 {
				get { return p0; }
			}
			int p0;

			public string P1 {
				get { return p1; }
			}
			string p1;

			public string P2 {
				get { return p2; }
			}
			string p2;
		}

		/// <summary>
		/// The Java peer class is registered under this name. The runtime creates a Java object of
		/// that class, which forwards onMessageLogged to the managed OnMessageLogged below, where
		/// each callback becomes a Handler event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/lanrofen/sdk/util/TCLog_ListenerImplementor")]
		internal sealed class IListenerImplementor : global::Java.Lang.Object, IListener
		{

			object sender;

			/// <summary>
			/// The base constructor takes the local reference from StartCreateInstance, and
			/// FinishCreateInstance then runs the Java ()V constructor on it. sender is stored last
			/// and is used only when raising events.
			/// </summary>
			public IListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/lanrofen/sdk/util/TCLog_ListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			#pragma warning disable 0649
			/// <summary>
			/// Event delegate raised once per logged message. Null means no subscriber, which
			/// __IsEmpty checks.
			/// </summary>
			public EventHandler<global::Com.Lanrofen.Sdk.Util.TCLog.EventArgs> Handler;
			#pragma warning restore 0649

			public void OnMessageLogged (int p0, string p1, string p2)
			{
				// Copying Handler into a local first means a subscriber removed on another thread
				// between the check and the call cannot cause a NullReferenceException.
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.Lanrofen.Sdk.Util.TCLog.EventArgs (p0, p1, p2));
			}

			/// <summary>
			/// True when no handler is attached. value must not be null, since its field is read
			/// directly.
			/// </summary>
			internal static bool __IsEmpty (IListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/interface[@name='TCLog.Listener']"
		[Register ("com/lanrofen/sdk/util/TCLog$Listener", "", "Com.Lanrofen.Sdk.Util.TCLog/IListenerInvoker")]
		public interface IListener : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCLog']/interface[@name='TCLog.Listener']/method[@name='onMessageLogged' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
			[Register ("onMessageLogged", "(ILjava/lang/String;Ljava/lang/String;)V", "GetOnMessageLogged_ILjava_lang_String_Ljava_lang_String_Handler:Com.Lanrofen.Sdk.Util.TCLog/IListenerInvoker, ZennoRex")]
			void OnMessageLogged (int p0, string p1, string p2);
		}
	}
}
