/*
 * Assigns an event schedule to a study group within a study.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class GroupEventSchedule : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        [Indexed]
        public int StudyId { get; set; }
        [Indexed]
        public int EventScheduleId { get; set; }
        /// <summary>
        /// Unlike StudyId and EventScheduleId, GroupId has no index.
        /// </summary>
        public int GroupId { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Not columns; these hold only what code assigns.
        /// </summary>
        [Ignore]
        public virtual EventSchedule EventSchedule { get; set; }
        [Ignore]
        public virtual StudyGroup StudyGroup { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }
    }
}
