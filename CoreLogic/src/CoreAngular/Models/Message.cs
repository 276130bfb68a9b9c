/*
 * Holds one message string, Message1, belonging to a bin found through the indexed MessageBinId.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class Message : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        [Indexed]
        public int MessageBinId { get; set; }
        public string Message1 { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual MessageBin MessageBin { get; set; }
    }
}
