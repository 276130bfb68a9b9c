/*
 * Stores one answer option of a question as a SQLite row keyed by the integer Id, with its order,
 * text, value, answer flag, skip and condition columns and an optional template link. Related
 * participant responses live only in memory.
 */
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class Respons : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// ParticipantResponses starts as an empty set so it is never null after construction.
        /// </summary>
        public Respons()
        {
        	this.ParticipantResponses = new HashSet<ParticipantRespons>();
        }
	
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        [SQLite.Indexed]
        public int QuestionId { get; set; }
        public int OrderPriority { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool IsAnswer { get; set; }
        /// <summary>
        /// SkipTo, IfResponseValue and IfSelectionIs are plain columns; no branching is worked out
        /// in this class.
        /// </summary>
        public Nullable<int> SkipTo { get; set; }
        public Nullable<int> IfResponseValue { get; set; }
        public string IfSelectionIs { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Nullable and indexed, so an option may have no template.
        /// </summary>
        [SQLite.Indexed]
        public Nullable<int> ResponseTemplateId { get; set; }
        public bool Archived { get; set; }

        [SQLite.Ignore]
        public virtual ICollection<ParticipantRespons> ParticipantResponses { get; set; }
        [SQLite.Ignore]
        public virtual Question Question { get; set; }
        [SQLite.Ignore]
        public virtual ResponseTemplate ResponseTemplate { get; set; }
    }
}
