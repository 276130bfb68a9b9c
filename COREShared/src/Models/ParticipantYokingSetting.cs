/*
 * Links participants as pairs of integer ids, each pair with a list of payments. Every payment
 * maps one id to a list of original payment ids. Each constructor starts its list empty, so
 * callers can Add without a null check, though a setter can still replace the list with null.
 */
using System.Collections.Generic;

namespace COREShared.Models
{
    public class ParticipantYokingSetting
    {
        public List<ParticipantYoking> YokedParticipants { get; set; }

        public ParticipantYokingSetting()
        {
            YokedParticipants = new List<ParticipantYoking>();
        }
    }

    public class ParticipantYoking
    {
        public int OriginalParticipantId { get; set; }
        public int YokedParticipantId { get; set; }
        public List<YokedPayment> YokedPayments { get; set; }

        public ParticipantYoking()
        {
            YokedPayments = new List<YokedPayment>();
        }
    }

    public class YokedPayment
    {
        public int YokedPaymentId { get; set; }
        public List<int> OriginalPaymentIds { get; set; }

        public YokedPayment()
        {
            OriginalPaymentIds = new List<int>();
        }
    }
}
