using System;

namespace CoreAngular.Models
{
	/// <summary>
	/// One stage of a study. A stage ends after DurationInDays, or when EndDateFormula is true.
	/// </summary>
	public class StudyStage : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        [SQLite.Indexed]
        public int StudyId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// StageNumber is stored apart from Id.
        /// </summary>
        public int StageNumber { get; set; }
        public Nullable<int> DurationInDays { get; set; }
        public bool DurationEndsAtMidnight { get; set; }
        public string EndDateFormula { get; set; }
        /// <summary>
        /// A nullable bool, so null is a third state distinct from false. Callers decide how to
        /// read it.
        /// </summary>
        public Nullable<bool> Archived { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
