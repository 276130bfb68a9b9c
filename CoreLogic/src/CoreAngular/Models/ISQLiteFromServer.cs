namespace CoreAngular.Models
{
    /// <summary>
    /// A table the server owns. Rows are matched on the server Id.
    /// </summary>
    public interface ISQLiteFromServer : SQLiteTable
    {
        /// <summary>
        /// Some implementers key SQLite on a GUID yet still expose the server Id here.
        /// </summary>
        int Id { get; set; }
    }
}
