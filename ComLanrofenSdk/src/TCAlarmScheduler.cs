/*
 * Lets managed code ask a Java TCAlarmScheduler object to turn medications and their schedule
 * entries into lists of AlarmTimerCharacteristic. Each overload converts its managed list
 * arguments into temporary Java list local references. It then invokes the Java method on this
 * object through the shared _members, using the method's name and JNI signature. The returned Java
 * list is wrapped as a managed IList that takes ownership of its local reference, and the
 * temporary argument references are deleted in finally. There are three overloads: one medication
 * with its schedule, one list of Pair objects, and two separate lists. The wrapper keeps no state
 * beyond its Java handle.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCAlarmScheduler']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCAlarmScheduler", DoNotGenerateAcw=true)]
	public sealed class TCAlarmScheduler : global::Java.Lang.Object {
		/// <summary>
		/// Java class handle for TCAlarmScheduler, resolved through _members.
		/// </summary>
		internal static IntPtr class_ref {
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
		/// Wraps an existing Java object. transfer decides whether this wrapper takes ownership of
		/// javaReference.
		/// </summary>
		internal TCAlarmScheduler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCAlarmScheduler']/constructor[@name='TCAlarmScheduler' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe TCAlarmScheduler () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already set, so a second Java instance is not
			// created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			try {
				// Calls the Java no-argument constructor for this object's runtime type. SetHandle
				// takes over the returned local reference before FinishCreateInstance completes
				// construction.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCAlarmScheduler']/method[@name='timersForMedication' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.TCMedication'] and parameter[2][@type='java.util.List&lt;com.lanrofen.sdk.TCScheduleEntry&gt;']]"
		[Register ("timersForMedication", "(Lcom/lanrofen/sdk/TCMedication;Ljava/util/List;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> TimersForMedication (global::Com.Lanrofen.Sdk.TCMedication? medication, global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.TCScheduleEntry>? schedule)
		{
			// Method name plus JNI signature: it takes a TCMedication and a List, and returns a
			// List.
			const string __id = "timersForMedication.(Lcom/lanrofen/sdk/TCMedication;Ljava/util/List;)Ljava/util/List;";
			// Copies the managed schedule into a new Java list local reference, which finally
			// deletes even if the call throws.
			var native_schedule = JavaList<global::Com.Lanrofen.Sdk.TCScheduleEntry>.ToLocalJniHandle (schedule);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null medication is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((medication == null) ? IntPtr.Zero : ((global::Java.Lang.Object) medication).Handle);
				__args [1] = new JniArgumentValue (native_schedule);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// TransferLocalRef hands the returned list reference to the managed wrapper, so it
				// is not deleted here.
				return JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the temporary argument list, whether the call returned or threw.
				JNIEnv.DeleteLocalRef (native_schedule);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCAlarmScheduler']/method[@name='timersForMedications' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;android.util.Pair&lt;com.lanrofen.sdk.TCMedication, java.util.List&lt;com.lanrofen.sdk.TCScheduleEntry&gt;&gt;&gt;']]"
		[Register ("timersForMedications", "(Ljava/util/List;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> TimersForMedications (global::System.Collections.Generic.IList<global::Android.Util.Pair>? schedules)
		{
			// The existing metadata comment gives the Java element type as a Pair of TCMedication
			// and a schedule list. The managed parameter is an untyped Pair, so the contents of
			// each Pair are not checked on this side.
			const string __id = "timersForMedications.(Ljava/util/List;)Ljava/util/List;";
			// Converts only the outer list into a Java local reference. The Pair elements are
			// already Java objects.
			var native_schedules = JavaList<global::Android.Util.Pair>.ToLocalJniHandle (schedules);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_schedules);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_schedules);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCAlarmScheduler']/method[@name='timersForMedications' and count(parameter)=2 and parameter[1][@type='java.util.List&lt;com.lanrofen.sdk.TCMedication&gt;'] and parameter[2][@type='java.util.List&lt;java.util.List&lt;com.lanrofen.sdk.TCScheduleEntry&gt;&gt;']]"
		[Register ("timersForMedications", "(Ljava/util/List;Ljava/util/List;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic> TimersForMedications (global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.TCMedication>? medications, global::System.Collections.Generic.IList<global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.TCScheduleEntry>>? schedules)
		{
			// Same Java method name as the Pair overload, told apart by its two-List signature.
			const string __id = "timersForMedications.(Ljava/util/List;Ljava/util/List;)Ljava/util/List;";
			var native_medications = JavaList<global::Com.Lanrofen.Sdk.TCMedication>.ToLocalJniHandle (medications);
			// Converts the outer list of schedule lists into one Java list handle, passed
			// alongside the medications list.
			var native_schedules = JavaList<global::System.Collections.Generic.IList<global::Com.Lanrofen.Sdk.TCScheduleEntry>>.ToLocalJniHandle (schedules);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_medications);
				__args [1] = new JniArgumentValue (native_schedules);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JavaList<global::Com.Lanrofen.Sdk.Characteristics.AlarmTimerCharacteristic>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both temporary argument lists are freed once the call finishes or throws.
				JNIEnv.DeleteLocalRef (native_medications);
				JNIEnv.DeleteLocalRef (native_schedules);
			}
		}

		/// <summary>
		/// Peer members for the Java class, shared by every instance and used for construction and
		/// method calls.
		/// </summary>
		private static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCAlarmScheduler", typeof (TCAlarmScheduler));
	}
}
