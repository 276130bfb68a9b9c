/*
 * Creates a payment record for one scheduled event of a payment question as soon as that event's
 * id is assigned. Setting ScheduledEventAltId starts CreatePayment. It reads the question's
 * payment setting, loads the schedules in that group and decides which schedule the new payment
 * uses and whether it is ineligible. GetLatestParticipantPayment and LastPaymentCancelled search
 * the stored payments so the sequence continues from the previous schedule step. The reset
 * formula's result is exposed through Reset, and failures are written to the core log instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CoreLogic.Models.Data;
using COREShared;
using COREShared.CoreValue;
using System.Net.Http;
using COREShared.Models;
using Xamarin.Forms;
using CoreAngular.Models;

namespace CoreLogic
{
    public class PaymentQuestionViewModel : INotifyPropertyChanged
    {
        string _scheduledEventAltId;
        /// <summary>
        /// Assigning the same id again is stopped by the equality guard, so a repeated value does
        /// not create a second payment.
        /// </summary>
        public string ScheduledEventAltId
        {
            get { return _scheduledEventAltId; }
            set
            {
                if (Equals(_scheduledEventAltId, value))
                {
                    return;
                }
                _scheduledEventAltId = value;
                NotifyPropertyChanged();
                // The payment is for this event, so it is created once the event is known.
                CreatePayment();
            }
        }

        bool _reset;
        /// <summary>
        /// Holds whether the reset formula evaluated true for the current event. CreatePayment sets
        /// it before the payment is stored.
        /// </summary>
        public bool Reset
        {
            get { return _reset; }
            set
            {
                if (Equals(_reset, value))
                {
                    return;
                }
                _reset = value;
                NotifyPropertyChanged();
            }
        }

        MobileQuestion Question;
        readonly CoreDBContext dbContext;

        public PaymentQuestionViewModel(MobileQuestion question, CoreDBContext dBContext)
        {
            this.dbContext = dBContext;
            Question = question;
        }

        /// <summary>
        /// Because this is async void, callers cannot await completion. Any exception, such as a
        /// missing setting with SettingId 18 or a missing schedule, is caught and logged.
        /// </summary>
        async void CreatePayment()
        {
            try
            {
                var paymentQuestionTemplateSetting = Question.QuestionSettings.FirstOrDefault(x => x.SettingId == 18);
                var paymentQuestionSetting = JsonConvert.DeserializeAnonymousType(paymentQuestionTemplateSetting.SettingValue, new PaymentQuestionSetting());
                var paymentSchedules = await dbContext.GetPaymentSchedulesByGroup(paymentQuestionSetting.PaymentScheduleGroupId);
                var status = CoreValue.GetEnumName(PaymentStatus.created);
                // With no formula, reset is false and no evaluation runs.
                var reset = string.IsNullOrEmpty(paymentQuestionSetting.ResetFormula) ? false : await PaymentProcessingService.EvaluateFormula(paymentQuestionSetting.ResetFormula, ScheduledEventAltId, dbContext);
                Reset = reset;
                var previousEvent = await dbContext.GetPreviousEventScheduleScheduledEvent(ScheduledEventAltId);
                PaymentSchedule nextPaymentSchedule;
                // Restarts at the lowest-ordered schedule when a reset applies, or when the
                // previous event exists but has no completion time. Only the reset case marks the
                // payment ineligible.
                if (reset || (previousEvent != null && previousEvent.CompletedTime == null))
                {
                    nextPaymentSchedule = paymentSchedules.OrderBy(x => x.Order).FirstOrDefault();

                    if (reset)
                    {
                        status = CoreValue.GetEnumName(PaymentStatus.ineligible);
                    }
                }
                else
                {
                    // With a single schedule the lookup is skipped and this stays zero, so the
                    // step below picks Order 1.
                    var lastPaymentScheduleOrderId = 0;
                    if (paymentSchedules.Count > 1)
                    {
                        var lastPayment = await GetLatestParticipantPayment(paymentQuestionSetting.PaymentScheduleGroupId);
                        // A prior payment advances the sequence only if it has a schedule and
                        // nothing stored for its event is cancelled or ineligible. As a result, an
                        // ineligible reset payment makes the next event start over from Order 1.
                        if (lastPayment != null && lastPayment.PaymentScheduleId != null && await LastPaymentCancelled(lastPayment.ScheduledEventAltId) == false)
                        {
                            var lastPaymentSchedule = await dbContext.GetPaymentSchedule(lastPayment.PaymentScheduleId.Value);
                            lastPaymentScheduleOrderId = lastPaymentSchedule.Order;
                        }
                    }

                    var highestScheduleOrder = paymentSchedules.Max(x => x.Order);
                    // Advances one step and then stays on the last step. With orders 1, 2 and 3, a
                    // last order of 2 gives 3, a last order of 3 gives 3 again, and no prior
                    // payment gives 1.
                    if (lastPaymentScheduleOrderId < highestScheduleOrder)
                    {
                        nextPaymentSchedule = paymentSchedules.Where(x => x.Order == (lastPaymentScheduleOrderId + 1))
                                                               .FirstOrDefault();
                    }
                    else
                    {
                        nextPaymentSchedule = paymentSchedules.Where(x => x.Order == highestScheduleOrder)
                                                              .FirstOrDefault();
                    }
                }

                // After this line the continuation may leave the original context. Only database
                // work follows, with no property notification.
                var setting = await dbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.mobileSetting).ConfigureAwait(false);
                var now = DateTime.UtcNow;
                var guid = Guid.NewGuid();
                var altId = guid.ToString();

                // A new GUID serves as both AltId and ParentPaymentAltId. Study and participant
                // come from the mobile setting, which must have both selected.
                var payment = new Payment
                {
                    AltId = altId,
                    StudyId = setting.SelectedStudyId.Value,
                    ParticipantId = setting.SelectedParticipantId.Value,
                    ScheduledEventAltId = ScheduledEventAltId,
                    QuestionId = Question.Id,
                    PaymentScheduleGroupId = nextPaymentSchedule.PaymentScheduleGroupId,
                    PaymentScheduleId = nextPaymentSchedule.Id,
                    ParentPaymentAltId = altId,
                    Amount = nextPaymentSchedule.Amount,
                    CreatedDate = now,
                    ModifiedDate = now,
                    Status = status
                };

                await dbContext.AddPayments(new List<Payment> { payment });
            }
            catch (Exception ex)
            {
                await dbContext.AddCoreLog(LogType.error, $"Error Creating Payment: {ex.ToString()}");
            }
        }

        /// <summary>
        /// Returns the newest payment by CreatedDate in the group whose status is created or
        /// ineligible, or null when none exists.
        /// </summary>
        async Task<Payment> GetLatestParticipantPayment(int paymentScheduleGroupId)
        {


            var allPayments = await dbContext.GetPayments();
            var createdStatus = CoreValue.GetEnumName(PaymentStatus.created);
            var ineligible = CoreValue.GetEnumName(PaymentStatus.ineligible);
            var lastPayment = allPayments.Where(x => x.Status == createdStatus || x.Status == ineligible)
                                          .Where(x => x.PaymentScheduleGroupId == paymentScheduleGroupId)
                                          .OrderByDescending(x => x.CreatedDate)
                                          .FirstOrDefault();

            return lastPayment;
        }


        /// <summary>
        /// True when any stored payment for the event is cancelled or ineligible.
        /// </summary>
        async Task<bool> LastPaymentCancelled(string scheduledEventAltId)
        {
            var allPayments = await dbContext.GetPayments();
            return allPayments.Where(x => x.ScheduledEventAltId == scheduledEventAltId)
                                           .OrderBy(x => x.CreatedDate)
                                           .ToList()
                                           .Any(x => x.Status == CoreValue.GetEnumName(PaymentStatus.cancelled) || x.Status == CoreValue.GetEnumName(PaymentStatus.ineligible));
        }
        

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
