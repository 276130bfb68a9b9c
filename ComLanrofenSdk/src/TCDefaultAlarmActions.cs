/*
 * Wraps a Java class whose static Get method returns a list of alarm-action characteristics, and
 * whose public constructor creates a new Java instance bound to the managed object.
 */
using Android.Runtime;
using Com.Lanrofen.Sdk.Characteristics;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Com.Lanrofen.Sdk
{
    [Register("com/lanrofen/sdk/TCDefaultAlarmActions", DoNotGenerateAcw = true)]
    public sealed class TCDefaultAlarmActions : Java.Lang.Object
    {
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/lanrofen/sdk/TCDefaultAlarmActions", typeof(TCDefaultAlarmActions));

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

        internal TCDefaultAlarmActions(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// A new Java object is created only when no handle is bound yet, which avoids creating a
        /// second Java instance when this managed peer is being made for a Java object that already
        /// exists.
        /// </summary>
        [Register(".ctor", "()V", "")]
        public unsafe TCDefaultAlarmActions()
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            // The steps run in this order: allocate, bind the handle with SetHandle, then run the
            // Java constructor, so the Java object already has its managed peer while its
            // constructor runs.
            JniObjectReference instance = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(instance.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register("get", "()Ljava/util/List;", "")]
        public static unsafe IList<AlarmActionCharacteristic> Get()
        {
            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("get.()Ljava/util/List;", null);
            // The returned list is wrapped as a managed IList, and the wrapper takes over the
            // local reference.
            return JavaList<AlarmActionCharacteristic>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
