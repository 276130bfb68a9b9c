namespace CoreAngular.Models
{
	public class StudyGroup : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Indexed so a study's groups are found without a scan.
        /// </summary>
        [SQLite.Indexed]
        public int StudyId { get; set; }
        public string Name { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
