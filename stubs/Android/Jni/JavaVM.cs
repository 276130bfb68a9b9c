// Stand-in for the Java VM behind JNI (what Java.Interop and Mono.Android's runtime talk to). The
// Java side runs in this process as plain .NET classes named for their Java classes: namespace
// com.lanrofen.sdk is Java package com.lanrofen.sdk, and a nested type Outer+Inner is Outer$Inner;
// strings, boxed primitives, List<object>, Guid (java.util.UUID) and DateTimeOffset (java.util.Date)
// stand for the JDK's own. A handle (local or global reference) is an entry in one reference table;
// a Java object has at most one managed peer, found again from any reference to it; a Java class
// maps to its managed type through [Register]; calls go by method name and JNI signature to the
// Java object's .NET method of that name, or, for a managed object that Java holds (an Android
// callable wrapper), through the connector its [Register] names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Interop
{
    public static class JavaVM
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
        static readonly ConditionalWeakTable<object, WeakReference<Java.Lang.Object>> peers = new ConditionalWeakTable<object, WeakReference<Java.Lang.Object>>();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static readonly Dictionary<string, object> members = new Dictionary<string, object>();
        static readonly List<(string Name, string Signature)> methodIds = new List<(string, string)>();
        static readonly Dictionary<Type, string> builtIns = new Dictionary<Type, string>
        {
            [typeof(object)] = "java/lang/Object",
            [typeof(string)] = "java/lang/String",
            [typeof(bool)] = "java/lang/Boolean",
            [typeof(sbyte)] = "java/lang/Byte",
            [typeof(short)] = "java/lang/Short",
            [typeof(int)] = "java/lang/Integer",
            [typeof(long)] = "java/lang/Long",
            [typeof(float)] = "java/lang/Float",
            [typeof(double)] = "java/lang/Double",
            [typeof(Guid)] = "java/util/UUID",
            [typeof(DateTimeOffset)] = "java/util/Date",
            [typeof(List<object>)] = "java/util/ArrayList",
        };
        static Dictionary<string, List<Type>> managedTypes;
        static int scannedAssemblies;
        static bool classPathLoaded;
        static long lastRef;

        /// <summary>A new reference to a Java-side object (IntPtr.Zero for null).</summary>
        public static IntPtr NewRef(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (gate)
            {
                // Local and global references are alike here: none is freed when a native call
                // returns, as JNI local references are.
                var handle = new IntPtr(++lastRef);
                refs.Add(handle, value);
                return handle;
            }
        }

        public static object Deref(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                if (refs.TryGetValue(handle, out object value))
                    return value;
            }
            // Using a deleted reference is undefined in real JNI; here it throws
            // ArgumentException.
            throw new ArgumentException($"JNI reference 0x{handle.ToInt64():x} is not valid: it was deleted or never made.");
        }

        public static void DeleteRef(IntPtr handle)
        {
            lock (gate)
                refs.Remove(handle);
        }

        /// <summary>Calls a Java method of a Java-side object, as Java code does.</summary>
        public static object Call(object target, string name, string signature, params object[] args)
        {
            // Java would throw NullPointerException; the .NET NullReferenceException stands in for
            // it.
            if (target == null)
                throw new NullReferenceException($"Attempt to invoke {name}{signature} on a null object reference.");
            if (target is AcwObject acw)
                return CallManaged(acw, name, signature, args);
            // For Java-side values this is .NET's ToString, so a boolean gives "True", not Java's
            // "true".
            if (name == "toString" && signature == "()Ljava/lang/String;")
                return target.ToString();
            return Invoke(target.GetType(), name, signature, target, args);
        }

        public static object CallStatic(string className, string name, string signature, params object[] args)
        {
            return Invoke(JavaType(className), name, signature, null, args);
        }

        internal static object Construct(string className, string signature, object[] args)
        {
            return Invoke(JavaType(className), ".ctor", signature, null, args);
        }

        internal static object GetField(string className, object target, string encodedMember)
        {
            return Field(target?.GetType() ?? JavaType(className), encodedMember).GetValue(target);
        }

        internal static void SetField(object target, string encodedMember, object value)
        {
            Field(target.GetType(), encodedMember).SetValue(target, value);
        }

        /// <summary>The managed peer of the object a reference points at, made on first use.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            if (handle == IntPtr.Zero)
                return null;
            object value = Deref(handle);
            Java.Lang.Object peer = Peer(value, typeof(T));
            // A TransferGlobalRef handle is kept, where Xamarin would delete it; only
            // TransferLocalRef is released.
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteRef(handle);
            return peer as T ?? throw new InvalidCastException($"Unable to convert instance of type '{ClassName(value)}' to type '{typeof(T)}'.");
        }

        /// <summary>Makes the Java object of a managed object that Java code is handed.</summary>
        internal static IntPtr NewAcw(Java.Lang.Object managed)
        {
            Type type = managed.GetType();
            string name = RegisterOf(type)?.Name ?? "mono/" + type.FullName.Replace('.', '/').Replace('+', '_');
            return NewRef(new AcwObject(name) { Managed = managed });
        }

        internal static IntPtr NewAcw(string className) => NewRef(new AcwObject(className));

        internal static bool IsAcw(IntPtr handle) => Deref(handle) is AcwObject;

        /// <summary>Binds a peer to the object a reference points at; returns the peer's own global reference.</summary>
        internal static IntPtr Bind(Java.Lang.Object peer, IntPtr reference, JniHandleOwnership transfer)
        {
            if (reference == IntPtr.Zero)
                return IntPtr.Zero;
            object value = Deref(reference);
            IntPtr handle = NewRef(value);
            // As in GetObject, a TransferGlobalRef reference is not deleted.
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteRef(reference);
            lock (gate)
                peers.AddOrUpdate(value, new WeakReference<Java.Lang.Object>(peer));
            if (value is AcwObject acw && acw.Managed == null)
                acw.Managed = peer;
            return handle;
        }

        internal static void Unbind(Java.Lang.Object peer, IntPtr handle)
        {
            lock (gate)
            {
                if (refs.Remove(handle, out object value) && peers.TryGetValue(value, out var known) && known.TryGetTarget(out var p) && p == peer)
                    peers.Remove(value);
            }
        }

        /// <summary>Converts a managed value (peer, string, list, primitive) to its Java-side value.</summary>
        internal static object ToJava(object value)
        {
            switch (value)
            {
                case Java.Lang.Object peer:
                    return Deref(peer.Handle);
                case string _:
                case byte[] _:
                    return value;
                case IEnumerable items:
                    return items.Cast<object>().Select(ToJava).ToList();
                default:
                    return value;
            }
        }

        /// <summary>Converts a Java-side value to the managed type a binding asks for.</summary>
        internal static object FromJava(object value, Type type)
        {
            if (value == null)
                return null;
            if (typeof(IJavaObject).IsAssignableFrom(type))
                return Peer(value, type);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in (IList)value)
                    list.Add(FromJava(item, element));
                return list;
            }
            return value;
        }

        internal static IntPtr ClassRef(string className) => NewRef(ClassObject(className));

        internal static IntPtr ClassOf(IntPtr handle) => NewRef(ClassObject(ClassName(Deref(handle))));

        internal static string ClassName(object value)
        {
            return value is AcwObject acw ? acw.ClassName : value is JavaClass ? "java/lang/Class" : JavaName(value.GetType());
        }

        internal static bool IsInstanceOf(IntPtr handle, IntPtr classHandle)
        {
            // Only names from the .NET type's own lineage count, so an Integer is no
            // java/lang/Number here, unlike Java.
            return Ancestry(Deref(handle)).Contains(((JavaClass)Deref(classHandle)).Name);
        }

        internal static IntPtr MethodId(string name, string signature)
        {
            lock (gate)
            {
                // Each call adds an ID, so one method gets a different ID per lookup, unlike JNI's
                // stable jmethodID.
                methodIds.Add((name, signature));
                return new IntPtr(methodIds.Count);
            }
        }

        internal static (string Name, string Signature) Method(IntPtr id)
        {
            lock (gate)
                return methodIds[(int)id - 1];
        }

        /// <summary>The parameter descriptors of a JNI method signature.</summary>
        internal static List<string> Parameters(string signature)
        {
            var list = new List<string>();
            int i = 1;
            while (signature[i] != ')')
            {
                int start = i;
                while (signature[i] == '[')
                    i++;
                if (signature[i] == 'L')
                    i = signature.IndexOf(';', i);
                list.Add(signature.Substring(start, ++i - start));
            }
            return list;
        }

        internal static (string Name, string Signature) Split(string encodedMember)
        {
            int dot = encodedMember.IndexOf('.');
            return (encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1));
        }

        static object Invoke(Type type, string name, string signature, object target, object[] args)
        {
            var method = (MethodBase)Member(type, name, signature, target == null && name != ".ctor");
            return method is ConstructorInfo ctor
                ? ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null)
                : method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Java calling a managed object: through the connector of the [Register] with this name and signature.</summary>
        static object CallManaged(AcwObject acw, string name, string signature, object[] args)
        {
            if (name == "toString" && signature == "()Ljava/lang/String;")
                return acw.Managed.ToString();
            var connector = (Delegate)Member(acw.ManagedType, name, signature, false);
            List<string> parameters = Parameters(signature);
            var made = new List<IntPtr>();
            var jniArgs = new object[args.Length + 2];
            // The connector's JNIEnv pointer is always IntPtr.Zero here, unlike in a real native
            // call.
            jniArgs[0] = IntPtr.Zero;
            made.Add((IntPtr)(jniArgs[1] = NewRef(acw)));
            for (int i = 0; i < args.Length; i++)
            {
                if (parameters[i].Length == 1)
                    jniArgs[i + 2] = args[i];
                else
                    made.Add((IntPtr)(jniArgs[i + 2] = NewRef(args[i])));
            }
            try
            {
                object result = connector.Method.Invoke(connector.Target, BindingFlags.DoNotWrapExceptions, null, jniArgs, null);
                if (!(result is IntPtr reference))
                    return result;
                made.Add(reference);
                return Deref(reference);
            }
            finally
            {
                made.ForEach(DeleteRef);
            }
        }

        static object Member(Type type, string name, string signature, bool isStatic)
        {
            string key = $"{type.AssemblyQualifiedName}:{isStatic}:{name}.{signature}";
            lock (gate)
            {
                if (members.TryGetValue(key, out object known))
                    return known;
            }
            object found = typeof(Java.Lang.Object).IsAssignableFrom(type) ? Connector(type, name, signature) : (object)Method(type, name, signature, isStatic);
            lock (gate)
                members[key] = found;
            return found;
        }

        /// <summary>The Java side's method whose parameter types take the signature's.</summary>
        static MethodBase Method(Type type, string name, string signature, bool isStatic)
        {
            List<string> parameters = Parameters(signature);
            IEnumerable<MethodBase> candidates = name == ".ctor"
                ? type.GetConstructors()
                : type.GetMethods(BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance)).Where(m => m.Name == name);
            // JNI matches the exact signature; here the first overload whose parameters accept the
            // descriptors wins, and an object parameter accepts any reference descriptor.
            return candidates.FirstOrDefault(m => m.GetParameters().Length == parameters.Count && m.GetParameters().Select((p, i) => Fits(p.ParameterType, parameters[i])).All(fits => fits))
                ?? throw new MissingMethodException($"No method {name}{signature} in Java class {JavaName(type)}.");
        }

        static Delegate Connector(Type type, string name, string signature)
        {
            foreach (Type t in Lineage(type))
            {
                foreach (MethodInfo method in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    RegisterAttribute register = method.GetCustomAttribute<RegisterAttribute>();
                    if (register == null || register.Name != name || register.Signature != signature || string.IsNullOrEmpty(register.Connector))
                        continue;
                    string[] parts = register.Connector.Split(new[] { ':' }, 2);
                    Type declaring = parts.Length == 2 ? Resolve(parts[1], t.Assembly) : t;
                    return (Delegate)declaring.GetMethod(parts[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
                }
            }
            throw new MissingMethodException($"{type} has no connector for {name}{signature}.");
        }

        static FieldInfo Field(Type type, string encodedMember)
        {
            string name = Split(encodedMember).Name;
            return type.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
                ?? throw new MissingFieldException($"No field {name} in Java class {JavaName(type)}.");
        }

        static bool Fits(Type parameter, string descriptor)
        {
            switch (descriptor)
            {
                case "Z": return parameter == typeof(bool);
                case "B": return parameter == typeof(sbyte);
                case "S": return parameter == typeof(short);
                case "C": return parameter == typeof(char);
                case "I": return parameter == typeof(int);
                case "J": return parameter == typeof(long);
                case "F": return parameter == typeof(float);
                case "D": return parameter == typeof(double);
            }
            if (parameter == typeof(object))
                return true;
            Type type = JavaType(descriptor[0] == 'L' ? descriptor.Substring(1, descriptor.Length - 2) : descriptor, false);
            return type != null && parameter.IsAssignableFrom(type);
        }

        static Java.Lang.Object Peer(object value, Type target)
        {
            lock (gate)
            {
                if (peers.TryGetValue(value, out var known) && known.TryGetTarget(out var peer))
                    return peer;
            }
            IntPtr reference = NewRef(value);
            try
            {
                ConstructorInfo ctor = WrapperType(value, target).GetConstructor(AnyInstance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                return (Java.Lang.Object)ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, new object[] { reference, JniHandleOwnership.DoNotTransfer }, null);
            }
            finally
            {
                DeleteRef(reference);
            }
        }

        /// <summary>The managed type bound to the nearest Java class of the value that gives the target type.</summary>
        static Type WrapperType(object value, Type target)
        {
            foreach (string name in Ancestry(value))
            {
                foreach (Type type in ManagedTypes(name))
                {
                    if (!type.IsInterface && !type.IsAbstract && target.IsAssignableFrom(type))
                        return type;
                }
            }
            if (target.IsInterface)
                return Resolve(RegisterOf(target).Connector, target.Assembly);
            if (!target.IsAbstract)
                return target;
            throw new InvalidCastException($"Unable to convert instance of type '{ClassName(value)}' to type '{target}'.");
        }

        /// <summary>The Java classes and interfaces the value is an instance of, nearest first.</summary>
        static IEnumerable<string> Ancestry(object value)
        {
            if (value is AcwObject acw)
            {
                yield return acw.ClassName;
                foreach (Type type in Lineage(acw.ManagedType))
                {
                    if (RegisterOf(type) is RegisterAttribute register)
                        yield return register.Name;
                }
                yield break;
            }
            foreach (Type type in Lineage(value.GetType()))
                yield return JavaName(type);
            if (value is IList)
                yield return "java/util/List";
        }

        static IEnumerable<Type> Lineage(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                yield return t;
            foreach (Type t in type.GetInterfaces())
                yield return t;
        }

        internal static List<Type> ManagedTypes(string javaName)
        {
            lock (gate)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (managedTypes == null || assemblies.Length != scannedAssemblies)
                {
                    scannedAssemblies = assemblies.Length;
                    Assembly self = typeof(JavaVM).Assembly;
                    managedTypes = assemblies
                        .Where(a => a == self || a.GetReferencedAssemblies().Any(r => r.Name == self.GetName().Name))
                        .SelectMany(TypesOf)
                        .Where(t => RegisterOf(t) != null)
                        .GroupBy(t => RegisterOf(t).Name)
                        .ToDictionary(g => g.Key, g => g.ToList());
                }
                return managedTypes.TryGetValue(javaName, out List<Type> types) ? types : new List<Type>();
            }
        }

        static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        static RegisterAttribute RegisterOf(Type type) => type.GetCustomAttribute<RegisterAttribute>(false);

        static Type Resolve(string typeName, Assembly assembly)
        {
            string name = typeName.Replace('/', '+');
            return name.Contains(',') ? Type.GetType(name, true) : assembly.GetType(name, true);
        }

        static JavaClass ClassObject(string name)
        {
            lock (gate)
            {
                if (!classes.TryGetValue(name, out JavaClass found))
                    classes.Add(name, found = new JavaClass(name));
                return found;
            }
        }

        static string JavaName(Type type)
        {
            if (builtIns.TryGetValue(type, out string name))
                return name;
            if (type.IsArray)
                return "[" + (type.GetElementType() == typeof(byte) ? "B" : "L" + JavaName(type.GetElementType()) + ";");
            return type.FullName.Replace('.', '/').Replace('+', '$');
        }

        /// <summary>The .NET type of the Java side of a class, looked for in the loaded assemblies and then on the class path.</summary>
        static Type JavaType(string name, bool required = true)
        {
            JavaClass javaClass = ClassObject(name);
            if (!javaClass.Resolved)
            {
                string dotted = name.Replace('/', '.').Replace('$', '+');
                Type type = name == "java/util/List" ? typeof(List<object>)
                    : name == "[B" ? typeof(byte[])
                    : name.StartsWith("[") ? typeof(object[])
                    : builtIns.FirstOrDefault(b => b.Value == name).Key ?? Search(dotted);
                if (type == null && !name.StartsWith("mono/") && !classPathLoaded)
                {
                    classPathLoaded = true;
                    LoadClassPath();
                    type = Search(dotted);
                }
                javaClass.Type = type;
                javaClass.Resolved = true;
            }
            if (javaClass.Type == null && required)
                throw new TypeLoadException($"NoClassDefFoundError: {name}");
            return javaClass.Type;
        }

        static Type Search(string dottedName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(dottedName)).FirstOrDefault(t => t != null);
        }

        /// <summary>The class path is the program's folder: its assemblies not loaded yet may hold Java-side classes.</summary>
        static void LoadClassPath()
        {
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (loaded.Contains(Path.GetFileNameWithoutExtension(file)))
                    continue;
                try
                {
                    Assembly.LoadFrom(file);
                }
                catch (Exception)
                {
                    // Not a loadable assembly; it holds no classes then.
                }
            }
        }

        /// <summary>A Java class object (java.lang.Class), one per class name.</summary>
        sealed class JavaClass
        {
            internal JavaClass(string name)
            {
                Name = name;
            }

            internal string Name { get; }
            internal Type Type;
            internal bool Resolved;
        }

        /// <summary>The Java object of a managed object that Java code holds: calls on it reach the managed object.</summary>
        sealed class AcwObject
        {
            internal AcwObject(string className)
            {
                ClassName = className;
            }

            internal string ClassName { get; }
            internal Java.Lang.Object Managed;

            internal Type ManagedType => Managed?.GetType() ?? ManagedTypes(ClassName).FirstOrDefault() ?? typeof(Java.Lang.Object);
        }
    }
}
