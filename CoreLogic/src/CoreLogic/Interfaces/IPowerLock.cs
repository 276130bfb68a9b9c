/*
 * Acquires a named screen lock or a CPU lock, then releases it.
 */
namespace CoreLogic.Interfaces
{
    public interface IPowerLock
    {
        void AquireScreenLock(string lockName = "Scheduler BroadcastReceiver");

        void AquireCPULock();

        void ReleaseLock();
    }
}
