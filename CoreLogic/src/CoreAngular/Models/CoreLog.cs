/*
 * Stores one log entry as a row keyed by the string AltId, with a numeric and a text log type,
 * free-text fields and optional links to a participant, study, scheduled event or other entity.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class CoreLog : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        public int LogTypeId { get; set; }
        public string LogDescription { get; set; }
        public string Value { get; set; }
        [PrimaryKey]
        public string AltId { get; set; }
        public int? ParticipantId { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int? LocalOffsetMinutes { get; set; }
        public string UserId { get; set; }
        public int? StudyId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public string LogType { get; set; }
        public string Message { get; set; }
        public string Details { get; set; }
        public int? RelatedEntityId { get; set; }
        public string RelatedEntityType { get; set; }
        /// <summary>
        /// Nullable, unlike ModifiedDate, which defaults to DateTime.MinValue when unset.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
    }
}
