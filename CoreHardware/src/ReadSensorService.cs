using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using CoreLogic;
using CoreLogic.Models;
using CoreLogic.Models.Sensors;
using CoreHardware.CoreSensor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Android.Gms.Wearable;
using COREShared;
using COREShared.CoreValue;
using static Android.Manifest;
using CoreAngular.Models;
using SQLitePCL;

namespace CoreHardware
{
    [Service]
    [IntentFilter(new[] { "com.galvelin.corehardware.readsensorservice" })]
    public class ReadSensorService : Service
    {
        private Dictionary<Device, CoreDeviceHandler> CoreDevices = new Dictionary<Device, CoreDeviceHandler>();
        private SemaphoreSlim SensorReadingSemaphoreSlim = new SemaphoreSlim(1, 1);
        SemaphoreSlim coreDevicesSemaphore = new SemaphoreSlim(1, 1);
        private CoreDBContext db;

        public const int SERVICE_RUNNING_NOTIFICATION_ID = 105167;
        public const string insightChannelId = "belnovelDefault";

        // Returning null means clients can only start this service, not bind to it.
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        // Being async void, OnCreate returns before db is set. NewReadingEvent opens its own
        // context if db is still null.
        public async override void OnCreate()
        {
            base.OnCreate();
            CreateInsightChannel(this);
            db = await CoreDBContext.GetCoreDBContext(null, new AndroidSQLiteConnectionFactory());
            SensorLog.Send(this.ApplicationContext, "ReadSensorService OnCreate");
        }

        private void CreateInsightChannel(Context context)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // Min importance keeps the ongoing notification unobtrusive. Creating a channel with
            // an existing id updates it rather than adding another.
            var notificationChannel = new NotificationChannel(insightChannelId, "insight channel", NotificationImportance.Min)
            {
                Description = "belnovel channel"
            };
            notificationManager.CreateNotificationChannel(notificationChannel);
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // The work runs off the main thread. NotSticky means the system will not restart the
            // service after killing it.
            Task.Run(async () => await StartReadSensorService(intent, flags, startId));
            return StartCommandResult.NotSticky;
        }

        private async Task StartReadSensorService(Intent intent, StartCommandFlags flags, int startId)
        {
            // A "cancel" extra stops every device and the service. It does not take the semaphore
            // here, because StopOngoingReadings takes it itself.
            if (intent.GetStringExtra("ExtraSensorReading") == "cancel")
            {
                await StopOngoingReadings(Device.All);
                StopSelf();
                return;
            }

            // Serialises start commands with StopOngoingReadings, which takes the same semaphore.
            await SensorReadingSemaphoreSlim.WaitAsync();
            try
            {
                Android.App.Notification notification = new NotificationCompat.Builder(this, insightChannelId)
                    .SetContentTitle("Belnovel Sensor Reading")
                    .SetContentText("fetching background data")
                    .SetOngoing(true)
                    .Build();
                // The service goes foreground before any device is bound or connected.
                StartForeground(SERVICE_RUNNING_NOTIFICATION_ID, notification);

                List<Task> connectAndTurnOnSensorsList = new List<Task>();
                var newSensorReadingList = JsonConvert.DeserializeObject<List<BelnovelSensorReading>>(intent.GetStringExtra("ExtraSensorReading"));
                foreach (var newSensorReading in newSensorReadingList)
                {
                    await BindDevice(newSensorReading.Device);
                    // The queue is changed under the device's own semaphore, the one
                    // CheckAndLaunchReadingEvent holds, so a reading never sees a half-updated
                    // queue.
                    await CoreDevices[newSensorReading.Device].CoreDeviceSemaphore.WaitAsync();
                    if (!CoreDevices[newSensorReading.Device].SensorReadList.ContainsKey(newSensorReading.SensorType))
                    {
                        CoreDevices[newSensorReading.Device].SensorReadList.Add(newSensorReading.SensorType, new Queue<BelnovelSensorReading>());
                    }
                    // A config whose values match one already queued is not added again, but its
                    // sensor is still turned on below.
                    if (!CoreDevices[newSensorReading.Device].SensorReadList[newSensorReading.SensorType].Any(x => x.ValuesMatch(newSensorReading)))
                    {
                        CoreDevices[newSensorReading.Device].SensorReadList[newSensorReading.SensorType].Enqueue(newSensorReading);
                    }
                    CoreDevices[newSensorReading.Device].CoreDeviceSemaphore.Release();

                    // Connect is called for every config. AlreadyConnected returns true without
                    // adding bindings again.
                    var connected = await ModifyDeviceConnection(newSensorReading.Device, true);
                    if (connected)
                    {
                        // The SensorOnOff calls are started here and awaited together after the
                        // loop.
                        connectAndTurnOnSensorsList.Add(CoreDevices[newSensorReading.Device].SensorOnOff(newSensorReading.SensorType, true));
                    }

                    SensorLog.Send(this.ApplicationContext, $"ReadSensorService: Get {newSensorReading.SensorType}");
                }
                await Task.WhenAll(connectAndTurnOnSensorsList);
            }
            catch (System.Exception exception)
            {
                SensorLog.SendException(this.ApplicationContext, "ReadSensorService StartReadSensorService", exception);
            }
            finally
            {
                SensorReadingSemaphoreSlim.Release();
            }
            return;
        }

