/*
 * Reports the device's up-time as a double through GetUpTime.
 */
namespace CoreLogic.Interfaces
{
    public interface IDeviceClock
    {
        double GetUpTime();
    }
}
