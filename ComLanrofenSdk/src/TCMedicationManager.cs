/*
 * Exposes the Java class com/lanrofen/sdk/TCMedicationManager to managed code and routes calls
 * both ways across JNI. Each public method packs its arguments into a stack array of JNI values
 * and asks the shared _members table to invoke the Java method named by a "name.signature" key.
 * None of them return a value, so any result can only come back through the ICallback argument.
 * Each public method is paired with a static delegate field, a handler getter and an n_ method:
 * the Register attribute names the getter, which builds and caches a delegate to the n_ method,
 * and the n_ method turns raw JNI handles into managed peers and calls the virtual method. That
 * path is how a call made from Java reaches a managed subclass's override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']"
	[global::Android.Runtime.Register ("com/lanrofen/sdk/TCMedicationManager", DoNotGenerateAcw=true)]
	public class TCMedicationManager : global::Java.Lang.Object {
		/// <summary>
		/// Per-type table of the Java class reference and resolved method IDs; every property and
		/// invocation in this class goes through it, so the class name here must name the same Java
		/// class as the Register attribute above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanrofen/sdk/TCMedicationManager", typeof (TCMedicationManager));

		/// <summary>
		/// Declared new to hide the base Java.Lang.Object class_ref, so code in this binding gets
		/// the TCMedicationManager class handle rather than java/lang/Object's.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the type-specific table makes base-class helpers resolve members against
		/// TCMedicationManager instead of a base Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, lets the runtime compare an instance's actual managed type
		/// with this bound type when it decides how to dispatch calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer says whether this wrapper takes over the
		/// JNI reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer). As the
		/// only constructor, and a protected one, it means instances start from existing Java
		/// handles.
		/// </summary>
		protected TCMedicationManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached delegate for the callback-only getHistory; stays null until its handler getter
		/// first runs.
		/// </summary>
		static Delegate cb_getHistory_Lcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute of GetHistory(ICallback); the runtime
		/// asks it for the native entry point used when Java calls getHistory(Callback) on a
		/// managed subclass.
		/// </summary>
		static Delegate GetGetHistory_Lcom_lanrofen_sdk_Callback_Handler ()
		{
			// Built once and kept in a static field, so the delegate is not rebuilt on each lookup
			// and stays referenced while Java may still call through it. CreateDelegate wraps the
			// method so a managed exception is handed to the runtime instead of unwinding through
			// native frames.
			if (cb_getHistory_Lcom_lanrofen_sdk_Callback_ == null)
				cb_getHistory_Lcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetHistory_Lcom_lanrofen_sdk_Callback_);
			return cb_getHistory_Lcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// Java-side entry point: jnienv and native__this come first, as for any JNI instance
		/// method, followed by the Java arguments as raw handles.
		/// </summary>
		static void n_GetHistory_Lcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			// DoNotTransfer because these references belong to the calling Java frame, so the
			// wrapper must not delete them; GetObject finds or creates the managed peer for the
			// Java object.
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The callback arrives as a handle to the Java interface and is wrapped as ICallback;
			// a Java null arrives as IntPtr.Zero and gives null here.
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			// Virtual call, so a managed override of GetHistory runs instead of this class's JNI
			// forwarding.
			__this.GetHistory (__callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='getHistory' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.Callback']]"
		[Register ("getHistory", "(Lcom/lanrofen/sdk/Callback;)V", "GetGetHistory_Lcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void GetHistory (global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Lookup key of Java method name plus JNI signature: (Lcom/lanrofen/sdk/Callback;)V
			// reads as one Callback object argument and a void return.
			const string __id = "getHistory.(Lcom/lanrofen/sdk/Callback;)V";
			// One slot per Java parameter, on the stack because it is only needed for the duration
			// of the call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null callback goes to Java as null; any other callback must derive from
			// Java.Lang.Object, because only such objects carry a JNI handle, otherwise the cast
			// throws InvalidCastException.
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// Resolves the method ID through _members and calls it on this object; for an instance
			// of a managed subclass the Java implementation of this class is called non-virtually,
			// so an override that calls base does not loop back into itself.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Separate cache for the getHistory overload taking an id, since the two Java overloads
		/// have different signatures and need different native entry points.
		/// </summary>
		static Delegate cb_getHistory_JLcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for GetHistory(long, ICallback), reached through its Register attribute.
		/// </summary>
		static Delegate GetGetHistory_JLcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_getHistory_JLcom_lanrofen_sdk_Callback_ == null)
				cb_getHistory_JLcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr>) n_GetHistory_JLcom_lanrofen_sdk_Callback_);
			return cb_getHistory_JLcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// The Java long arrives directly as a C# long; only object arguments need wrapping into
		/// peers.
		/// </summary>
		static void n_GetHistory_JLcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, long medicationId, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the two-argument overload, so a subclass must override that overload
			// specifically to intercept this Java call.
			__this.GetHistory (medicationId, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='getHistory' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.lanrofen.sdk.Callback']]"
		[Register ("getHistory", "(JLcom/lanrofen/sdk/Callback;)V", "GetGetHistory_JLcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void GetHistory (long medicationId, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// The J before the callback in this signature is what separates it from the
			// callback-only getHistory overload.
			const string __id = "getHistory.(JLcom/lanrofen/sdk/Callback;)V";
			// Two slots filled in signature order: the id in slot 0 and the callback in slot 1;
			// swapping them would pass JNI values of the wrong types.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// Passed as a JNI jlong with no range check, so any long, including zero or a negative
			// value, reaches Java unchanged.
			__args [0] = new JniArgumentValue (medicationId);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for getRegisteredMedicationById; its delegate shape (env, this, long, callback)
		/// matches the id-taking getHistory.
		/// </summary>
		static Delegate cb_getRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetGetRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_getRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_ == null)
				cb_getRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr>) n_GetRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_);
			return cb_getRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// The id is forwarded unchanged to the managed GetRegisteredMedicationById, so an override
		/// sees exactly the value Java passed.
		/// </summary>
		static void n_GetRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, long id, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.GetRegisteredMedicationById (id, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='getRegisteredMedicationById' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.lanrofen.sdk.Callback']]"
		[Register ("getRegisteredMedicationById", "(JLcom/lanrofen/sdk/Callback;)V", "GetGetRegisteredMedicationById_JLcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void GetRegisteredMedicationById (long id, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Same signature as the id-based getHistory key; only the name before the dot selects
			// which Java method runs.
			const string __id = "getRegisteredMedicationById.(JLcom/lanrofen/sdk/Callback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (id);
			// Same rule as the other callbacks: null becomes a Java null, non-null must be a
			// Java.Lang.Object.
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for getRegisteredMedications, whose delegate takes only env, this and the callback
		/// handle.
		/// </summary>
		static Delegate cb_getRegisteredMedications_Lcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetGetRegisteredMedications_Lcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_getRegisteredMedications_Lcom_lanrofen_sdk_Callback_ == null)
				cb_getRegisteredMedications_Lcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetRegisteredMedications_Lcom_lanrofen_sdk_Callback_);
			return cb_getRegisteredMedications_Lcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// Mirrors the callback-only getHistory entry point, differing only in the managed method
		/// it calls.
		/// </summary>
		static void n_GetRegisteredMedications_Lcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.GetRegisteredMedications (__callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='getRegisteredMedications' and count(parameter)=1 and parameter[1][@type='com.lanrofen.sdk.Callback']]"
		[Register ("getRegisteredMedications", "(Lcom/lanrofen/sdk/Callback;)V", "GetGetRegisteredMedications_Lcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void GetRegisteredMedications (global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Same (Callback)V signature as the callback-only getHistory; the method name alone
			// tells them apart.
			const string __id = "getRegisteredMedications.(Lcom/lanrofen/sdk/Callback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for getScheduleByMedicationId; same delegate shape as the other id-plus-callback
		/// methods.
		/// </summary>
		static Delegate cb_getScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetGetScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_getScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_ == null)
				cb_getScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr>) n_GetScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_);
			return cb_getScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// Called from Java with the medication id as a raw long and the callback as a handle.
		/// </summary>
		static void n_GetScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, long medicationId, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.GetScheduleByMedicationId (medicationId, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='getScheduleByMedicationId' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.lanrofen.sdk.Callback']]"
		[Register ("getScheduleByMedicationId", "(JLcom/lanrofen/sdk/Callback;)V", "GetGetScheduleByMedicationId_JLcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void GetScheduleByMedicationId (long medicationId, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Key for getScheduleByMedicationId with a long id and a Callback, returning void.
			const string __id = "getScheduleByMedicationId.(JLcom/lanrofen/sdk/Callback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (medicationId);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for registerMedication; both Java parameters are objects, so the delegate takes
		/// four IntPtr values: env, this, medication, callback.
		/// </summary>
		static Delegate cb_registerMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetRegisterMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_registerMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_ == null)
				cb_registerMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RegisterMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_);
			return cb_registerMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// Each object argument is wrapped separately, in the order the Java signature lists them.
		/// </summary>
		static void n_RegisterMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_medication, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The medication handle becomes a TCMedication peer, again without taking ownership of
			// the reference.
			global::Com.Lanrofen.Sdk.TCMedication medication = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (native_medication, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.RegisterMedication (medication, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='registerMedication' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.TCMedication'] and parameter[2][@type='com.lanrofen.sdk.Callback']]"
		[Register ("registerMedication", "(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/Callback;)V", "GetRegisterMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void RegisterMedication (global::Com.Lanrofen.Sdk.TCMedication medication, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Signature lists a TCMedication then a Callback, so slot 0 must hold the medication
			// and slot 1 the callback.
			const string __id = "registerMedication.(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/Callback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null medication is also sent as a Java null; the binding passes it on without
			// checking it.
			__args [0] = new JniArgumentValue ((medication == null) ? IntPtr.Zero : ((global::Java.Lang.Object) medication).Handle);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for registerScheduleEntry, whose delegate mixes a long with object handles: env,
		/// this, id, entry, callback.
		/// </summary>
		static Delegate cb_registerScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetRegisterScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_registerScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_ == null)
				cb_registerScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr, IntPtr>) n_RegisterScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_);
			return cb_registerScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// Parameters follow the two JNI values in Java order: long, TCScheduleEntry, Callback.
		/// </summary>
		static void n_RegisterScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, long medicationId, IntPtr native_scheduleEntry, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The schedule entry is wrapped as a TCScheduleEntry peer without taking ownership of
			// its reference.
			global::Com.Lanrofen.Sdk.TCScheduleEntry scheduleEntry = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCScheduleEntry> (native_scheduleEntry, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.RegisterScheduleEntry (medicationId, scheduleEntry, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='registerScheduleEntry' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='com.lanrofen.sdk.TCScheduleEntry'] and parameter[3][@type='com.lanrofen.sdk.Callback']]"
		[Register ("registerScheduleEntry", "(JLcom/lanrofen/sdk/TCScheduleEntry;Lcom/lanrofen/sdk/Callback;)V", "GetRegisterScheduleEntry_JLcom_lanrofen_sdk_TCScheduleEntry_Lcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void RegisterScheduleEntry (long medicationId, global::Com.Lanrofen.Sdk.TCScheduleEntry scheduleEntry, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Key with three parameters; J, then the TCScheduleEntry type, then Callback,
			// returning void.
			const string __id = "registerScheduleEntry.(JLcom/lanrofen/sdk/TCScheduleEntry;Lcom/lanrofen/sdk/Callback;)V";
			// Three slots, filled in the same J, TCScheduleEntry, Callback order as the signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (medicationId);
			// A null scheduleEntry becomes a Java null, like the callback in the next slot.
			__args [1] = new JniArgumentValue ((scheduleEntry == null) ? IntPtr.Zero : ((global::Java.Lang.Object) scheduleEntry).Handle);
			__args [2] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for removeScheduleEntry; same delegate shape as the id-plus-callback methods.
		/// </summary>
		static Delegate cb_removeScheduleEntry_JLcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetRemoveScheduleEntry_JLcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_removeScheduleEntry_JLcom_lanrofen_sdk_Callback_ == null)
				cb_removeScheduleEntry_JLcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr>) n_RemoveScheduleEntry_JLcom_lanrofen_sdk_Callback_);
			return cb_removeScheduleEntry_JLcom_lanrofen_sdk_Callback_;
		}

		/// <summary>
		/// The long here is a schedule entry id rather than a medication id, though the JNI shape
		/// matches the id-based lookups.
		/// </summary>
		static void n_RemoveScheduleEntry_JLcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, long scheduleEntryId, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.RemoveScheduleEntry (scheduleEntryId, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='removeScheduleEntry' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.lanrofen.sdk.Callback']]"
		[Register ("removeScheduleEntry", "(JLcom/lanrofen/sdk/Callback;)V", "GetRemoveScheduleEntry_JLcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void RemoveScheduleEntry (long scheduleEntryId, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Same (JLcom/lanrofen/sdk/Callback;)V shape as the lookups by id; only the name picks
			// removeScheduleEntry.
			const string __id = "removeScheduleEntry.(JLcom/lanrofen/sdk/Callback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (scheduleEntryId);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cache for updateMedication; same delegate shape as registerMedication.
		/// </summary>
		static Delegate cb_updateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_;
#pragma warning disable 0169
		static Delegate GetUpdateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_Handler ()
		{
			if (cb_updateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_ == null)
				cb_updateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_UpdateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_);
			return cb_updateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_;
		}

		static void n_UpdateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_medication, IntPtr native__callback)
		{
			global::Com.Lanrofen.Sdk.TCMedicationManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wrapped like the medication in registerMedication, without taking ownership.
			global::Com.Lanrofen.Sdk.TCMedication medication = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.TCMedication> (native_medication, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanrofen.Sdk.ICallback __callback = global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.ICallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.UpdateMedication (medication, __callback);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk']/class[@name='TCMedicationManager']/method[@name='updateMedication' and count(parameter)=2 and parameter[1][@type='com.lanrofen.sdk.TCMedication'] and parameter[2][@type='com.lanrofen.sdk.Callback']]"
		[Register ("updateMedication", "(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/Callback;)V", "GetUpdateMedication_Lcom_lanrofen_sdk_TCMedication_Lcom_lanrofen_sdk_Callback_Handler")]
		public virtual unsafe void UpdateMedication (global::Com.Lanrofen.Sdk.TCMedication medication, global::Com.Lanrofen.Sdk.ICallback callback)
		{
			// Same signature as registerMedication; the name alone makes Java run updateMedication
			// instead.
			const string __id = "updateMedication.(Lcom/lanrofen/sdk/TCMedication;Lcom/lanrofen/sdk/Callback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((medication == null) ? IntPtr.Zero : ((global::Java.Lang.Object) medication).Handle);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// Like every method here, returns as soon as the Java call returns; any outcome
			// reaches the caller only through callback.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	}
}
