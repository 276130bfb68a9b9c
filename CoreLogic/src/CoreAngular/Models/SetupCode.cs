namespace CoreAngular.Models
{
	public class SetupCode : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Code { get; set; }
        public int StudyId { get; set; }
        /// <summary>
        /// Nullable, so a code need not name a participant.
        /// </summary>
        public System.Nullable<int> ParticipantId { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
