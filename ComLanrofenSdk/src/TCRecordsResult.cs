using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk {

	/// <summary>
	/// The records a monitored cap delivered in one update, as the records-update listener gets them.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCRecordsResult']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCRecordsResult", DoNotGenerateAcw=true)]
	public class TCRecordsResult : global::Java.Lang.Object {
		/// <summary>
		/// Binds this managed type to the Java class com/lanrofen/sdk/TCRecordsResult; member calls
		/// resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCRecordsResult", typeof (TCRecordsResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Called by the runtime to wrap a Java object made elsewhere; transfer says whether this
		/// wrapper owns the reference.
		/// </summary>
		protected TCRecordsResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
