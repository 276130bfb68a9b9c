/*
 * Carries the device, sensor, batch of reading strings with their UTC arrival times, and the
 * governing read config to NewReadingEvent and NeedsUnbinding handlers. For NeedsUnbinding the
 * list and config are null.
 */
using COREShared.CoreValue;
using CoreLogic.Models.Sensors;
using System;
using System.Collections.Generic;

namespace CoreHardware.CoreSensor
{
    public class EventReadingHandlerArgs : EventArgs
    {
        public Device Device { get; set; }

        public Sensor Sensor { get; set; }

        /// <summary>
        /// Holds a reference to the handler's buffer, not a copy, so it is emptied once the event
        /// handlers return.
        /// </summary>
        public List<KeyValuePair<string, DateTime>> SensorReadingList { get; set; }

        public BelnovelSensorReading BaseReadingConfig { get; set; }

        public EventReadingHandlerArgs(Device device, 
                                        Sensor sensor, 
                                        List<KeyValuePair<string, DateTime>> sensorReadingList, 
                                        BelnovelSensorReading baseReadingConfig)
        {
            Device = device;
            Sensor = sensor;
            SensorReadingList = sensorReadingList;
            BaseReadingConfig = baseReadingConfig;
        }

        public Type ContentRequested { get; }
    }
}
