namespace CoreAngular.Models
{
	/// <summary>
	/// String-keyed row with no ModifiedDate, so it isn't a SQLiteTable.
	/// </summary>
	public class AspNetUserLogin
    {
        [SQLite.PrimaryKey]
        public string Id { get; set; }
    }
}
