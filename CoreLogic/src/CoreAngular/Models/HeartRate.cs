/*
 * Stores one heart-rate reading per row, keyed by the string AltId, with a nullable
 * beats-per-minute value, accuracy, raw text and an optional start and end time.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class HeartRate : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [PrimaryKey]
        public string AltId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no sync time, unlike the required CreatedDate and
        /// ModifiedDate.
        /// </summary>
        public DateTime? SyncedDate { get; set; }
        public int? LocalOffsetMinutes { get; set; }
        public int StudyId { get; set; }
        public int ParticipantId { get; set; }
        public int? EventId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public string Device { get; set; }
        public double? BeatsPerMinute { get; set; }
        public int? Accuracy { get; set; }
        public string RawReading { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
