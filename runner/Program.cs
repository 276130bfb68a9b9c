using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Host;
using Android.Widget;
using CoreAngular.Models;
using CoreHardware;
using CoreLogic;
using CoreLogic.Models.Sensors;
using Newtonsoft.Json;

namespace CoreRunner
{
    /// <summary>
    /// Starts the apps on the Android host stand-in the way Android starts them: each app gets its
    /// process on its device (Wear node), the device sends BOOT_COMPLETED, and each app's
    /// BootReceiver launches its MainActivity. The runner then plays the study app on the phone:
    /// it sends the sensor-read request from the given JSON file (a list of BelnovelSensorReading),
    /// prints each readings and log broadcast that comes back, and once the phone has switched off
    /// every requested sensor (or after the given number of seconds, default 120) the EventReading
    /// rows stored, each app's screen, and stops. The phone's database is in a new temporary folder.
    /// </summary>
    public static class Program
    {
        const string RequestAction = "com.galvelin.corehardware.readsensorbroadcast";
        const string ReadingsAction = "com.galvelin.insight.sensor_reading_receiver";
        const string LogAction = "com.galvelin.insight.sensor_log_receiver";

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: CoreRunner <request.json> [seconds]");
                return 2;
            }
            var request = File.ReadAllText(args[0]);
            var requested = JsonConvert.DeserializeObject<List<BelnovelSensorReading>>(request);
            // int.Parse throws on a non-numeric second argument.
            var seconds = args.Length > 1 ? int.Parse(args[1]) : 120;
            // On Unix the Personal folder comes from HOME, so the phone's database lands in this
            // new folder.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("core-phone-").FullName);
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);

            var phone = new AppProcess("phone", typeof(CoreHardware.MainActivity).Assembly);
            var watch = new AppProcess("watch", typeof(WelveDex.MainActivity).Assembly);
            var apps = new[] { phone, watch };

            var launched = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            var stopped = new HashSet<string>();
            // Both receivers are registered before the boot broadcasts, so no early log is missed.
            phone.Context.RegisterReceiver(new Receiver(intent => Console.WriteLine("readings: " + intent.GetStringExtra("ExtraSensorReading"))), new IntentFilter(ReadingsAction));
            phone.Context.RegisterReceiver(new Receiver(intent =>
            {
                var log = intent.GetStringExtra("ExtraSensorLog");
                Console.WriteLine("log: " + log);
                // Must match the logged text exactly, or the request is never sent and the run
                // waits out its time.
                if (log == "Belnovel MainActivity OnResume")
                {
                    launched.Set();
                }
                // A type counts as stopped only when its log line starts with exactly this text;
                // the set ignores repeats.
                foreach (var reading in requested.Where(r => log.StartsWith($"Belnovel AndroidWearDevice sendQueuedMessages {r.SensorType} on? False: success? True")))
                {
                    stopped.Add(reading.SensorType.ToString());
                }
                // With an empty request list this holds on the first log, ending the run at once.
                if (requested.All(r => stopped.Contains(r.SensorType.ToString())))
                {
                    done.Set();
                }
            }), new IntentFilter(LogAction));

            foreach (var app in apps)
            {
                app.SendBroadcast(new Intent(Intent.ActionBootCompleted));
            }

            // Launch and the requests each get the full timeout, so the run can take up to twice
            // the given seconds.
            var finished = launched.Wait(TimeSpan.FromSeconds(seconds));
            if (finished)
            {
                phone.SendBroadcast(new Intent(RequestAction).PutExtra("ExtraSensorReading", request));
                finished = done.Wait(TimeSpan.FromSeconds(seconds));
            }

            var db = CoreDBContext.GetCoreDBContext(null, new AndroidSQLiteConnectionFactory()).Result;
            foreach (var row in db.GetTable<EventReading>().Result)
            {
                Console.WriteLine($"stored: {row.ReadingType} {row.ReadingValue} event {row.ScheduledEventAltId} at {row.ModifiedDate:O}");
            }
            Console.WriteLine($"[{phone.Node}] screen: {phone.Activities.LastOrDefault()?.GetType()}");
            PrintScreen(watch, WelveDex.Resource.Id.text);
            var errors = apps.Sum(a => a.Errors.Count);
            Console.WriteLine($"{(finished ? "Requests done" : $"Stopped after {seconds} s")}; {errors} uncaught exception(s); database {new AndroidSQLiteConnectionFactory().GetPath()}.");
            // 0 only when every sensor stopped and nothing threw; 1 otherwise, and 2 for missing
            // arguments.
            return finished && errors == 0 ? 0 : 1;
        }

        static void PrintScreen(AppProcess app, int textViewId)
        {
            var activity = app.Activities.LastOrDefault();
            Console.WriteLine($"[{app.Node}] screen: {activity?.GetType()} \"{activity?.FindViewById<TextView>(textViewId)?.Text}\"");
        }

        /// <summary>The study app's receiver for what the phone app broadcasts back.</summary>
        class Receiver : BroadcastReceiver
        {
            readonly Action<Intent> onReceive;

            public Receiver(Action<Intent> onReceive)
            {
                this.onReceive = onReceive;
            }

            public override void OnReceive(Context context, Intent intent) => onReceive(intent);
        }
    }
}
