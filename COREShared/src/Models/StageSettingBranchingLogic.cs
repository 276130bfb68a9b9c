/*
 * Pairs a stage id with its branching logic, kept as one string.
 */
namespace COREShared.Models
{
    public class StageSettingBranchingLogic
    {
        public int StageId { get; set; }
        public string BranchingLogic { get; set; }
    }
}
