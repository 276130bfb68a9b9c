/*
 * Wraps a Java object through JNI so managed code can drive a Bluetooth GATT connection that lives
 * on the Java side. Every member forwards to the Java method or static field with the same JNI
 * name and signature, then converts the result back into a managed wrapper. All instance calls go
 * through the shared static _members table, which resolves Java methods by the name-plus-signature
 * key in each __id constant. Every method returns a Task wrapper, while the three properties
 * return platform objects directly. Nothing here waits on or orders those Tasks, so any sequencing
 * between operations rests with the caller or the Java side. Overloads differ only in how they
 * name the target (a platform object, or UUIDs with an optional leading service UUID), and the
 * byte-array overloads copy data into a fresh Java array and back.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;

namespace Com.Lanrofen.Sdk.Bluetooth.Gatt
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']"
    [global::Android.Runtime.Register("com/lanrofen/sdk/bluetooth/gatt/GattConnection", DoNotGenerateAcw=true)]
    public sealed class GattConnection : global::Java.Lang.Object
    {
        /// <summary>
        /// Per-type JNI lookup table bound to the Java class name, created once when the type
        /// initializes and shared by every instance. All instance calls and the static field read
        /// below go through it. The class name string and typeof(GattConnection) must stay in step
        /// with the Register attribute on the class, or lookups resolve against the wrong Java
        /// class.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanrofen/sdk/bluetooth/gatt/GattConnection", typeof(GattConnection));

        /// <summary>
        /// Raw JNI handle of the Java class, read from the same _members table. It returns the same
        /// handle as ThresholdClass, and being internal, only code in this assembly can reach it.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Hands the Java.Lang.Object base this type's lookup table, so inherited machinery
        /// resolves members against GattConnection's Java class instead of java.lang.Object.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the base class which Java class and managed type
        /// this wrapper binds. Both are read from _members, so the pair cannot drift apart.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type recorded in _members, which is GattConnection itself because the table was
        /// built with typeof(GattConnection).
        /// </summary>
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Only wraps a Java object that already exists: javaReference is its JNI handle, and
        /// transfer tells the base constructor whether to take over, copy or leave that reference.
        /// There is no public constructor, so managed code gets instances only from JNI handles
        /// produced elsewhere.
        /// </summary>
        internal GattConnection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getBluetoothDevice' and count(parameter)=0]"
        public unsafe global::Android.Bluetooth.BluetoothDevice BluetoothDevice
        {
            // Binds the getter to Java getBluetoothDevice, which takes no arguments and returns
            // android.bluetooth.BluetoothDevice. The empty connector string means no managed
            // override hook is registered, which matches the class being sealed.
            [Register("getBluetoothDevice", "()Landroid/bluetooth/BluetoothDevice;", "")]
            get
            {
                // Lookup key is the method name, a dot, then the exact JNI signature. If the Java
                // method's parameters or return type change, this string and the Register
                // attribute must change together, or the lookup fails when the getter is first
                // read.
                const string __id = "getBluetoothDevice.()Landroid/bluetooth/BluetoothDevice;";

                // Dispatches virtually on the Java object, so a Java subclass override would run.
                // Null is passed as the argument pointer because the signature has no parameters,
                // and the call yields a JNI local reference to the returned object.
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                // TransferLocalRef hands the local reference over to the wrapper, so nothing here
                // deletes it. A Java null comes back as a zero handle and yields null. Each read
                // crosses JNI again, so hold on to the result rather than reading the property in
                // a loop.
                return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/field[@name='DEFAULT_CONFIG_DESCRIPTOR_UUID']"
        [Register("DEFAULT_CONFIG_DESCRIPTOR_UUID")]
        public static global::Java.Util.UUID DefaultConfigDescriptorUuid
        {
            // This is a static field read, not a method call, and the getter runs on every access
            // without storing the result.
            get
            {
                // Field key is the Java field name, a dot, then the JNI type descriptor for
                // java.util.UUID. GetObjectValue reads the field through the class in _members,
                // and the returned local reference passes to the wrapper under TransferLocalRef,
                // so no explicit delete is needed.
                return global::Java.Lang.Object.GetObject<global::Java.Util.UUID>(_members.StaticFields.GetObjectValue("DEFAULT_CONFIG_DESCRIPTOR_UUID.Ljava/util/UUID;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getBluetoothGatt' and count(parameter)=0]"
        public unsafe global::Android.Bluetooth.BluetoothGatt BluetoothGatt
        {
            // Same pattern as the device getter, bound to Java getBluetoothGatt with no parameters
            // and an android.bluetooth.BluetoothGatt return type.
            [Register("getBluetoothGatt", "()Landroid/bluetooth/BluetoothGatt;", "")]
            get
            {
                // Key must match the Register attribute above character for character, including
                // the trailing semicolon of the return type descriptor.
                const string __id = "getBluetoothGatt.()Landroid/bluetooth/BluetoothGatt;";

                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                // A zero handle from Java turns into a null property value, so callers should
                // check the result before using it. Calls made on the returned platform object
                // directly do not pass through this wrapper's Task-returning methods.
                return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothGatt>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='discoverServices' and count(parameter)=0]"
        [Register("discoverServices", "()Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task DiscoverServices()
        {
            // Takes no arguments and returns a Task wrapper at once. What the Task completes with,
            // and when, is decided by the Java method, not by anything in this class.
            const string __id = "discoverServices.()Lcom/lanrofen/sdk/bolts/Task;";

            // Null again stands for an empty argument list; passing a buffer here would not match
            // the zero-parameter signature.
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
            // Wraps the Java Task under TransferLocalRef. If Java returns null, the caller gets
            // null rather than a Task, so code that chains on the result should guard for it.
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getCharacteristic' and count(parameter)=1 and parameter[1][@type='java.util.UUID']]"
        [Register("getCharacteristic", "(Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetCharacteristic(global::Java.Util.UUID characteristicUUID)
        {
            // Finds a characteristic by UUID alone. The two-argument overload below takes a
            // leading service UUID as well.
            const string __id = "getCharacteristic.(Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            // One stack slot for the one object argument. The buffer lives only for this call, and
            // the method is unsafe because of this pointer.
            var __args = stackalloc JniArgumentValue[1];
            // A null UUID becomes a zero handle, which Java receives as null. This wrapper does
            // not reject it, so null handling is up to the Java method. The cast to
            // Java.Lang.Object only exposes Handle; the caller's UUID object itself is what Java
            // sees.
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Slots must follow the parameter order in the signature string exactly, because JNI
            // matches arguments by position, not by name.
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getCharacteristic' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID']]"
        [Register("getCharacteristic", "(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetCharacteristic(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID)
        {
            // Two-UUID form: service UUID first, then characteristic UUID, matching the two
            // java/util/UUID entries in the signature.
            const string __id = "getCharacteristic.(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            // Buffer sized to exactly two slots. Writing past the count given to stackalloc would
            // corrupt the stack, so the size must grow along with any added parameter.
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            // Both arguments share a type, so swapping these two lines would compile and run but
            // send each UUID to the other Java parameter.
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getDefaultConfigurationDescriptor' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic']]"
        [Register("getDefaultConfigurationDescriptor", "(Landroid/bluetooth/BluetoothGattCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetDefaultConfigurationDescriptor(global::Android.Bluetooth.BluetoothGattCharacteristic characteristic)
        {
            // Takes a platform characteristic object. C# picks this overload or the UUID one by
            // argument type, and a bare null literal would be ambiguous between them and fail to
            // compile.
            const string __id = "getDefaultConfigurationDescriptor.(Landroid/bluetooth/BluetoothGattCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            // The characteristic's own JNI handle is passed, so Java works on the same platform
            // object the caller holds.
            __args[0] = new JniArgumentValue((characteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristic).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getDefaultConfigurationDescriptor' and count(parameter)=1 and parameter[1][@type='java.util.UUID']]"
        [Register("getDefaultConfigurationDescriptor", "(Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetDefaultConfigurationDescriptor(global::Java.Util.UUID characteristicUUID)
        {
            // UUID-only form of the same Java method, resolved under its own signature key, so it
            // is a separate method ID from the object form above.
            const string __id = "getDefaultConfigurationDescriptor.(Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            // A null characteristicUUID reaches Java as null, exactly as in the other UUID
            // overloads.
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getDefaultConfigurationDescriptor' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID']]"
        [Register("getDefaultConfigurationDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetDefaultConfigurationDescriptor(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID)
        {
            // Service UUID then characteristic UUID, in the same order as the two-UUID
            // GetCharacteristic.
            const string __id = "getDefaultConfigurationDescriptor.(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            // Second slot holds the characteristic handle, matching the second UUID in the
            // signature.
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getDescriptor' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID']]"
        [Register("getDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetDescriptor(global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID descriptorUUID)
        {
            // Descriptor lookup takes the characteristic UUID then the descriptor UUID. Unlike
            // GetCharacteristic, there is no one-UUID form, and the three-UUID overload below adds
            // a service UUID in front.
            const string __id = "getDescriptor.(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Descriptor handle goes in the second slot, after the characteristic handle, as the
            // signature orders them.
            __args[1] = new JniArgumentValue((descriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptorUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='getDescriptor' and count(parameter)=3 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='java.util.UUID']]"
        [Register("getDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task GetDescriptor(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID descriptorUUID)
        {
            // Three-UUID form ordered service, characteristic, descriptor. Because all three share
            // a type, the compiler cannot catch arguments passed in the wrong order.
            const string __id = "getDescriptor.(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            // Three slots for three object arguments, filled in signature order.
            var __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Last slot carries the descriptor handle; a null here reaches Java as null like the
            // others.
            __args[2] = new JniArgumentValue((descriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptorUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readCharacteristic' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic']]"
        [Register("readCharacteristic", "(Landroid/bluetooth/BluetoothGattCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCharacteristic(global::Android.Bluetooth.BluetoothGattCharacteristic characteristic)
        {
            // Reads through a platform characteristic object already held by the caller. The Task
            // returned carries whatever result Java supplies.
            const string __id = "readCharacteristic.(Landroid/bluetooth/BluetoothGattCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            // Zero handle for null, the platform object's handle otherwise. No reference is
            // created or freed here, so there is no cleanup step.
            __args[0] = new JniArgumentValue((characteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristic).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readCharacteristic' and count(parameter)=1 and parameter[1][@type='java.util.UUID']]"
        [Register("readCharacteristic", "(Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCharacteristic(global::Java.Util.UUID characteristicUUID)
        {
            // UUID-only read, with the same key pattern: method name, dot, JNI signature.
            const string __id = "readCharacteristic.(Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readCharacteristic' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID']]"
        [Register("readCharacteristic", "(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadCharacteristic(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID)
        {
            // Service UUID then characteristic UUID, matching the other two-UUID lookups in this
            // class.
            const string __id = "readCharacteristic.(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            // Characteristic handle must sit in the second slot to line up with the second UUID in
            // the signature.
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readDescriptor' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGattDescriptor']]"
        [Register("readDescriptor", "(Landroid/bluetooth/BluetoothGattDescriptor;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadDescriptor(global::Android.Bluetooth.BluetoothGattDescriptor descriptor)
        {
            // Reads through a platform descriptor object. A null literal argument would be
            // ambiguous with the UUID overloads only if they also took one argument; here the
            // one-argument form is unique, so null compiles and reaches Java as null.
            const string __id = "readDescriptor.(Landroid/bluetooth/BluetoothGattDescriptor;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((descriptor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptor).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readDescriptor' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID']]"
        [Register("readDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadDescriptor(global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID descriptorUUID)
        {
            // Characteristic UUID then descriptor UUID, the same pair and order GetDescriptor
            // takes.
            const string __id = "readDescriptor.(Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Descriptor handle sits second, as in the signature.
            __args[1] = new JniArgumentValue((descriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptorUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readDescriptor' and count(parameter)=3 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='java.util.UUID']]"
        [Register("readDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadDescriptor(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID descriptorUUID)
        {
            // Service, characteristic and descriptor UUIDs in that order. This is the fullest form
            // of the read.
            const string __id = "readDescriptor.(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Third slot for the descriptor UUID handle, completing the signature's three UUID
            // parameters.
            __args[2] = new JniArgumentValue((descriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptorUUID).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='readRssi' and count(parameter)=0]"
        [Register("readRssi", "()Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task ReadRssi()
        {
            // No arguments and a Task result. The signal strength reading, if any, arrives through
            // that Task as Java supplies it.
            const string __id = "readRssi.()Lcom/lanrofen/sdk/bolts/Task;";

            // Null argument pointer, as for the other zero-parameter calls.
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='requestResponse' and count(parameter)=3 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic'] and parameter[2][@type='android.bluetooth.BluetoothGattCharacteristic'] and parameter[3][@type='int']]"
        [Register("requestResponse", "(Landroid/bluetooth/BluetoothGattCharacteristic;Landroid/bluetooth/BluetoothGattCharacteristic;I)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task RequestResponse(global::Android.Bluetooth.BluetoothGattCharacteristic requestCharacteristic, global::Android.Bluetooth.BluetoothGattCharacteristic responseCharacteristic, int expectedResultSize)
        {
            const string __id = "requestResponse.(Landroid/bluetooth/BluetoothGattCharacteristic;Landroid/bluetooth/BluetoothGattCharacteristic;I)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((requestCharacteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) requestCharacteristic).Handle);
            // Response characteristic handle goes second. Passing the same object for both
            // parameters is not prevented here.
            __args[1] = new JniArgumentValue((responseCharacteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) responseCharacteristic).Handle);
            // A primitive int goes by value in the slot, with no handle to release, which is why
            // this overload needs no try/finally.
            __args[2] = new JniArgumentValue(expectedResultSize);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='requestResponse' and count(parameter)=4 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic'] and parameter[2][@type='android.bluetooth.BluetoothGattCharacteristic'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [Register("requestResponse", "(Landroid/bluetooth/BluetoothGattCharacteristic;Landroid/bluetooth/BluetoothGattCharacteristic;II)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task RequestResponse(global::Android.Bluetooth.BluetoothGattCharacteristic requestCharacteristic, global::Android.Bluetooth.BluetoothGattCharacteristic responseCharacteristic, int expectedResultSize, int timeoutMs)
        {
            // Same call with an added timeoutMs. This wrapper does no timing itself, so any
            // timeout behaviour, and the value the shorter overload relies on, lie on the Java
            // side.
            const string __id = "requestResponse.(Landroid/bluetooth/BluetoothGattCharacteristic;Landroid/bluetooth/BluetoothGattCharacteristic;II)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue((requestCharacteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) requestCharacteristic).Handle);
            __args[1] = new JniArgumentValue((responseCharacteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) responseCharacteristic).Handle);
            __args[2] = new JniArgumentValue(expectedResultSize);
            // timeoutMs is also passed unchecked as a JNI int, after expectedResultSize as the
            // signature's II requires.
            __args[3] = new JniArgumentValue(timeoutMs);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='requestResponse' and count(parameter)=4 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='byte[]'] and parameter[4][@type='int']]"
        [Register("requestResponse", "(Ljava/util/UUID;Ljava/util/UUID;[BI)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task RequestResponse(global::Java.Util.UUID requestCharacteristicUUID, global::Java.Util.UUID responseCharacteristicUUID, byte[] requestValue, int expectedResultSize)
        {
            // UUID-based request with an explicit byte array payload and an expected result size.
            const string __id = "requestResponse.(Ljava/util/UUID;Ljava/util/UUID;[BI)Lcom/lanrofen/sdk/bolts/Task;";
            // Creates a Java byte array holding a copy of requestValue before any slot is filled.
            // It is created outside the try, so if this step fails there is nothing yet to free.
            IntPtr native_requestValue = JNIEnv.NewArray (requestValue);
            // The try ensures the array handle is released even if the Java call throws.
            try {
            var __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue((requestCharacteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) requestCharacteristicUUID).Handle);
            __args[1] = new JniArgumentValue((responseCharacteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) responseCharacteristicUUID).Handle);
            // Java receives the Java array handle, not the managed array. Changes Java makes to it
            // show up in requestValue only after the copy-back in finally.
            __args[2] = new JniArgumentValue(native_requestValue);
            __args[3] = new JniArgumentValue(expectedResultSize);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Runs whether the call returns or throws. The null test skips both steps when
                // there was no managed array to pair with.
                if (requestValue != null) {
                    // Copies the Java array's current contents back into requestValue, so the
                    // caller sees any in-place edits Java made during the call. This happens when
                    // the Java method returns, not when the returned Task completes.
                    JNIEnv.CopyArray (native_requestValue, requestValue);
                    // Deletes the local reference after the copy-back, since the copy needs the
                    // handle; reversing the two calls would read from a freed reference. Skipping
                    // the delete would leave one local reference per call on the current thread.
                    JNIEnv.DeleteLocalRef (native_requestValue);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='requestResponse' and count(parameter)=5 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='byte[]'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
        [Register("requestResponse", "(Ljava/util/UUID;Ljava/util/UUID;[BII)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task RequestResponse(global::Java.Util.UUID requestCharacteristicUUID, global::Java.Util.UUID responseCharacteristicUUID, byte[] requestValue, int expectedResultSize, int timeoutMs)
        {
            // Same UUID-and-bytes request, with timeoutMs appended after expectedResultSize.
            const string __id = "requestResponse.(Ljava/util/UUID;Ljava/util/UUID;[BII)Lcom/lanrofen/sdk/bolts/Task;";
            // Fresh Java copy of requestValue per call. The caller's array can be reused between
            // calls without affecting an earlier one.
            IntPtr native_requestValue = JNIEnv.NewArray (requestValue);
            try {
            // Five slots: two UUID handles, the array handle, then the two ints, in the order of
            // the signature's UUID, UUID, [B, I, I.
            var __args = stackalloc JniArgumentValue[5];
            __args[0] = new JniArgumentValue((requestCharacteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) requestCharacteristicUUID).Handle);
            __args[1] = new JniArgumentValue((responseCharacteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) responseCharacteristicUUID).Handle);
            __args[2] = new JniArgumentValue(native_requestValue);
            __args[3] = new JniArgumentValue(expectedResultSize);
            // Last slot is timeoutMs. Moving it ahead of expectedResultSize would still match the
            // II types, but it would swap the two values silently.
            __args[4] = new JniArgumentValue(timeoutMs);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Same paired cleanup as the four-argument form: copy back, then delete, only when
                // an array was supplied.
                if (requestValue != null) {
                    // Copy-back overwrites requestValue in place, so a caller that needs the
                    // original bytes after the call should keep its own copy.
                    JNIEnv.CopyArray (native_requestValue, requestValue);
                    JNIEnv.DeleteLocalRef (native_requestValue);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='requestResponse' and count(parameter)=6 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='java.util.UUID'] and parameter[4][@type='byte[]'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
        [Register("requestResponse", "(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;[BII)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task RequestResponse(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID requestCharacteristicUUID, global::Java.Util.UUID responseCharacteristicUUID, byte[] requestValue, int expectedResultSize, int timeoutMs)
        {
            // Fullest request form: a service UUID comes first, then the request and response
            // characteristic UUIDs, the payload and both ints.
            const string __id = "requestResponse.(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;[BII)Lcom/lanrofen/sdk/bolts/Task;";
            // Java array created once here and released in finally. Any exception thrown later in
            // the method still reaches that cleanup.
            IntPtr native_requestValue = JNIEnv.NewArray (requestValue);
            try {
            var __args = stackalloc JniArgumentValue[6];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            __args[1] = new JniArgumentValue((requestCharacteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) requestCharacteristicUUID).Handle);
            __args[2] = new JniArgumentValue((responseCharacteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) responseCharacteristicUUID).Handle);
            // Array handle sits fourth, after all three UUIDs, as the [B position in the signature
            // requires.
            __args[3] = new JniArgumentValue(native_requestValue);
            __args[4] = new JniArgumentValue(expectedResultSize);
            __args[5] = new JniArgumentValue(timeoutMs);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Guard matches the one in the other byte-array overloads, so a null requestValue
                // skips both the copy and the delete.
                if (requestValue != null) {
                    JNIEnv.CopyArray (native_requestValue, requestValue);
                    // Local reference released last, once the copy no longer needs it.
                    JNIEnv.DeleteLocalRef (native_requestValue);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='setupCharacteristicNotification' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic'] and parameter[2][@type='boolean']]"
        [Register("setupCharacteristicNotification", "(Landroid/bluetooth/BluetoothGattCharacteristic;Z)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task SetupCharacteristicNotification(global::Android.Bluetooth.BluetoothGattCharacteristic characteristic, bool enabled)
        {
            // enabled is passed as a JNI boolean. The one method name covers both switching on and
            // switching off, so both directions use the same call path.
            const string __id = "setupCharacteristicNotification.(Landroid/bluetooth/BluetoothGattCharacteristic;Z)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((characteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristic).Handle);
            // A bool maps to the Z slot in the signature. Like the int slots, it needs no cleanup.
            __args[1] = new JniArgumentValue(enabled);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='setupCharacteristicNotification' and count(parameter)=2 and parameter[1][@type='android.bluetooth.BluetoothGattDescriptor'] and parameter[2][@type='boolean']]"
        [Register("setupCharacteristicNotification", "(Landroid/bluetooth/BluetoothGattDescriptor;Z)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task SetupCharacteristicNotification(global::Android.Bluetooth.BluetoothGattDescriptor configurationDescriptor, bool enabled)
        {
            // Takes the configuration descriptor object itself rather than a characteristic. A
            // bare null first argument would be ambiguous between this, the characteristic
            // overload and the UUID overload, and would fail to compile.
            const string __id = "setupCharacteristicNotification.(Landroid/bluetooth/BluetoothGattDescriptor;Z)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            // Descriptor handle in the first slot. The signature's first parameter here is
            // BluetoothGattDescriptor, not a characteristic.
            __args[0] = new JniArgumentValue((configurationDescriptor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) configurationDescriptor).Handle);
            __args[1] = new JniArgumentValue(enabled);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='setupCharacteristicNotification' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='boolean']]"
        [Register("setupCharacteristicNotification", "(Ljava/util/UUID;Z)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task SetupCharacteristicNotification(global::Java.Util.UUID characteristicUUID, bool enabled)
        {
            // UUID-only form, with the boolean last as in every overload of this method.
            const string __id = "setupCharacteristicNotification.(Ljava/util/UUID;Z)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            __args[1] = new JniArgumentValue(enabled);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='setupCharacteristicNotification' and count(parameter)=3 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='boolean']]"
        [Register("setupCharacteristicNotification", "(Ljava/util/UUID;Ljava/util/UUID;Z)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task SetupCharacteristicNotification(global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID configurationDescriptorUUID, bool enabled)
        {
            // Takes the characteristic UUID, then the configuration descriptor UUID. It has no
            // service UUID, unlike the four-argument form below.
            const string __id = "setupCharacteristicNotification.(Ljava/util/UUID;Ljava/util/UUID;Z)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Second slot holds the configuration descriptor UUID handle; the boolean follows in
            // the third.
            __args[1] = new JniArgumentValue((configurationDescriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) configurationDescriptorUUID).Handle);
            __args[2] = new JniArgumentValue(enabled);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='setupCharacteristicNotification' and count(parameter)=4 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='java.util.UUID'] and parameter[4][@type='boolean']]"
        [Register("setupCharacteristicNotification", "(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;Z)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task SetupCharacteristicNotification(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID configurationDescriptorUUID, bool enabled)
        {
            // Fullest form, ordered service, characteristic, configuration descriptor, then
            // enabled.
            const string __id = "setupCharacteristicNotification.(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;Z)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            __args[2] = new JniArgumentValue((configurationDescriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) configurationDescriptorUUID).Handle);
            // The boolean stays in the final slot, after all three UUID handles, as the signature
            // ends in Z.
            __args[3] = new JniArgumentValue(enabled);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='writeCharacteristic' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGattCharacteristic']]"
        [Register("writeCharacteristic", "(Landroid/bluetooth/BluetoothGattCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteCharacteristic(global::Android.Bluetooth.BluetoothGattCharacteristic characteristic)
        {
            // Only the characteristic handle is passed. With no byte array argument, this overload
            // has no array copy or cleanup.
            const string __id = "writeCharacteristic.(Landroid/bluetooth/BluetoothGattCharacteristic;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            // Null becomes a zero handle; the platform object otherwise goes to Java as the caller
            // holds it.
            __args[0] = new JniArgumentValue((characteristic == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristic).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='writeCharacteristic' and count(parameter)=2 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='byte[]']]"
        [Register("writeCharacteristic", "(Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteCharacteristic(global::Java.Util.UUID characteristicUUID, byte[] value)
        {
            // Writes a byte array to a characteristic named by UUID.
            const string __id = "writeCharacteristic.(Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;";
            // NewArray copies value into a new Java byte[] at this point, so later edits the
            // caller makes to value do not reach Java.
            IntPtr native_value = JNIEnv.NewArray (value);
            try {
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Array handle in the second slot, after the UUID, as the signature (UUID, [B) orders
            // them.
            __args[1] = new JniArgumentValue(native_value);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Cleanup runs on both success and exception, and only when a managed array was
                // supplied.
                if (value != null) {
                    // Brings any in-place change Java made to the array back into value before the
                    // handle is dropped.
                    JNIEnv.CopyArray (native_value, value);
                    // Frees the local reference only after the copy-back has used it.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='writeCharacteristic' and count(parameter)=3 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='byte[]']]"
        [Register("writeCharacteristic", "(Ljava/util/UUID;Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteCharacteristic(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID, byte[] value)
        {
            // Service UUID, characteristic UUID and byte array, in that order.
            const string __id = "writeCharacteristic.(Ljava/util/UUID;Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;";
            // Java copy made before the try, so a failure here skips the finally block, which has
            // nothing to free yet.
            IntPtr native_value = JNIEnv.NewArray (value);
            try {
            var __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            // Array handle goes third, after both UUID handles.
            __args[2] = new JniArgumentValue(native_value);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Same null guard as the other write overloads; a null value sends Java a null
                // array and leaves nothing to copy or delete.
                if (value != null) {
                    JNIEnv.CopyArray (native_value, value);
                    // Release comes after the copy, never before it.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='writeDescriptor' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothGattDescriptor']]"
        [Register("writeDescriptor", "(Landroid/bluetooth/BluetoothGattDescriptor;)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteDescriptor(global::Android.Bluetooth.BluetoothGattDescriptor descriptor)
        {
            // Passes a platform descriptor object directly, with no separate payload and so no
            // array handling.
            const string __id = "writeDescriptor.(Landroid/bluetooth/BluetoothGattDescriptor;)Lcom/lanrofen/sdk/bolts/Task;";
            var __args = stackalloc JniArgumentValue[1];
            // Zero handle for null, otherwise the descriptor's own JNI handle.
            __args[0] = new JniArgumentValue((descriptor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptor).Handle);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='writeDescriptor' and count(parameter)=3 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='byte[]']]"
        [Register("writeDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteDescriptor(global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID descriptorUUID, byte[] value)
        {
            // Characteristic UUID, descriptor UUID, then the bytes to write.
            const string __id = "writeDescriptor.(Ljava/util/UUID;Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;";
            // Fresh Java array per call, holding a snapshot of value taken now.
            IntPtr native_value = JNIEnv.NewArray (value);
            try {
            var __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            __args[1] = new JniArgumentValue((descriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptorUUID).Handle);
            // Array handle sits third, matching the [B at the end of the signature.
            __args[2] = new JniArgumentValue(native_value);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Runs after the call whether it returned or threw, releasing the array handle
                // when one was made.
                if (value != null) {
                    // The caller's value array receives Java's final contents as of the method's
                    // return, not as of Task completion.
                    JNIEnv.CopyArray (native_value, value);
                    // Deleted after the copy-back because the copy reads through this handle.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lanrofen.sdk.bluetooth.gatt']/class[@name='GattConnection']/method[@name='writeDescriptor' and count(parameter)=4 and parameter[1][@type='java.util.UUID'] and parameter[2][@type='java.util.UUID'] and parameter[3][@type='java.util.UUID'] and parameter[4][@type='byte[]']]"
        [Register("writeDescriptor", "(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;", "")]
        public unsafe global::Com.Lanrofen.Sdk.Bolts.Task WriteDescriptor(global::Java.Util.UUID serviceUUID, global::Java.Util.UUID characteristicUUID, global::Java.Util.UUID descriptorUUID, byte[] value)
        {
            // Fullest descriptor write: service, characteristic and descriptor UUIDs, then the
            // payload.
            const string __id = "writeDescriptor.(Ljava/util/UUID;Ljava/util/UUID;Ljava/util/UUID;[B)Lcom/lanrofen/sdk/bolts/Task;";
            IntPtr native_value = JNIEnv.NewArray (value);
            try {
            // Four slots: three UUID handles followed by the array handle.
            var __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue((serviceUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) serviceUUID).Handle);
            __args[1] = new JniArgumentValue((characteristicUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) characteristicUUID).Handle);
            __args[2] = new JniArgumentValue((descriptorUUID == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) descriptorUUID).Handle);
            // The array handle sits last, after the three UUID handles, as the trailing [B in the
            // signature requires.
            __args[3] = new JniArgumentValue(native_value);
            var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lanrofen.Sdk.Bolts.Task>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Same paired copy-back and delete as every byte-array overload in this class,
                // skipped when value is null.
                if (value != null) {
                    JNIEnv.CopyArray (native_value, value);
                    // Last use of the array handle; nothing after this line touches it.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }
    }
}
