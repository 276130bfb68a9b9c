using System;
using System.Threading.Tasks;
using COREShared.CoreValue;

namespace CoreLogic.Helpers
{
    /// <summary>
    /// Writes log rows through CoreDBContext.AddCoreLog, which never throws.
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// Details, when given, follow the message on a new line. The event id goes with an error
        /// report as its unique id.
        /// </summary>
        public static async Task AddLog(CoreDBContext db, string message, LogType logType, string details, string scheduledEventAltId)
        {
            // Null or empty details leave the message as it is, with no Details line.
            if (!string.IsNullOrEmpty(details))
            {
                // For "Sync failed" with details "timeout", the row reads "Sync failed", a
                // newline, then "Details: timeout".
                message = $"{message}{Environment.NewLine}Details: {details}";
            }
            await db.AddCoreLog(logType, message, null, scheduledEventAltId);
        }

        /// <summary>
        /// Uses the two-argument AddCoreLog, so no event id is attached.
        /// </summary>
        public static Task AddExceptionLog(CoreDBContext db, Exception ex)
        {
            return db.AddCoreLog(LogType.Error, StringifyException(ex));
        }

        public static string StringifyException(Exception ex)
        {
            return CoreUtil.StringifyException(ex);
        }
    }
}
