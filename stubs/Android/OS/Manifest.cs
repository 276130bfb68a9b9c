// Stand-in for Android.Manifest (permission names).
namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string BodySensors = "android.permission.BODY_SENSORS";
        }
    }
}
