// Stand-in for Xamarin.Essentials (DeviceInfo, Battery), whose off-device build throws: the device
// is the machine running the code, taken as an Android 11 virtual phone, as the Android host
// stand-in reports itself; the charge is the machine's battery, or full when it runs on mains.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public enum DevicePlatform
    {
        Unknown,
        Android,
    }

    public enum DeviceIdiom
    {
        Unknown,
        Phone,
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual,
    }

    public static class DeviceInfo
    {
        public static string Manufacturer => "CORE stand-in";
        public static string Model => "Virtual phone";
        public static string Name => Environment.MachineName;
        public static string VersionString => "11";
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public static class Battery
    {
        /// <summary>
        /// 0 to 1.
        /// </summary>
        public static double ChargeLevel
        {
            get
            {
                var capacity = Directory.Exists("/sys/class/power_supply")
                    ? Directory.GetDirectories("/sys/class/power_supply").Select(d => Path.Combine(d, "capacity")).FirstOrDefault(File.Exists)
                    : null;
                return capacity == null ? 1.0 : double.Parse(File.ReadAllText(capacity).Trim(), CultureInfo.InvariantCulture) / 100;
            }
        }
    }
}
