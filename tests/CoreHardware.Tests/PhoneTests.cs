using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Host;
using Android.Widget;
using Core.Droid.Belnovel;
using CoreAngular.Models;
using CoreHardware.CoreSensor;
using CoreLogic;
using CoreLogic.Models.Sensors;
using COREShared.CoreValue;
using COREShared.Models;
using Newtonsoft.Json;
using Xunit;

namespace CoreHardware.Tests
{
    /// <summary>
    /// The phone and the watch booted on the host, with the study app's receivers on the phone
    /// keeping the readings and log lines the phone app broadcasts, and the host's record of what
    /// happens. The phone's database is in a new temporary folder.
    /// </summary>
    public class PhoneFixture
    {
        public readonly AppProcess Phone;
        public readonly AppProcess Watch;
        public readonly ConcurrentQueue<string> Host = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<string> Logs = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<List<BelnovelSensorReading>> Batches = new ConcurrentQueue<List<BelnovelSensorReading>>();

        public PhoneFixture()
        {
            // On a Unix host the Personal folder resolves under HOME, so each fixture gets a
            // fresh, empty phone database.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("core-phone-").FullName);
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            // Set before either process starts so the boot lines are recorded too.
            AppProcess.Log = Host.Enqueue;
            Phone = new AppProcess("phone", typeof(MainActivity).Assembly);
            Watch = new AppProcess("watch", typeof(WelveDex.MainActivity).Assembly);
            // Both receivers are registered before the boot broadcasts so no early batch or log
            // line is missed.
            Phone.Context.RegisterReceiver(new Receiver(intent => Batches.Enqueue(JsonConvert.DeserializeObject<List<BelnovelSensorReading>>(intent.GetStringExtra("ExtraSensorReading")))),
                new IntentFilter("com.galvelin.insight.sensor_reading_receiver"));
            Phone.Context.RegisterReceiver(new Receiver(intent => Logs.Enqueue(intent.GetStringExtra("ExtraSensorLog"))),
                new IntentFilter("com.galvelin.insight.sensor_log_receiver"));
            Phone.SendBroadcast(new Intent(Intent.ActionBootCompleted));
            Watch.SendBroadcast(new Intent(Intent.ActionBootCompleted));
            // Tests start only once the phone's MainActivity has resumed, or after 10 seconds.
            PhoneTests.WaitFor(() => Logs.Contains("Belnovel MainActivity OnResume"), 10);
        }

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

    /// <summary>
    /// One fixture is shared by every test in the class, so each test uses its own event id and
    /// reads only its own batches.
    /// </summary>
    public class PhoneTests : IClassFixture<PhoneFixture>
    {
        readonly PhoneFixture fixture;

        public PhoneTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Polls every 50 ms and checks once more after the deadline, so a condition met at the
        /// last moment still counts.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>Sends the study app's request broadcast, as a list of one reading config or as "cancel".</summary>
        void Request(object payload) => fixture.Phone.SendBroadcast(new Intent("com.galvelin.corehardware.readsensorbroadcast")
            .PutExtra("ExtraSensorReading", payload as string ?? JsonConvert.SerializeObject(new[] { payload })));

        static BelnovelSensorReading Config(string eventId, Sensor sensor, int perBatch, int total, bool cacheLocal = false) => new BelnovelSensorReading
        {
            ScheduledEventAltId = eventId,
            Device = Device.AndroidWear,
            SensorType = sensor,
            ReadingsPerBatch = perBatch,
            TotalNumberOfReadings = total,
            CacheLocal = cacheLocal
        };

        List<List<BelnovelSensorReading>> BatchesFor(string eventId) => fixture.Batches.Where(b => b.Any(r => r.ScheduledEventAltId == eventId)).ToList();

        List<BelnovelSensorReading> ReadingsFor(string eventId) => BatchesFor(eventId).SelectMany(b => b).ToList();

        /// <summary>
        /// Matches a whole host line exactly, not a substring.
        /// </summary>
        bool HostSaid(string line) => fixture.Host.Contains(line);

