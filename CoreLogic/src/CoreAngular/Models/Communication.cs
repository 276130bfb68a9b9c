using System;

namespace CoreAngular.Models
{
	/// <summary>
	/// An e-mail sent through the server. Type and Status hold CommunicationType and
	/// CommunicationStatus names.
	/// </summary>
	public class Communication
    {
        /// <summary>
        /// Unlike the synced models, no property is a PrimaryKey and the class is not a
        /// SQLiteTable.
        /// </summary>
        public int Id { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
        public string EncodedContent { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Nullable, so a message need not belong to a participant.
        /// </summary>
        public Nullable<int> ParticipantId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
