namespace CoreAngular.Models
{
	/// <summary>
	/// Only the string Id is mapped. It is not a SQLiteTable, so it has no ModifiedDate.
	/// </summary>
	public class AspNetRole
    {
        [SQLite.PrimaryKey]
        public string Id { get; set; }
    }
}
