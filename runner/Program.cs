using System;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Host;
using Android.Widget;

namespace CoreRunner
{
    /// <summary>
    /// Starts the apps on the Android host stand-in the way Android starts them: each app gets its
    /// process on its device (Wear node), the device sends BOOT_COMPLETED, and each app's
    /// BootReceiver launches its MainActivity. The host prints what happens; after the given
    /// number of seconds (default 15) the runner prints each app's screen and stops.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var seconds = args.Length > 0 ? int.Parse(args[0]) : 15;

            var watch = new AppProcess("watch", typeof(WelveDex.MainActivity).Assembly);
            var apps = new[] { watch };

            foreach (var app in apps)
            {
                app.SendBroadcast(new Intent(Intent.ActionBootCompleted));
            }

            Thread.Sleep(TimeSpan.FromSeconds(seconds));

            PrintScreen(watch, WelveDex.Resource.Id.text);
            var errors = apps.Sum(a => a.Errors.Count);
            Console.WriteLine($"Stopped after {seconds} s; {errors} uncaught exception(s).");
            return errors == 0 ? 0 : 1;
        }

        static void PrintScreen(AppProcess app, int textViewId)
        {
            var activity = app.Activities.LastOrDefault();
            Console.WriteLine($"[{app.Node}] screen: {activity?.GetType()} \"{activity?.FindViewById<TextView>(textViewId)?.Text}\"");
        }
    }
}
