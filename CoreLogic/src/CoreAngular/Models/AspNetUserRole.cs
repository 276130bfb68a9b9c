namespace CoreAngular.Models
{
	/// <summary>
	/// Holds only its string key and doesn't implement SQLiteTable.
	/// </summary>
	public class AspNetUserRole
    {
        [SQLite.PrimaryKey]
        public string Id { get; set; }
    }
}
