/*
 * Gives read-only C# access to one history event held by a Java object. The class is sealed and
 * its only constructor is internal, so instances arrive from Java rather than being built in C#.
 * Every property forwards to a Java getter each time it is read; nothing is stored on the managed
 * side. Primitive results come back directly. The string and the TCCapStatus result are converted
 * from local references that the wrapper takes ownership of.
 */
using System;
using System.Collections.Generic;

namespace Com.Lanrofen.Sdk
{
	/// <summary>
	/// <para>This class contains the content of a GalvoTo history event. When using reliable</para>
	/// <para>history technology the GalvoTos memorize past events. The GalvoTo will continue</para>
	/// <para>to store events, event if it is disconnected. When connected again, the SDK will ask</para>
	/// <para>the GalvoTo to transmit the latest events since the last synchronization. The SDK then returns</para>
	/// <para>them in TCMedicationListener's onHistoryReceived(List&lt;TCFHistoryRecord&gt; records).</para>
	/// <para></para>
	/// </summary>
	/// <java-name>
	/// com/lanrofen/sdk/TCHistoryRecord
	/// </java-name>
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCHistoryRecord", DoNotGenerateAcw=true)]
	public sealed class TCHistoryRecord : global::Java.Lang.Object {
		/// <summary>
		/// Binds this wrapper to the Java class by its JNI name. The getters below look up their
		/// methods here by "name.signature" strings.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/lanrofen/sdk/TCHistoryRecord", typeof (TCHistoryRecord));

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
		/// Wraps a reference that already exists on the Java side. The transfer argument says
		/// whether this wrapper now owns that reference.
		/// </summary>
		internal TCHistoryRecord (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		/// <java-name>
		/// getBatteryLevel
		/// </java-name>
		public unsafe short BatteryLevel {
			// The JNI signature "()S" means no arguments and a Java short result, so the value
			// fits a C# short with no conversion.
			[global::Android.Runtime.Register ("getBatteryLevel", "()S", "")]
			get {
				const string __id = "getBatteryLevel.()S";
				// InvokeAbstract methods always make a virtual Java call. Because the class is
				// sealed, no managed override has to be kept out of the dispatch.
				return _members.InstanceMethods.InvokeAbstractInt16Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getCapCode
		/// </java-name>
		public unsafe string CapCode {
			[global::Android.Runtime.Register ("getCapCode", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCapCode.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string and releases the local
				// reference. A null Java string comes back as null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getCapStatus
		/// </java-name>
		public unsafe global::Com.Lanrofen.Sdk.TCCapStatus CapStatus {
			[global::Android.Runtime.Register ("getCapStatus", "()Lcom/lanrofen/sdk/TCCapStatus;", "")]
			get {
				const string __id = "getCapStatus.()Lcom/lanrofen/sdk/TCCapStatus;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// The returned object reference becomes a TCCapStatus wrapper that owns the local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCCapStatus> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getCloseDate
		/// </java-name>
		public unsafe long CloseDate {
			[global::Android.Runtime.Register ("getCloseDate", "()J", "")]
			get {
				const string __id = "getCloseDate.()J";
				// "J" is a Java long. The value is passed through unchanged; this code applies no
				// unit or epoch conversion.
				return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getId
		/// </java-name>
		public unsafe long Id {
			[global::Android.Runtime.Register ("getId", "()J", "")]
			get {
				const string __id = "getId.()J";
				return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
			}
		}

		/// <java-name>
		/// isInitial
		/// </java-name>
		public unsafe bool IsInitial {
			[global::Android.Runtime.Register ("isInitial", "()Z", "")]
			get {
				const string __id = "isInitial.()Z";
				// "Z" is a Java boolean, mapped straight to a C# bool.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		/// <java-name>
		/// isUnreliable
		/// </java-name>
		public unsafe bool IsUnreliable {
			[global::Android.Runtime.Register ("isUnreliable", "()Z", "")]
			get {
				const string __id = "isUnreliable.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		/// <java-name>
		/// getMedicationId
		/// </java-name>
		public unsafe long MedicationId {
			[global::Android.Runtime.Register ("getMedicationId", "()J", "")]
			get {
				const string __id = "getMedicationId.()J";
				return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getOpenDuration
		/// </java-name>
		public unsafe int OpenDuration {
			[global::Android.Runtime.Register ("getOpenDuration", "()I", "")]
			get {
				const string __id = "getOpenDuration.()I";
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getRecordIndex
		/// </java-name>
		public unsafe int RecordIndex {
			[global::Android.Runtime.Register ("getRecordIndex", "()I", "")]
			get {
				const string __id = "getRecordIndex.()I";
				// "I" is a Java int. The value is returned as is, with no range check on the
				// managed side.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getSlotIndex
		/// </java-name>
		public unsafe short SlotIndex {
			[global::Android.Runtime.Register ("getSlotIndex", "()S", "")]
			get {
				const string __id = "getSlotIndex.()S";
				return _members.InstanceMethods.InvokeAbstractInt16Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getTemperature
		/// </java-name>
		public unsafe short Temperature {
			[global::Android.Runtime.Register ("getTemperature", "()S", "")]
			get {
				const string __id = "getTemperature.()S";
				return _members.InstanceMethods.InvokeAbstractInt16Method (__id, this, null);
			}
		}

		/// <java-name>
		/// getTimeSinceClose
		/// </java-name>
		public unsafe long TimeSinceClose {
			[global::Android.Runtime.Register ("getTimeSinceClose", "()J", "")]
			get {
				const string __id = "getTimeSinceClose.()J";
				// Another Java long read on demand, so two reads can return different values if
				// the Java object changes between them.
				return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
			}
		}
	}
}
