/*
 * Connects the app to a paired Wear OS watch through the Google Play Services Wearable API.
 * SensorOnOff queues each request to start or stop a sensor. sendQueuedMessages sends the queue to
 * the remote node as start or stop messages, once OnConnected has found that node or when the
 * watch sends "/testmessage". Readings come back through OnDataChanged as data items under
 * "/sensors/<numeric Android sensor type>". Each is mapped to the app's Sensor enum, unpacked into
 * a SensorDataPoint and passed as JSON to the base class's CheckAndLaunchReadingEvent.
 * GetAndroidWearDevice creates one shared instance lazily, and the static semaphore that guards it
 * is also held while queued messages are sent.
 */
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Common.Data;
using Android.Gms.Wearable;
using Android.OS;
using CoreLogic.Helpers;
using COREShared.CoreValue;
using COREShared.Helpers;
using Java.Interop;
using Java.Util.Concurrent;
using Core.Droid.Belnovel.Sensors.AndroidWear;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SensorType = Android.Hardware.SensorType;

namespace CoreHardware.CoreSensor
{
    /// <summary>
    /// Acts as the data and message listener for the Wearable API; OnConnected registers it on
    /// every successful connection of the client.
    /// </summary>
    public class AndroidWearDevice : CoreDeviceHandler, IDataApiDataListener, GoogleApiClient.IConnectionCallbacks, IMessageApiMessageListener
    {
        /// <summary>
        /// One-slot semaphore shared by every caller in the process: it serialises the lazy
        /// creation in GetAndroidWearDevice and also each run of sendQueuedMessages, so two queue
        /// flushes never interleave their sends.
        /// </summary>
        private static readonly SemaphoreSlim wearDeviceSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Set once by GetAndroidWearDevice; OnConnectionSuspended clears the node through this
        /// field rather than through the current instance.
        /// </summary>
        public static AndroidWearDevice AndroidWearDeviceInstance;
        /// <summary>
        /// Built in the constructor with the Wearable API only if it is available, and not yet
        /// connected; Connect and Disconnect drive its connection and every Wearable call passes
        /// it.
        /// </summary>
        private readonly GoogleApiClient GoogleApiClient;

        /// <summary>
        /// The first connected node other than the local one, stored by OnConnected; messages are
        /// sent to it.
        /// </summary>
        private INode remoteNode;

        /// <summary>
        /// Used for logging and handed to CheckAndLaunchReadingEvent with each reading.
        /// </summary>
        private readonly Context context;

        //name conversions
        private readonly Dictionary<Sensor, string> sensorNames;

        /// <summary>
        /// Used in both directions: forward in OnDataChanged to turn the number in an incoming path
        /// into a Sensor, and in reverse in sendQueuedMessages to find the number to put in an
        /// outgoing path. A Sensor without an entry can be neither started on the watch nor
        /// reported from it.
        /// </summary>
        private readonly Dictionary<SensorType, Sensor> androidToBelnovelMapping;

        /// <summary>
        /// False, so CheckAndLaunchReadingEvent never raises NeedsUnbinding for this device when a
        /// sensor's read list runs out.
        /// </summary>
        public override bool UnbindDeviceOnFinishReading => false;

        public override Device ThisDevice => Device.Wear;

        private readonly Dictionary<Sensor, BelnovelWearSensor> sensorMapping;
        private readonly List<BelnovelWearSensor> sensors;

        /// <summary>
        /// Pending (sensor, turn-on) requests in arrival order. An entry leaves only after the
        /// watch accepts its message or when its sensor has no Android mapping, so a failed send
        /// keeps it, and every later request behind it, for the next flush.
        /// </summary>
        private readonly ConcurrentQueue<KeyValuePair<Sensor, bool>> sensorOnOffQueue = new ConcurrentQueue<KeyValuePair<Sensor, bool>>();

