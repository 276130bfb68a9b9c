using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using COREShared.CoreValue;
using Newtonsoft.Json;
using Sensor = Android.Hardware.Sensor;

namespace WelveDex
{
    /// <summary>
    /// Readings go out through DeviceClient; a shared semaphore serializes every sensor start and
    /// stop.
    /// </summary>
    [Service]
    public class SensorService : Service, ISensorEventListener
    {
        /// <summary>
        /// Holds the sensor registered for each type, so a type is listened to at most once and a
        /// stop can find the sensor to unregister.
        /// </summary>
        private readonly ConcurrentDictionary<SensorType, Sensor> SensorDict = new ConcurrentDictionary<SensorType, Sensor>();
        private SensorManager mSensorManager;
        private SemaphoreSlim CoreDeviceSemaphore = new SemaphoreSlim(1, 1);
        private DeviceClient client;

        public override void OnCreate()
        {
            base.OnCreate();
            client = DeviceClient.getInstance(this);
        }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // Intents lacking the type or enable extra are ignored; a null intent arrives when the
            // system restarts the service.
            if (intent != null && intent.HasExtra(AndroidWearConstants.SensorTypeExtra))
            {
                if (intent.HasExtra(AndroidWearConstants.SensorEnableExtra))
                {
                    var startSensor = intent.GetBooleanExtra(AndroidWearConstants.SensorEnableExtra, false);
                    // A missing type falls back to Accelerometer, but HasExtra above already
                    // requires one.
                    var sensorType = (SensorType) intent.GetIntExtra(AndroidWearConstants.SensorTypeExtra, (int)SensorType.Accelerometer);
                    // Runs synchronously on the thread that delivers OnStartCommand, which waits
                    // on the semaphore if another start or stop is in progress.
                    startMeasurement(sensorType, startSensor);
                }
            }

            return base.OnStartCommand(intent, flags, startId);
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
            // Stops every registered sensor so no listener outlives the service.
            startMeasurement(SensorType.All, false);
        }

        public override IBinder OnBind(Intent intent)
        {
            // Binding is refused, so the service can only be started with intents.
            return null;
        }

        protected void startMeasurement(SensorType sensorType, bool startSensor)
        {
            // Blocks the calling thread, usually the main thread.
            CoreDeviceSemaphore.Wait();
            try
            {
                // Fetched again on every call rather than cached from OnCreate.
                mSensorManager = (SensorManager)GetSystemService(Context.SensorService);
                if (mSensorManager != null)
                {
                    if (startSensor)
                    {
                        // Repeat start requests for a registered type are no-ops, so a listener is
                        // never registered twice.
                        if (!SensorDict.ContainsKey(sensorType))
                        {
                            var mSensor = mSensorManager.GetDefaultSensor(sensorType);
                            // Returning inside try still runs finally, so the semaphore is always
                            // released.
                            if (mSensor == null)
                                return;
                            if (!SensorDict.TryAdd(sensorType, mSensor))
                                return;

                            mSensorManager.RegisterListener(this, mSensor, SensorDelay.Normal);
                        }
                    }
                    else
                    {
                        // A stop for an unregistered type does nothing unless it is All.
                        if (SensorDict.ContainsKey(sensorType) && SensorDict.TryRemove(sensorType, out Sensor mSensor))
                        {
                            // Removes only this sensor; others stay registered to the same
                            // listener.
                            mSensorManager.UnregisterListener(this, mSensor);
                        }
                        else if (sensorType == SensorType.All)
                        {
                            // Unregisters every sensor this listener holds, then empties the map
                            // so later starts can register again.
                            mSensorManager.UnregisterListener(this);
                            SensorDict.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers never see an exception and the map
                // may keep an entry whose listener was never registered.
                SensorLog.Send(ApplicationContext, StringifyException(ex));
            }
            finally
            {
                CoreDeviceSemaphore.Release();
            }
            return;
        }

        /// <summary>
        /// An exception with no inner one gives Inner as an empty string, so the nesting ends
        /// there.
        /// </summary>
        public static string StringifyException(Exception ex)
        {
            // Inner exceptions nest as JSON strings inside the outer object.
            return ex == null ? string.Empty : JsonConvert.SerializeObject(new { ex.Message, ex.Source, ex.StackTrace, Inner = ex.InnerException != null ? StringifyException(ex.InnerException) : string.Empty});
        }

        public void OnSensorChanged(SensorEvent e)
        {
            // Every event is forwarded as it arrives, with no batching or filtering.
            client.SendSensorData(e.Sensor.Type, e.Accuracy, e.Timestamp, e.Values);
        }

        /// <summary>
        /// Accuracy changes are ignored here; each reading still carries its own accuracy.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }
    }
}
