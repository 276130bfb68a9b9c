// Stand-in for Android.Content.Context and ContextWrapper: every context belongs to one app's
// process on the host, which does the work.
using System;
using Android.Content.PM;
using Android.Host;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string SensorService = "sensor";

        internal AppProcess Process;

        public Context ApplicationContext => Process.Context;

        public string PackageName => Process.PackageName;

        public PackageManager PackageManager => Process.PackageManager;

        public Java.Lang.Object GetSystemService(string name) => Process.GetSystemService(name);

        public void SendBroadcast(Intent intent) => Process.SendBroadcast(intent);

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Process.RegisterReceiver(receiver, filter);

        public void UnregisterReceiver(BroadcastReceiver receiver) => Process.UnregisterReceiver(receiver);

        public void StartActivity(Intent intent) => Process.StartActivity(intent);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartService(Intent intent) => Process.StartService(intent);

        /// <summary>
        /// Unlike Android, where stopping a service reports whether one was running, this returns
        /// nothing.
        /// </summary>
        public void StopService(Intent intent) => Process.StopService(Process.Resolve(intent, typeof(Android.App.Service)));

        /// <summary>The host grants every permission.</summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    public class ContextWrapper : Context
    {
    }
}
