/*
 * Stores a participant's weekday, wake, sleep and optional preferred assessment times in a SQLite
 * table keyed by the string AltId; Id is only an ordinary column.
 */
using System;

namespace CoreAngular.Models
{
	public class ParticipantTime : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        /// <summary>
        /// Index for fetching all timing rows that belong to one participant.
        /// </summary>
        [SQLite.Indexed]
        public int ParticipantId { get; set; }
        public string WeekDay { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        [SQLite.PrimaryKey]
        public string AltId { get; set; }
        public System.DateTime WakeTime { get; set; }
        public System.DateTime SleepTime { get; set; }
        public Nullable<System.DateTime> PreferredAssessmentTime { get; set; }

        [SQLite.Ignore]
        public virtual Participant Participant { get; set; }
    }
}
