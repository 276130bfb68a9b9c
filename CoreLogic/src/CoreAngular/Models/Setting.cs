/*
 * Defines one setting, keyed by the integer Id, with a name, code, type, an optional feature and
 * regex validation link, an Areas value and a multiple-values flag. The ten collections of related
 * setting rows and the two single references are not stored, so only the scalar columns go into
 * SQLite.
 */
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
	public class Setting : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Creates all ten collections as empty sets, one for each collection property below, so
        /// none of them is null after construction.
        /// </summary>
        public Setting()
        {
        	this.EventScheduleSettings = new HashSet<EventScheduleSetting>();
        	this.ParticipantSettings = new HashSet<ParticipantSetting>();
        	this.QuestionTemplateSettings = new HashSet<QuestionTemplateSetting>();
        	this.QuestionTypeSettings = new HashSet<QuestionTypeSetting>();
        	this.ResponseTemplateSettings = new HashSet<ResponseTemplateSetting>();
        	this.ScheduleTypeSettings = new HashSet<ScheduleTypeSetting>();
        	this.SettingValues = new HashSet<SettingValue>();
        	this.StageSettings = new HashSet<StageSetting>();
        	this.StudyGroupSettings = new HashSet<StudyGroupSetting>();
        	this.StudySettings = new HashSet<StudySetting>();
        }
	
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string SettingCode { get; set; }
        /// <summary>
        /// Nullable and indexed: a setting may belong to no feature, and RequiredForFeature is a
        /// separate flag.
        /// </summary>
        [SQLite.Indexed]
        public Nullable<int> FeatureId { get; set; }
        public bool RequiredForFeature { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public string SettingType { get; set; }
        /// <summary>
        /// Nullable, so a setting may have no validation row; the column is indexed either way.
        /// </summary>
        [SQLite.Indexed]
        public Nullable<int> RegexValidationId { get; set; }
        /// <summary>
        /// A plain int column; this class does not decode it.
        /// </summary>
        public int Areas { get; set; }
        /// <summary>
        /// Stored as a flag only; nothing here limits how many values exist.
        /// </summary>
        public bool AllowMultiple { get; set; }

        /// <summary>
        /// Each navigation member below is excluded from the table and holds only what other code
        /// adds.
        /// </summary>
        [SQLite.Ignore]
        public virtual ICollection<EventScheduleSetting> EventScheduleSettings { get; set; }
        [SQLite.Ignore]
        public virtual Feature Feature { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<ParticipantSetting> ParticipantSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<QuestionTemplateSetting> QuestionTemplateSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<QuestionTypeSetting> QuestionTypeSettings { get; set; }
        [SQLite.Ignore]
        public virtual RegexValidation RegexValidation { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<ResponseTemplateSetting> ResponseTemplateSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<ScheduleTypeSetting> ScheduleTypeSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<SettingValue> SettingValues { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StageSetting> StageSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudyGroupSetting> StudyGroupSettings { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<StudySetting> StudySettings { get; set; }
    }
}
