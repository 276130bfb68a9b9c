// Stand-in for the Android.Bluetooth and Android.Util bindings the cap kit passes: peers of the
// Java objects, with the members a caller reads (a device's address and name, a characteristic's
// UUID and value, a pair's halves). The Java side of Bluetooth comes with whatever stands in for
// the radio (the cap kit stand-in brings one).
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Bluetooth
{
    [Register("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("android/bluetooth/BluetoothDevice", typeof(BluetoothDevice));

        internal BluetoothDevice(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override JniPeerMembers JniPeerMembers => _members;

        public unsafe string Address => JNIEnv.GetString(_members.InstanceMethods.InvokeAbstractObjectMethod("getAddress.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);

        public unsafe string Name => JNIEnv.GetString(_members.InstanceMethods.InvokeAbstractObjectMethod("getName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
    }

    /// <summary>
    /// Here BluetoothManager has no members, unlike the binding, which exposes Adapter and more.
    /// </summary>
    [Register("android/bluetooth/BluetoothManager", DoNotGenerateAcw = true)]
    public sealed class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>
    /// BluetoothGatt here has no members; the binding offers Connect, DiscoverServices and more.
    /// </summary>
    [Register("android/bluetooth/BluetoothGatt", DoNotGenerateAcw = true)]
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        internal BluetoothGatt(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("android/bluetooth/BluetoothGattCharacteristic", DoNotGenerateAcw = true)]
    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("android/bluetooth/BluetoothGattCharacteristic", typeof(BluetoothGattCharacteristic));

        protected BluetoothGattCharacteristic(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override JniPeerMembers JniPeerMembers => _members;

        public unsafe byte[] GetValue() => (byte[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod("getValue.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
    }

    [Register("android/bluetooth/BluetoothGattDescriptor", DoNotGenerateAcw = true)]
    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        protected BluetoothGattDescriptor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Android.Util
{
    [Register("android/util/Pair", DoNotGenerateAcw = true)]
    public class Pair : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("android/util/Pair", typeof(Pair));

        protected Pair(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override JniPeerMembers JniPeerMembers => _members;

        public Java.Lang.Object First => GetObject<Java.Lang.Object>(_members.InstanceFields.GetObjectValue("first.Ljava/lang/Object;", this).Handle, JniHandleOwnership.TransferLocalRef);

        public Java.Lang.Object Second => GetObject<Java.Lang.Object>(_members.InstanceFields.GetObjectValue("second.Ljava/lang/Object;", this).Handle, JniHandleOwnership.TransferLocalRef);
    }
}
