/*
 * Links one response template to one setting with a stored value, as a SQLite row keyed by the
 * integer Id, with both foreign keys indexed.
 */
namespace CoreAngular.Models
{
	public class ResponseTemplateSetting : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        [SQLite.Indexed]
        public int ResponseTemplateId { get; set; }
        [SQLite.Indexed]
        public int SettingId { get; set; }
        public string SettingValue { get; set; }
        public System.DateTime ModifiedDate { get; set; }

        [SQLite.Ignore]
        public virtual ResponseTemplate ResponseTemplate { get; set; }
        [SQLite.Ignore]
        public virtual Setting Setting { get; set; }
    }
}