        [Fact]
        public void Boot_LaunchesMainActivity_ThatChecksPermissionsSchedulesRelaunch_AndOpensWearScreen()
        {
            Assert.Contains("[phone] broadcast android.intent.action.BOOT_COMPLETED -> CoreHardware.BootReceiver", fixture.Host);
            var main = fixture.Phone.Activities.OfType<MainActivity>().Single();
            var permissions = (Dictionary<string, bool>)typeof(MainActivity).GetField("permissionStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            // Every permission the package requests is checked, and all must be granted.
            Assert.Equal(main.PackageManager.GetPackageInfo(main.PackageName, 0).RequestedPermissions, permissions.Keys);
            Assert.Contains("android.permission.RECEIVE_BOOT_COMPLETED", permissions.Keys);
            Assert.All(permissions.Values, Assert.True);
            Assert.Contains(fixture.Host, l => l.StartsWith("[phone] alarm set for CoreHardware.MainActivity in "));

            main.FindViewById<Button>(Resource.Id.buttonToWearable).PerformClick();
            // The wear screen fills its connection status asynchronously, so this waits up to 5
            // seconds for it.
            Assert.True(WaitFor(() => fixture.Phone.Activities.OfType<AndroidWearActivity>().SingleOrDefault()?.FindViewById<TextView>(Resource.Id.connectionStatus)?.Text != null, 5));
            Assert.Equal("phone", fixture.Phone.Activities.OfType<AndroidWearActivity>().Single().FindViewById<TextView>(Resource.Id.deviceName).Text);
        }

        [Fact]
        public void Request_NotCached_ReportsBatchesUntilTotal_ThenStopsWatchSensor()
        {
            Request(Config("reported", Sensor.HeartRate, 2, 4));

            // The watch sensor goes off once the total is reached.
            Assert.True(WaitFor(() => HostSaid("[watch] sensor HeartRate off"), 40));
            // The last batch's broadcast can arrive after the off line, so counting waits a
            // little.
            Thread.Sleep(500);
            var readings = ReadingsFor("reported");
            // 4 readings in batches of 2 gives exactly two batches.
            Assert.Equal(4, readings.Count);
            Assert.Equal(4, readings.Select(r => r.NewReadingGuid).Distinct().Count());
            Assert.All(readings, r => Assert.True(r.HasBeenRead && r.SensorType == Sensor.HeartRate));
            // A heart rate reading carries one value.
            Assert.All(readings, r => Assert.Single(JsonConvert.DeserializeObject<AndroidWearSensor>(r.SerializedValue).values));
            Assert.All(BatchesFor("reported"), b => Assert.Equal(2, b.Count));
        }

        [Fact]
        public void Request_Cached_StoresEventReadingRows()
        {
            Request(Config("stored", Sensor.Accelerometer, 3, 6, cacheLocal: true));

            Assert.True(WaitFor(() => HostSaid("[watch] sensor Accelerometer off"), 40));
            var db = CoreDBContext.GetCoreDBContext(null, new AndroidSQLiteConnectionFactory()).Result;
            List<EventReading> rows = null;
            // Rows are written asynchronously after the sensor stops, so the query is polled until
            // all 6 exist.
            Assert.True(WaitFor(() => (rows = db.GetTable<EventReading>().Result.Where(r => r.ScheduledEventAltId == "stored").ToList()).Count == 6, 5));
            Assert.All(rows, r => Assert.Equal("AndroidWear,Accelerometer", r.ReadingType));
            // Each accelerometer reading holds 3 values.
            Assert.All(rows, r => Assert.Equal(3, JsonConvert.DeserializeObject<AndroidWearSensor>(r.ReadingValue).values.Count));
            // Cached readings are stored only; none are broadcast back.
            Assert.Empty(ReadingsFor("stored"));
        }

        [Fact]
        public void Cancel_StopsReadingsAndService()
        {
            Request(Config("cancelled", Sensor.Light, 1, 1000));
            // The host's watch has no step detector, so this request still waits for its first reading.
            Request(Config("cancelledEarly", Sensor.StepDetector, 1, 1));
            // Both requests must have started before cancelling, so the cancel has to stop a
            // running sensor and a pending request.
            Assert.True(WaitFor(() => ReadingsFor("cancelled").Count > 0 && HostSaid("[phone] message /start/18 to watch: sent"), 40));

            Request("cancel");
            // Cancel turns the light sensor off, stops the pending request and ends the service.
            Assert.True(WaitFor(() => HostSaid("[watch] sensor Light off") && HostSaid("[phone] message /stop/18 to watch: sent")
                && !fixture.Phone.Services.ContainsKey(typeof(ReadSensorService)), 10));
            // Lets readings already in flight arrive, then one more second must bring none.
            Thread.Sleep(500);
            var count = ReadingsFor("cancelled").Count;
            Thread.Sleep(1000);
            Assert.Equal(count, ReadingsFor("cancelled").Count);
            Assert.Empty(fixture.Phone.Errors);
        }

        [Fact]
        public void Request_GameRotationVector_StartsThatWatchSensor_AndReportsItsReadings()
        {
            Request(Config("game", Sensor.GameRotationVector, 1, 1));

            Assert.True(WaitFor(() => HostSaid("[phone] message /start/15 to watch: sent"), 40));
            // The host's watch has no game rotation vector sensor, so the watch app is handed a sample
            // as that sensor would hand it over.
            WelveDex.DeviceClient.getInstance(fixture.Watch.Context).SendSensorData(Android.Hardware.SensorType.GameRotationVector,
                Android.Hardware.SensorStatus.AccuracyHigh, 1000, new[] { 0f, 0.6f, 0f, 0.8f });
            // A total of one reading ends the request as soon as the sample is reported.
            Assert.True(WaitFor(() => HostSaid("[phone] message /stop/15 to watch: sent"), 10));
            var reading = Assert.Single(ReadingsFor("game"));
            // The four floats handed to the watch come back as the reading's values, in the same
            // order.
            Assert.Equal(new[] { 0m, 0.6m, 0m, 0.8m }, JsonConvert.DeserializeObject<AndroidWearSensor>(reading.SerializedValue).values);
        }

        [Fact]
        public void ConnectionSuspended_WhileSendWaits_SendsToTheWatchItHad()
        {
            var device = AndroidWearDevice.GetAndroidWearDevice(fixture.Phone.Context).Result;
            var connects = fixture.Logs.Count(l => l == "Belnovel AndroidWearDevice OnConnected");
            // The device must be connected before the test; a new connection is awaited through
            // its OnConnected log line.
            if (device.Connect().Result == ConnectionStatus.NewlyConnected)
            {
                Assert.True(WaitFor(() => fixture.Logs.Count(l => l == "Belnovel AndroidWearDevice OnConnected") > connects, 20));
            }

            // Another send holds the device's semaphore, so this one waits after finding the watch node.
            var semaphore = (SemaphoreSlim)typeof(AndroidWearDevice).GetField("wearDeviceSemaphore", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Holding the static semaphore keeps SensorOnOff waiting, so the suspension lands
            // while the send is blocked.
            semaphore.Wait();
            Task send;
            try
            {
                send = device.SensorOnOff(Sensor.StepCounter, false);
                device.OnConnectionSuspended(1);
            }
            finally
            {
                // Released in finally so a failing call cannot leave later sends blocked.
                semaphore.Release();
            }
            // The send completes within 5 seconds without throwing and still reaches the watch.
            Assert.Null(Record.Exception(() => send.Wait(5000)));
            Assert.True(HostSaid("[phone] message /stop/19 to watch: sent"));

            // The connection comes back, as Play Services reports it, so later requests reach the watch.
            connects = fixture.Logs.Count(l => l == "Belnovel AndroidWearDevice OnConnected");
            // Leaves the shared device connected for the tests that follow.
            device.OnConnected(null);
            Assert.True(WaitFor(() => fixture.Logs.Count(l => l == "Belnovel AndroidWearDevice OnConnected") > connects, 20));
        }

        [Fact]
        public void ExpiredRequest_YieldsNoReadings_AndStopsWatchSensor()
        {
            var config = Config("expired", Sensor.Pressure, 1, 5);
            // A timeout already one minute past still turns the sensor on, but it is turned off
            // again with nothing reported.
            config.TimeoutExpiration = DateTime.UtcNow.AddMinutes(-1);
            Request(config);

            Assert.True(WaitFor(() => HostSaid("[watch] sensor Pressure on"), 40));
            Assert.True(WaitFor(() => HostSaid("[watch] sensor Pressure off"), 5));
            Assert.Empty(ReadingsFor("expired"));
        }
    }
}
