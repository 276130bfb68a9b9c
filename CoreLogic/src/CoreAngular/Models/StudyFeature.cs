/*
 * Links one feature to one study as a SQLite row keyed by the integer Id, with both foreign keys
 * indexed and feature groups held only in memory.
 */
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class StudyFeature : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// GroupFeatures starts as an empty set so it is never null after construction.
        /// </summary>
        public StudyFeature()
        {
        	this.GroupFeatures = new HashSet<GroupFeature>();
        }

        [SQLite.PrimaryKey]
		public int Id { get; set; }
		[SQLite.Indexed]
		public int StudyId { get; set; }
		[SQLite.Indexed]
		public int FeatureId { get; set; }
		public System.DateTime ModifiedDate { get; set; }
		
		[SQLite.Ignore]
		public virtual Feature Feature { get; set; }
		[SQLite.Ignore]
		public virtual ICollection<GroupFeature> GroupFeatures { get; set; }
		[SQLite.Ignore]
		public virtual Study Study { get; set; }
    }
}
