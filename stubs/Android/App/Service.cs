// Stand-in for Android.App.Service and its start results: the host creates a service once
// (OnCreate), calls OnStartCommand for each start, and OnDestroy when it is stopped. Foreground
// notifications are inert.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        internal int LastStartId;

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public void StartForeground(int id, Notification notification)
        {
        }

        public void StopForeground(bool removeNotification)
        {
        }

        public void StopSelf() => Process.StopService(GetType());
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2
    }

    [Flags]
    public enum StartCommandFlags
    {
    }
}
