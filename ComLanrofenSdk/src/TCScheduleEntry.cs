using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk {

	/// <summary>
	/// <para>One dose time in a medication's schedule: a weekday (1 = Sunday to 7 = Saturday, as</para>
	/// <para>DateUtils.Weekday gives it) and a time of day in milliseconds since midnight.</para>
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCScheduleEntry']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCScheduleEntry", DoNotGenerateAcw=true)]
	public class TCScheduleEntry : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCScheduleEntry", typeof (TCScheduleEntry));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected TCScheduleEntry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCScheduleEntry']/constructor[@name='TCScheduleEntry' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
		[Register (".ctor", "(IJ)V", "")]
		public unsafe TCScheduleEntry (int weekday, long timeSinceMidnight) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A derived type may already have created the Java object, and then a second one must
			// not be made.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(IJ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (weekday);
			__args [1] = new JniArgumentValue (timeSinceMidnight);
			// GetType() is passed so that a managed subclass is created with its own registered
			// Java type.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			// This object takes over the new local reference, and the handle has to be set before
			// FinishCreateInstance runs.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Set by the manager when the entry is registered; RemoveScheduleEntry takes it.
		/// </summary>
		public unsafe long Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCScheduleEntry']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()J", "")]
			get {
				// The id is the Java method name plus its JNI signature: no parameters, returns a
				// long (J).
				const string __id = "getId.()J";
				return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
			}
		}
	}
}
