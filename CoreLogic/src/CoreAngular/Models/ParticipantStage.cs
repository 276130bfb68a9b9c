/*
 * Holds one participant's stage record as a row in a local SQLite table described by sqlite-net
 * attributes, and is marked ISQLiteFromPhoneOrServer. The string AltId, not the integer Id, is the
 * table's primary key, so two rows with the same AltId are one row.
 */
using System;

namespace CoreAngular.Models
{
	public class ParticipantStage : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [SQLite.PrimaryKey]
        public string AltId { get; set; }
        /// <summary>
        /// Indexed, while StageId is not, so filtering on ParticipantId has an index to use.
        /// </summary>
        [SQLite.Indexed]
        public int ParticipantId { get; set; }
        public int StageId { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.DateTime> LastScheduledDate { get; set; }
        public Nullable<int> StartLocalOffsetMinutes { get; set; }
        public Nullable<int> EndLocalOffsetMinutes { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Navigation references are left out of the table and stay null until other code sets
        /// them; the stored link is ParticipantId and StageId.
        /// </summary>
        [SQLite.Ignore]
        public virtual Participant Participant { get; set; }
        [SQLite.Ignore]
        public virtual StudyStage StudyStage { get; set; }
    }
}
