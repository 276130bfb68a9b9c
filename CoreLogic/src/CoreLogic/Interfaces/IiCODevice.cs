/*
 * Starts and stops a device, captures short sample arrays for a length in milliseconds, and
 * analyzes a sample's frequency into an int.
 */
using System;

namespace CoreLogic.Interfaces
{
    public interface IiCODevice
    {
        int SampleRate { get; }

        short[] CaptureSample(int milliseconds);

        void StartDevice();

        void StopDevice();

        void processHeadsetState();

        int AnalyzeFrequency(short[] sample, int sampleRate);

        event EventHandler Connected;
    }
}
