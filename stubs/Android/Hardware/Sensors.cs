// Stand-in for Android.Hardware's sensor framework and for the device's sensors: a wrist that
// swings its arm at walking pace in a room. The SensorManager offers the sensor types this model
// measures; a registered listener gets a reading of the model at that moment every sampling
// period, on the app's main thread, until it is unregistered.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.Host;
using Android.Runtime;

namespace Android.Hardware
{
    public enum SensorType
    {
        All = -1,
        Accelerometer = 1,
        Light = 5,
        Pressure = 6,
        Gravity = 9,
        LinearAcceleration = 10,
        RotationVector = 11,
        RelativeHumidity = 12,
        AmbientTemperature = 13,
        GameRotationVector = 15,
        SignificantMotion = 17,
        StepDetector = 18,
        StepCounter = 19,
        HeartRate = 21,
        StationaryDetect = 29,
        MotionDetect = 30
    }

    public enum SensorStatus
    {
        AccuracyHigh = 3
    }

    public enum SensorDelay
    {
        Normal = 3
    }

    public interface ISensorEventListener : IJavaObject
    {
        void OnSensorChanged(SensorEvent e);

        void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy);
    }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type)
        {
            Type = type;
        }

        public SensorType Type { get; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        public Sensor Sensor { get; internal set; }
        public SensorStatus Accuracy { get; internal set; }

        /// <summary>Nanoseconds since the device booted.</summary>
        public long Timestamp { get; internal set; }

        public IList<float> Values { get; internal set; }
    }

    public class SensorManager : Java.Lang.Object
    {
        const int NormalPeriodMs = 200;
        const double StepsPerSecond = 1.8;
        static readonly long bootTimestamp = Stopwatch.GetTimestamp();

        readonly AppProcess process;
        readonly Dictionary<SensorType, Sensor> sensors = new Dictionary<SensorType, Sensor>();
        readonly List<(ISensorEventListener listener, Sensor sensor, Timer timer)> registrations = new List<(ISensorEventListener, Sensor, Timer)>();

        internal SensorManager(AppProcess process)
        {
            this.process = process;
        }

        public Sensor GetDefaultSensor(SensorType type)
        {
            lock (sensors)
            {
                if (!sensors.ContainsKey(type) && Measure(type, 0) != null)
                {
                    sensors[type] = new Sensor(type);
                }
                return sensors.GetValueOrDefault(type);
            }
        }

        /// <summary>
        /// The sampling period is ignored: a reading comes every 200 ms, Android's Normal rate,
        /// whatever delay is asked for.
        /// </summary>
        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriod)
        {
            process.Trace($"sensor {sensor.Type} on");
            var registration = (listener, sensor, timer: (Timer)null);
            registration.timer = new Timer(_ => process.Post(() =>
            {
                bool registered;
                lock (registrations)
                {
                    registered = registrations.Contains(registration);
                }
                if (registered)
                {
                    var elapsed = Stopwatch.GetElapsedTime(bootTimestamp);
                    listener.OnSensorChanged(new SensorEvent
                    {
                        Sensor = sensor,
                        Accuracy = SensorStatus.AccuracyHigh,
                        Timestamp = elapsed.Ticks * 100,
                        Values = Measure(sensor.Type, elapsed.TotalSeconds)
                    });
                }
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (registrations)
            {
                registrations.Add(registration);
            }
            registration.timer.Change(NormalPeriodMs, NormalPeriodMs);
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener, Sensor sensor) => Unregister(r => r.listener == listener && r.sensor == sensor);

        public void UnregisterListener(ISensorEventListener listener) => Unregister(r => r.listener == listener);

        void Unregister(Predicate<(ISensorEventListener listener, Sensor sensor, Timer timer)> match)
        {
            lock (registrations)
            {
                foreach (var registration in registrations.FindAll(match))
                {
                    process.Trace($"sensor {registration.sensor.Type} off");
                    registration.timer.Dispose();
                    registrations.Remove(registration);
                }
            }
        }

        /// <summary>What the sensor of that type reads t seconds after boot, or null for a type the device lacks.</summary>
        static float[] Measure(SensorType type, double t)
        {
            // The forearm swings ±0.6 rad about the y axis, once for every two steps; the wrist is
            // 0.6 m from the elbow.
            var omega = Math.PI * StepsPerSecond;
            var swing = 0.6 * Math.Sin(omega * t);
            var g = 9.80665;
            float[] gravity = { (float)(g * Math.Sin(swing)), 0f, (float)(g * Math.Cos(swing)) };
            float[] linear = { (float)(-0.6 * 0.6 * omega * omega * Math.Sin(omega * t) + Noise(0.05)), (float)Noise(0.05), (float)Noise(0.05) };
            switch (type)
            {
                case SensorType.Accelerometer:
                    return gravity.Zip(linear, (a, b) => a + b).ToArray();
                case SensorType.Gravity:
                    return gravity;
                case SensorType.LinearAcceleration:
                    return linear;
                case SensorType.RotationVector:
                    return new[] { 0f, (float)Math.Sin(swing / 2), 0f, (float)Math.Cos(swing / 2) };
                case SensorType.HeartRate:
                    return new[] { (float)Math.Round(96 + 8 * Math.Sin(2 * Math.PI * t / 90) + Noise(1.5)) };
                case SensorType.StepCounter:
                    return new[] { (float)Math.Floor(StepsPerSecond * t) };
                case SensorType.Light:
                    return new[] { (float)(320 + 40 * Math.Sin(swing) + Noise(3)) };
                case SensorType.Pressure:
                    return new[] { (float)(1013.25 - 0.0002 * t + Noise(0.02)) };
                case SensorType.RelativeHumidity:
                    return new[] { (float)(45 + Noise(0.3)) };
                case SensorType.AmbientTemperature:
                    return new[] { (float)(22.5 + 0.2 * Math.Sin(2 * Math.PI * t / 600) + Noise(0.05)) };
                default:
                    return null;
            }
        }

        static double Noise(double size) => size * (Random.Shared.NextDouble() * 2 - 1);
    }
}
