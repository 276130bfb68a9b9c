/*
 * Stores a lookup row pairing an integer key with a name and modification time.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class AssessmentType : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
