namespace CoreAngular.Models
{
	/// <summary>
	/// Server-owned row. Only the server Id and ModifiedDate are mapped.
	/// </summary>
	public class CombinedPayment : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
