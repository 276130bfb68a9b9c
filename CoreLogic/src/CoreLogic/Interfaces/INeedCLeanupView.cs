/*
 * Marks a view that can be told to clean up through NeedCleanup.
 */
using CoreLogic.Models;

namespace CoreLogic.Interfaces
{
    public interface INeedCLeanupView
    {
        void NeedCleanup();
    }
}
