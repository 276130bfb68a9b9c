/*
 * Holds one sensor reading: a timestamp, decimal values and an accuracy level.
 */
using System.Collections.Generic;

namespace COREShared.Models
{
    public class AndroidWearSensor
    {
        public long timestamp { get; set; }
        public List<decimal> values { get; set; }
        public int accuracy { get; set; }
    }
}
