using System;
using Android.Runtime;

namespace Com.Lanrofen.Sdk
{
	/// <summary>
	/// Receives the result of a manager or monitor request: OnSuccess with the result object (a
	/// medication, a list, a link result, ...), or OnError with the reason the kit refused it.
	/// </summary>
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanrofen.sdk']/interface[@name='Callback']"
	[Register ("com/lanrofen/sdk/Callback", "", "Com.Lanrofen.Sdk.ICallbackInvoker")]
	public interface ICallback : IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// Java reaches these through the connector by method and assembly name, so renaming a
		/// Get…Handler method breaks dispatch.
		/// </summary>
		[Register ("onSuccess", "(Ljava/lang/Object;)V", "GetOnSuccess_Ljava_lang_Object_Handler:Com.Lanrofen.Sdk.ICallbackInvoker, ZennoRex")]
		void OnSuccess (global::Java.Lang.Object p0);

		[Register ("onError", "(Ljava/lang/String;)V", "GetOnError_Ljava_lang_String_Handler:Com.Lanrofen.Sdk.ICallbackInvoker, ZennoRex")]
		void OnError (string p0);
	}

	/// <summary>
	/// Lets C# call a Java-implemented Callback; class and method IDs are resolved from the wrapped
	/// instance.
	/// </summary>
	[global::Android.Runtime.Register ("com/lanrofen/sdk/Callback", DoNotGenerateAcw=true)]
	internal class ICallbackInvoker : global::Java.Lang.Object, ICallback {
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static ICallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ICallback> (handle, transfer);
		}

		/// <summary>
		/// Throws before wrapping if the handle is not a com.lanrofen.sdk.Callback.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lanrofen.sdk.Callback"));
			return handle;
		}

		/// <summary>
		/// Zeroing after the delete keeps a repeated Dispose from freeing the global reference
		/// twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Promotes the local class reference to global so it stays valid after this frame,
			// then frees the local one.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onSuccess_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetOnSuccess_Ljava_lang_Object_Handler ()
		{
			if (cb_onSuccess_Ljava_lang_Object_ == null)
				cb_onSuccess_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSuccess_Ljava_lang_Object_);
			return cb_onSuccess_Ljava_lang_Object_;
		}

		static void n_OnSuccess_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICallback __this = global::Java.Lang.Object.GetObject<ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// p0 is whatever Java passed, wrapped as a plain Java.Lang.Object without taking
			// ownership.
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSuccess (p0);
		}
#pragma warning restore 0169

		IntPtr id_onSuccess_Ljava_lang_Object_;
		public unsafe void OnSuccess (global::Java.Lang.Object p0)
		{
			if (id_onSuccess_Ljava_lang_Object_ == IntPtr.Zero)
				id_onSuccess_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "onSuccess", "(Ljava/lang/Object;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSuccess_Ljava_lang_Object_, __args);
		}

		static Delegate cb_onError_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnError_Ljava_lang_String_Handler ()
		{
			if (cb_onError_Ljava_lang_String_ == null)
				cb_onError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Ljava_lang_String_);
			return cb_onError_Ljava_lang_String_;
		}

		static void n_OnError_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICallback __this = global::Java.Lang.Object.GetObject<ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string, and the reference stays with the
			// caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0);
		}
#pragma warning restore 0169

		IntPtr id_onError_Ljava_lang_String_;
		public unsafe void OnError (string p0)
		{
			if (id_onError_Ljava_lang_String_ == IntPtr.Zero)
				id_onError_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/String;)V");
			// NewString makes a local reference that must be freed after the call; otherwise each
			// OnError leaks one.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/Callback", typeof (ICallbackInvoker));
	}
}
