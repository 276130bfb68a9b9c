/*
 * Read-mostly wrapper over a Java device object: each property getter calls the matching Java
 * getter on this instance by its "name.signature" key and converts the result, strings through
 * JNIEnv.GetString and objects through GetObject or JavaList. Status is the only property that can
 * also be set; its setter builds a temporary Java list from the managed list, passes it to
 * setStatus and deletes that local reference afterwards. Instances come only from existing Java
 * references, because the only constructor is the internal one that wraps a reference.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Com.Lanrofen.Sdk
{
    [Register("com/lanrofen/sdk/TCDevice", DoNotGenerateAcw = true)]
    public sealed class TCDevice : Java.Lang.Object
    {
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/lanrofen/sdk/TCDevice", typeof(TCDevice));

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        internal TCDevice(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Converts the returned Java string to a managed string and releases the local reference.
        /// </summary>
        public unsafe string Address
        {
            [Register("getAddress", "()Ljava/lang/String;", "")]
            get
            {
                JniObjectReference result = _members.InstanceMethods.InvokeAbstractObjectMethod("getAddress.()Ljava/lang/String;", this, null);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string CapCode
        {
            [Register("getCapCode", "()Ljava/lang/String;", "")]
            get
            {
                JniObjectReference result = _members.InstanceMethods.InvokeAbstractObjectMethod("getCapCode.()Ljava/lang/String;", this, null);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Returns the raw long from getLastSync; this wrapper does no unit conversion.
        /// </summary>
        public unsafe long LastSync
        {
            [Register("getLastSync", "()J", "")]
            get { return _members.InstanceMethods.InvokeAbstractInt64Method("getLastSync.()J", this, null); }
        }

        /// <summary>
        /// Primitive int results are returned directly, with no reference to release.
        /// </summary>
        public unsafe int LowBatteryMeasurements
        {
            [Register("getLowBatteryMeasurements", "()I", "")]
            get { return _members.InstanceMethods.InvokeAbstractInt32Method("getLowBatteryMeasurements.()I", this, null); }
        }

        public unsafe string Name
        {
            [Register("getName", "()Ljava/lang/String;", "")]
            get
            {
                JniObjectReference result = _members.InstanceMethods.InvokeAbstractObjectMethod("getName.()Ljava/lang/String;", this, null);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Each read calls getStatus again and wraps the list the Java side returns.
        /// </summary>
        public unsafe IList<TCCapStatus> Status
        {
            [Register("getStatus", "()Ljava/util/List;", "")]
            get
            {
                JniObjectReference result = _members.InstanceMethods.InvokeAbstractObjectMethod("getStatus.()Ljava/util/List;", this, null);
                return JavaList<TCCapStatus>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setStatus", "(Ljava/util/List;)V", "")]
            set
            {
                // The temporary Java list exists only for this call; deleting it in finally frees
                // it even when setStatus throws.
                IntPtr nativeList = JavaList<TCCapStatus>.ToLocalJniHandle(value);
                try
                {
                    JniArgumentValue* args = stackalloc JniArgumentValue[1];
                    args[0] = new JniArgumentValue(nativeList);
                    _members.InstanceMethods.InvokeAbstractVoidMethod("setStatus.(Ljava/util/List;)V", this, args);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(nativeList);
                }
            }
        }

        /// <summary>
        /// Wraps the returned Java object as TCDeviceType, the same type that
        /// TCCapStatus.ListFromLong takes alongside a long.
        /// </summary>
        public unsafe TCDeviceType Type
        {
            [Register("getType", "()Lcom/lanrofen/sdk/TCDeviceType;", "")]
            get
            {
                JniObjectReference result = _members.InstanceMethods.InvokeAbstractObjectMethod("getType.()Lcom/lanrofen/sdk/TCDeviceType;", this, null);
                return GetObject<TCDeviceType>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
