/*
 * Describes one accelerometer reading as a row in a sqlite-net table, tying three optional axis
 * values, accuracy and a raw text form to a study, participant, device and optional scheduled
 * event.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class Accelerometer : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        /// <summary>
        /// The string AltId is the key, so equal Id values may repeat in the local table but AltId
        /// values may not.
        /// </summary>
        [PrimaryKey]
        public string AltId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime? SyncedDate { get; set; }
        public int? LocalOffsetMinutes { get; set; }
        public int StudyId { get; set; }
        public int ParticipantId { get; set; }
        public int? EventId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public string Device { get; set; }
        public double? XAxis { get; set; }
        public double? YAxis { get; set; }
        public double? ZAxis { get; set; }
        public int? Accuracy { get; set; }
        public string RawReading { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
