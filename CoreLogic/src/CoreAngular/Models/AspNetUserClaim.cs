namespace CoreAngular.Models
{
	/// <summary>
	/// Maps just a string primary key and stays outside SQLiteTable.
	/// </summary>
	public class AspNetUserClaim
    {
        [SQLite.PrimaryKey]
        public string Id { get; set; }
    }
}
