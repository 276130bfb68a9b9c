/*
 * Exposes the Java class com/lanrofen/sdk/util/DateUtils to C#: two day-length constants, copied
 * in as C# constants, and two static methods that pass a Java Date's handle to the Java side and
 * return its long or int result. The constants agree with each other: SecondsPerDay is 24 × 60 ×
 * 60 = 86400, and MillisPerDay is 86400 × 1000 = 86400000. There is no public constructor, so
 * instances only arise by wrapping an existing Java reference.
 */
using System;

using Android.Runtime;
using Java.Interop;

using Java.Util;
using Java.Lang;

namespace Com.Lanrofen.Sdk.Util
{
    [Register("com/lanrofen/sdk/util/DateUtils", DoNotGenerateAcw = true)]
	public sealed class DateUtils : Java.Lang.Object {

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
		/// The only way to get an instance: it wraps a Java reference, taking ownership as transfer
		/// says.
		/// </summary>
		internal DateUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		
		/// <summary>
		/// Shared by both static methods to look up the Java class and each method by its
		/// name-and-signature key.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/util/DateUtils", typeof (DateUtils));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='DateUtils']/field[@name='MILLIS_PER_DAY']"
		[Register ("MILLIS_PER_DAY")]
		public const long MillisPerDay = (long) 86400000;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='DateUtils']/field[@name='SECONDS_PER_DAY']"
		[Register ("SECONDS_PER_DAY")]
		public const long SecondsPerDay = (long) 86400;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='DateUtils']/method[@name='timeSinceMidnight' and count(parameter)=1 and parameter[1][@type='java.util.Date']]"
		[Register ("timeSinceMidnight", "(Ljava/util/Date;)J", "")]
		public static unsafe long TimeSinceMidnight (global::Java.Util.Date date)
		{
			const string __id = "timeSinceMidnight.(Ljava/util/Date;)J";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null date is passed as a null Java reference.
			__args [0] = new JniArgumentValue (date == null ? IntPtr.Zero : ((global::Java.Lang.Object) date).Handle);
			var __rm = _members.StaticMethods.InvokeInt64Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.util']/class[@name='DateUtils']/method[@name='weekday' and count(parameter)=1 and parameter[1][@type='java.util.Date']]"
		[Register ("weekday", "(Ljava/util/Date;)I", "")]
		public static unsafe int Weekday (global::Java.Util.Date date)
		{
			const string __id = "weekday.(Ljava/util/Date;)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (date == null ? IntPtr.Zero : ((global::Java.Lang.Object) date).Handle);
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}}
}
