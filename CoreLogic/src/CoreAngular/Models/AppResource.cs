/*
 * Holds one named text value per row, optionally tied to a study.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class AppResource : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a row need not reference a study; indexed for lookups by study.
        /// </summary>
        [Indexed]
        public int? StudyId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Comment { get; set; }
        public DateTime ModifiedDate { get; set; }

        public string Icon { get; set; }

        [Ignore]
        public virtual Study Study { get; set; }
    }
}
