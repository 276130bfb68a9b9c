// Stand-in for Android.App.AlarmManager and PendingIntent: an alarm fires its PendingIntent when
// due (at once if the time has passed); setting an alarm with an equal PendingIntent (same kind,
// request code and target) replaces the earlier one.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;

namespace Android.App
{
    public class AlarmManager : Java.Lang.Object
    {
        readonly List<(PendingIntent operation, Timer timer)> alarms = new List<(PendingIntent, Timer)>();

        public static AlarmManager FromContext(Context context) => (AlarmManager)context.GetSystemService(Context.AlarmService);

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (alarms)
            {
                foreach (var alarm in alarms.FindAll(a => a.operation.SameAs(operation)))
                {
                    alarm.timer.Dispose();
                    alarms.Remove(alarm);
                }
                var due = Math.Max(0, triggerAtMillis - Java.Lang.JavaSystem.CurrentTimeMillis());
                operation.Context.Process.Trace($"alarm set for {operation.Intent.Component?.ToString() ?? operation.Intent.Action} in {due / 1000} s");
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    lock (alarms)
                    {
                        alarms.RemoveAll(a => a.timer == timer);
                    }
                    operation.Send();
                }, null, due, Timeout.Infinite);
                alarms.Add((operation, timer));
            }
        }

        /// <summary>
        /// This stub fires Set at the exact time like SetExact, whereas Android may deliver Set
        /// alarms late.
        /// </summary>
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(type, triggerAtMillis, operation);
    }

    public enum AlarmType
    {
        RtcWakeup = 0
    }

    public class PendingIntent : Java.Lang.Object
    {
        readonly int requestCode;
        readonly bool forService;

        PendingIntent(Context context, int requestCode, Intent intent, bool forService)
        {
            Context = context;
            this.requestCode = requestCode;
            Intent = intent;
            this.forService = forService;
        }

        internal Context Context { get; }
        internal Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, false);

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, true);

        internal bool SameAs(PendingIntent other) => forService == other.forService && requestCode == other.requestCode
            && Intent.Component == other.Intent.Component && Intent.Action == other.Intent.Action && Context.Process == other.Context.Process;

        internal void Send()
        {
            if (forService)
            {
                Context.StartService(Intent);
            }
            else
            {
                Context.StartActivity(Intent);
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728
    }
}
