using System;

namespace CoreLogic.Interfaces
{
    /// <summary>
    /// The platform's crash reporter. uniqueId may be empty.
    /// </summary>
    public interface ICoreInsights
    {
        /// <summary>
        /// Insights.Report skips this call entirely when no reporter is registered.
        /// </summary>
        void Report(Exception exception, string uniqueId);
    }
}
