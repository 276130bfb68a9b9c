/*
 * Plain data holders for pedometer results: one record per activity bout, daily totals of active
 * and sedentary bouts and minutes, and active and sedentary minutes per hour. None of them holds
 * any logic.
 */
using System;

namespace CoreLogic
{
    public class PedometerBout
    {
        public DateTime Date { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool Sedentary { get; set; }

        /// <summary>
        /// Holds fractional minutes, while the summary and hourly types count whole minutes.
        /// </summary>
        public double BoutDurationMinutes { get; set; }

        public int Steps { get; set; }
    }

    public class PedometerBoutSummary
    {
        public int ActiveBouts { get; set; }

        public int ActiveMinutes { get; set; }

        public int SedentaryBouts { get; set; }

        public int SedentaryMinutes { get; set; }
    }

    public class PedometerHourlyActivity
    {
        public int Hour { get; set; }

        public int ActiveMinutes { get; set; }

        public int SedentaryMinutes { get; set; }
    }
}