        /// <summary>
        /// Private; instances come only from GetAndroidWearDevice.
        /// </summary>
        private AndroidWearDevice(Context p_context)
        {
            context = p_context;
            sensorMapping = new Dictionary<Sensor, BelnovelWearSensor>();
            sensors = new List<BelnovelWearSensor>();

            //set up the google api client
            GoogleApiClient =
                new GoogleApiClient.Builder(context)
                    .AddApiIfAvailable(WearableClass.API)
                    .AddConnectionCallbacks(this)
                    .Build();

            androidToBelnovelMapping = new Dictionary<SensorType, Sensor>
            {
                { SensorType.Accelerometer, Sensor.Accelerometer },
                { SensorType.AmbientTemperature, Sensor.AmbientTemperature },
                { SensorType.Gravity, Sensor.Gravity },
                { SensorType.HeartRate, Sensor.HeartRate },
                { SensorType.Light, Sensor.Light },
                { SensorType.LinearAcceleration, Sensor.LinearAcceleration },
                { SensorType.MotionDetect, Sensor.MotionDetect },
                { SensorType.Pressure, Sensor.Pressure },
                { SensorType.RelativeHumidity, Sensor.RelativeHumidity },
                { SensorType.GameRotationVector, Sensor.GameRotationVector },
                { SensorType.SignificantMotion, Sensor.SignificantMotion },
                { SensorType.StationaryDetect, Sensor.StationaryDetect },
                { SensorType.StepCounter, Sensor.StepCounter },
                { SensorType.StepDetector, Sensor.StepDetector }
            };

            sensorNames = new Dictionary<Sensor, string>
            {
                { Sensor.Accelerometer, "android.sensor.accelerometer" },
                { Sensor.AmbientTemperature, "android.sensor.ambient_temperature" },
                { Sensor.Gravity, "android.sensor.gravity" },
                { Sensor.HeartRate, "android.sensor.heart_rate" },
                { Sensor.Light, "android.sensor.light" },
                { Sensor.LinearAcceleration, "android.sensor.linear_acceleration" },
                { Sensor.MotionDetect, "android.sensor.motion_detect" },
                { Sensor.Pressure, "android.sensor.pressure" },
                { Sensor.RelativeHumidity, "android.sensor.relative_humidity" },
                { Sensor.GameRotationVector, "android.sensor.game_rotation_vector" },
                { Sensor.SignificantMotion, "android.sensor.significant_motion" },
                { Sensor.StationaryDetect, "android.sensor.stationary_detect" },
                { Sensor.StepCounter, "android.sensor.step_counter" },
                { Sensor.StepDetector, "android.sensor.step_detector" }
            };
        }

        /// <summary>
        /// Returns the shared instance, creating it under the semaphore on first use. The context
        /// matters only on the first successful call; later calls get the existing instance
        /// whatever context they pass. If the constructor throws, the error is logged, null is
        /// returned and the next call tries again.
        /// </summary>
        public static async Task<AndroidWearDevice> GetAndroidWearDevice(Context context)
        {
            await wearDeviceSemaphore.WaitAsync();
            try
            {
                if (AndroidWearDeviceInstance == null)
                {
                    AndroidWearDeviceInstance = new AndroidWearDevice(context);
                }
            }
            catch (Exception ex)
            {
                SensorLog.SendException(context, $"AndroidWearDevice GetAndroidWearDevice Exception: ", ex);
            }
            finally
            {
                wearDeviceSemaphore.Release();
            }

            return AndroidWearDeviceInstance;
        }

        /// <summary>
        /// Returns the id of the local node (this phone), not the watch's.
        /// </summary>
        public async Task<string> GetDeviceName()
        {
            var nodeResult = await WearableClass.NodeApi.GetLocalNodeAsync(GoogleApiClient);
            return nodeResult.Node.Id;
        }

        public override void AddBindings()
        {
            //this does nothing since the device is already connected to the android watch
            return;
        }

        public override void RemoveBindings()
        {
            //this does nothing since the device is already connected to the android watch
            return;
        }

        public bool GetConnectionStatus()
        {
            return GoogleApiClient.IsConnected;
        }

        /// <summary>
        /// Awaiting Task.Delay(0) completes at once, so the whole method runs on the caller's
        /// thread, which BlockingConnect can hold for up to 30 seconds. The result is
        /// NewlyConnected on success and Error on failure or timeout; AlreadyConnected is returned
        /// without any attempt. Queued requests are sent later from OnConnected, not here.
        /// </summary>
        public async override Task<ConnectionStatus> Connect()
        {
            await Task.Delay(0);

            if (!GoogleApiClient.IsConnected)
            {
                var result = GoogleApiClient.BlockingConnect(30, TimeUnit.Seconds);

                if (result.IsSuccess)
                {
                    SensorLog.Send(context, "AndroidWearDevice Connect", LogType.Debug);
                    return ConnectionStatus.NewlyConnected;
                }
                else
                {
                    return ConnectionStatus.Error;
                }
            }
            else
            {
                return ConnectionStatus.AlreadyConnected;
            }
        }

        public async override Task Disconnect()
        {
            await Task.Delay(0);

            if (GoogleApiClient.IsConnected)
            {
                SensorLog.Send(context, "AndroidWearDevice Disconnect", LogType.Debug);
                GoogleApiClient.Disconnect();
            }
        }

