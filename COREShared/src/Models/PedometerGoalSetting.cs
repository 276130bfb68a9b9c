/*
 * Holds optional daily pedometer goals plus a bout length and a bout step goal. Each is a nullable
 * int, so null means no value was set.
 */
namespace COREShared.Models
{
    public class PedometerGoalSetting
    {
        public int? DailyStepGoal { get; set; }

        public int? DailyActiveMinutesGoal { get; set; }

        public int? DailyActiveBoutGoal { get; set; }

        public int? DailySedentaryMinutesGoal { get; set; }

        public int? DailySedentaryBoutGoal { get; set; }

        public int? BoutDurationMinutes { get; set; }

        public int? BoutStepGoal { get; set; }
    }
}
