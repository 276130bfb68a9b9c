// Stand-in for Android.App.Application: an app's application context.
using Android.Content;
using Android.Host;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        /// <summary>The application context of the process whose main thread reads it.</summary>
        public static Context Context => AppProcess.Current?.Context;
    }
}
