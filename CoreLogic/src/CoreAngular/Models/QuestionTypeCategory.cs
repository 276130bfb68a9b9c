namespace CoreAngular.Models
{
	/// <summary>
	/// Only Id and the sync ModifiedDate are mapped here.
	/// </summary>
	public class QuestionTypeCategory : SQLiteTable, ISQLiteFromServer
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
