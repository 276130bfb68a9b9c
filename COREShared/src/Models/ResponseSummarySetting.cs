/*
 * Configures a summary for one question, named by string. It holds an optional day limit, flags
 * for statistics, the log and charts, and an optional goal with integer bounds.
 */
namespace COREShared.Models
{
    public class ResponseSummarySetting
    {
        public string QuestionName { get; set; }
        public int? MaxDaysInPast { get; set; }
        public bool ShowMin { get; set; }
        public bool ShowMax { get; set; }
        public bool ShowAverage { get; set; }
        public bool ShowMode { get; set; }
        public bool ShowFirst { get; set; }
        public bool ShowLast { get; set; }
        public bool ShowLog { get; set; }
        public bool ShowResponseCountChart { get; set; }
        public bool ShowTimelineChart { get; set; }
        /// <summary>
        /// GoalType is nullable here, unlike in Goal, and the bounds are ints rather than decimals.
        /// Null means the value is unset.
        /// </summary>
        public GoalType? GoalType { get; set; }
        public int? GoalMin { get; set; }
        public int? GoalMax { get; set; }
        public bool ShowGoalMetPieChart { get; set; }
        public bool ShowGoalStreak { get; set; }
    }
}
