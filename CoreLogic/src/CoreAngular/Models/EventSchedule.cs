using System;
using System.Collections.Generic;
using SQLite;

namespace CoreAngular.Models
{
    /// <summary>
    /// Server-only schedule definition keyed by server Id.
    /// </summary>
    public class EventSchedule : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Shallow copy: the ignored collections and StudyStage are shared with the source, so
        /// adding to a clone's collection also changes the original.
        /// </summary>
        public T Clone<T>() where T : EventSchedule
        {
            return (T) this.MemberwiseClone();
        }

        /// <summary>
        /// Collections start empty so callers can add to them without a null check; they are not
        /// stored in SQLite.
        /// </summary>
        public EventSchedule()
        {
            EventScheduleSettings = new HashSet<EventScheduleSetting>();
            ScheduledEvents = new HashSet<ScheduledEvent>();
            EventAssessments = new HashSet<EventAssessment>();
            GroupEventSchedules = new HashSet<GroupEventSchedule>();
        }
        [PrimaryKey]
        public int Id { get; set; }
        public string ContentType { get; set; }
        public string ScheduleType { get; set; }
        /// <summary>
        /// Only the time part is expected to matter, though a full DateTime is stored.
        /// </summary>
        public DateTime? TimeOfDay { get; set; }
        public int? OccurencesPerDate { get; set; }
        /// <summary>
        /// Nullable fields here are settings that a given ScheduleType may leave unset.
        /// </summary>
        public int? RandomMinuteBuffer { get; set; }
        public int? EpochWakeMinuteOffset { get; set; }
        public int? EpochSleepMinuteOffset { get; set; }
        public bool? RescheduleFlag { get; set; }
        public int? RescheduleMinutes { get; set; }
        public bool? ReschedulePushWithNext { get; set; }
        public DateTime ModifiedDate { get; set; }
        public decimal? CompensationPerEvent { get; set; }
        public decimal? Compensation { get; set; }
        public double? ScheduleCompletionRateRequired { get; set; }
        public int StageId { get; set; }
        /// <summary>
        /// Per-weekday flags are nullable, so null is distinct from false.
        /// </summary>
        public bool? Sunday { get; set; }
        public bool? Monday { get; set; }
        public bool? Tuesday { get; set; }
        public bool? Wednesday { get; set; }
        public bool? Thursday { get; set; }
        public bool? Friday { get; set; }
        public bool? Saturday { get; set; }
        public int? SnoozeLimit { get; set; }
        public string ScheduleName { get; set; }
        public string DayType { get; set; }
        public string FixedTimeType { get; set; }

        /// <summary>
        /// This determines how many days we'll generate instances for. For instance limit could be set to 24 but repeat days set to 2 to only go out to next 48 hours, 
        /// but still put a 24 limit on how many events exist.
        /// </summary>
        public int? ScheduleRecurrenceLimit { get; set; }
        public int? ScheduleDayOfMonth { get; set; } //stop at 28, 30th will be overwritten by 1st of month
        /// <summary>
        /// With RepeatDays 2 and ScheduleRecurrenceLimit 24, instances cover the next 48 hours but
        /// no more than 24 exist.
        /// </summary>
        public int? RepeatDays { get; set; }
        /// <summary>
        /// Only used for EPOCH types. This determine the percent chance a participant will receive a pop notification to start an EPOCH session when
        /// they and entering a sleeping or waking period.
        /// </summary>
        public double? ParticipantInitRandomChance { get; set; }
        /// <summary>
        /// Set only for follow-up schedules, with FollowUpMinutesOffset giving the delay.
        /// </summary>
        public int? FollowUpOriginatingEventId { get; set; }
        public int? FollowUpMinutesOffset { get; set; }
        public int? MessageBinId { get; set; }
        public int? TimeOffset { get; set; }

        /// <summary>
        /// This is the order the schedule will appear in in listings when the values are the same.
        /// </summary>
        public int? SortOrder { get; set; }
        public int? DayOfStage { get; set; }
        public bool Archived { get; set; }

        [Ignore]
        public virtual ICollection<EventScheduleSetting> EventScheduleSettings { get; set; }
        [Ignore]
        public virtual ICollection<ScheduledEvent> ScheduledEvents { get; set; }
        [Ignore]
        public virtual ICollection<EventAssessment> EventAssessments { get; set; }
        [Ignore]
        public virtual ICollection<GroupEventSchedule> GroupEventSchedules { get; set; }
        [Ignore]
        public virtual StudyStage StudyStage { get; set; }
    }
}