        // Only called while SensorReadingSemaphoreSlim is held, so two calls for one device cannot
        // both pass the ContainsKey check.
        private async Task BindDevice(Device device)
        {
            if (!CoreDevices.ContainsKey(device))
            {
                await coreDevicesSemaphore.WaitAsync();
                try
                {
                    switch (device)
                    {
                        case Device.AndroidWear: CoreDevices.Add(device, await AndroidWearDevice.GetAndroidWearDevice(ApplicationContext)); break;
                        // Only AndroidWear is supported. Any other device throws, and
                        // StartReadSensorService logs it and abandons the rest of that command.
                        default: throw new NotSupportedException();
                    }
                }
                finally
                {
                    coreDevicesSemaphore.Release();
                }
                // A newly bound handler starts with no configs or counts. QueuedSensorReadings is
                // left as the handler built it.
                CoreDevices[device].SensorReadList = new Dictionary<Sensor, Queue<BelnovelSensorReading>>();
                CoreDevices[device].SensorReadCount = new Dictionary<Sensor, int>();
                CoreDevices[device].NewReadingEvent += new EventReadingHandler(NewReadingEvent);
                CoreDevices[device].CheckEmptyEvents += new EventHandler(CheckEmptyEvents);
                CoreDevices[device].NeedsUnbinding += new EventReadingHandler(NeedsUnbinding);
                SensorLog.Send(this.ApplicationContext, "ReadSensorService BindDevice");
            }
        }

        public async override void OnDestroy()
        {
            base.OnDestroy();
            await StopOngoingReadings(Device.All);
            SensorLog.Send(this.ApplicationContext, "ReadSensorService OnDestroy");
        }

        // Called while the device's semaphore is held. StopOngoingReadings takes only
        // SensorReadingSemaphoreSlim.
        private async void NeedsUnbinding(object sender, EventReadingHandlerArgs args)
        {
            await StopOngoingReadings(args.Device);
        }

        private void CheckEmptyEvents(object sender, EventArgs e)
        {
            // Foreground is dropped only when no device has any queued config left.
            if (!CoreDevices.Values.SelectMany(x => x.SensorReadList.Values).Any(x => x.Any()))
            {
                StopForeground(true);
            }
            SensorLog.Send(this.ApplicationContext, "ReadSensorService CheckEmptyEvents");
        }

        private async Task StopOngoingReadings(Device stopDeviceKey = Device.All)
        {
            await SensorReadingSemaphoreSlim.WaitAsync();
            try
            {
                // The keys are snapshotted so entries can be set to null while iterating.
                Device[] deviceKeys = CoreDevices.Keys.ToArray();
                if (stopDeviceKey != Device.All)
                {
                    deviceKeys = new Device[] { stopDeviceKey };
                }
                int deviceIndex = deviceKeys.Count() - 1;
                while (deviceIndex >= 0)
                {
                    Device device = deviceKeys[deviceIndex];
                    // A key with no entry throws here, and the catch below logs it.
                    foreach (var sensorReads in CoreDevices[device].SensorReadList)
                    {
                        // Every sensor with a queue entry is switched off, even if its queue is
                        // empty.
                        await CoreDevices[device].SensorOnOff(sensorReads.Key, false);
                    }

                    // Bindings are removed before disconnecting. ModifyDeviceConnection also
                    // detaches this service's handlers.
                    ModifyDeviceEventBindings(device, false);
                    await ModifyDeviceConnection(device, false);
                    CoreDevices[device] = null;
                    --deviceIndex;
                }
                if (stopDeviceKey != Device.All)
                {
                    CoreDevices.Remove(stopDeviceKey);
                }
                else
                {
                    CoreDevices.Clear();
                    // Foreground is dropped here only when stopping all devices.
                    StopForeground(true);
                }
                
            }
            catch (System.Exception exception)
            {
                SensorLog.SendException(this.ApplicationContext, "ReadSensorService StopOngoingReadings", exception);
            }
            finally
            {
                SensorReadingSemaphoreSlim.Release();
                SensorLog.Send(this.ApplicationContext, "ReadSensorService StopOngoingReadings");
            }
        }

