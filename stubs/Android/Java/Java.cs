// Stand-in for Java.Lang.Object (the base of bound Java objects), Java.Lang.JavaSystem,
// Java.Util.Concurrent.TimeUnit and Java.Interop's JavaCast: in-process, every object is a plain
// .NET object, so a cast is a plain cast.
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IJavaObject
    {
        public Object()
        {
        }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Util.Concurrent
{
    /// <summary>
    /// Two of Java's seven TimeUnit constants only.
    /// </summary>
    public enum TimeUnit
    {
        Milliseconds,
        Seconds
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }
}
