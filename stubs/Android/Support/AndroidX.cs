// Stand-in for AndroidX.Core's compat helpers: notifications are inert and every permission is
// granted, as on the host itself.
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId)
            {
            }

            /// <summary>
            /// These setters discard their values; AndroidX carries them into the built
            /// notification.
            /// </summary>
            public Builder SetContentTitle(string title) => this;

            public Builder SetContentText(string text) => this;

            public Builder SetOngoing(bool ongoing) => this;

            public Notification Build() => new Notification();
        }
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}
