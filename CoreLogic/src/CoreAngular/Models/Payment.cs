/*
 * Records one payment as a SQLite row keyed by the string AltId, tied to a study and optionally to
 * a participant, question, schedule, schedule group, parent payment or combined payment. Amount is
 * a decimal, so money values are not rounded the way floating point would round them.
 */
using System;

namespace CoreAngular.Models
{
	public class Payment : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [SQLite.PrimaryKey]
        public string AltId { get; set; }
        [SQLite.Indexed]
        public int StudyId { get; set; }
        /// <summary>
        /// Nullable and indexed: a payment row may carry no participant at all, and filtering by
        /// participant still has an index.
        /// </summary>
        [SQLite.Indexed]
        public Nullable<int> ParticipantId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public Nullable<int> QuestionId { get; set; }
        public Nullable<int> PaymentScheduleId { get; set; }
        public string Status { get; set; }
        public decimal Amount { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public Nullable<int> PaymentScheduleGroupId { get; set; }
        public string ParentPaymentAltId { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// A nullable Guid, unlike the string AltId columns used for the other links here.
        /// </summary>
        public Nullable<System.Guid> CombinedPaymentAltId { get; set; }

        /// <summary>
        /// Not stored; the rows are related through ParticipantId and StudyId.
        /// </summary>
        [SQLite.Ignore]
        public virtual Participant Participant { get; set; }
        [SQLite.Ignore]
        public virtual Study Study { get; set; }
    }
}
