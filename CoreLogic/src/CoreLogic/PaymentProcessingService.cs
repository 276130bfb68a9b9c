/*
 * Turns a participant's created payments into new child payment records and pushes them to the
 * server. InitiatePayment runs under a semaphore shared by every instance, and does nothing unless
 * the selected participant's card is confirmed. For each created payment it then evaluates the
 * delay and process formulas of its question's payment setting, and records the payment as queued
 * or not processed. A not-processed payment reprices later payments of its schedule group through
 * the shared createdPayments list, which the loop then copies. When any payments were loaded, a
 * push-only sync of payment data is scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using COREShared;
using COREShared.CoreValue;
using CoreAngular.Models;
using CoreLogic.Helpers;
using CoreLogic.Models;
using static CoreLogic.Services.DataSyncService;
using COREShared.Models;
using Newtonsoft.Json;

namespace CoreLogic
{
    public class PaymentProcessingService
    {
        /// <summary>
        /// Matched against SettingId: the first in participant settings read by CardConfirmed, the
        /// second in question template settings read by GetPaymentQuestionSetting.
        /// </summary>
        private const int GreenphireSettingId = 14;
        private const int PaymentQuestionSettingId = 18;

        protected bool XamarinFormsIsInited { get; set; }

        private CoreOSBridge coreOSBridge;        
        /// <summary>
        /// Static, so runs of InitiatePayment are serialized across all instances, not just within
        /// one.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Holds the payments loaded by the current run; ResetQueuedPayments edits these same
        /// objects.
        /// </summary>
        List<Payment> createdPayments;

        public PaymentProcessingService(CoreOSBridge p_coreOSBridge, bool xamarinFormsIsInited) {
            XamarinFormsIsInited = xamarinFormsIsInited;
            coreOSBridge = p_coreOSBridge;
            createdPayments = new List<Payment>();
        }

        /// <summary>
        /// Returns false when a payment is delayed or any exception occurs, and true otherwise,
        /// including when the card is not confirmed or nothing was loaded.
        /// </summary>
        public async Task<bool> InitiatePayment()
        {
            // The wait sits outside the try so that finally releases only a slot actually taken;
            // every return inside passes through that release.
            await semaphore.WaitAsync();
            try
            {
                if (await CardConfirmed())
                {
                    createdPayments = await coreOSBridge.CoreDBContext.GetCreatedPayments(true);
                    foreach (var createdPayment in createdPayments)
                    {
                        await coreOSBridge.CoreDBContext.AddCoreLog(LogType.Information, "Initiate Payment Started; Payment Alt Id: " + createdPayment.AltId, createdPayment.ParticipantId, "");

                        var status = PaymentStatus.Queued.GetEnumName();
                        if (createdPayment.QuestionId.HasValue)
                        {
                            var paymentQuestionSetting = await GetPaymentQuestionSetting(createdPayment.QuestionId.Value);
                            if (paymentQuestionSetting != null)
                            {
                                // A met delay formula ends the whole run: this payment and all
                                // after it wait for a later call and Sync is skipped, though
                                // payments already handled keep their new records.
                                if (!string.IsNullOrEmpty(paymentQuestionSetting.DelayFormula))
                                {
                                    if (await EvaluateFormula(paymentQuestionSetting.DelayFormula, createdPayment.ScheduledEventAltId, coreOSBridge.CoreDBContext))
                                    {
                                        await coreOSBridge.CoreDBContext.AddCoreLog(LogType.Information, "Initiate Payment Delayed; Payment Alt Id: " + createdPayment.AltId, createdPayment.ParticipantId, "");
                                        return false;
                                    }
                                }

                                if (!string.IsNullOrEmpty(paymentQuestionSetting.ProcessFormula))
                                {
                                    // EvaluateFormula returns false when no referenced response
                                    // exists, so missing answers mark the payment Not_Processed.
                                    if (!await EvaluateFormula(paymentQuestionSetting.ProcessFormula, createdPayment.ScheduledEventAltId, coreOSBridge.CoreDBContext))
                                    {
                                        status = PaymentStatus.Not_Processed.GetEnumName();
                                        // Runs before CreateNewPayment, so later payments of the
                                        // same group already carry new amounts when the loop
                                        // reaches them.
                                        await ResetQueuedPayments(createdPayment);
                                    }
                                }
                            }
                        }
                      
                        // A new record is added in either status; the created payment itself is
                        // not changed here.
                        await CreateNewPayment(createdPayment, status);
                    }

                    if(createdPayments.Count > 0)
                    {
                        await Sync();
                    }
                }
            }
            catch (Exception)
            {
                // Records added before the exception stay in the database; the run only reports
                // false.
                return false;
            }
            finally
            {
                semaphore.Release();
            }
            return true;
        }

        private async Task<bool> CardConfirmed()
        {
            var currentSettings = await coreOSBridge.CoreDBContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.Mobile).ConfigureAwait(false);
            if (currentSettings == null || currentSettings.SelectedParticipantId == null)
            {
                return false;
            }

            var selectedParticipantId = currentSettings.SelectedParticipantId.Value;
            var settings = (await coreOSBridge.CoreDBContext.GetParticipantSettings(selectedParticipantId)).Where(x => x.SettingId == GreenphireSettingId);
            
            if (!settings.Any())
            {
                return false;
            }

            // DeserializeAnonymousType uses the new instance only as a type template, so the
            // result is a GreenphireParticipantSettings read from the first matching setting.
            var parsedSetting = JsonConvert.DeserializeAnonymousType(settings.First().SettingValue, new GreenphireParticipantSettings());            

            return parsedSetting.CardConfirmed;
        }

        private async Task<PaymentQuestionSetting> GetPaymentQuestionSetting(int questionId)
        {
            var question = await coreOSBridge.CoreDBContext.GetQuestion(questionId);
            // A question without QuestionTemplateId, or a template without the payment setting,
            // throws here; InitiatePayment's catch turns that into false.
            return JsonConvert.DeserializeAnonymousType((await coreOSBridge.CoreDBContext.GetQuestionSettings(question.QuestionTemplateId.Value))
                                                                   .Where(x => x.SettingId == PaymentQuestionSettingId)
                                                                   .FirstOrDefault().SettingValue, new PaymentQuestionSetting());
        }

        /// <summary>
        /// True only when at least one referenced field has a stored response and every result is
        /// the string "True"; results "True" and "False" give false.
        /// </summary>
        public static async Task<bool> EvaluateFormula(string formula, string scheduledEventAltId, CoreDBContext COREContext)
        {
            List<Question> questions = new List<Question>();
            List<ParticipantRespons> responses = new List<ParticipantRespons>();

            // Matches bracketed field references with an optional number in parentheses:
            // "[Weight(2)]" gives Weight in group 1, and only that name is used for the lookup.
            Regex re = new Regex(@"\[(\w+)(?:\((\d+)\))?\]");
            foreach (System.Text.RegularExpressions.Match match in re.Matches(formula))
            {
                var participantRespons = await COREContext.GetParticipantResponseByScheduledEventAndFieldName(scheduledEventAltId, match.Groups[1].Value);
                // A field with no stored response adds no data, so the formula is not met.
                if (participantRespons == null)
                {
                    continue;
                }
                responses.Add(participantRespons);

                var question = await COREContext.GetQuestion(participantRespons.QuestionId);
                questions.Add(question);
            }

            if (questions.Count > 0 && responses.Count > 0)
            {
                var fetchDbVal = FormulaEvaluation.FetchDBVal.GetFetchDBVal(COREContext);
                var results = await FormulaEvaluation.EvaluateFormula(questions, responses, formula, false, fetchDbVal);

                if (results.Count() > 0)
                {
                    if (results.All(x => x == "True"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private async Task CreateNewPayment(Payment createdPayment, string status)
        {
            DateTime now = DateTime.UtcNow;
            // ParentPaymentAltId ties the new record to the created payment; the copied amount and
            // schedule reflect any repricing done by ResetQueuedPayments.
            Payment newPayment = new Payment()
            {
                AltId = Guid.NewGuid().ToString(),
                StudyId = createdPayment.StudyId,
                ParticipantId = createdPayment.ParticipantId,
                ScheduledEventAltId = createdPayment.ScheduledEventAltId,
                QuestionId = createdPayment.QuestionId,
                PaymentScheduleId = createdPayment.PaymentScheduleId,
                PaymentScheduleGroupId = createdPayment.PaymentScheduleGroupId,
                ParentPaymentAltId = createdPayment.AltId,
                Status = status,
                Amount = createdPayment.Amount,
                CreatedDate = now,
                ModifiedDate = now
            };

            await coreOSBridge.CoreDBContext.AddPayments(new List<Payment> { newPayment });

            await coreOSBridge.CoreDBContext.AddCoreLog(LogType.Information, "Initiate Payment Complete; Payment Alt Id: " + newPayment.AltId, newPayment.ParticipantId, "");
        }

        private async Task ResetQueuedPayments(Payment cancelledPayment)
        {
            // Only payments of this run created strictly after the cancelled one and sharing its
            // schedule group are repriced, earliest first.
            List<Payment> laterPayments = createdPayments.Where(x => x.CreatedDate > cancelledPayment.CreatedDate)
                                                         .Where(x => x.PaymentScheduleGroupId == cancelledPayment.PaymentScheduleGroupId)
                                                         .OrderBy(x => x.CreatedDate).ToList();

            if (laterPayments.Count > 0)
            {
                // PaymentScheduleGroupId.Value throws if the group id is null, and an empty
                // schedule list makes the index below -1, which also throws.
                List<PaymentSchedule> paymentSchedules = await coreOSBridge.CoreDBContext.GetPaymentSchedulesByGroup(cancelledPayment.PaymentScheduleGroupId.Value);

                // The i-th later payment takes the i-th schedule of the group, and the last one
                // once past the end. With schedules of 10, 20 and 30, two later payments become
                // 10 and 20, and four become 10, 20, 30 and 30.
                for (int i = 0; i < laterPayments.Count; i++)
                {
                    Payment payment = laterPayments[i];
                    PaymentSchedule paymentSchedule = paymentSchedules[Math.Min(i, paymentSchedules.Count - 1)];
                    payment.PaymentScheduleId = paymentSchedule.Id;
                    payment.Amount = paymentSchedule.Amount;
                    payment.ModifiedDate = DateTime.UtcNow;
                    // Each repriced payment is saved at once and also stays changed in
                    // createdPayments.
                    await coreOSBridge.CoreDBContext.UpdateDbItem(payment);
                }
            }
        }

        private async Task Sync()
        {
            await Task.Delay(0);
            // Sync goes ahead only when the stored value equals DateTime.MinValue formatted in the
            // current culture; any other value skips it.
            var assessmentStateLocking = coreOSBridge.authStorage.GetPassword("lordeNia_assessmentState", true);
            if (assessmentStateLocking != DateTime.MinValue.ToString())
            {
                return;
            }

            var dataTypes = new List<Type>() { typeof(PaymentSyncElement) };
            // Only payment elements are scheduled, pushed to the server without pulling; the debug
            // log setting follows XamarinFormsIsInited.
            coreOSBridge.coreContext.ScheduleDataSync(dataTypes, midatecSync: false, updateDebugLog: XamarinFormsIsInited, allowPullFromCore: false, allowPushToCore: true);
        }
    }
}
