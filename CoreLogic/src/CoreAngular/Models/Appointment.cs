/*
 * Records a participant's appointment time with an optional compensation amount and message, keyed
 * by the integer Id.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class Appointment : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        [Indexed]
        public int ParticipantId { get; set; }
        public DateTime AppointmentDateTime { get; set; }
        /// <summary>
        /// Decimal and nullable, so an appointment can carry no compensation at all.
        /// </summary>
        public decimal? AvailableCompensation { get; set; }
        public string CompensationMessage { get; set; }
        public DateTime ModifiedDate { get; set; }

        [Ignore]
        public virtual Participant Participant { get; set; }
    }
}
