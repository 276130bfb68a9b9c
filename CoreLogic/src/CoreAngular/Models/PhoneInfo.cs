/*
 * Holds a phone's identifiers and number in a SQLite table whose primary key is the string GUID;
 * Id and PhoneID are plain columns.
 */
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class PhoneInfo : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Starts CoreSettings as an empty set so it is never null after construction.
        /// </summary>
        public PhoneInfo()
        {
        	this.CoreSettings = new HashSet<CoreSetting>();
        }
	
        public int Id { get; set; }
        public string PhoneID { get; set; }
        public string PhoneNumber { get; set; }
        [SQLite.PrimaryKey]
        public string GUID { get; set; }
        public System.DateTime ModifiedDate { get; set; }

        [SQLite.Ignore]
        public virtual ICollection<CoreSetting> CoreSettings { get; set; }
    }
}
