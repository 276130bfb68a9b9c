// Stand-in for the Java side of the JDK and Android classes that Java code in this process builds
// on: java.lang.Enum (the base of Java enums: a constant's name and ordinal, values and valueOf) and
// android.util.Pair. Java-side classes are plain .NET classes named for their Java classes.
using System;
using System.Linq;
using System.Reflection;

namespace java.lang
{
    public abstract class Enum
    {
        readonly string constant;

        protected Enum(string name, int ordinal)
        {
            constant = name;
            Ordinal = ordinal;
        }

        public int Ordinal { get; }

        public override string ToString() => constant;

        /// <summary>The constants of an enum class, in declaration order.</summary>
        protected static T[] Values<T>() where T : Enum
        {
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(null)).OrderBy(e => e.Ordinal).ToArray();
        }

        protected static T ValueOf<T>(string name) where T : Enum
        {
            return Values<T>().FirstOrDefault(e => e.constant == name) ?? throw new ArgumentException($"No enum constant {typeof(T).FullName}.{name}");
        }
    }
}

namespace android.util
{
    public class Pair
    {
        public readonly object first;
        public readonly object second;

        public Pair(object first, object second)
        {
            this.first = first;
            this.second = second;
        }

        public override string ToString() => $"Pair{{{first} {second}}}";
    }
}
