/*
 * Pairs a goal type with optional minimum, ideal and maximum decimals.
 */
namespace COREShared.Models
{
    public class Goal
    {
        public GoalType GoalType { get; set; }
        public decimal? Minimum { get; set; }
        public decimal? Ideal { get; set; }
        public decimal? Maximum { get; set; }
    }
}
