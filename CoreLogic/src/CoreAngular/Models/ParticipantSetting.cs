/*
 * Maps one participant's value for one setting to a SQLite table, keyed by the string AltId, with
 * the value held as text.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
public class ParticipantSetting : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }

        [PrimaryKey]
        public string AltId { get; set; }
        [Indexed]
        public int ParticipantId { get; set; }
        [Indexed]
        public int SettingId { get; set; }
        public string SettingValue { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Ignored references get no column and stay unset when rows load.
        /// </summary>
        [Ignore]
        public virtual Setting Setting { get; set; }
        [Ignore]
        public virtual Participant Participant { get; set; }

    }
}
