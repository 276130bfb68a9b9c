using System;
using CoreLogic.Interfaces;

namespace Xamarin
{
    /// <summary>
    /// Crash reporting: hands the exception on to the platform's reporter, when there is one.
    /// </summary>
    public static class Insights
    {
        public static void Report(Exception exception, ICoreInsights coreInsights, string uniqueId)
        {
            // A null reporter is allowed; the report is then dropped without error.
            coreInsights?.Report(exception, uniqueId);
        }
    }
}