        /// <summary>
        /// Clearing the node makes sendQueuedMessages return without sending, leaving the queue
        /// intact until OnConnected picks a node again.
        /// </summary>
        public void OnConnectionSuspended(int cause)
        {
            SensorLog.Send(context, "AndroidWearDevice OnConnectionSuspended", LogType.Debug);
            AndroidWearDeviceInstance.remoteNode = null;
        }

        /// <summary>
        /// called when the wear device connects / boots
        /// </summary>
        /// <param name="connectionHint"></param>
        public async void OnConnected(Bundle connectionHint)
        {
            // Listeners are registered again on each connection before any node lookup, so
            // readings and messages are received even when no remote node is found.
            await WearableClass.DataApi.AddListenerAsync(GoogleApiClient, this);
            await WearableClass.MessageApi.AddListenerAsync(GoogleApiClient, this);
            // The nodes are read only after a fixed 10-second pause, so requests queued before a
            // connection wait at least this long.
            await Task.Delay(TimeSpan.FromSeconds(10));
            var allNodes = await WearableClass.NodeApi.GetConnectedNodesAsync(GoogleApiClient);

            var localNodeResult = await WearableClass.NodeApi.GetLocalNodeAsync(GoogleApiClient);
            // The local node is excluded so that only another device can be chosen. If several
            // remain, the first is used; if none remain, remoteNode keeps its earlier value.
            var remoteNodes = allNodes.Nodes.Where(x => x.Id != localNodeResult.Node.Id);

            if (remoteNodes.Any())
            {
                remoteNode = remoteNodes.First();
            }

            // Sends requests that were queued while the client was disconnected.
            await sendQueuedMessages();

            SensorLog.Send(context, "AndroidWearDevice OnConnected", LogType.Debug);
        }

