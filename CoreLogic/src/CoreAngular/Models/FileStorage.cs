/*
 * Records metadata for a stored file: name, extension, size in kilobytes and dates, keyed by a
 * Guid rather than the integer Id.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
    public class FileStorage : SQLiteTable, ISQLiteFromServer
    {
        public FileStorage()
        {
            // Both relation sets start empty.
            FileStorageRelationships = new HashSet<FileStorageRelationship>();
            FileTagAssignments = new HashSet<FileTagAssignment>();
        }

        [PrimaryKey]
        public Guid GUID { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public int SizeInKB { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int Id { get; set; }

        [Ignore]
        public virtual ICollection<FileStorageRelationship> FileStorageRelationships { get; set; }
        [Ignore]
        public virtual ICollection<FileTagAssignment> FileTagAssignments { get; set; }
    }
}
