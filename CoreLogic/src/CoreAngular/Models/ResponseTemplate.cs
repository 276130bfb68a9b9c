namespace CoreAngular.Models
{
	/// <summary>
	/// Just the key and ModifiedDate. No other columns are mapped.
	/// </summary>
	public class ResponseTemplate : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
