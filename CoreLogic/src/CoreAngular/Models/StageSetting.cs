/*
 * Stores the value of one setting for one stage of a study, as a SQLite row keyed by the integer
 * Id.
 */
using System;

namespace CoreAngular.Models
{
	public class StageSetting : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Not indexed, while StudyId and SettingId are, so only those two columns give lookups an
        /// index.
        /// </summary>
        public int StageId { get; set; }
        [SQLite.Indexed]
        public int StudyId { get; set; }
        [SQLite.Indexed]
        public int SettingId { get; set; }
        public string SettingValue { get; set; }
        public System.DateTime ModifiedDate { get; set; }

        /// <summary>
        /// The three navigation references are not stored and stay null until other code sets them.
        /// </summary>
        [SQLite.Ignore]
        public virtual Setting Setting { get; set; }
        [SQLite.Ignore]
        public virtual StudyStage StudyStage { get; set; }
        [SQLite.Ignore]
        public virtual Study Study { get; set; }
    }
}
