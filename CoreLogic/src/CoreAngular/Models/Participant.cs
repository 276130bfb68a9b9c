/*
 * Maps a study participant to a row keyed by the integer Id, holding identity, contact, address,
 * social media and status fields. Thirteen collections and a study reference describe the
 * participant's related records in memory; all are marked Ignore, so none is stored as a column
 * and each holds only what code puts in it.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CoreAngular.Models
{
    public class Participant : SQLiteTable, ISQLiteFromServer
    {
        /// <summary>
        /// Every collection starts as an empty HashSet, so code can add related records or iterate
        /// without a null check, and an object built from a table row begins with all of them
        /// empty.
        /// </summary>
        public Participant()
        {
            Appointments = new HashSet<Appointment>();
            FileStorageRelationships = new HashSet<FileStorageRelationship>();
            GroupMemberships = new HashSet<GroupMembership>();
            ParticipantResponses = new HashSet<ParticipantRespons>();
            ParticipantSchedules = new HashSet<ParticipantSchedule>();
            ParticipantSettings = new HashSet<ParticipantSetting>();
            ParticipantStages = new HashSet<ParticipantStage>();
            ParticipantTimes = new HashSet<ParticipantTime>();
            Payments = new HashSet<Payment>();
            ScheduledEvents = new HashSet<ScheduledEvent>();
            SetupCodes = new HashSet<SetupCode>();
            CombinedPayments = new HashSet<CombinedPayment>();
            CombinedPaymentStatus = new HashSet<CombinedPaymentStatu>();
        }

        /// <summary>
        /// Unlike the phone-recorded rows keyed by a string AltId, participants use the integer Id
        /// as key.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public string CustomId { get; set; }
        public string UserId { get; set; }
        public bool Archived { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// The only indexed column, so lookups of a study's participants avoid a scan while
        /// searches by name, email or CustomId do not.
        /// </summary>
        [Indexed]
        public int StudyId { get; set; }
        public string Alias { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string HomeAddressLine1 { get; set; }
        public string HomeAddressLine2 { get; set; }
        public string HomeCity { get; set; }
        public string HomeZipCode { get; set; }
        public string HomeState { get; set; }
        public string HomeCountry { get; set; }
        public string HomePhone { get; set; }
        public string CellPhone { get; set; }
        public string WorkPhone { get; set; }
        /// <summary>
        /// HomeAddress is a single string kept beside the line, city, zip, state and country
        /// fields; the code does not derive one from the others.
        /// </summary>
        public string HomeAddress { get; set; }
        public string EmailAddress { get; set; }
        /// <summary>
        /// Nullable, so a missing birth date is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        public string Media1 { get; set; }
        public string Media1Username { get; set; }
        public string Media2 { get; set; }
        public string Media2Username { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Nullable int with no values defined in this class.
        /// </summary>
        public int? Status { get; set; }
        public string Ethnicity { get; set; }

        /// <summary>
        /// Only really used in admin we don't really need on the phone
        /// </summary>
        public DateTime LastSyncDate { get; set; }
        public string Notes { get; set; }

        [Ignore]
        public virtual ICollection<Appointment> Appointments { get; set; }
        [Ignore]
        public virtual ICollection<FileStorageRelationship> FileStorageRelationships { get; set; }
        [Ignore]
        public virtual ICollection<GroupMembership> GroupMemberships { get; set; }
        [Ignore]
        public virtual ICollection<ParticipantRespons> ParticipantResponses { get; set; }
        [Ignore]
        public virtual ICollection<ParticipantSchedule> ParticipantSchedules { get; set; }
        [Ignore]
        public virtual ICollection<ParticipantSetting> ParticipantSettings { get; set; }
        [Ignore]
        public virtual ICollection<ParticipantStage> ParticipantStages { get; set; }
        [Ignore]
        public virtual ICollection<ParticipantTime> ParticipantTimes { get; set; }
        [Ignore]
        public virtual ICollection<Payment> Payments { get; set; }
        [Ignore]
        public virtual ICollection<ScheduledEvent> ScheduledEvents { get; set; }
        [Ignore]
        public virtual ICollection<SetupCode> SetupCodes { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }

        [Ignore]
        public virtual ICollection<CombinedPayment> CombinedPayments { get; set; }
        [Ignore]
        public virtual ICollection<CombinedPaymentStatu> CombinedPaymentStatus { get; set; }
    }
}
