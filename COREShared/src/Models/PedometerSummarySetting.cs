/*
 * Holds display flags for a pedometer summary, including whether sleep time is excluded and which
 * bout, minute and timeline views are shown.
 */
namespace COREShared.Models
{
    public class PedometerSummarySetting
    {
        public bool ExcludeSleepTime { get; set; }

        public bool ShowActiveDailyBouts { get; set; }

        public bool ShowActiveDailyMinutes { get; set; }

        public bool ShowSedentaryDailyBouts { get; set; }

        public bool ShowSedentaryDailyMinutes { get; set; }

        public bool ShowStepTimelines { get; set; }

        public bool ShowActivityTimelines { get; set; }

        public bool ShowSedentaryTimelines { get; set; }

        /// <summary>
        /// A plain int with no range check here, so zero or a negative value is accepted.
        /// </summary>
        public int TimelineHourGrouping { get; set; }
    }
}
