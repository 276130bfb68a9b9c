/*
 * Links one question template to one setting with a stored value and required flag, as a SQLite
 * row keyed by the integer Id.
 */
using System;

namespace CoreAngular.Models
{
	public class QuestionTemplateSetting : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Both foreign keys are indexed, so lookups from either side have an index.
        /// </summary>
        [SQLite.Indexed]
        public int QuestionTemplateId { get; set; }
        [SQLite.Indexed]
        public int SettingId { get; set; }
        public string SettingValue { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public bool Required { get; set; }

        [SQLite.Ignore]
        public virtual Setting Setting { get; set; }
        [SQLite.Ignore]
        public virtual QuestionTemplate QuestionTemplate { get; set; }
    }
}
