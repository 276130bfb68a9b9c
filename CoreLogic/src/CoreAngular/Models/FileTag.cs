/*
 * Defines a named, described tag keyed by Guid, with its assignments to files held only in memory.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
    public class FileTag : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// The assignment set starts empty so it can be added to at once.
        /// </summary>
        public FileTag()
        {
            FileTagAssignments = new HashSet<FileTagAssignment>();
        }

        [PrimaryKey]
        public Guid GUID { get; set; }
        public string TagName { get; set; }
        public string TagDescription { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int Id { get; set; }

        [Ignore]
        public virtual ICollection<FileTagAssignment> FileTagAssignments { get; set; }
    }
}
