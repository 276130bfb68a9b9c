namespace CoreAngular.Models
{
	public class StudyGroupSetting : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        [SQLite.Indexed]
        public int StudyId { get; set; }
        /// <summary>
        /// GroupId is indexed as well as StudyId.
        /// </summary>
        [SQLite.Indexed]
        public int GroupId { get; set; }
        public int SettingId { get; set; }
        /// <summary>
        /// A string whatever the setting's type. Readers parse it.
        /// </summary>
        public string SettingValue { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
