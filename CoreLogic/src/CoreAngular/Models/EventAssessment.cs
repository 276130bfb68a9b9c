/*
 * Links an assessment to an event with an order priority and an archive flag.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class EventAssessment : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Unlike AssessmentId, this column has no index, so filtering by it scans the table.
        /// </summary>
        public int EventId { get; set; }
        [Indexed]
        public int AssessmentId { get; set; }
        public int OrderPriority { get; set; }
        public DateTime ModifiedDate { get; set; }
        public bool Archived { get; set; }

        [Ignore]
        public virtual Assessment Assessment { get; set; }
        [Ignore]
        public virtual EventSchedule EventSchedule { get; set; }
    }
}
