// Stand-in for Microsoft.AppCenter (the crash reporting service): the app starts it with its
// secret and the services it wants; with no service to report to, starting only records them.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>The services started so far.</summary>
        public static List<Type> Services { get; } = new List<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            Services.AddRange(services);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
