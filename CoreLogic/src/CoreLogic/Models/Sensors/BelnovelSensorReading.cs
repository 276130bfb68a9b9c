using Newtonsoft.Json;
using System;
using COREShared.CoreValue;

namespace CoreLogic.Models.Sensors
{
    /// <summary>
    /// Model for each sensor reading sent to the listeners
    /// </summary>
    public class BelnovelSensorReading
    {

        /// <summary>
        /// ID of the sensor configuration matching up to a field on a Redcap report, if equal to 0 the reading isn't used in any sort of reporting only used for UI
        /// </summary>
        public int? EventId { get; set; }

        /// <summary>
        /// Compared in ValuesMatch, together with Timestamp and TimeoutExpiration.
        /// </summary>
        public string ScheduledEventAltId { get; set; }

        /// <summary>
        /// GUID value tethering to a specific reading
        /// </summary>
        public string NewReadingGuid { get; set; }

        /// <summary>
        /// Timestamp in UTC time when the sensor reading was taken
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// What device the reading is being read from
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Sensor type within the respective device
        /// </summary>
        public Sensor SensorType { get; set; }

        /// <summary>
        /// The serialized value to store
        /// </summary>
        public string SerializedValue { get; set; }

        /// <summary>
        /// When true, the listener will remove the reading before executing any events if the timeout is expired (alert delays, notifications, etc)
        /// </summary>
        public bool HasBeenRead { get; set; }

        /// <summary>
        /// Only used if the listner intends on sending multiple batches of sensor readings
        /// Indicates the starting reading index of the payload and how many total readings will be sent
        /// </summary>
        public int ReadingsPerBatch { get; set; }
        /// <summary>
        /// Total number of readings in the payload.  I.E. - the inital timestamp is index 0 (of 2)
        /// </summary>
        public int TotalNumberOfReadings { get; set; }

        /// <summary>
        /// Indicates that the entry should be cached to sqlite DB 
        /// </summary>
        public bool CacheLocal { get; set; }

        /// <summary>
        /// UTC time at which the reading expires
        /// </summary>
        public DateTime TimeoutExpiration { get; set; }

        /// <summary>
        /// The defaults describe a single reading that is not cached and that expires ten minutes
        /// after it is constructed, measured in UTC.
        /// </summary>
        public BelnovelSensorReading()
        {
            ReadingsPerBatch = 1;
            TotalNumberOfReadings = 1;
            CacheLocal = false;
            TimeoutExpiration = System.DateTime.UtcNow.AddMinutes(10);
        }

        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns></returns>
        public BelnovelSensorReading CloneMe()
        {
            // This is a shallow copy. The strings and value fields are copied, but any reference
            // members would be shared with the original.
            return (BelnovelSensorReading)this.MemberwiseClone();
        }

        /// <summary>
        /// Two readings count as equal only when the scheduled event, the timestamp and the expiry
        /// all match. Device, sensor and value are ignored. A null argument throws.
        /// </summary>
        public bool ValuesMatch(BelnovelSensorReading compareSensorReading)
        {
            return this.ScheduledEventAltId == compareSensorReading.ScheduledEventAltId &&
                   this.Timestamp == compareSensorReading.Timestamp &&
                   this.TimeoutExpiration == compareSensorReading.TimeoutExpiration;
        }       
    }
}
