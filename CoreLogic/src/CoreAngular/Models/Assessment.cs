/*
 * Maps an assessment of a study to a table row; its questions, event links and study are in-memory
 * navigation members that the table does not store.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace CoreAngular.Models
{
    public class Assessment : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Starts both collections as empty sets so callers can add to them without a null check.
        /// </summary>
        public Assessment()
        {
            Questions = new HashSet<Question>();
            EventAssessments = new HashSet<EventAssessment>();
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string UserId { get; set; }
        public string Name { get; set; }
        public bool Archived { get; set; }
        public DateTime Created { get; set; }
        [Indexed]
        public int StudyId { get; set; }
        public DateTime ModifiedDate { get; set; }
        public String Status { get; set; }
        /// <summary>
        /// Nullable, so an assessment may have no timeout.
        /// </summary>
        public Nullable<int> AssessmentTimeout { get; set; }

        [Ignore]
        public virtual ICollection<Question> Questions { get; set; }
        [Ignore]
        public virtual ICollection<EventAssessment> EventAssessments { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }
    }
}
