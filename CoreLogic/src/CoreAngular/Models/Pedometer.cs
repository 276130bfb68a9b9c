/*
 * Stores one step-count reading as a SQLite row keyed by the string AltId. It keeps step totals,
 * the device, the raw reading text, creation, modification and sync times, and an optional link to
 * an event or scheduled event. The class has no navigation properties.
 */
using System;

namespace CoreAngular.Models
{
	public class Pedometer : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [SQLite.PrimaryKey]
        public string AltId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public Nullable<System.DateTime> SyncedDate { get; set; }
        public Nullable<int> LocalOffsetMinutes { get; set; }
        /// <summary>
        /// StudyId and ParticipantId carry no index attribute in this table.
        /// </summary>
        public int StudyId { get; set; }
        public int ParticipantId { get; set; }
        public Nullable<int> EventId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public string Device { get; set; }
        /// <summary>
        /// All step and rate values are nullable, so a reading may carry some counts and not
        /// others.
        /// </summary>
        public Nullable<int> MinutesSinceLastReading { get; set; }
        public Nullable<int> StepsSinceLastReading { get; set; }
        public Nullable<int> StepsToday { get; set; }
        public Nullable<int> TotalSteps { get; set; }
        public Nullable<double> AvgStepsPerMinute { get; set; }
        /// <summary>
        /// Kept as text exactly as supplied; nothing in this class parses it.
        /// </summary>
        public string RawReading { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
    }
}
