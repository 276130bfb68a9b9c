// Stand-in for Java.Interop's peer plumbing: the member tables bindings call Java through
// (JniPeerMembers with its instance and static methods and fields), object references, argument
// values, and EventHelper, which registers a listener implementor for a bound event. Every call is
// passed to the Java VM stand-in (JavaVM) by member name and JNI signature.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    /// <summary>One JNI argument (a jvalue): a primitive or a reference, read by its signature.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] sbyte b;
        [FieldOffset(0)] short s;
        [FieldOffset(0)] char c;
        [FieldOffset(0)] int i;
        [FieldOffset(0)] long j;
        [FieldOffset(0)] float f;
        [FieldOffset(0)] double d;
        [FieldOffset(0)] IntPtr l;

        /// <summary>
        /// Only these primitive constructors exist here. Java.Interop also has ones for short,
        /// char, double and object references.
        /// </summary>
        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(sbyte value) : this() { b = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(float value) : this() { f = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }

        /// <summary>The Java-side values of the arguments of a call with this signature.</summary>
        internal static unsafe object[] Read(JniArgumentValue* values, string signature)
        {
            var parameters = JavaVM.Parameters(signature);
            var args = new object[parameters.Count];
            for (int n = 0; n < args.Length; n++)
            {
                JniArgumentValue v = values[n];
                switch (parameters[n][0])
                {
                    case 'Z': args[n] = v.z; break;
                    case 'B': args[n] = v.b; break;
                    case 'S': args[n] = v.s; break;
                    case 'C': args[n] = v.c; break;
                    case 'I': args[n] = v.i; break;
                    case 'J': args[n] = v.j; break;
                    case 'F': args[n] = v.f; break;
                    case 'D': args[n] = v.d; break;
                    default: args[n] = JavaVM.Deref(v.l); break;
                }
            }
            return args;
        }
    }

    public class JniPeerMembers
    {
        JniType peerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType => peerType ?? (peerType = new JniType(JniPeerTypeName));
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }
    }

    public sealed class JniType
    {
        internal JniType(string name)
        {
            PeerReference = new JniObjectReference(JavaVM.ClassRef(name));
        }

        /// <summary>A global reference to the Java class.</summary>
        public JniObjectReference PeerReference { get; }
    }

    public sealed class JniInstanceMethods
    {
        readonly JniPeerMembers members;

        internal JniInstanceMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        /// <summary>Makes the Java object of the members' class (a managed subclass gets its bound Java class).</summary>
        public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            // declaringType is ignored here, so the object is always of JniPeerTypeName.
            // Java.Interop instead creates the Java type of declaringType when it differs from
            // ManagedPeerType.
            object created = JavaVM.Construct(members.JniPeerTypeName, constructorSignature, JniArgumentValue.Read(parameters, constructorSignature));
            return new JniObjectReference(JavaVM.NewRef(created));
        }

        /// <summary>The Java constructor already ran in StartCreateInstance.</summary>
        public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
        {
        }

        public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
        public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Invoke(encodedMember, self, parameters);
        public unsafe short InvokeAbstractInt16Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (short)Invoke(encodedMember, self, parameters);
        public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Invoke(encodedMember, self, parameters);
        public unsafe long InvokeAbstractInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long)Invoke(encodedMember, self, parameters);
        public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference(JavaVM.NewRef(Invoke(encodedMember, self, parameters)));
        public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
        public unsafe long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long)Invoke(encodedMember, self, parameters);
        public unsafe float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (float)Invoke(encodedMember, self, parameters);
        public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference(JavaVM.NewRef(Invoke(encodedMember, self, parameters)));

        /// <summary>
        /// Virtual and abstract calls alike run the Java object's own method: a managed override
        /// calls here only for the Java body, and Java does not call back into managed subclasses
        /// of bound classes.
        /// </summary>
        static unsafe object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            var (name, signature) = JavaVM.Split(encodedMember);
            object target = JavaVM.Deref(((IJavaObject)self).Handle);
            return JavaVM.Call(target, name, signature, JniArgumentValue.Read(parameters, signature));
        }
    }

    public sealed class JniStaticMethods
    {
        readonly JniPeerMembers members;

        internal JniStaticMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Invoke(encodedMember, parameters);
        public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => (bool)Invoke(encodedMember, parameters);
        public unsafe sbyte InvokeSByteMethod(string encodedMember, JniArgumentValue* parameters) => (sbyte)Invoke(encodedMember, parameters);
        public unsafe short InvokeInt16Method(string encodedMember, JniArgumentValue* parameters) => (short)Invoke(encodedMember, parameters);
        public unsafe int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => (int)Invoke(encodedMember, parameters);
        public unsafe long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) => (long)Invoke(encodedMember, parameters);
        public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => new JniObjectReference(JavaVM.NewRef(Invoke(encodedMember, parameters)));

        unsafe object Invoke(string encodedMember, JniArgumentValue* parameters)
        {
            var (name, signature) = JavaVM.Split(encodedMember);
            return JavaVM.CallStatic(members.JniPeerTypeName, name, signature, JniArgumentValue.Read(parameters, signature));
        }
    }

    public sealed class JniInstanceFields
    {
        readonly JniPeerMembers members;

        internal JniInstanceFields(JniPeerMembers members)
        {
            this.members = members;
        }

        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
        {
            return new JniObjectReference(JavaVM.NewRef(JavaVM.GetField(members.JniPeerTypeName, JavaVM.Deref(((IJavaObject)self).Handle), encodedMember)));
        }

        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
        {
            JavaVM.SetField(JavaVM.Deref(((IJavaObject)self).Handle), encodedMember, JavaVM.Deref(value.Handle));
        }
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;

        internal JniStaticFields(JniPeerMembers members)
        {
            this.members = members;
        }

        public JniObjectReference GetObjectValue(string encodedMember)
        {
            return new JniObjectReference(JavaVM.NewRef(JavaVM.GetField(members.JniPeerTypeName, null, encodedMember)));
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }

    /// <summary>Keeps one listener implementor per bound event: registered with Java on the first handler, unregistered after the last.</summary>
    public static class EventHelper
    {
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            var impl = implementor?.Target as TImplementor;
            if (impl == null)
            {
                impl = creator();
                implementor = new WeakReference(impl, true);
                setListener(impl);
            }
            add(impl);
        }

        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            var impl = implementor?.Target as TImplementor;
            if (impl == null)
                return;
            remove(impl);
            if (empty(impl))
            {
                unsetListener(impl);
                implementor = null;
                impl.Dispose();
            }
        }
    }
}
