/*
 * Describes one payment schedule entry of a study, keyed by the integer Id and grouped under a
 * PaymentScheduleGroup, with an order, an amount and an optional percent.
 */
using System;

namespace CoreAngular.Models
{
	public class PaymentSchedule : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        [SQLite.Indexed]
        public int StudyId { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public decimal Amount { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        /// <summary>
        /// A required int here, while Payment stores its PaymentScheduleGroupId as nullable.
        /// </summary>
        [SQLite.Indexed]
        public int PaymentScheduleGroupId { get; set; }
        /// <summary>
        /// Nullable and kept next to Amount.
        /// </summary>
        public Nullable<decimal> Percent { get; set; }

        [SQLite.Ignore]
        public virtual PaymentScheduleGroup PaymentScheduleGroup { get; set; }
        [SQLite.Ignore]
        public virtual Study Study { get; set; }
    }
}
