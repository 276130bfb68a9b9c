// Stand-in for Android.Runtime (Mono.Android's binding runtime): the GeneratedEnum marker, and the
// resource id fix-up that the host does not need.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing, unlike Mono.Android, which updates the app's resource ids.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