        /// <summary>
        /// sends the latest pending message
        /// </summary>
        /// <returns></returns>
        private async Task sendQueuedMessages()
        {
            // Read once, as OnConnectionSuspended may clear the field while a send is awaited.
            var node = remoteNode;
            // With no node, nothing is sent and the queue stays as it is.
            if (node == null)
            {
                return;
            }

            await wearDeviceSemaphore.WaitAsync();
            try
            {
                // Each entry is peeked, not dequeued, so it stays at the head until its outcome is
                // known; the queue is sent oldest first.
                while (!sensorOnOffQueue.IsEmpty)
                {
                    if (sensorOnOffQueue.TryPeek(out KeyValuePair<Sensor, bool> peekedSensorVal))
                    {
                        // Reverse lookup: finds the Android type whose mapped Sensor matches the
                        // request, e.g. Sensor.HeartRate gives SensorType.HeartRate, whose integer
                        // value goes into the path.
                        var remappedSensorName = androidToBelnovelMapping.Where(x => x.Value == peekedSensorVal.Key);
                        if (remappedSensorName.Any())
                        {
                            Android.Gms.Wearable.IMessageApiSendMessageResult result;
                            // The payload is always the same fixed ASCII bytes; only the start or
                            // stop constant and the sensor number in the path differ.
                            if (peekedSensorVal.Value)
                            {
                                result = await WearableClass.MessageApi.SendMessageAsync(GoogleApiClient,
                                    node.Id,
                                    "/" + AndroidWearConstants.START_MEASUREMENT + "/" + ((int)remappedSensorName.First().Key).ToString(),
                                    Encoding.ASCII.GetBytes("gimme"));
                            }
                            else
                            {
                                result = await WearableClass.MessageApi.SendMessageAsync(GoogleApiClient,
                                    node.Id,
                                    "/" + AndroidWearConstants.STOP_MEASUREMENT + "/" + ((int)remappedSensorName.First().Key).ToString(),
                                    Encoding.ASCII.GetBytes("gimme"));
                            }

                            SensorLog.Send(context, 
                                $"AndroidWearDevice sendQueuedMessages {peekedSensorVal.Key} on? {peekedSensorVal.Value}: success? {result.Status.IsSuccess} {result.Status.StatusMessage}", 
                                LogType.Debug);

                            // On failure the flush stops and the request stays at the head, so the
                            // next flush retries it before any newer request and the on/off order
                            // is kept.
                            if (result.Status.IsSuccess)
                            {
                                sensorOnOffQueue.TryDequeue(out _);
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // A request for a sensor with no Android mapping is dropped without a
                            // message so that it cannot block the queue.
                            sensorOnOffQueue.TryDequeue(out _);
                        }
                    }
                }
                return;
            }
            finally
            {
                wearDeviceSemaphore.Release();
            }
        }

        /// <summary>
        /// message sent from wear device
        /// </summary>
        /// <param name="messageEvent"></param>
        public async void OnMessageReceived(IMessageEvent messageEvent)
        {
            // A "/testmessage" from the watch sends any pending requests; this runs outside the
            // try, and every message, whatever its path, is then logged with its payload decoded
            // using Encoding.Default.
            if (messageEvent.Path == "/testmessage")
            {
                await sendQueuedMessages();
            }

            try
            {
                string message = Encoding.Default.GetString(messageEvent.GetData());
                SensorLog.Send(context, "AndroidWearDevice OnMessageReceived : " + messageEvent.Path + " : " + message, LogType.Debug);
            }
            catch (Exception ex)
            {
                SensorLog.SendException(context, "AndroidWearDevice OnMessageReceived Exception:", ex);
            }
        }



        /// <summary>
        /// The request is queued before any connection check so that it survives a disconnected
        /// client. When disconnected, only Connect is awaited and the queue is sent later from
        /// OnConnected. When connected, it is sent at once. The base class also calls this to
        /// switch a sensor off while holding its CoreDeviceSemaphore.
        /// </summary>
        public override async Task SensorOnOff(Sensor sensor, bool setOn)
        {
            sensorOnOffQueue.Enqueue(new KeyValuePair<Sensor, bool>(sensor, setOn));

            if (!GoogleApiClient.IsConnected)
            {
                await Connect();
            }
            else
            {
                await sendQueuedMessages();
            }

            SensorLog.Send(context, $"AndroidWearDevice SensorOnOff {sensor.GetEnumName()} on? {setOn}", LogType.Debug);
        }

        /// <summary>
        /// new sensor reading from the wear device
        /// </summary>
        /// <param name="dataEvents"></param>
        public async void OnDataChanged(DataEventBuffer dataEvents)
        {
            try
            {
                // Freezing copies the events so they stay readable after Release frees the buffer.
                IList frozenEvents = FreezableUtils.FreezeIterable(dataEvents);
                dataEvents.Release();
                foreach (Java.Lang.Object item in frozenEvents)
                {
                    var ev = item.JavaCast<IDataEvent>();
                    if (ev.Type == DataEvent.TypeChanged)
                    {
                        var dataItem = ev.DataItem;

                        var uri = dataItem.Uri;

                        // Only items under "/sensors/" are readings. The last path segment is
                        // parsed as the numeric Android sensor type. A segment that is not a
                        // number throws; the exception is logged by the catch below, and the rest
                        // of the batch is skipped.
                        if (uri.Path.StartsWith("/sensors/"))
                        {
                            //get the sensor reason we get this is to know which sensor (they all trigger the same DataPath event)
                            SensorType sensorType = (SensorType)(int.Parse(uri.LastPathSegment));

                            SensorLog.Send(context, "AndroidWearDevice OnDataChanged " + sensorType.GetEnumName(), LogType.Debug);

                            // Android sensor types with no mapping are logged above and otherwise
                            // ignored.
                            if (androidToBelnovelMapping.ContainsKey(sensorType))
                            {
                                DataMapItem dataMapItem = DataMapItem.FromDataItem(dataItem);
                                DataMap map = dataMapItem.DataMap;

                                await unpackSensorData(androidToBelnovelMapping[sensorType], map);
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                SensorLog.Send(context, "exception OnDataChanged: " + LogHelper.StringifyException(ex), LogType.Error);
            }
        }

        /// <summary>
        /// Reads accuracy, timestamp and values from the data map under the shared key names. It
        /// wraps them in a SensorDataPoint and passes the JSON form to CheckAndLaunchReadingEvent,
        /// which discards it unless the sensor has an entry in SensorReadList.
        /// </summary>
        private async Task unpackSensorData(Sensor sensorType, DataMap dataMap)
        {
            int accuracy = dataMap.GetInt(DataMapKeys.ACCURACY);
            long timestamp = dataMap.GetLong(DataMapKeys.TIMESTAMP);
            float[] values = dataMap.GetFloatArray(DataMapKeys.VALUES);

            SensorLog.Send(context, $"AndroidWearDevice unpackSensorData {sensorType} : {string.Join(",", values)}", LogType.Debug);

            SensorDataPoint point = new SensorDataPoint(timestamp, accuracy, values);

            await CheckAndLaunchReadingEvent(context, sensorType, JsonConvert.SerializeObject(point));
        }
    }
}
