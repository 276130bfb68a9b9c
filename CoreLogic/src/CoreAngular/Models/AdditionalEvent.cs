/*
 * Stores a row linking an extra entry to a scheduled event by AltId, with a nullable disable flag.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class AdditionalEvent : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [PrimaryKey]
        public string AltId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public bool? DisabledFlag { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Not a column, so it stays null unless code assigns it.
        /// </summary>
        [Ignore]
        public virtual ScheduledEvent ScheduledEvent { get; set; }
    }
}
