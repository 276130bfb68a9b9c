// Stand-in for Microsoft.AppCenter (the crash reporting service): the app starts it with its
// secret and the services it wants; with no service to report to, starting does nothing.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
