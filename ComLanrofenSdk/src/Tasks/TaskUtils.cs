/*
 * Binds a Java class to .NET so managed code can create it and call its static method that takes a
 * task and returns an object. Every member resolves through one shared peer-members table keyed by
 * the Java class name; the static method packs the task's handle into a one-slot argument buffer,
 * invokes the Java method and wraps the returned reference as a managed object.
 */
using System;
using Android.Runtime;

namespace Com.Lanrofen.Sdk.Tasks {
	[global::Android.Runtime.Register ("com/lanrofen/sdk/tasks/TaskUtils", DoNotGenerateAcw=true)]
	public sealed class TaskUtils : global::Java.Lang.Object {
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		internal TaskUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TaskUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) {
			// If a handle is already attached, a second Java instance is not created.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference o;
			o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// This object takes ownership of the local reference produced by creation.
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		static readonly global::Java.Interop.JniPeerMembers _members =
			new global::Android.Runtime.XAPeerMembers ("com/lanrofen/sdk/tasks/TaskUtils", typeof (TaskUtils));

		[global::Android.Runtime.Register ("wait", "(Lcom/lanrofen/sdk/bolts/Task;)Ljava/lang/Object;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		public static unsafe global::Java.Lang.Object Wait (global::Com.Lanrofen.Sdk.Bolts.Task task)
		{
			const string __id = "wait.(Lcom/lanrofen/sdk/bolts/Task;)Ljava/lang/Object;";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A null task reaches Java as a null reference, IntPtr.Zero.
			__args [0] = new global::Java.Interop.JniArgumentValue ((task == null) ? IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
			// TransferLocalRef hands ownership of the returned local reference to the managed
			// wrapper.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.StaticMethods.InvokeObjectMethod (__id, __args).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
