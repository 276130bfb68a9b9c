/*
 * Enumerates goal kinds, each fixed to an explicit integer value.
 */
namespace COREShared.Models
{
    public enum GoalType
    {
        None = 0,
        GreaterThan = 1,
        LessThan = 2,
        Always = 3,
        Never = 4,
        InRange = 5
    }
}
