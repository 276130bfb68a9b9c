namespace CoreAngular.Models
{
	/// <summary>
	/// Key-only row with no ModifiedDate to compare.
	/// </summary>
	public class AspNetUser
    {
        [SQLite.PrimaryKey]
        public string Id { get; set; }
    }
}