        private async void NewReadingEvent(object sender, EventReadingHandlerArgs args)
        {
            // CacheLocal batches are stored in the local database. Others are broadcast as JSON.
            if (args.BaseReadingConfig.CacheLocal)
            {
                var newSensorReadingList = new List<EventReading>();
                foreach(var newSensorReading in args.SensorReadingList)
                {
                    // ReadingType is the device and sensor enum names joined by a comma with no
                    // space.
                    EventReading newEventReading = new EventReading()
                    {
                        AltId = Guid.NewGuid().ToString(),
                        ReadingType = $"{args.BaseReadingConfig.Device}" + "," + $"{args.BaseReadingConfig.SensorType}",
                        ReadingValue = newSensorReading.Key,
                        ScheduledEventAltId = args.BaseReadingConfig.ScheduledEventAltId,
                        ModifiedDate = newSensorReading.Value
                    };
                    newSensorReadingList.Add(newEventReading);
                }
                if (db == null)
                {
                    db = await CoreDBContext.GetCoreDBContext(null, new AndroidSQLiteConnectionFactory());
                }
                await db.InsertDbCollection<EventReading>(newSensorReadingList);
                SensorLog.Send(this.ApplicationContext, "ReadSensorService NewReadingEvent", scheduledEventAltId: args.BaseReadingConfig.ScheduledEventAltId);
            }
            else
            {
                List<BelnovelSensorReading> reportedSensorValues = new List<BelnovelSensorReading>();
                foreach (var newSensorReading in args.SensorReadingList)
                {
                    // Each reading gets its own clone of the config, with a new Guid, its arrival
                    // time and its value.
                    BelnovelSensorReading newReportedSensorValue = args.BaseReadingConfig.CloneMe();
                    newReportedSensorValue.NewReadingGuid = Guid.NewGuid().ToString();
                    newReportedSensorValue.Timestamp = newSensorReading.Value;
                    newReportedSensorValue.HasBeenRead = true;
                    newReportedSensorValue.SerializedValue = newSensorReading.Key;
                    reportedSensorValues.Add(newReportedSensorValue);
                }
                var reportedSensorValuesSerialized = JsonConvert.SerializeObject(reportedSensorValues);
                var intent = new Intent("com.galvelin.insight.sensor_reading_receiver").PutExtra("ExtraSensorReading", reportedSensorValuesSerialized);
                SendBroadcast(intent);
                // The list is never empty here, because the event fires only after a reading has
                // just been queued.
                SensorLog.Send(this.ApplicationContext, $"ReadSensorService: NewReadingEvent {reportedSensorValues[0].SensorType}");
            }

            if (!CoreDevices.Values.SelectMany(x => x.SensorReadList.Values).Any(x => x.Any()))
            {
                StopForeground(true);
            } 
        }

        private async Task<bool> ModifyDeviceConnection(Device device, bool IsConnect)
        {
            ConnectionStatus connectionStatus;
            if (IsConnect)
            {
                connectionStatus = await CoreDevices[device].Connect();
                switch (connectionStatus)
                {
                    // On Error the sensor is not turned on, but the config stays queued.
                    case ConnectionStatus.Error: return false;
                    case ConnectionStatus.AlreadyConnected: return true;
                    // Bindings are added only on a new connection.
                    case ConnectionStatus.NewlyConnected: ModifyDeviceEventBindings(device, true); return true;
                }
            } else
            {
                if (CoreDevices.ContainsKey(device))
                {
                    // New delegates for the same method and instance are equal to the ones added
                    // in BindDevice, so removal matches them.
                    CoreDevices[device].NewReadingEvent -= new EventReadingHandler(NewReadingEvent);
                    CoreDevices[device].CheckEmptyEvents -= new EventHandler(CheckEmptyEvents);
                    CoreDevices[device].NeedsUnbinding -= new EventReadingHandler(NeedsUnbinding);
                    await CoreDevices[device]?.Disconnect();
                }
                return true;
            }
            // Reached only for a ConnectionStatus not handled above.
            return false;
        }

        private void ModifyDeviceEventBindings (Device device, bool IsBind)
        {
            if (!CoreDevices.ContainsKey(device))
            {
                return;
            }
            if (IsBind)
            {
                CoreDevices[device].AddBindings();
            } else
            {
                CoreDevices[device].RemoveBindings();
            }
        }
    }
}
