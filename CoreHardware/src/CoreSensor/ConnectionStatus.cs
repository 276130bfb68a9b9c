/*
 * Outcome of a device handler's Connect call.
 */
namespace CoreHardware.CoreSensor
{
    public enum ConnectionStatus
    {
        Error = 0,
        NewlyConnected = 1,
        AlreadyConnected = 2
    }
}
