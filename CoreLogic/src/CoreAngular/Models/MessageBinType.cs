/*
 * Names a kind of message bin; the bins of that kind live only in the in-memory MessageBins set.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
    public class MessageBinType : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Starting the set empty spares callers a null check.
        /// </summary>
        public MessageBinType()
        {
            MessageBins = new HashSet<MessageBin>();
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual ICollection<MessageBin> MessageBins { get; set; }
    }
}
