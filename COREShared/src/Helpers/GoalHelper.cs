/*
 * Tells whether a numeric text value meets optional inclusive lower and upper goal bounds.
 */
using COREShared.Models;

namespace COREShared.Helpers
{
    public static class GoalHelper
    {
        /// <summary>
        /// A null bound is not checked and both bounds are inclusive, so 5 meets min 5 and max 10;
        /// text that is not a decimal never meets a goal.
        /// </summary>
        public static bool MetGoal(string value, decimal? goalMin, decimal? goalMax)
        {
            if (decimal.TryParse(value, out decimal decVal))
            {
                if (goalMin != null)
                {
                    if (decVal < goalMin)
                    {
                        return false;
                    }
                }
                if (goalMax != null)
                {
                    if (decVal > goalMax)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }
    }
}
