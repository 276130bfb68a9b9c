/*
 * Exposes a Java enum to managed code as a sealed wrapper: each static property reads the matching
 * Java enum constant, and the static methods forward to Java static methods that convert between
 * lists of these constants and byte arrays, ints and longs. Each call packs its arguments into a
 * stack-allocated JNI argument array and invokes the Java member by a "name.signature" key through
 * the shared peer-member table. Returned object references are wrapped with ownership transferred
 * to the wrapper, and temporary Java strings, arrays and lists created for arguments are deleted
 * in finally blocks, so they are freed even when the Java call throws.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanrofen.Sdk
{
    [Register("com/lanrofen/sdk/TCCapStatus", DoNotGenerateAcw = true)]
    public sealed class TCCapStatus : Java.Lang.Enum
    {
        /// <summary>
        /// Peer-member table shared by every member below; it resolves the Java class and its
        /// fields and methods by their encoded keys, so the class path string must match the Java
        /// class exactly.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/lanrofen/sdk/TCCapStatus", typeof(TCCapStatus));

        [Register("CapStatusClosed")]
        public static TCCapStatus CapStatusClosed
        {
            // The key is the field name, a dot, then the JNI type descriptor: here the name
            // CapStatusClosed and the type Lcom/lanrofen/sdk/TCCapStatus;.
            get { return ReadStaticField("CapStatusClosed.Lcom/lanrofen/sdk/TCCapStatus;"); }
        }

        [Register("CapStatusIgnored")]
        public static TCCapStatus CapStatusIgnored
        {
            get { return ReadStaticField("CapStatusIgnored.Lcom/lanrofen/sdk/TCCapStatus;"); }
        }

        [Register("CapStatusOpen")]
        public static TCCapStatus CapStatusOpen
        {
            get { return ReadStaticField("CapStatusOpen.Lcom/lanrofen/sdk/TCCapStatus;"); }
        }

        [Register("CapStatusOutOfRange")]
        public static TCCapStatus CapStatusOutOfRange
        {
            get { return ReadStaticField("CapStatusOutOfRange.Lcom/lanrofen/sdk/TCCapStatus;"); }
        }

        [Register("CapStatusUnknown")]
        public static TCCapStatus CapStatusUnknown
        {
            get { return ReadStaticField("CapStatusUnknown.Lcom/lanrofen/sdk/TCCapStatus;"); }
        }

        /// <summary>
        /// Shared by the five constant getters: it fetches the static field as a local reference
        /// and hands it to GetObject with TransferLocalRef, so the returned wrapper takes over that
        /// reference and releases it. A Java enum constant is a single object, so repeated reads
        /// reach the same Java instance.
        /// </summary>
        private static TCCapStatus ReadStaticField(string encodedMember)
        {
            JniObjectReference fieldValue = _members.StaticFields.GetObjectValue(encodedMember);
            return GetObject<TCCapStatus>(fieldValue.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Raw handle of the Java class, for internal callers that need the class reference itself.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType give the Java.Lang.Object base this class's Java class
        /// and managed type.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference; transfer says whether this wrapper takes ownership of
        /// it.
        /// </summary>
        internal TCCapStatus(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        [Register("listFromBytes", "([B)Ljava/util/List;", "")]
        public static unsafe IList<TCCapStatus> ListFromBytes(byte[] values)
        {
            // The Java method takes a Java byte array, so the managed bytes are first copied into
            // a new one.
            IntPtr nativeValues = JNIEnv.NewArray(values);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeValues);
                JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("listFromBytes.([B)Ljava/util/List;", args);
                // The returned Java list is wrapped as a managed IList, and the wrapper takes over
                // the local reference.
                return JavaList<TCCapStatus>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // After the call, the Java array's contents are copied back into values so changes
                // made on the Java side are visible to the caller, and then the local reference is
                // released; this step is skipped when values is null.
                if (values != null)
                {
                    JNIEnv.CopyArray(nativeValues, values);
                    JNIEnv.DeleteLocalRef(nativeValues);
                }
            }
        }

        [Register("listFromInt", "(I)Ljava/util/List;", "")]
        public static unsafe IList<TCCapStatus> ListFromInt(int i)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(i);
            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("listFromInt.(I)Ljava/util/List;", args);
            return JavaList<TCCapStatus>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// The signature takes a long (J) followed by a device-type object; a null type is sent as
        /// a null Java reference.
        /// </summary>
        [Register("listFromLong", "(JLcom/lanrofen/sdk/TCDeviceType;)Ljava/util/List;", "")]
        public static unsafe IList<TCCapStatus> ListFromLong(long value, TCDeviceType type)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(value);
            args[1] = new JniArgumentValue(type == null ? IntPtr.Zero : ((Java.Lang.Object)type).Handle);
            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("listFromLong.(JLcom/lanrofen/sdk/TCDeviceType;)Ljava/util/List;", args);
            return JavaList<TCCapStatus>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register("toLong", "(Ljava/util/List;)J", "")]
        public static unsafe long ToLong(IList<TCCapStatus> list)
        {
            // Builds a temporary Java list from the managed list; it is deleted in finally once
            // the Java call has returned its long.
            IntPtr nativeList = JavaList<TCCapStatus>.ToLocalJniHandle(list);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeList);
                return _members.StaticMethods.InvokeInt64Method("toLong.(Ljava/util/List;)J", args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeList);
            }
        }

        [Register("fromInt", "(I)Lcom/lanrofen/sdk/TCCapStatus;", "")]
        public static unsafe TCCapStatus FromInt(int i)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(i);
            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("fromInt.(I)Lcom/lanrofen/sdk/TCCapStatus;", args);
            return GetObject<TCCapStatus>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// For a name that matches no constant, such as a misspelled "CapStatusOpen", Java's enum
        /// valueOf throws IllegalArgumentException, which reaches the caller as a managed
        /// exception.
        /// </summary>
        [Register("valueOf", "(Ljava/lang/String;)Lcom/lanrofen/sdk/TCCapStatus;", "")]
        public static unsafe TCCapStatus ValueOf(string name)
        {
            IntPtr nativeName = JNIEnv.NewString(name);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeName);
                JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/lanrofen/sdk/TCCapStatus;", args);
                return GetObject<TCCapStatus>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeName);
            }
        }

        [Register("values", "()[Lcom/lanrofen/sdk/TCCapStatus;", "")]
        public static unsafe TCCapStatus[] Values()
        {
            // The method takes no arguments, so null is passed as the argument pointer.
            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("values.()[Lcom/lanrofen/sdk/TCCapStatus;", null);
            // Converts the returned Java array into a managed array of wrappers and releases the
            // local array reference.
            return (TCCapStatus[])JNIEnv.GetArray(result.Handle, JniHandleOwnership.TransferLocalRef, typeof(TCCapStatus));
        }
    }
}
