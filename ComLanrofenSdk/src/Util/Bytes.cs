/*
 * Gives C# code access to the Java class com/lanrofen/sdk/util/Bytes. Each static method packs its
 * arguments into a stack-allocated JNI argument array and invokes the Java static method through
 * the shared _members table, keyed by "name.signature"; overloads differ only in that key. The
 * public constructor creates a backing Java instance, and the internal one wraps a Java reference
 * that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Util {

    [Register("com/lanrofen/sdk/util/Bytes", DoNotGenerateAcw=true)]
	public sealed class Bytes : Java.Lang.Object {

		[Register (".ctor", "()V", "")]
		public unsafe Bytes () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already attached to this peer, no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Creation is split into two steps so that SetHandle can bind the new Java object's
			// local reference to this peer, taking ownership of it, before creation is finished.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Caches the Java class and method lookups for every call in this class; each invoke below
		/// finds its method here by its key.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/lanrofen/sdk/util/Bytes", typeof (Bytes));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer states whether this peer takes ownership of
		/// that reference or leaves it with the caller.
		/// </summary>
		internal Bytes (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='getBit' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("getBit", "(II)B", "")]
		public static unsafe sbyte GetBit (int value, int position)
		{
			// The key is the Java name plus JNI signature: two ints in, B out, which is Java's
			// signed byte and so maps to sbyte (-128 to 127).
			const string __id = "getBit.(II)B";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (value);
			__args [1] = new JniArgumentValue (position);
			var __rm = _members.StaticMethods.InvokeSByteMethod (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='getBit' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
		[Register ("getBit", "(JI)B", "")]
		public static unsafe sbyte GetBit (long value, int position)
		{
			// J marks the long parameter, and that is all that tells this overload apart from the
			// int one.
			const string __id = "getBit.(JI)B";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (value);
			__args [1] = new JniArgumentValue (position);
			var __rm = _members.StaticMethods.InvokeSByteMethod (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='toHexString' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("toHexString", "([B)Ljava/lang/String;", "")]
		public static unsafe string ToHexString (byte[] value)
		{
			const string __id = "toHexString.([B)Ljava/lang/String;";

			// The managed bytes are copied into a new Java byte[] local reference for the call.
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Converts the returned Java string to a C# string and releases its local
				// reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// After the call, any change the Java side made to the array is copied back into
				// value, and then the local reference is released; both steps are skipped when
				// value is null.
				if (value != null) {
					JNIEnv.CopyArray (native_value, value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='toInt' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("toInt", "(B)I", "")]
		public static unsafe int ToInt (sbyte b)
		{
			const string __id = "toInt.(B)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (b);
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='toLong' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("toLong", "(B)J", "")]
		public static unsafe long ToLong (sbyte b)
		{
			const string __id = "toLong.(B)J";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (b);
			var __rm = _members.StaticMethods.InvokeInt64Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='toLong' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("toLong", "(I)J", "")]
		public static unsafe long ToLong (int i)
		{
			const string __id = "toLong.(I)J";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (i);
			var __rm = _members.StaticMethods.InvokeInt64Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='Bytes']/method[@name='toShort' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("toShort", "(B)S", "")]
		public static unsafe short ToShort (sbyte b)
		{
			const string __id = "toShort.(B)S";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (b);
			var __rm = _members.StaticMethods.InvokeInt16Method (__id, __args);
			return __rm;
		}

	}
}
