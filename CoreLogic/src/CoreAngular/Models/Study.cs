/*
 * Describes a study, keyed by the integer Id, with its name, optional start and end dates, archive
 * flag, phone numbers, creation and modification times, assessment timeout, optional status and
 * notes. Every related set, such as participants, payments, schedules, stages, settings, features
 * and groups, is an in-memory collection that is not stored. Only the scalar columns reach the
 * SQLite table, so code that needs related rows must load them by StudyId and attach them itself.
 */
using System.Collections.Generic;
using System;

namespace CoreAngular.Models
{
	public class Study : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Creates all twenty-three collections as empty sets, one for each collection property
        /// below, so none is null after construction and code can add to any of them at once.
        /// </summary>
        public Study()
        {
        	this.AppResources = new HashSet<AppResource>();
        	this.Assessments = new HashSet<Assessment>();
        	this.CompensationModes = new HashSet<CompensationMode>();
        	this.EventScheduleSettings = new HashSet<EventScheduleSetting>();
        	this.FileStorageRelationships = new HashSet<FileStorageRelationship>();
        	this.GroupEventSchedules = new HashSet<GroupEventSchedule>();
        	this.MessageBins = new HashSet<MessageBin>();
        	this.ParticipantResponses = new HashSet<ParticipantRespons>();
        	this.Participants = new HashSet<Participant>();
        	this.Payments = new HashSet<Payment>();
        	this.PaymentSchedules = new HashSet<PaymentSchedule>();
        	this.PaymentScheduleGroups = new HashSet<PaymentScheduleGroup>();
        	this.QuestionTemplates = new HashSet<QuestionTemplate>();
        	this.SetupCodes = new HashSet<SetupCode>();
        	this.StageSettings = new HashSet<StageSetting>();
        	this.StudyFeatures = new HashSet<StudyFeature>();
        	this.StudyGroups = new HashSet<StudyGroup>();
        	this.StudyGroupSettings = new HashSet<StudyGroupSetting>();
        	this.StudySettings = new HashSet<StudySetting>();
        	this.StudyStages = new HashSet<StudyStage>();
        	this.UserStudies = new HashSet<UserStudy>();
            // These two are set the same way as the rest; a new collection property needs a line
            // here too, or it starts as null.
            this.CombinedPayments = new HashSet<CombinedPayment>();
            this.CombinedPaymentStatus = new HashSet<CombinedPaymentStatu>();
        }
	
        /// <summary>
        /// The only key; StudyId columns in the other tables refer to this value.
        /// </summary>
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Both dates are nullable, so a study may have no start, no end or neither.
        /// </summary>
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// A flag column only; archived studies remain rows in the table.
        /// </summary>
        public bool Archived { get; set; }
        /// <summary>
        /// Kept as plain strings; nothing in this class checks their format.
        /// </summary>
        public string CounselorPhoneNumber { get; set; }
        public string StaffPhoneNumber { get; set; }
        /// <summary>
        /// Created and ModifiedDate are both required and are separate columns.
        /// </summary>
        public System.DateTime Created { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        /// <summary>
        /// A required int; this class does not apply it.
        /// </summary>
        public int AssessmentTimeout { get; set; }
        /// <summary>
        /// Nullable int, so code reading it must handle a missing status.
        /// </summary>
        public Nullable<int> Status { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Every collection below is excluded from the table, so a study loaded from SQLite has
        /// them empty and they hold only what other code adds.
        /// </summary>
        [SQLite.Ignore]
        public virtual ICollection<AppResource> AppResources { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<Assessment> Assessments { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<CompensationMode> CompensationModes { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<EventScheduleSetting> EventScheduleSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<FileStorageRelationship> FileStorageRelationships { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<GroupEventSchedule> GroupEventSchedules { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<MessageBin> MessageBins { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<ParticipantRespons> ParticipantResponses { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<Participant> Participants { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<Payment> Payments { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<PaymentSchedule> PaymentSchedules { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<PaymentScheduleGroup> PaymentScheduleGroups { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<QuestionTemplate> QuestionTemplates { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<SetupCode> SetupCodes { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StageSetting> StageSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudyFeature> StudyFeatures { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudyGroup> StudyGroups { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudyGroupSetting> StudyGroupSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudySetting> StudySettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudyStage> StudyStages { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<UserStudy> UserStudies { get; set; }
        /// <summary>
        /// Declared like the others and filled by the constructor above.
        /// </summary>
        [SQLite.Ignore]
        public virtual ICollection<CombinedPayment> CombinedPayments { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<CombinedPaymentStatu> CombinedPaymentStatus { get; set; }
    }
}
