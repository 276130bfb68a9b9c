/*
 * Places a participant in a study group for a study.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class GroupMembership : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int StudyId { get; set; }
        /// <summary>
        /// Only ParticipantId is indexed, so finding a participant's groups is cheap while lookups
        /// by StudyId or GroupId scan the table.
        /// </summary>
        [Indexed]
        public int ParticipantId { get; set; }
        public int GroupId { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual StudyGroup StudyGroup { get; set; }
        [Ignore]
        public virtual Participant Participant { get; set; }
    }
}
