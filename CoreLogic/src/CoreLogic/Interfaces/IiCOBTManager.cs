/*
 * Scans for a peripheral by a list of device names and a duration, exposes its readings as
 * read-only properties, and starts timed tests.
 */
using System;
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface IiCOBTManager
    {
        Task<bool> ScanForPeripheralAsync(bool state, string[] deviceNames, long scanDuration);

        void Disconnect();

        double BatteryLife { get; }
        string ConnectionState { get; }
        int COPPM { get; }
        double FirmwareVersion { get; }
        string SensorState { get; }
        int Temperature { get; }

        /// <summary>
        /// Returns void, so test results arrive through TestCompleted as
        /// iCOBTTestCompleteEventArgs.
        /// </summary>
        void StartTest(int duration);

        event EventHandler Connected;

        void OnConnected(EventArgs e);

        event EventHandler<iCOBTTestCompleteEventArgs> TestCompleted;
        void OnTestCompleted(iCOBTTestCompleteEventArgs e);
    }
}
