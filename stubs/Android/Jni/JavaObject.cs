// Stand-in for the JNI side of Java.Lang.Object (the peer's handle, its member tables, wrapping a
// Java object in its peer) and for the java.lang and java.util types bindings pass: Enum, Boolean,
// Integer, Void, UUID and Date. An object made with new by managed code gets its Java object (an
// Android callable wrapper) when Java is first handed it.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;
        bool bound;

        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
            bound = true;
            SetHandle(handle, transfer);
        }

        ~Object()
        {
            Dispose(false);
        }

        public IntPtr Handle
        {
            get
            {
                // In Xamarin the constructor makes the Java object; here it waits until Handle is
                // first read.
                if (handle == IntPtr.Zero && !bound)
                {
                    bound = true;
                    SetHandle(JavaVM.NewAcw(this), JniHandleOwnership.TransferLocalRef);
                }
                return handle;
            }
        }

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual System.Type ThresholdType => _members.ManagedPeerType;

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => JavaVM.GetObject<T>(handle, transfer);

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => JavaVM.GetObject<T>(handle, transfer);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = JavaVM.Bind(this, value, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (handle != IntPtr.Zero)
                JavaVM.Unbind(this, handle);
            handle = IntPtr.Zero;
        }

        /// <summary>The Java object's toString().</summary>
        public override string ToString()
        {
            if (handle == IntPtr.Zero || JavaVM.IsAcw(handle))
                return base.ToString();
            return (string)JavaVM.Call(JavaVM.Deref(handle), "toString", "()Ljava/lang/String;");
        }
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("java/lang/Boolean", DoNotGenerateAcw = true)]
    public sealed class Boolean : Object
    {
        public Boolean(bool value) : base(JavaVM.NewRef(value), JniHandleOwnership.TransferLocalRef)
        {
        }

        internal Boolean(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Object
    {
        public Integer(int value) : base(JavaVM.NewRef(value), JniHandleOwnership.TransferLocalRef)
        {
        }

        internal Integer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int IntValue() => (int)JavaVM.Deref(Handle);
    }

    /// <summary>java.lang.Void has no instances; a Void result is always null.</summary>
    [Register("java/lang/Void", DoNotGenerateAcw = true)]
    public sealed class Void : Object
    {
        internal Void(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Java.Util
{
    /// <summary>
    /// UUID here has no members, unlike the binding, which has FromString and RandomUUID.
    /// </summary>
    [Register("java/util/UUID", DoNotGenerateAcw = true)]
    public sealed class UUID : Java.Lang.Object
    {
        internal UUID(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

    }

    [Register("java/util/Date", DoNotGenerateAcw = true)]
    public class Date : Java.Lang.Object
    {
        /// <param name="milliseconds">Since 1970-01-01 00:00 UTC.</param>
        public Date(long milliseconds) : base(JavaVM.NewRef(DateTimeOffset.FromUnixTimeMilliseconds(milliseconds)), JniHandleOwnership.TransferLocalRef)
        {
        }

        protected Date(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
