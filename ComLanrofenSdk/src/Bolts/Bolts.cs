using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Bolts {

	/// <summary>
	/// The result of an asynchronous kit request; TaskUtils.Wait reads it.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bolts']/class[@name='Task']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/bolts/Task", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"TResult"})]
	public class Task : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bolts/Task", typeof (Task));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// The runtime uses this to wrap a Task returned from Java; C# has no public way to create
		// one.
		protected Task (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// A holder that CaptureUtils.CaptureTask puts a task's result in.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bolts']/class[@name='Capture']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/bolts/Capture", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public class Capture : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/bolts/Capture", typeof (Capture));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Capture (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanrofen.sdk.bolts']/class[@name='Capture']/constructor[@name='Capture' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Capture () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when Java created the instance and is activating this peer, so
			// no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The handle must be set before FinishCreateInstance so the constructor runs against
			// this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bolts']/class[@name='Capture']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// The wrapper takes over the returned local reference. The result is a plain
			// Java.Lang.Object, so callers cast it.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
