// Stand-in for Android.Runtime (Mono.Android's binding runtime): the marker interface of bound
// Java objects, and the resource id fix-up that the host does not need.
using System;

namespace Android.Runtime
{
    public partial interface IJavaObject
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
