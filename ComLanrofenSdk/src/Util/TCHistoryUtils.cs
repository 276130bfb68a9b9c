/*
 * Exposes the Java class com/lanrofen/sdk/util/TCHistoryUtils to C#, with two static methods that
 * take managed lists. Each method converts its IList argument into a Java list local reference,
 * calls the Java static method through the shared _members table, and deletes that reference in a
 * finally block so it is released even if the call throws. Unlike the sealed peers, this class can
 * be subclassed, and its protected constructor wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

using Android.Util;
using Java.Util;
using Java.Util.Concurrent;
using Java.Lang;

namespace Com.Lanrofen.Sdk.Util
{
    [Register("com/lanrofen/sdk/util/TCHistoryUtils", DoNotGenerateAcw=true)]
	public class TCHistoryUtils : Java.Lang.Object {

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
		/// Lets subclasses wrap an existing Java reference, with ownership decided by transfer.
		/// </summary>
		protected TCHistoryUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/util/TCHistoryUtils", typeof (TCHistoryUtils));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCHistoryUtils']/constructor[@name='TCHistoryUtils' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
		public unsafe TCHistoryUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object when one is already attached to this peer.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCHistoryUtils']/method[@name='getMinRecordsIndex' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.lanrofen.sdk.util.TCHistoryRecord&gt;']]"
        [Register("getMinRecordsIndex", "(Ljava/util/List;)I", "")]
		public static unsafe int GetMinRecordsIndex (global::System.Collections.Generic.IList<TCHistoryRecord> historyRecords)
		{
			const string __id = "getMinRecordsIndex.(Ljava/util/List;)I";
			// Converts the managed list of TCHistoryRecord into a Java list local reference, which
			// this method owns and must delete.
			IntPtr native_historyRecords = global::Android.Runtime.JavaList<TCHistoryRecord>.ToLocalJniHandle (historyRecords);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_historyRecords);
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __rm;
			} finally {
				// Released here whatever the outcome, so repeated calls do not pile up local
				// references.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_historyRecords);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='TCHistoryUtils']/method[@name='getMissingIndexes' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='java.util.List&lt;java.lang.Integer&gt;']]"
        [Register("getMissingIndexes", "(IILjava/util/List;)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<Android.Util.Pair> GetMissingIndexes (int startIndex, int endIndex, global::System.Collections.Generic.IList<global::Java.Lang.Integer> indexes)
		{
			const string __id = "getMissingIndexes.(IILjava/util/List;)Ljava/util/List;";
			IntPtr native_indexes = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (indexes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// startIndex and endIndex are passed as Java ints, and the list of Integer follows
				// as an object reference.
				__args [0] = new JniArgumentValue (startIndex);
				__args [1] = new JniArgumentValue (endIndex);
				__args [2] = new JniArgumentValue (native_indexes);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned Java List and takes over its local reference; its elements
				// are read as Android.Util.Pair.
				return global::Android.Runtime.JavaList<global::Android.Util.Pair>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_indexes);
			}
		}

	}
}
