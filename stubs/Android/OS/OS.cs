// Stand-in for Android.OS: the host reports Android 11 (API 30) on a virtual phone, never restricts
// an app's battery use, and its charge is the machine's battery, or full when it runs on mains.
using System.Globalization;
using System.IO;
using System.Linq;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public static class Build
    {
        public static string Manufacturer => "CORE stand-in";
        public static string Model => "Virtual phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
            public static string Release => "11";
        }
    }

    public enum BatteryProperty
    {
        Capacity = 4
    }

    public class BatteryManager : Java.Lang.Object
    {
        /// <summary>
        /// id is ignored, so every property reads as the charge percentage, unlike Android.
        /// </summary>
        public int GetIntProperty(int id)
        {
            var capacity = Directory.Exists("/sys/class/power_supply")
                ? Directory.GetDirectories("/sys/class/power_supply").Select(d => Path.Combine(d, "capacity")).FirstOrDefault(File.Exists)
                : null;
            return capacity == null ? 100 : int.Parse(File.ReadAllText(capacity).Trim(), CultureInfo.InvariantCulture);
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        O = 26,
        R = 30
    }

    public class PowerManager : Java.Lang.Object
    {
        public bool IsIgnoringBatteryOptimizations(string packageName) => true;
    }
}
