/*
 * Describes a feature with a code and an implemented flag; its links to study features and
 * settings exist only in memory and are not stored as columns.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
    public class Feature : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Empty sets here spare callers a null check.
        /// </summary>
        public Feature()
        {
            StudyFeatures = new HashSet<StudyFeature>();
            Settings = new HashSet<Setting>();
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Implemented { get; set; }
        public string FeatureCode { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual ICollection<StudyFeature> StudyFeatures { get; set; }
        [Ignore]
        public virtual ICollection<Setting> Settings { get; set; }
    }
}
