namespace CoreAngular.Models
{
    /// <summary>
    /// A table that gains rows on the phone or the server. Rows are matched on AltId; Id 0 means
    /// the row is not on the server yet.
    /// </summary>
    public interface ISQLiteFromPhoneOrServer : SQLiteTable
    {
        int Id { get; set; }
        /// <summary>
        /// Assign an AltId before insert, since it is the matching key.
        /// </summary>
        string AltId { get; set; }
    }
}
