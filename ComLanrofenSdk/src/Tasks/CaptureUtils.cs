/*
 * Managed wrapper for a Java utility class: CaptureTask hands a Capture and a Task to the Java
 * static captureTask method and returns whatever Java object it produces. A no-argument
 * constructor can also create a Java instance. All class and method lookups go through the one
 * static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Tasks {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.tasks']/class[@name='CaptureUtils']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/tasks/CaptureUtils", DoNotGenerateAcw=true)]
	public sealed class CaptureUtils : global::Java.Lang.Object {

		/// <summary>
		/// Binds this type to the Java class by its JNI name. Every property and call below
		/// resolves class and method IDs through this table, so the name string must match the Java
		/// class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/tasks/CaptureUtils", typeof (CaptureUtils));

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

		internal CaptureUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk.tasks']/class[@name='CaptureUtils']/constructor[@name='CaptureUtils' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CaptureUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java instance is already bound to this peer, so no second
			// one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Allocates the Java object and attaches its local reference to this peer before
				// the Java constructor runs. FinishCreateInstance invokes ()V on the object this
				// peer now holds.
				var o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.tasks']/class[@name='CaptureUtils']/method[@name='captureTask' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.bolts.Capture'] and parameter[2][@type='com.lanrofen.sdk.bolts.Task&lt;TResult&gt;']]"
		[Register ("captureTask", "(Lcom/lanrofen/sdk/bolts/Capture;Lcom/lanrofen/sdk/bolts/Task;)Ljava/lang/Object;", "")]
		[global::Java.Interop.JavaTypeParameters (new [] {"TResult"})]
		public static unsafe global::Java.Lang.Object CaptureTask (global::Com.Lanrofen.Sdk.Bolts.Capture capture, global::Com.Lanrofen.Sdk.Bolts.Task task)
		{
			const string __id = "captureTask.(Lcom/lanrofen/sdk/bolts/Capture;Lcom/lanrofen/sdk/bolts/Task;)Ljava/lang/Object;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				// A null capture or task is passed as a null Java reference. Both handles are
				// borrowed from their wrappers, so nothing is released afterwards.
				__args [0] = new JniArgumentValue (capture == null ? IntPtr.Zero : ((global::Java.Lang.Object) capture).Handle);
				__args [1] = new JniArgumentValue (task == null ? IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef gives the returned local reference to the new wrapper, which
				// then owns it.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
