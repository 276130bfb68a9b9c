/*
 * Exposes a Java medication builder to managed code through JNI, so that callers can set up a
 * TCMedication and then build it. Each setter passes its one argument to the Java method of the
 * same name. The builder reference that Java returns is wrapped again, so calls can be chained
 * before Build returns a TCMedication wrapper. From starts the chain from an existing TCMedication
 * instead of the constructor. Every call resolves its Java class and method IDs through one shared
 * static peer-members table. Each virtual method also has a cached static delegate and an n_
 * callback, which let Java reach overrides in managed subclasses.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk {

	/// <summary>
	/// <para><c> TCMedicationBuilder </c> can be used to conviniently create <c> TCMedication </c> objects</para>
	/// </summary>
	/// <java-name>
	/// com/lanrofen/sdk/TCMedicationBuilder
	/// </java-name>
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCMedicationBuilder", DoNotGenerateAcw=true)]
	public class TCMedicationBuilder : global::Java.Lang.Object {
		/// <summary>
		/// Keyed by the Java class name and the managed type; every instance and static call below
		/// resolves its method ID through this table, so the class name string must match the Java
		/// class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCMedicationBuilder", typeof (TCMedicationBuilder));

		/// <summary>
		/// Hides the base member with new so that code naming this class gets this class's Java
		/// class handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base object which Java class and managed type
		/// this wrapper stands for, so calls on this exact type can be told apart from calls on
		/// managed subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer states whether this wrapper takes ownership
		/// of that reference or only borrows it.
		/// </summary>
		protected TCMedicationBuilder (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds the delegate handed to Java for build; it stays null until the handler is first
		/// asked for it.
		/// </summary>
		static Delegate cb_build;
#pragma warning disable 0169
		static Delegate GetBuildHandler ()
		{
			// Created lazily on first request and reused afterwards, so Java always gets the same
			// delegate.
			if (cb_build == null)
				cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
			return cb_build;
		}

		/// <summary>
		/// Entry point when Java calls build on an object whose managed type overrides Build;
		/// DoNotTransfer is used because Java still owns native__this.
		/// </summary>
		static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedicationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a local JNI reference, which Java receives as the
			// method's return value.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Build ());
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TCMedicationBuilder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means this instance is already bound to a Java object, so no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing GetType() lets a managed subclass create an instance of its own Java class
			// rather than this one.
			var __result = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The local reference is handed to the wrapper with TransferLocalRef before
			// FinishCreateInstance runs the ()V constructor on the new Java object.
			SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		[global::Android.Runtime.Register ("build", "()Lcom/lanrofen/sdk/TCMedication;", "GetBuildHandler")]
		public virtual unsafe global::Com.Lanrofen.Sdk.TCMedication Build ()
		{
			// The id is the Java method name, a dot, then the JNI signature; if it does not match
			// the Java method exactly, the method lookup fails.
			const string __id = "build.()Lcom/lanrofen/sdk/TCMedication;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef makes the wrapper own the returned local reference, so the caller
			// must not release it.
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("from", "(Lcom/lanrofen/sdk/TCMedication;)Lcom/lanrofen/sdk/TCMedicationBuilder;", "")]
		public static unsafe global::Com.Lanrofen.Sdk.TCMedicationBuilder From (global::Com.Lanrofen.Sdk.TCMedication medication)
		{
			const string __id = "from.(Lcom/lanrofen/sdk/TCMedication;)Lcom/lanrofen/sdk/TCMedicationBuilder;";
			var __args = stackalloc JniArgumentValue [1];
			// A null medication is passed as IntPtr.Zero, which Java receives as null; how Java
			// treats that case is decided on the Java side.
			__args [0] = new JniArgumentValue ((medication == null) ? IntPtr.Zero : ((global::Java.Lang.Object) medication).Handle);
			// Static call: no instance is passed, only the argument array.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setDosageAllowance_J;
#pragma warning disable 0169
		static Delegate GetSetDosageAllowance_JHandler ()
		{
			if (cb_setDosageAllowance_J == null)
				cb_setDosageAllowance_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetDosageAllowance_J);
			return cb_setDosageAllowance_J;
		}

		/// <summary>
		/// Java's long arrives here as a C# long; both are 64-bit, so no conversion or range check
		/// is needed.
		/// </summary>
		static IntPtr n_SetDosageAllowance_J (IntPtr jnienv, IntPtr native__this, long dosageAllowance)
		{
			global::Com.Lanrofen.Sdk.TCMedicationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetDosageAllowance (dosageAllowance));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setDosageAllowance", "(J)Lcom/lanrofen/sdk/TCMedicationBuilder;", "GetSetDosageAllowance_JHandler")]
		public virtual unsafe global::Com.Lanrofen.Sdk.TCMedicationBuilder SetDosageAllowance (long dosageAllowance)
		{
			const string __id = "setDosageAllowance.(J)Lcom/lanrofen/sdk/TCMedicationBuilder;";
			var __args = stackalloc JniArgumentValue [1];
			// The value is passed unchanged as the single J argument; for example, 3 arrives in
			// Java as 3L.
			__args [0] = new JniArgumentValue (dosageAllowance);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetName_Ljava_lang_String_Handler ()
		{
			if (cb_setName_Ljava_lang_String_ == null)
				cb_setName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetName_Ljava_lang_String_);
			return cb_setName_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for a Java call to setName on an object whose managed type overrides
		/// SetName.
		/// </summary>
		static IntPtr n_SetName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name)
		{
			global::Com.Lanrofen.Sdk.TCMedicationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string; DoNotTransfer leaves the reference
			// owned by Java.
			string name = global::Android.Runtime.JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetName (name));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setName", "(Ljava/lang/String;)Lcom/lanrofen/sdk/TCMedicationBuilder;", "GetSetName_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Lanrofen.Sdk.TCMedicationBuilder SetName (string name)
		{
			// Creates a Java String local reference that exists only for the duration of this
			// call.
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				const string __id = "setName.(Ljava/lang/String;)Lcom/lanrofen/sdk/TCMedicationBuilder;";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The local reference is deleted in finally, so it is released even when the Java
				// call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		static Delegate cb_setPillsPerBottle_F;
#pragma warning disable 0169
		static Delegate GetSetPillsPerBottle_FHandler ()
		{
			if (cb_setPillsPerBottle_F == null)
				cb_setPillsPerBottle_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, IntPtr>) n_SetPillsPerBottle_F);
			return cb_setPillsPerBottle_F;
		}

		/// <summary>
		/// The Java float arrives as a 32-bit C# float, so fractional counts such as 0.5 pass
		/// through unchanged.
		/// </summary>
		static IntPtr n_SetPillsPerBottle_F (IntPtr jnienv, IntPtr native__this, float pillsPerBottle)
		{
			global::Com.Lanrofen.Sdk.TCMedicationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetPillsPerBottle (pillsPerBottle));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setPillsPerBottle", "(F)Lcom/lanrofen/sdk/TCMedicationBuilder;", "GetSetPillsPerBottle_FHandler")]
		public virtual unsafe global::Com.Lanrofen.Sdk.TCMedicationBuilder SetPillsPerBottle (float pillsPerBottle)
		{
			const string __id = "setPillsPerBottle.(F)Lcom/lanrofen/sdk/TCMedicationBuilder;";
			var __args = stackalloc JniArgumentValue [1];
			// Passed as the single F argument with no rounding or validation on this side.
			__args [0] = new JniArgumentValue (pillsPerBottle);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setPillsPerDosage_F;
#pragma warning disable 0169
		static Delegate GetSetPillsPerDosage_FHandler ()
		{
			if (cb_setPillsPerDosage_F == null)
				cb_setPillsPerDosage_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, IntPtr>) n_SetPillsPerDosage_F);
			return cb_setPillsPerDosage_F;
		}

		static IntPtr n_SetPillsPerDosage_F (IntPtr jnienv, IntPtr native__this, float pillsPerDosage)
		{
			global::Com.Lanrofen.Sdk.TCMedicationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetPillsPerDosage (pillsPerDosage));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setPillsPerDosage", "(F)Lcom/lanrofen/sdk/TCMedicationBuilder;", "GetSetPillsPerDosage_FHandler")]
		public virtual unsafe global::Com.Lanrofen.Sdk.TCMedicationBuilder SetPillsPerDosage (float pillsPerDosage)
		{
			const string __id = "setPillsPerDosage.(F)Lcom/lanrofen/sdk/TCMedicationBuilder;";
			var __args = stackalloc JniArgumentValue [1];
			// Same path as SetPillsPerBottle: one float argument, a virtual Java call, then the
			// returned builder is wrapped.
			__args [0] = new JniArgumentValue (pillsPerDosage);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setPillsRemaining_F;
#pragma warning disable 0169
		static Delegate GetSetPillsRemaining_FHandler ()
		{
			if (cb_setPillsRemaining_F == null)
				cb_setPillsRemaining_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, IntPtr>) n_SetPillsRemaining_F);
			return cb_setPillsRemaining_F;
		}

		static IntPtr n_SetPillsRemaining_F (IntPtr jnienv, IntPtr native__this, float pillsRemaining)
		{
			global::Com.Lanrofen.Sdk.TCMedicationBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetPillsRemaining (pillsRemaining));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setPillsRemaining", "(F)Lcom/lanrofen/sdk/TCMedicationBuilder;", "GetSetPillsRemaining_FHandler")]
		public virtual unsafe global::Com.Lanrofen.Sdk.TCMedicationBuilder SetPillsRemaining (float pillsRemaining)
		{
			const string __id = "setPillsRemaining.(F)Lcom/lanrofen/sdk/TCMedicationBuilder;";
			var __args = stackalloc JniArgumentValue [1];
			// The remaining count goes to Java as given; any range rules for it are enforced, if
			// at all, by the Java method.
			__args [0] = new JniArgumentValue (pillsRemaining);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The wrapped return value is the builder Java hands back, which lets this setter be
			// chained like the others.
			return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
