// Stand-in for Mono.Android's binding runtime (Android.Runtime): [Register], which ties a managed
// type or member to its Java class or method; reference ownership; XAPeerMembers; JValue; JNIEnv,
// the raw JNI calls bindings make; and JavaList, which copies lists across. All of it works on the
// Java VM stand-in (Java.Interop.JavaVM).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor, Inherited = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }

        /// <summary>For a method, "GetXHandler[:Type, Assembly]"; for an interface, its Invoker type.</summary>
        public string Connector { get; }

        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    /// <summary>A JNI argument in Mono.Android's older call style; the same layout as JniArgumentValue.</summary>
    public struct JValue
    {
        readonly JniArgumentValue value;

        public JValue(int value)
        {
            this.value = new JniArgumentValue(value);
        }

        public JValue(IntPtr value)
        {
            this.value = new JniArgumentValue(value);
        }

        public JValue(IJavaObject value)
        {
            this.value = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
        }
    }

    /// <summary>
    /// CreateDelegate here gives back the same delegate. Mono.Android wraps it so that a managed
    /// exception thrown during a Java call is caught and raised on the Java side.
    /// </summary>
    public static class JNINativeWrapper
    {
        /// <summary>Java's calls into managed code go straight to the connector's delegate.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => JavaVM.NewRef(text);

        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => (string)Take(handle, transfer);

        public static IntPtr NewArray(byte[] array) => JavaVM.NewRef(array?.Clone());

        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : JavaVM.NewRef(array.Select(item => JavaVM.ToJava(item)).ToArray());

        public static void CopyArray(IntPtr source, byte[] destination) => Array.Copy((byte[])JavaVM.Deref(source), destination, destination.Length);

        public static void CopyArray<T>(IntPtr source, T[] destination)
        {
            var items = (object[])JavaVM.Deref(source);
            for (int i = 0; i < destination.Length; i++)
                destination[i] = (T)JavaVM.FromJava(items[i], typeof(T));
        }

        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
        {
            var items = (Array)Take(handle, transfer);
            if (items == null)
                return null;
            Array array = Array.CreateInstance(elementType, items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(JavaVM.FromJava(items.GetValue(i), elementType), i);
            return array;
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : JavaVM.NewRef(JavaVM.Deref(value.Handle));

        public static void DeleteLocalRef(IntPtr handle) => JavaVM.DeleteRef(handle);

        public static IntPtr NewGlobalRef(IntPtr handle) => JavaVM.NewRef(JavaVM.Deref(handle));

        public static void DeleteGlobalRef(IntPtr handle) => JavaVM.DeleteRef(handle);

        public static IntPtr GetObjectClass(IntPtr handle) => JavaVM.ClassOf(handle);

        public static bool IsInstanceOf(IntPtr handle, IntPtr classHandle) => JavaVM.IsInstanceOf(handle, classHandle);

        public static string GetClassNameFromInstance(IntPtr handle) => JavaVM.ClassName(JavaVM.Deref(handle)).Replace('/', '.');

        /// <summary>
        /// classHandle is ignored, and an unknown name or signature is not checked here. Real JNI
        /// looks the method up in that class and fails when it is absent.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr classHandle, string name, string signature) => JavaVM.MethodId(name, signature);

        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId) => CallVoidMethod(handle, methodId, null);

        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* args)
        {
            var (name, signature) = JavaVM.Method(methodId);
            JavaVM.Call(JavaVM.Deref(handle), name, signature, JniArgumentValue.Read((JniArgumentValue*)args, signature));
        }

        /// <summary>Makes the Java object of a managed class registered under that Java name (an Android callable wrapper).</summary>
        public static IntPtr StartCreateInstance(string jniClassName, string signature) => JavaVM.NewAcw(jniClassName);

        public static void FinishCreateInstance(IntPtr handle, string signature)
        {
        }

        static object Take(IntPtr handle, JniHandleOwnership transfer)
        {
            object value = JavaVM.Deref(handle);
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JavaVM.DeleteRef(handle);
            return value;
        }
    }

    /// <summary>Copies a managed list to a new java.util.List and back.</summary>
    public static class JavaList<T>
    {
        public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : JavaVM.NewRef(JavaVM.ToJava(items));

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var items = (IList<T>)JavaVM.FromJava(JavaVM.Deref(handle), typeof(IList<T>));
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JavaVM.DeleteRef(handle);
            return items;
        }
    }
}
