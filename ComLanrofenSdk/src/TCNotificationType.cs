/*
 * Wraps the Java enum com/lanrofen/sdk/TCNotificationType so managed code can read its three
 * constants and call the enum's static valueOf and values methods. Every member goes through the
 * static _members table, which resolves the enum's static fields and methods by name and JNI
 * signature.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCNotificationType']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCNotificationType", DoNotGenerateAcw=true)]
	public sealed class TCNotificationType : global::Java.Lang.Enum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCNotificationType", typeof (TCNotificationType));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCNotificationType']/field[@name='MissedDosage']"
		[Register ("MissedDosage")]
		public static global::Com.Lanrofen.Sdk.TCNotificationType MissedDosage {
			get {
				// Reads the Java static field on every get; TransferLocalRef hands the returned
				// local reference to GetObject, which then owns and releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCNotificationType> (_members.StaticFields.GetObjectValue ("MissedDosage.Lcom/lanrofen/sdk/TCNotificationType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCNotificationType']/field[@name='OnTimeDosage']"
		[Register ("OnTimeDosage")]
		public static global::Com.Lanrofen.Sdk.TCNotificationType OnTimeDosage {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCNotificationType> (_members.StaticFields.GetObjectValue ("OnTimeDosage.Lcom/lanrofen/sdk/TCNotificationType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCNotificationType']/field[@name='SyncRequired']"
		[Register ("SyncRequired")]
		public static global::Com.Lanrofen.Sdk.TCNotificationType SyncRequired {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCNotificationType> (_members.StaticFields.GetObjectValue ("SyncRequired.Lcom/lanrofen/sdk/TCNotificationType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the base Java.Lang.Enum class_ref so code in this binding gets the
		/// TCNotificationType class handle.
		/// </summary>
		internal new static IntPtr class_ref {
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
		/// Internal, so managed callers get instances only from Java, through the constant getters,
		/// ValueOf or Values.
		/// </summary>
		internal TCNotificationType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCNotificationType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/lanrofen/sdk/TCNotificationType;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCNotificationType ValueOf (string name)
		{
			// Creates a Java string local reference from the managed name; this method owns it and
			// must free it.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Java's Enum.valueOf throws when no constant has the given name, so an unmatched
				// name surfaces as an exception rather than null.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/lanrofen/sdk/TCNotificationType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCNotificationType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even if the call throws, so the temporary Java string does not stay in the
				// local reference table.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCNotificationType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/lanrofen/sdk/TCNotificationType;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCNotificationType[] Values ()
		{
			const string __id = "values.()[Lcom/lanrofen/sdk/TCNotificationType;";
			// No arguments, so null is passed instead of an argument array.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Converts the Java array into a managed TCNotificationType array; TransferLocalRef
			// lets GetArray release the Java array's local reference afterward.
			return (global::Com.Lanrofen.Sdk.TCNotificationType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Lanrofen.Sdk.TCNotificationType));
		}
	}
}
