// Stand-in for Xamarin.Essentials (DeviceInfo, Battery), whose off-device build throws: it answers
// from the Android host stand-in (stubs/Android), a virtual phone on the machine running the code.
using System;
using Android.OS;

namespace Xamarin.Essentials
{
    public enum DevicePlatform
    {
        Android,
    }

    public enum DeviceIdiom
    {
        Phone,
    }

    public enum DeviceType
    {
        Virtual,
    }

    public static class DeviceInfo
    {
        public static string Manufacturer => Build.Manufacturer;
        public static string Model => Build.Model;
        public static string Name => Environment.MachineName;
        public static string VersionString => Build.VERSION.Release;
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        /// <summary>
        /// Always Virtual, where Essentials gives Physical on real hardware.
        /// </summary>
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public static class Battery
    {
        /// <summary>
        /// 0 to 1.
        /// </summary>
        public static double ChargeLevel => new BatteryManager().GetIntProperty((int)BatteryProperty.Capacity) / 100.0;
    }
}
