/*
 * Base class for device handlers. It turns each sensor's stream of reading strings into batches,
 * as set by queued read configurations. Callers queue BelnovelSensorReading configs per sensor in
 * SensorReadList, and subclasses pass each incoming reading to CheckAndLaunchReadingEvent. The
 * config at the head of a sensor's queue is the active one: expired configs are dropped, readings
 * are counted against its TotalNumberOfReadings and buffered with their UTC arrival time, and
 * NewReadingEvent is raised once ReadingsPerBatch readings have gathered. When a sensor's queue
 * empties, the sensor is switched off through the subclass's SensorOnOff, and NeedsUnbinding may
 * be raised. All of this runs under CoreDeviceSemaphore.
 */
using Android.Content;
using CoreLogic;
using CoreLogic.Helpers;
using CoreLogic.Models.Sensors;
using COREShared.Helpers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using COREShared.CoreValue;
using Xamarin.Essentials;

namespace CoreHardware.CoreSensor
{
    public delegate void EventReadingHandler(object sender, EventReadingHandlerArgs args);
    public abstract class CoreDeviceHandler : Java.Lang.Object
    {
        /// <summary>
        /// Receives the sensor's live buffer list, which is cleared as soon as the handlers return,
        /// so a handler must copy the readings to keep them.
        /// </summary>
        public event  EventReadingHandler NewReadingEvent;
        /// <summary>
        /// Raised once for each expired config dropped from a queue.
        /// </summary>
        public event EventHandler CheckEmptyEvents;
        /// <summary>
        /// Raised when a sensor's config queue empties and UnbindDeviceOnFinishReading is true; the
        /// list and config in the args are null.
        /// </summary>
        public event EventReadingHandler NeedsUnbinding;

        /// <summary>
        /// Held for the whole of CheckAndLaunchReadingEvent, including the SensorOnOff calls made
        /// inside it.
        /// </summary>
        public SemaphoreSlim CoreDeviceSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Per-sensor queue of read configs; the head is the active one. A sensor with no key here
        /// has all its readings ignored.
        /// </summary>
        public Dictionary<Sensor, Queue<BelnovelSensorReading>> SensorReadList = new Dictionary<Sensor, Queue<BelnovelSensorReading>>();
        /// <summary>
        /// Readings waiting to fill the next batch, each with the UTC time it was queued.
        /// </summary>
        public Dictionary<Sensor, List<KeyValuePair<string, DateTime>>> QueuedSensorReadings = new Dictionary<Sensor, List<KeyValuePair<string, DateTime>>>();
        /// <summary>
        /// Readings counted against the active config; reset to zero when that config completes.
        /// </summary>
        public Dictionary<Sensor, int> SensorReadCount = new Dictionary<Sensor, int>();

        public abstract Task SensorOnOff(Sensor s, bool setOn);
        public abstract Task<ConnectionStatus> Connect();
        public abstract Task Disconnect();
        public abstract void AddBindings();
        public abstract void RemoveBindings();

        public abstract Device ThisDevice { get; }
        public abstract bool UnbindDeviceOnFinishReading { get; }



        public async Task CheckAndLaunchReadingEvent(Context context, Sensor sensor, string sensorReadingString)
        {

            if (!SensorReadList.ContainsKey(sensor))
            {
                // Checked before taking the semaphore, so readings for sensors never configured
                // cost no wait.
                return;
            }

            await CoreDeviceSemaphore.WaitAsync();
            try
            {
                BelnovelSensorReading currentReadConfig = null;

                // Discards expired configs from the head until a live one is found. For example, a
                // head that expired at 10:00, checked at 10:05, is dequeued and CheckEmptyEvents
                // is raised; if no configs remain the sensor is switched off, and the next peek
                // returns null.
                while (currentReadConfig == null)
                {
                    SensorReadList[sensor].TryPeek(out currentReadConfig);

                    //no read configs for this sensor
                    if (currentReadConfig == null)
                    {
                        // Returning here drops the reading without buffering it.
                        return;
                    }

                    if (currentReadConfig.TimeoutExpiration <= DateTime.UtcNow)
                    {
                        SensorLog.Send(context, $"sensor read for {sensor} timed out at {currentReadConfig.TimeoutExpiration} currently {DateTime.UtcNow}", LogType.Debug);
                        SensorReadList[sensor].Dequeue();
                        currentReadConfig = null;
                        CheckEmptyEvents?.Invoke(new object(), EventArgs.Empty);
                        if (SensorReadList[sensor].Count == 0)
                        {
                            await SensorOnOff(sensor, false);
                        }
                    }
                }

                //we need to get a count of the readings, when we have a list of delay times we need to iterate through the both lists as we write
                if (!SensorReadCount.ContainsKey(sensor))
                {
                    SensorReadCount.Add(sensor, 0);
                }

                SensorReadCount[sensor] += 1;





                if (!QueuedSensorReadings.ContainsKey(sensor))
                {
                    QueuedSensorReadings.Add(sensor, new List<KeyValuePair<string, DateTime>>());
                }

                //queue it up


                QueuedSensorReadings[sensor].Add(new KeyValuePair<string, DateTime>(sensorReadingString, DateTime.UtcNow));






                if (currentReadConfig != null)
                {
                    // Example with TotalNumberOfReadings 10 and ReadingsPerBatch 5: readings 1 to
                    // 4 are buffered, the 5th raises a batch of five, and the 10th completes the
                    // config and raises the second batch. If the total is not a multiple of the
                    // batch size, for example 7 and 5, readings 6 and 7 stay buffered and join the
                    // next config's first batch.
                    if (SensorReadCount[sensor] >= currentReadConfig.TotalNumberOfReadings)
                    {
                        SensorReadList[sensor].Dequeue();
                        SensorReadCount[sensor] = 0;
                    }

                    if (QueuedSensorReadings[sensor].Count >= currentReadConfig.ReadingsPerBatch)
                    {
                        NewReadingEvent?.Invoke(new object(),
                            new EventReadingHandlerArgs(ThisDevice,
                                                        sensor,
                                                        QueuedSensorReadings[sensor],
                                                        currentReadConfig));
                        QueuedSensorReadings[sensor].Clear();
                    }
                }

                // On a wear device this only queues a stop request; the watch is told when the
                // queue is next sent.
                if (SensorReadList[sensor].Count == 0)
                {
                    await SensorOnOff(sensor, false);

                    if (UnbindDeviceOnFinishReading)
                    {
                        NeedsUnbinding?.Invoke(new object(),
                                                        new EventReadingHandlerArgs(ThisDevice,
                                                        sensor,
                                                        null,
                                                        null));
                    }
                }
            }
            catch(Exception ex)
            {
                // Exceptions are only written to the console; the semaphore is still released
                // below.
                Console.WriteLine(ex);
            }
            finally
            {
                CoreDeviceSemaphore.Release();
            }

        }


    }

}
