namespace CoreLogic
{
    public class IGPSLocationData
    {
        // =======================    POSITION    ========================  
        /// <summary>
        /// Latitude in decimal degrees.
        /// </summary>
        public double Lat { get; set; }

        /// <summary>
        /// Longitude in decimal degrees.
        /// </summary>
        public double Long { get; set; }

        /// <summary>
        /// Accuracy of location in meters.
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// Age of the fix in whole seconds at the time it was read.
        /// </summary>
        public int SecondsSinceLocationRead { get; set; }
    }
}
