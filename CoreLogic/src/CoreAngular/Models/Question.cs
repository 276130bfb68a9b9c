/*
 * Describes one question of an assessment, keyed by the integer Id and linked by indexed columns
 * to its question type, assessment and optional template. Ordering, required flag, input type,
 * branching text and an archive flag are stored as plain columns. Related responses and
 * participant responses are held only in memory.
 */
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class Question : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Both collections start empty, so they are not null after construction even though the
        /// table never fills them.
        /// </summary>
        public Question()
        {
        	this.ParticipantResponses = new HashSet<ParticipantRespons>();
        	this.Responses = new HashSet<Respons>();
        }
	
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        [SQLite.Indexed]
        public int QuestionTypeId { get; set; }
        public bool Required { get; set; }
        [SQLite.Indexed]
        public int AssessmentId { get; set; }
        public int OrderPriority { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Stored as text only; nothing in this class reads it.
        /// </summary>
        public string RedcapFieldName { get; set; }
        public int QuestionInputTypeId { get; set; }
        /// <summary>
        /// Kept as a string; this class does not evaluate it.
        /// </summary>
        public string BranchingLogic { get; set; }
        /// <summary>
        /// Nullable, so a question may have no template; the column is indexed either way.
        /// </summary>
        [SQLite.Indexed]
        public Nullable<int> QuestionTemplateId { get; set; }
        /// <summary>
        /// A flag column only; archived questions are still stored as rows.
        /// </summary>
        public bool Archived { get; set; }

        [SQLite.Ignore]
        public virtual Assessment Assessment { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<ParticipantRespons> ParticipantResponses { get; set; }
        [SQLite.Ignore]
        public virtual QuestionType QuestionType { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<Respons> Responses { get; set; }
        [SQLite.Ignore]
        public virtual QuestionTemplate QuestionTemplate { get; set; }
    }
}
