/*
 * Groups payment schedules of one study under a name and type, stored in a SQLite table keyed by
 * the integer Id.
 */
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class PaymentScheduleGroup : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Starts PaymentSchedules as an empty set, so code can add to it without a null check.
        /// </summary>
        public PaymentScheduleGroup()
        {
        	this.PaymentSchedules = new HashSet<PaymentSchedule>();
        }
	
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        [SQLite.Indexed]
        public int StudyId { get; set; }

        /// <summary>
        /// Not stored in the table, so it holds only what other code adds.
        /// </summary>
        [SQLite.Ignore]
        public virtual ICollection<PaymentSchedule> PaymentSchedules { get; set; }
        [SQLite.Ignore]
        public virtual Study Study { get; set; }
    }
}
