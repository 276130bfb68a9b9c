/*
 * Links a stored file to a study, participant or group, each optional, keyed by a nullable Guid
 * AltId.
 */
using SQLite;
using System;

namespace CoreAngular.Models
{
    public class FileStorageRelationship : SQLiteTable, ISQLiteFromServer
    {
        public int Id { get; set; }
        /// <summary>
        /// The file is referenced both by FileGUID and by the indexed integer FileStorageId.
        /// </summary>
        public Guid FileGUID { get; set; }
        [Indexed]
        public int? StudyId { get; set; }
        [Indexed]
        public int? ParticipantId { get; set; }
        /// <summary>
        /// GroupId has no index, unlike the study, participant and file keys.
        /// </summary>
        public int? GroupId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        [Indexed]
        public int FileStorageId { get; set; }
        [PrimaryKey]
        public Guid? AltId { get; set; }

        [Ignore]
        public virtual StudyGroup StudyGroup { get; set; }
        [Ignore]
        public virtual FileStorage FileStorage { get; set; }
        [Ignore]
        public virtual Participant Participant { get; set; }
        [Ignore]
        public virtual Study Study { get; set; }
    }
}
