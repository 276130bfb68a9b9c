/*
 * Holds a medication and a device together as a Java object with two public fields, seen from C#
 * as read/write properties. Getters and setters read and write those Java fields directly through
 * JNI, so no state is kept in C#. The public constructor creates the Java object by calling its
 * two-argument Java constructor. Subclasses can derive from this class, and the constructor passes
 * the runtime type on so that Java creates the matching class.
 */
using System;

namespace Com.Lanrofen.Sdk
{
	/// <summary>
	/// <para>This class contains a pairing between a Medication and a GalvoTo device successfully</para>
	/// <para>linked.</para>
	/// <para></para>
	/// </summary>
	/// <java-name>
	/// com/lanrofen/sdk/TCLinkResult
	/// </java-name>
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCLinkResult", DoNotGenerateAcw=true)]
	public class TCLinkResult : global::Java.Lang.Object {
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/lanrofen/sdk/TCLinkResult", typeof (TCLinkResult));

		/// <java-name>
		/// device
		/// </java-name>
		[global::Android.Runtime.Register ("device")]
		public global::Com.Lanrofen.Sdk.TCDevice Device {
			get {
				// Reads the Java field on each access and wraps the result as a TCDevice. The new
				// wrapper takes ownership of the local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCDevice> (_members.InstanceFields.GetObjectValue ("device.Lcom/lanrofen/sdk/TCDevice;", this).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				// A temporary local reference is created for the value. The finally block frees it
				// even if SetValue throws; the Java field keeps its own reference to the object.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("device.Lcom/lanrofen/sdk/TCDevice;", this, new global::Java.Interop.JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// medication
		/// </java-name>
		[global::Android.Runtime.Register ("medication")]
		public global::Com.Lanrofen.Sdk.TCMedication Medication {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (_members.InstanceFields.GetObjectValue ("medication.Lcom/lanrofen/sdk/TCMedication;", this).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("medication.Lcom/lanrofen/sdk/TCMedication;", this, new global::Java.Interop.JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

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

		protected TCLinkResult (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCLinkResult']/constructor[@name='TCLinkResult' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.TCMedication'] and parameter[2][@type='com.lanrofen.sdk.TCDevice']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/TCDevice;)V", "")]
		public unsafe TCLinkResult (global::Com.Lanrofen.Sdk.TCMedication medication, global::Com.Lanrofen.Sdk.TCDevice device)
			: base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// Skips Java construction if a handle is already set, which happens when this
			// constructor runs for an instance that Java created and is now activating in C#.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			// A null argument is passed as a zero handle, which Java receives as null.
			__args [0] = new global::Java.Interop.JniArgumentValue ((medication == null) ? IntPtr.Zero : ((global::Java.Lang.Object) medication).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
			// StartCreateInstance allocates the Java object for GetType(), so a managed subclass
			// gets its own Java class. SetHandle then adopts the new reference.
			// FinishCreateInstance runs the Java constructor with the arguments, and it has to
			// come after SetHandle so the instance is already bound.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/TCDevice;)V", GetType (), __args);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/TCDevice;)V", this, __args);
		}
	}
}
