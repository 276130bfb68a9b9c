/*
 * Wraps a Java enum of event kinds so C# code can use its constants through JNI. Each static
 * property reads the matching static field of the Java class and wraps the returned reference in a
 * managed TCEventType. ValueOf and Values forward to the Java enum's static valueOf and values
 * methods. All field and method lookups go through the shared _members table, which is keyed by
 * the Java class name.
 */
using System;

namespace Com.Lanrofen.Sdk
{
	/// <summary>
	/// <para>This enum represents all possible GalvoTo event types that can take place during runtime. </para>
	/// <para></para>
	/// </summary>
	/// <java-name>
	/// com/lanrofen/sdk/TCEventType
	/// </java-name>
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCEventType", DoNotGenerateAcw=true)]
	public sealed class TCEventType : global::Java.Lang.Enum {

		/// <java-name>
		/// BatteryStatusChanged
		/// </java-name>
		[global::Android.Runtime.Register ("BatteryStatusChanged")]
		public static global::Com.Lanrofen.Sdk.TCEventType BatteryStatusChanged {
			get {
				// The static field is read through JNI on every access, not cached in C#. The
				// local reference it returns is handed to GetObject with TransferLocalRef, so the
				// wrapper takes over the reference and the caller has nothing to release.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCEventType> (_members.StaticFields.GetObjectValue ("BatteryStatusChanged.Lcom/lanrofen/sdk/TCEventType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// BoxOpenedClosed
		/// </java-name>
		[global::Android.Runtime.Register ("BoxOpenedClosed")]
		public static global::Com.Lanrofen.Sdk.TCEventType BoxOpenedClosed {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCEventType> (_members.StaticFields.GetObjectValue ("BoxOpenedClosed.Lcom/lanrofen/sdk/TCEventType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// CapOpenedClosed
		/// </java-name>
		[global::Android.Runtime.Register ("CapOpenedClosed")]
		public static global::Com.Lanrofen.Sdk.TCEventType CapOpenedClosed {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCEventType> (_members.StaticFields.GetObjectValue ("CapOpenedClosed.Lcom/lanrofen/sdk/TCEventType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// NewHistoryRecords
		/// </java-name>
		[global::Android.Runtime.Register ("NewHistoryRecords")]
		public static global::Com.Lanrofen.Sdk.TCEventType NewHistoryRecords {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCEventType> (_members.StaticFields.GetObjectValue ("NewHistoryRecords.Lcom/lanrofen/sdk/TCEventType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw JNI class handle for the Java enum. The new modifier hides the base class member of
		/// the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type this wrapper stands for. The base compares them with the runtime type when
		/// it chooses between virtual and nonvirtual Java calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping an existing Java reference. The transfer value decides whether the
		/// wrapper owns that reference or only borrows it.
		/// </summary>
		internal TCEventType (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		/// <java-name>
		/// valueOf
		/// </java-name>
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/lanrofen/sdk/TCEventType;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCEventType ValueOf (string name)
		{
			// The name is copied into a new Java string for the call. Java's valueOf matches
			// constant names exactly and throws when no constant has that name.
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/lanrofen/sdk/TCEventType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCEventType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the temporary Java string in every case, including when valueOf throws, so
				// local references do not pile up in the JNI frame.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		/// <java-name>
		/// values
		/// </java-name>
		[global::Android.Runtime.Register ("values", "()[Lcom/lanrofen/sdk/TCEventType;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCEventType[] Values ()
		{
			const string __id = "values.()[Lcom/lanrofen/sdk/TCEventType;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Java's values returns a new array on each call. GetArray converts it into a managed
			// array of wrappers and takes ownership of the array's local reference.
			return (global::Com.Lanrofen.Sdk.TCEventType[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Lanrofen.Sdk.TCEventType));
		}

		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/lanrofen/sdk/TCEventType", typeof (TCEventType));
	}
}
