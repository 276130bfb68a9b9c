/*
 * Gathers the records used to review a participant's payments into nine lists: study settings,
 * study stages, stage settings, participant stages, scheduled events, event schedules, payment
 * schedule groups, payment schedules and payments. The child types refer to each other only
 * through integer fields such as StageId, EventScheduleId and PaymentScheduleGroupId, and nothing
 * here checks that those ids match. All dates are plain DateTime values with no time zone
 * handling.
 */
using System;
using System.Collections.Generic;
using static COREShared.Helpers.DateHelper;

namespace COREShared.Models
{
    public class PaymentLog
    {
        public List<PaymentLogStudySetting> StudySettings { get; set; }
        public List<PaymentLogStudyStage> StudyStages { get; set; }
        public List<PaymentLogStageSetting> StageSettings { get; set; }
        public List<PaymentLogParticipantStage> ParticipantStages { get; set; }
        public List<PaymentLogScheduledEvent> ScheduledEvents { get; set; }
        public List<PaymentLogEventSchedule> EventSchedules { get; set; }
        public List<PaymentLogPaymentScheduleGroup> PaymentScheduleGroups { get; set; }
        public List<PaymentLogPaymentSchedule> PaymentSchedules { get; set; }
        public List<PaymentLogPayment> Payments { get; set; }

        /// <summary>
        /// Starts every list empty so the log can be filled with Add calls. Any list set to null
        /// afterwards loses that guarantee.
        /// </summary>
        public PaymentLog()
        {
            StudySettings = new List<PaymentLogStudySetting>();
            StudyStages = new List<PaymentLogStudyStage>();
            StageSettings = new List<PaymentLogStageSetting>();
            ParticipantStages = new List<PaymentLogParticipantStage>();
            ScheduledEvents = new List<PaymentLogScheduledEvent>();
            EventSchedules = new List<PaymentLogEventSchedule>();
            PaymentScheduleGroups = new List<PaymentLogPaymentScheduleGroup>();
            PaymentSchedules = new List<PaymentLogPaymentSchedule>();
            Payments = new List<PaymentLogPayment>();
        }
    }

    public class PaymentLogStudySetting
    {
        public int SettingId { get; set; }
        public string SettingValue { get; set; }
    }

    public class PaymentLogStudyStage
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class PaymentLogStageSetting
    {
        public int SettingId { get; set; }
        public int StageId { get; set; }
        public string SettingValue { get; set; }
    }

    public class PaymentLogParticipantStage
    {
        public int StageId { get; set; }
        /// <summary>
        /// Both dates are nullable, so a stage can be recorded with no start or no end.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class PaymentLogScheduledEvent
    {
        /// <summary>
        /// The schedule id is nullable, so an event can carry no schedule. DisabledFlag has three
        /// states: true, false and null.
        /// </summary>
        public int? EventScheduleId { get; set; }
        public DateTime ScheduledTime { get; set; }
        public DateTime? NotificationTime { get; set; }
        public DateTime? CompletedTime { get; set; }
        public bool? DisabledFlag { get; set; }
    }
    
    public class PaymentLogEventSchedule
    {
        public int Id { get; set; }
        public int StageId { get; set; }
        public string ScheduleType { get; set; }
    }

    public class PaymentLogPaymentScheduleGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class PaymentLogPaymentSchedule
    {
        public int PaymentScheduleGroupId { get; set; }
        public int Order { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Amount is always present while Percent is optional; nothing here says which one wins
        /// when both are set.
        /// </summary>
        public decimal? Percent { get; set; }
    }

    public class PaymentLogPayment
    {
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
