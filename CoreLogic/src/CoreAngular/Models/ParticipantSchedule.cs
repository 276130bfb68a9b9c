using System;

using SQLite;

namespace CoreAngular.Models
{
public class ParticipantSchedule : SQLiteTable, ISQLiteFromPhoneOrServer
{
        public int Id { get; set; }
        [Indexed]
        public int ParticipantId { get; set; }
        public int StudyId { get; set; }
        public int StageId { get; set; }
        public int AssessmentId { get; set; }
        //New as of iDALoS 2.0: here for reference/possible usage in later development.  As of this moment,
        // we don't have a great method of ensureing concurrency across systems.  But we could potentially use
        // this
        public byte[] TimeStamp { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// AltId is the primary key, so two rows with the same AltId replace or conflict rather
        /// than both being kept.
        /// </summary>
        [PrimaryKey]
        public string AltId { get; set; }
        [Ignore]
        public virtual Participant Participant { get; set; }  
    }
}
