// Stand-in for Android.App notifications and dialogs: the host shows none, so these are inert.
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public string Description { get; set; }
    }

    public enum NotificationImportance
    {
        Min = 1
    }

    public class AlertDialog : Java.Lang.Object
    {
        public void SetCancelable(bool flag)
        {
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            public AlertDialog Create() => new AlertDialog();
        }
    }
}
