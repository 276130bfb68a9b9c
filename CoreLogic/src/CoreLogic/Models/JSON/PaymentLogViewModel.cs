/*
 * Builds a JSON snapshot of the selected study's settings, stages, schedules, scheduled events and
 * payments for the selected participant. GetJSON reads the mobile settings row for the selected
 * study and participant, fills a PaymentLog from CoreDBContext queries one at a time, and
 * serializes it with Newtonsoft.Json. Payments are reduced to one entry per ParentPaymentAltId.
 */
using CoreAngular.Models;
using System.Linq;
using COREShared.CoreValue;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace CoreLogic.Models.JSON
{
    public class PaymentLogViewModel
    {

        private readonly CoreDBContext dbContext;
        MobileCoreSetting currentCoreSettingVals;
        public PaymentLog PaymentLog { get; set; }
        public PaymentLogViewModel(CoreDBContext coreDBContext)
        {
            dbContext = coreDBContext;
            Initialize();
        }

        void Initialize()
        {
            PaymentLog = new PaymentLog();
        }

        public async Task<string> GetJSON()
        {
            // ConfigureAwait(false) lets the rest run off the caller's context. A missing settings
            // row gives a NullReferenceException, and an unset study or participant id makes
            // .Value throw InvalidOperationException; neither is caught here.
            currentCoreSettingVals = await dbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.MobileCore_Mobile).ConfigureAwait(false);
            var selectedStudyId = currentCoreSettingVals.SelectedStudyId.Value;
            PaymentLog.StudySettings = await dbContext.GetStudySettings(selectedStudyId);
            PaymentLog.EventSchedules = await dbContext.GetEventSchedules(true);
            PaymentLog.ParticipantStages = await dbContext.GetParticipantStages(currentCoreSettingVals.SelectedParticipantId.Value);
            PaymentLog.PaymentScheduleGroups = await dbContext.GetPaymentScheduleGroups(selectedStudyId);
            PaymentLog.PaymentSchedules = await dbContext.GetPaymentSchedules(selectedStudyId);
            PaymentLog.ScheduledEvents = await dbContext.GetScheduledEvents(null, null, false);
            PaymentLog.StageSettings = await dbContext.GetStageSettings();
            PaymentLog.StudyStages = await dbContext.GetStudyStages(0, true);
            PaymentLog.Payments = await GetPaymentsList();
            return Newtonsoft.Json.JsonConvert.SerializeObject(PaymentLog);
        }

        async Task<List<Payment>> GetPaymentsList() {

            var payments = await dbContext.GetPayments();
            // Groups payments by parent id and orders the ids by each group's earliest
            // CreatedDate, newest first: group A starting 09:00 and group B starting 11:00 give
            // [B, A].
            var orderedPPAI = payments.GroupBy(p => p.ParentPaymentAltId).Select(grp => new { PPAI = grp.Key, OriginDate = grp.Min(x => x.CreatedDate) } ).OrderByDescending(x => x.OriginDate).Select(x => x.PPAI).ToList();
            // Sorting by that index and then grouping keeps the groups in that order. Each group
            // returns its latest payment, changed in place to carry the group's earliest
            // CreatedDate in local time. Example: B with payments at 11:00 and 12:00 yields the
            // 12:00 payment showing 11:00 local.
            return payments.OrderBy(p => orderedPPAI.IndexOf(p.ParentPaymentAltId)).GroupBy(p => p.ParentPaymentAltId).Select(grp => { var pList = grp.OrderBy(p => p.CreatedDate).ToList(); var retPayment = pList.Last(); retPayment.CreatedDate = pList.First().CreatedDate.ToLocalTime(); return retPayment; }).ToList();
        }

    }

    /// <summary>
    /// Every list starts empty, so an unfilled PaymentLog serializes lists as [] rather than null.
    /// </summary>
    public class PaymentLog { 
        public List<StudySetting> StudySettings { get; set; }
        public List<StudyStage> StudyStages { get; set; }
        public List<StageSetting> StageSettings { get; set; }
        public List<ParticipantStage> ParticipantStages { get; set; }
        public List<ScheduledEvent> ScheduledEvents { get; set; }
        public List<EventSchedule> EventSchedules { get; set; }
        public List<PaymentScheduleGroup> PaymentScheduleGroups { get; set; }
        public List<PaymentSchedule> PaymentSchedules { get; set; }
        public List<Payment> Payments { get; set; }
        public PaymentLog()
        {
            StudySettings = new List<StudySetting>();
            StudyStages = new List<StudyStage>();
            StageSettings = new List<StageSetting>();
            ParticipantStages = new List<ParticipantStage>();
            ScheduledEvents = new List<ScheduledEvent>();
            EventSchedules = new List<EventSchedule>();
            PaymentScheduleGroups = new List<PaymentScheduleGroup>();
            PaymentSchedules = new List<PaymentSchedule>();
            Payments = new List<Payment>();
        }
    }
}
