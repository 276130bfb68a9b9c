using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Wearable;
using Android.Hardware;
using Android.Host;
using Android.Widget;
using COREShared.CoreValue;
using Xunit;

namespace WelveDex.Tests
{
    /// <summary>
    /// A booted watch, and a phone node that the tests send from as the phone app does, and that
    /// keeps the messages and data items the watch sends it.
    /// </summary>
    public class WatchFixture : Java.Lang.Object, IDataApiDataListener, IMessageApiMessageListener
    {
        public readonly AppProcess Watch;
        public readonly GoogleApiClient Phone;
        public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<(string path, DataMap map)> Items = new ConcurrentQueue<(string, DataMap)>();

        public WatchFixture()
        {
            // The phone side runs as a separate process, built from the test assembly.
            Phone = new GoogleApiClient.Builder(new AppProcess("phone", GetType().Assembly).Context).AddApi(WearableClass.API).Build();
            Phone.Connect();
            // Both listeners are added before the watch boots, so the greeting the watch sends on
            // connecting is not missed.
            WearableClass.DataApi.AddListenerAsync(Phone, this).Wait();
            WearableClass.MessageApi.AddListenerAsync(Phone, this).Wait();
            Watch = new AppProcess("watch", typeof(MainActivity).Assembly);
            // The watch starts only from the boot broadcast.
            Watch.SendBroadcast(new Intent(Intent.ActionBootCompleted));
        }

        /// <summary>
        /// Each message is kept as "path payload", for example "/testmessage wear client
        /// connected".
        /// </summary>
        public void OnMessageReceived(IMessageEvent messageEvent) => Messages.Enqueue(messageEvent.Path + " " + Encoding.ASCII.GetString(messageEvent.GetData()));

        public void OnDataChanged(DataEventBuffer dataEvents)
        {
            foreach (IDataEvent item in dataEvents)
            {
                Items.Enqueue((item.DataItem.Uri.Path, DataMapItem.FromDataItem(item.DataItem).DataMap));
            }
        }
    }

    public class WatchTests : IClassFixture<WatchFixture>
    {
        readonly WatchFixture fixture;

        public WatchTests(WatchFixture fixture)
        {
            this.fixture = fixture;
        }

        void SendToWatch(string path) =>
            WearableClass.MessageApi.SendMessageAsync(fixture.Phone, "watch", path, Encoding.ASCII.GetBytes("gimme")).Wait();

        /// <summary>
        /// Polls every 50 ms. The condition is checked once more after the deadline, so a result
        /// that arrives last still counts.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// Items come on "/sensors/" plus the numeric sensor type; for the accelerometer that is
        /// "/sensors/1".
        /// </summary>
        int ItemCount(SensorType type) => fixture.Items.Count(i => i.path == "/sensors/" + (int)type);

        /// <summary>True when no item of these types arrives within a second.</summary>
        bool Quiet(params SensorType[] types)
        {
            // The first pause lets samples already in flight arrive before the baseline is
            // counted.
            Thread.Sleep(400);
            var before = types.Sum(ItemCount);
            Thread.Sleep(1000);
            return types.Sum(ItemCount) == before;
        }

        [Fact]
        public void Boot_ShowsTextStartsListenerAndGreetsPhone()
        {
            Assert.True(WaitFor(() => fixture.Messages.Contains("/testmessage wear client connected"), 20));
            var activity = fixture.Watch.Activities.OfType<MainActivity>().Single();
            Assert.Equal("Belnovel Sensor Data Collection", activity.FindViewById<TextView>(Resource.Id.text).Text);
            Assert.True(fixture.Watch.Services.ContainsKey(typeof(MessageReceiverService)));
            Assert.Empty(fixture.Watch.Errors);
        }

        [Fact]
        public void StartMessage_StreamsSamplesAsDataItems_StopMessageEndsThem()
        {
            SendToWatch("/" + AndroidWearConstants.START_MEASUREMENT + "/" + (int)SensorType.Accelerometer);
            Assert.True(WaitFor(() => ItemCount(SensorType.Accelerometer) >= 2, 5));
            var map = fixture.Items.First(i => i.path == "/sensors/1").map;
            Assert.Equal((int)SensorStatus.AccuracyHigh, map.GetInt(DataMapKeys.ACCURACY));
            Assert.True(map.GetLong(DataMapKeys.TIMESTAMP) > 0);
            Assert.Equal(3, map.GetFloatArray(DataMapKeys.VALUES).Length);

            SendToWatch("/" + AndroidWearConstants.STOP_MEASUREMENT + "/" + (int)SensorType.Accelerometer);
            Assert.True(Quiet(SensorType.Accelerometer));
        }

        [Fact]
        public void StoppingSensorService_UnregistersEverySensor()
        {
            SendToWatch("/" + AndroidWearConstants.START_MEASUREMENT + "/" + (int)SensorType.HeartRate);
            SendToWatch("/" + AndroidWearConstants.START_MEASUREMENT + "/" + (int)SensorType.Pressure);
            Assert.True(WaitFor(() => ItemCount(SensorType.HeartRate) > 0 && ItemCount(SensorType.Pressure) > 0, 5));

            // Stops the service directly rather than sending a stop message, so both running
            // sensors must go quiet.
            fixture.Watch.Context.StopService(new Intent(fixture.Watch.Context, typeof(SensorService)));
            Assert.True(Quiet(SensorType.HeartRate, SensorType.Pressure));
        }

        [Fact]
        public void UnknownSensorTypeOrNoNumber_StartsNothingAndThrowsNothing()
        {
            // An unknown number (999) and a path with no number must both be ignored without
            // errors.
            var before = fixture.Items.Count;
            SendToWatch("/" + AndroidWearConstants.START_MEASUREMENT + "/999");
            SendToWatch("/" + AndroidWearConstants.START_MEASUREMENT + "/heartrate");
            Thread.Sleep(1000);
            Assert.Equal(before, fixture.Items.Count);
            Assert.Empty(fixture.Watch.Errors);
        }
    }
}
