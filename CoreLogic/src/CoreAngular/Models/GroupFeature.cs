/*
 * Enables a study feature for a study group, indexed by StudyFeatureId but not by GroupId.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class GroupFeature : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        [Indexed]
        public int StudyFeatureId { get; set; }
        public int GroupId { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Neither navigation member is stored as a column.
        /// </summary>
        [Ignore]
        public virtual StudyGroup StudyGroup { get; set; }
        [Ignore]
        public virtual StudyFeature StudyFeature { get; set; }
    }
}
