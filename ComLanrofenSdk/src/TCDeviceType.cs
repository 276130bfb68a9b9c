/*
 * Exposes a Java enum to .NET code through JNI, so each value seen from C# wraps a Java object.
 * One static member table, built from the Java class name and this managed type, backs the
 * class-handle properties and every static call and field read. ValueOf and Values call the enum's
 * static Java methods, while Box and Cap each fetch one constant by reading a static field and
 * wrapping the returned reference.
 */
using System;

namespace Com.Lanrofen.Sdk {
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCDeviceType", DoNotGenerateAcw=true)]
	public sealed class TCDeviceType : global::Java.Lang.Enum {


		/// <summary>
		/// Returns the JNI handle of the Java class resolved through the shared member table;
		/// ThresholdClass returns the same handle.
		/// </summary>
		new internal static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		protected override nint ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether the wrapper takes over that
		/// reference.
		/// </summary>
		internal TCDeviceType (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/lanrofen/sdk/TCDeviceType", typeof (TCDeviceType));

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/lanrofen/sdk/TCDeviceType;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCDeviceType? ValueOf (string? name)
		{
			// The name is copied into a new Java string whose local reference must be released,
			// which the finally block does even if the call throws.
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/lanrofen/sdk/TCDeviceType;";
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef hands the returned local reference to the wrapper, so no
				// separate delete is needed here.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCDeviceType>(__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCDeviceType']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/lanrofen/sdk/TCDeviceType;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCDeviceType [] Values ()
		{
			const string __id = "values.()[Lcom/lanrofen/sdk/TCDeviceType;";
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// The Java array becomes a managed array of wrappers, and its local reference is
				// handed over for release.
				return (global::Com.Lanrofen.Sdk.TCDeviceType[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Lanrofen.Sdk.TCDeviceType));
			} finally {
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCDeviceType']/field[@name='Box']"
		[global::Android.Runtime.Register ("Box")]
		public static global::Com.Lanrofen.Sdk.TCDeviceType Box {
			get {
				// Each get reads the static field again instead of caching the wrapper in a field.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCDeviceType>(_members.StaticFields.GetObjectValue ("Box.Lcom/lanrofen/sdk/TCDeviceType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCDeviceType']/field[@name='Cap']"
		[global::Android.Runtime.Register ("Cap")]
		public static global::Com.Lanrofen.Sdk.TCDeviceType Cap {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCDeviceType>(_members.StaticFields.GetObjectValue ("Cap.Lcom/lanrofen/sdk/TCDeviceType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
