using System;
using SQLite;

namespace CoreAngular.Models
{
    /// <summary>
    /// Keyed by AltId because readings are created on the phone.
    /// </summary>
    public class EventReading : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [PrimaryKey]
        public string AltId { get; set; }
        public string ReadingType { get; set; }
        public string ReadingValue { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string ScheduledEventAltId { get; set; }
        public int? LocalOffsetMinutes { get; set; }
        public string ParticipantResponseAltId { get; set; }
        public int? StudyId { get; set; }
        public int? ParticipantId { get; set; }
        /// <summary>
        /// CreatedDate is nullable, unlike ModifiedDate.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public string Device { get; set; }
        public string ProcessedValue { get; set; }
        /// <summary>
        /// used for things such as accelerometer data that takes place over a duration of time
        /// </summary>
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// used for things such as accelerometer data that takes place over a duration of time
        /// </summary>
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// This is used to store the raw unformatted reading. Ticvec and FundusImagery uses this to store images that should be displayed back to the participant
        /// </summary>
        public string RawValue { get; set; }
        /// <summary>
        /// Not stored; links to its event only through ScheduledEventAltId.
        /// </summary>
        [Ignore]
        public virtual ScheduledEvent ScheduledEvent { get; set; }
    }
}
