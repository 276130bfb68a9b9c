/*
 * Assigns a text value for one setting to one event schedule within a study.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class EventScheduleSetting : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Each of the three foreign keys is indexed, so lookups by study, schedule or setting
        /// avoid a full table scan.
        /// </summary>
        [Indexed]
        public int StudyId { get; set; }
        [Indexed]
        public int EventScheduleId { get; set; }
        [Indexed]
        public int SettingId { get; set; }
        public string SettingValue { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual EventSchedule EventSchedule { get; set; }
        [Ignore]
        public virtual Setting Setting { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }
    }
}
