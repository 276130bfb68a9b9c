/*
 * Groups messages into a named, described bin of one type within a study; both the type and study
 * keys are indexed.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
    public class MessageBin : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// The message set starts empty; it is not a column, so a bin loaded from the table starts
        /// with it empty.
        /// </summary>
        public MessageBin()
        {
            Messages = new HashSet<Message>();
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [Indexed]
        public int MessageBinTypeId { get; set; }
        [Indexed]
        public int StudyId { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual ICollection<Message> Messages { get; set; }
        [Ignore]
        public virtual MessageBinType MessageBinType { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }
    }
}
