/*
 * Holds a payment schedule group id, three formula strings and a reset flag. The formulas are
 * plain text and are not parsed here.
 */
namespace COREShared.Models
{
    public class PaymentQuestionSetting
    {
        public int PaymentScheduleGroupId { get; set; }
        public string DelayFormula { get; set; }
        public string ProcessFormula { get; set; }
        public string ResetFormula { get; set; }
        public bool ResetOnMissedAssessment { get; set; }
    }
}
