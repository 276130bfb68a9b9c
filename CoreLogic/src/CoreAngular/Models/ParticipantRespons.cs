/*
 * Maps one participant response to a SQLite table, keyed by the string AltId, with indexes on the
 * participant, study and question ids for lookups.
 */
using System;

using SQLite;

namespace CoreAngular.Models
{
public class ParticipantRespons : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [Indexed]
        public int ParticipantId { get; set; }
        [Indexed]
        public int StudyId { get; set; }
        public int AssessmentId { get; set; }
        [Indexed]
        public int QuestionId { get; set; }
        public int? ResponseId { get; set; }
        public string ResponseValue { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// AltId, not the integer Id, is the primary key, so rows are matched by this string on
        /// insert or replace.
        /// </summary>
        [PrimaryKey]
        public string AltId { get; set; }
        public bool WasSkipped { get; set; }
        public int? ScheduledEventId { get; set; }
        /// <summary>
        /// Ignored navigation properties get no column and stay unset when rows load.
        /// </summary>
        [Ignore]
        public virtual Question Question { get; set; }
        [Ignore]
        public virtual Respons Respons { get; set; }
        public string ScheduledEventAltId { get; set; }
        public int? LocalOffsetMinutes { get; set; }
        [Ignore]
        public virtual Participant Participant { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }
    }
}
