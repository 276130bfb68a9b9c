using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Characteristics {

	/// <summary>
	/// One alarm time written to a cap; TCAlarmScheduler makes them from a medication's schedule.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.characteristics']/class[@name='AlarmTimerCharacteristic']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/characteristics/AlarmTimerCharacteristic", DoNotGenerateAcw=true)]
	public class AlarmTimerCharacteristic : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/characteristics/AlarmTimerCharacteristic", typeof (AlarmTimerCharacteristic));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// No C# constructor exists, so instances only wrap objects created on the Java side.
		/// </summary>
		protected AlarmTimerCharacteristic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// What a cap does when an alarm timer fires; TCDefaultAlarmActions gives the default set.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.characteristics']/class[@name='AlarmActionCharacteristic']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/characteristics/AlarmActionCharacteristic", DoNotGenerateAcw=true)]
	public class AlarmActionCharacteristic : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/characteristics/AlarmActionCharacteristic", typeof (AlarmActionCharacteristic));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Like AlarmTimerCharacteristic, this can only wrap an existing Java instance.
		/// </summary>
		protected AlarmActionCharacteristic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// Asks a cap for its history records from StartIndex to EndIndex, both included.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.characteristics']/class[@name='HistoryRequestCharacteristic']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/characteristics/HistoryRequestCharacteristic", DoNotGenerateAcw=true)]
	public class HistoryRequestCharacteristic : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/characteristics/HistoryRequestCharacteristic", typeof (HistoryRequestCharacteristic));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected HistoryRequestCharacteristic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk.characteristics']/class[@name='HistoryRequestCharacteristic']/constructor[@name='HistoryRequestCharacteristic' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register (".ctor", "(II)V", "")]
		public unsafe HistoryRequestCharacteristic (int startIndex, int endIndex) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when Java already made the instance and is activating this peer;
			// otherwise a second Java object would be built.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(II)V";
			// Argument order must match the (II)V signature, start first and then end. Swapping
			// them asks for a different range without any error.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (startIndex);
			__args [1] = new JniArgumentValue (endIndex);
			// Creation starts with the runtime type, and the handle is taken over before
			// FinishCreateInstance, so the Java constructor runs against this peer.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}

	/// <summary>
	/// How many minutes before an alarm time opening the cap still counts as the dose.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.characteristics']/class[@name='EarlyTimeLimitCharacteristic']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/characteristics/EarlyTimeLimitCharacteristic", DoNotGenerateAcw=true)]
	public class EarlyTimeLimitCharacteristic : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/characteristics/EarlyTimeLimitCharacteristic", typeof (EarlyTimeLimitCharacteristic));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected EarlyTimeLimitCharacteristic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk.characteristics']/class[@name='EarlyTimeLimitCharacteristic']/constructor[@name='EarlyTimeLimitCharacteristic' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register (".ctor", "(I)V", "")]
		public unsafe EarlyTimeLimitCharacteristic (int minutes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same activation check as in HistoryRequestCharacteristic.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The minutes value is passed through as a Java int with no range check on this side.
			__args [0] = new JniArgumentValue (minutes);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}
}
