namespace CoreLogic
{
    using System;
    using COREShared.CoreValue;

    /// <summary>
    /// Readings sort by Timestamp, earliest first. Each reading gets its own GUID when it is made.
    /// </summary>
    public class SensorReading : IComparable<SensorReading>, ICoreDatum
    {
        #region ICoreDatum implementation
        /// <summary>
        /// Fixed when the object is made and never set again, so two readings with equal fields
        /// still differ by GUID.
        /// </summary>
        readonly Guid guid = Guid.NewGuid();
        public Guid GUID
        {
            get { return guid; }
        }
        #endregion

        public DateTime Timestamp { get; set; }
        public bool DeviceWorn { get; set; }
        public bool Idle { get; set; }

        /// <summary>
        /// Throws NullReferenceException when other is null.
        /// </summary>
        int IComparable<SensorReading>.CompareTo(SensorReading other)
        {
            // Implemented explicitly, so it is reached only through IComparable<SensorReading>, as
            // Comparer<SensorReading>.Default does. Equal timestamps compare as 0.
            if (other.Timestamp > Timestamp)
                return -1;
            else if (other.Timestamp == Timestamp)
                return 0;
            else
                return 1;
        }
    }
}
