// Stand-in for Android.Provider.Settings (the host has no settings screens to open).
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";
    }
}
