/*
 * Exposes a Java medication object to C# through virtual read-only properties that a managed
 * subclass can override. Each property has four parts: a getter that calls the Java method, a
 * static n_ callback that Java invokes, a cached delegate field, and a connector method named in
 * the Register attribute. When a C# subclass overrides a property, Java calls to that getter go
 * through the connector's delegate to the n_ callback, which reads the managed property. The base
 * getters use virtual invocation, so the Java implementation is still reached for types that do
 * not override.
 */
using System;
using Android.Runtime;

namespace Com.Lanrofen.Sdk
{
	/// <summary>
	/// <para>This class contains information about a medication.</para>
	/// <para></para>
	/// </summary>
	/// <java-name>
	/// com/lanrofen/sdk/TCMedication
	/// </java-name>
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCMedication", DoNotGenerateAcw=true)]
	public class TCMedication : global::Java.Lang.Object {
		/// <summary>
		/// Lookup table keyed by the Java class name. ThresholdType comes from it and drives the
		/// virtual-versus-nonvirtual choice in the getters.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/lanrofen/sdk/TCMedication", typeof (TCMedication));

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
		/// Protected, so wrapping an existing Java reference is open to subclasses as well.
		/// </summary>
		protected TCMedication (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Holds the delegate built by the connector. It stays null until Java first needs the
		/// callback, and is reused after that.
		/// </summary>
		static Delegate cb_getDosageAllowance;
#pragma warning disable 0169
		/// <summary>
		/// Nothing in this class calls the connector; the runtime finds it through the name given
		/// in the getter's Register attribute. It creates the wrapped delegate only once, so later
		/// registrations share the same instance.
		/// </summary>
		static Delegate GetGetDosageAllowanceHandler ()
		{
			if (cb_getDosageAllowance == null)
				cb_getDosageAllowance = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetDosageAllowance);
			return cb_getDosageAllowance;
		}

		/// <summary>
		/// Java calls this when it runs getDosageAllowance on an object backed by a managed
		/// subclass. Java still owns the this reference, so it is wrapped with DoNotTransfer. The
		/// value then comes from the managed property, which runs any C# override.
		/// </summary>
		static long n_GetDosageAllowance (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.DosageAllowance;
		}
#pragma warning restore 0169

		/// <java-name>
		/// getDosageAllowance
		/// </java-name>
		public virtual unsafe long DosageAllowance {
			// The third Register argument names the connector. This is how an override of the
			// property gets hooked into Java's method table.
			[global::Android.Runtime.Register ("getDosageAllowance", "()J", "GetGetDosageAllowanceHandler")]
			get {
				const string __id = "getDosageAllowance.()J";
				// InvokeVirtual makes a virtual Java call when the runtime type equals
				// ThresholdType. For a subclass it makes a nonvirtual call to the Java base
				// method, so a C# override that calls the base getter does not loop back into
				// itself.
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
		}

		static Delegate cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetId);
			return cb_getId;
		}

		static long n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}
#pragma warning restore 0169

		/// <java-name>
		/// getId
		/// </java-name>
		public virtual unsafe long Id {
			[global::Android.Runtime.Register ("getId", "()J", "GetGetIdHandler")]
			get {
				const string __id = "getId.()J";
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
		}

		static Delegate cb_getLinkedCapCode;
#pragma warning disable 0169
		static Delegate GetGetLinkedCapCodeHandler ()
		{
			if (cb_getLinkedCapCode == null)
				cb_getLinkedCapCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLinkedCapCode);
			return cb_getLinkedCapCode;
		}

		static IntPtr n_GetLinkedCapCode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string whose local reference is
			// returned to the Java caller, which then owns it.
			return global::Android.Runtime.JNIEnv.NewString (__this.LinkedCapCode);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getLinkedCapCode
		/// </java-name>
		public virtual unsafe string LinkedCapCode {
			[global::Android.Runtime.Register ("getLinkedCapCode", "()Ljava/lang/String;", "GetGetLinkedCapCodeHandler")]
			get {
				const string __id = "getLinkedCapCode.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The Java string result is copied into a managed string, and its local reference
				// is released.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		/// <java-name>
		/// getName
		/// </java-name>
		public virtual unsafe string Name {
			[global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPillsPerBottle;
#pragma warning disable 0169
		static Delegate GetGetPillsPerBottleHandler ()
		{
			if (cb_getPillsPerBottle == null)
				cb_getPillsPerBottle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetPillsPerBottle);
			return cb_getPillsPerBottle;
		}

		static float n_GetPillsPerBottle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.PillsPerBottle;
		}
#pragma warning restore 0169

		/// <java-name>
		/// getPillsPerBottle
		/// </java-name>
		public virtual unsafe float PillsPerBottle {
			[global::Android.Runtime.Register ("getPillsPerBottle", "()F", "GetGetPillsPerBottleHandler")]
			get {
				const string __id = "getPillsPerBottle.()F";
				// "F" is a Java float, returned as a C# float. Pill counts can therefore be
				// fractional.
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		static Delegate cb_getPillsPerDosage;
#pragma warning disable 0169
		static Delegate GetGetPillsPerDosageHandler ()
		{
			if (cb_getPillsPerDosage == null)
				cb_getPillsPerDosage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetPillsPerDosage);
			return cb_getPillsPerDosage;
		}

		static float n_GetPillsPerDosage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.PillsPerDosage;
		}
#pragma warning restore 0169

		/// <java-name>
		/// getPillsPerDosage
		/// </java-name>
		public virtual unsafe float PillsPerDosage {
			[global::Android.Runtime.Register ("getPillsPerDosage", "()F", "GetGetPillsPerDosageHandler")]
			get {
				const string __id = "getPillsPerDosage.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		static Delegate cb_getPillsRemaining;
#pragma warning disable 0169
		static Delegate GetGetPillsRemainingHandler ()
		{
			if (cb_getPillsRemaining == null)
				cb_getPillsRemaining = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetPillsRemaining);
			return cb_getPillsRemaining;
		}

		static float n_GetPillsRemaining (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanrofen.Sdk.TCMedication __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.PillsRemaining;
		}
#pragma warning restore 0169

		/// <java-name>
		/// getPillsRemaining
		/// </java-name>
		public virtual unsafe float PillsRemaining {
			[global::Android.Runtime.Register ("getPillsRemaining", "()F", "GetGetPillsRemainingHandler")]
			get {
				const string __id = "getPillsRemaining.()F";
				// Same pattern as the other getters: a fresh Java call on each read, with no
				// caching in C#.
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

	}
}
