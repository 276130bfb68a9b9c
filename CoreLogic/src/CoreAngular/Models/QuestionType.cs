/*
 * Describes a question type with name, description and icons in a SQLite table keyed by the
 * integer Id. Its questions, categories, settings and templates are held in four in-memory
 * collections that are not stored.
 */
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class QuestionType : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Creates all four collections empty so none of them is null after construction.
        /// </summary>
        public QuestionType()
        {
        	this.Questions = new HashSet<Question>();
        	this.QuestionTypeCategories = new HashSet<QuestionTypeCategory>();
        	this.QuestionTypeSettings = new HashSet<QuestionTypeSetting>();
        	this.QuestionTemplates = new HashSet<QuestionTemplate>();
        }
	
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Icons { get; set; }
        public System.DateTime ModifiedDate { get; set; }

        /// <summary>
        /// None of these collections is a column; they hold only what other code adds.
        /// </summary>
        [SQLite.Ignore]
        public virtual ICollection<Question> Questions { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<QuestionTypeCategory> QuestionTypeCategories { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<QuestionTypeSetting> QuestionTypeSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<QuestionTemplate> QuestionTemplates { get; set; }
    }
}
