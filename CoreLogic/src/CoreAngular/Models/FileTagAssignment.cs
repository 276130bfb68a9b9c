/*
 * Joins a file and a tag by their Guids, keyed by a nullable Guid AltId, with the file also
 * referenced by its indexed integer FileStorageId.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class FileTagAssignment : SQLiteTable, ISQLiteFromServer
    {
        public int Id { get; set; }
        public Guid FileGUID { get; set; }
        public Guid FileTagGUID { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        [Indexed]
        public int FileStorageId { get; set; }
        [PrimaryKey]
        public Guid? AltId { get; set; }

        [Ignore]
        public virtual FileStorage FileStorage { get; set; }
        [Ignore]
        public virtual FileTag FileTag { get; set; }
    }
}
