// Stand-in for Android.OS: the host reports Android 11 (API 30) and never restricts an app's
// battery use.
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
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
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
