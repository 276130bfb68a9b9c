/*
 * Stores one name and value setting for a phone record, keyed by the string AltId.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class CoreSetting : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        /// <summary>
        /// Indexed for lookups of one phone's settings.
        /// </summary>
        [Indexed]
        public int PhoneInfoId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public DateTime ModifiedDate { get; set; }
        [PrimaryKey]
        public string AltId { get; set; }

        [Ignore]
        public virtual PhoneInfo PhoneInfo { get; set; }
    }
}
