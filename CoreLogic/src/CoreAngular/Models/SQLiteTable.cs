using System;

namespace CoreAngular.Models
{
    /// <summary>
    /// A table that is synced with the server. ModifiedDate is compared to decide which side is
    /// newer.
    /// </summary>
    public interface SQLiteTable
    {
        /// <summary>
        /// AssessmentViewModel sets this to DateTime.UtcNow before each update. Keep it in UTC so
        /// comparisons hold.
        /// </summary>
        DateTime ModifiedDate { get; set; }
    }
}
