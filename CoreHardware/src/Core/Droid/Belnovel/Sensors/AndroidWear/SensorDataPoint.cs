namespace Core.Droid.Belnovel.Sensors.AndroidWear
{
    /// <summary>
    /// One sample from a watch sensor, as it is stored and reported; member names are lower case
    /// and map one to one onto the serialized field names that COREShared's AndroidWearSensor reads.
    /// </summary>
    public class SensorDataPoint
    {
        /// <summary>
        /// values keeps the caller's array reference, so later changes to that array show up in
        /// this point.
        /// </summary>
        public SensorDataPoint(long timestamp, int accuracy, float[] values)
        {
            this.timestamp = timestamp;
            this.accuracy = accuracy;
            this.values = values;
        }

        public long timestamp { get; }
        public int accuracy { get; }
        public float[] values { get; }
    }
}
