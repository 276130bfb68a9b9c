using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using COREShared;
using CoreHardware.CoreSensor;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Android.Runtime;
using Java.Lang;
using Android.Views;
using Android.Widget;
using Android.Net;
using Core.Droid.Belnovel;
using COREShared.CoreValue;

namespace CoreHardware
{
    /// <summary>
    /// With SingleTop, the alarm's intent goes to an instance already at the top of the stack
    /// instead of creating a new one.
    /// </summary>
    [Activity(MainLauncher = true, Label = "Belnovel", Icon = "@drawable/belnovel", ScreenOrientation = ScreenOrientation.Locked, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : Activity
    {
        Dictionary<string, bool> permissionStatus = new Dictionary<string, bool>();
        bool haveFetchedPermissions;
        SensorReadingReceiver sensorReadingReceiver;
        const string LaunchedFromAlarm = "launchedFromAlarm";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            AppCenter.Start("APP_CENTER_SECRET_PLACEHOLDER", typeof(Crashes));
            sensorReadingReceiver = new SensorReadingReceiver();
            // Registered here and unregistered in OnDestroy. The two must stay paired, because
            // Android throws when unregistering a receiver that is not registered.
            RegisterReceiver(sensorReadingReceiver, new IntentFilter("com.galvelin.corehardware.readsensorbroadcast"));
            // Set our view from the "main" layout resource

            SetContentView(Resource.Layout.activity_main);

            PowerManager pm = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);

            // IsIgnoringBatteryOptimizations and this settings action exist only from API 23.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (!pm.IsIgnoringBatteryOptimizations(this.PackageName))
                {
                    Intent intent = new Intent(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);

                    intent.SetData(Android.Net.Uri.Parse("package:" + this.PackageName));

                    // If nothing handles the request with the package URI, it is retried as a bare
                    // intent with no data.
                    if (this.PackageManager.ResolveActivity(intent, PackageInfoFlags.Activities) == null)
                    {
                        intent = new Intent(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                    }

                    // StartActivity throws when no activity resolves the intent, so it is started
                    // only after a successful resolve.
                    if (this.PackageManager.ResolveActivity(intent, PackageInfoFlags.Activities) != null)
                    {
                        StartActivity(intent);
                    }
                }
            }

            var wearButton = FindViewById<Button>(Resource.Id.buttonToWearable);
            wearButton.Click += (object sender, EventArgs e) =>
            {
                StartActivity(typeof(AndroidWearActivity));
            };
            SensorLog.Send(this.ApplicationContext, "MainActivity OnCreate");
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Permissions are requested only until a result arrives. The flag is then set whatever
            // was granted.
            if (!haveFetchedPermissions)
            {
                getPermissions();
            }
            SensorLog.Send(this.ApplicationContext, "MainActivity OnResume");

            // Runs on every resume. Request code 1 with UpdateCurrent yields an equal
            // PendingIntent, so SetExact replaces the earlier alarm and only one stays pending.
            ScheduleDailyLaunch();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnregisterReceiver(sensorReadingReceiver);
        }

        protected void getPermissions()
        {
            Context context = this.ApplicationContext;

            var requestedPermissions = new List<string>(context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Permissions).RequestedPermissions);
            if (requestedPermissions.Count > 0)
            {
                foreach (string permission in requestedPermissions)
                {
                    if (ContextCompat.CheckSelfPermission(this, permission) == Permission.Granted)
                    {
                        permissionStatus[permission] = true;
                    }
                    else
                    {
                        permissionStatus[permission] = false;
                    }
                }
                var neededPermissions = permissionStatus.Where(x => x.Value == false).Select(x => x.Key).ToList();

                if (neededPermissions.Count() > 0)
                {
                    // Request code 1 is not checked when the result comes back.
                    ActivityCompat.RequestPermissions(this, neededPermissions.ToArray(), 1);
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            for (var index = 0; index < permissions.Length; index++)
            {
                // An interrupted request delivers empty arrays. The loop then does nothing, but
                // the flag below is still set.
                if (permissions[index] != string.Empty)
                {
                    if (permissionStatus.ContainsKey(permissions[index]))
                    {
                        if (grantResults[index] == Permission.Granted)
                        {
                            permissionStatus[permissions[index]] = true;
                        }
                        else
                        {
                            var alert = new AlertDialog.Builder(this).Create();
                            alert.SetCancelable(false);
                        }
                    }
                }
            }

            haveFetchedPermissions = true;
        }

        private void ScheduleDailyLaunch()
        {
            AlarmManager alarmManager = AlarmManager.FromContext(Application.Context);
            Intent intent = new Intent(Application.Context, typeof(MainActivity));
            intent.PutExtra(LaunchedFromAlarm, true);
            PendingIntent pendingIntent = PendingIntent.GetActivity(Application.Context, 1, intent, PendingIntentFlags.UpdateCurrent);
            // Next local midnight converted to epoch milliseconds. At UTC+2, midnight local is
            // 22:00 UTC on the previous day.
            double triggerTime = DateTime.Today.AddDays(1).ToUniversalTime().Subtract(DateTime.UnixEpoch).TotalMilliseconds;

            // RtcWakeup wakes the device at that wall-clock time.
            alarmManager.SetExact(AlarmType.RtcWakeup, (long)triggerTime, pendingIntent);
        }
    }

    /// <summary>
    /// Log lines are broadcast as a single string extra prefixed with the app label. Receivers get
    /// the Details or EXCEPTION sections only as text.
    /// </summary>
    public static class SensorLog
    {
        public static void Send(Context context, string message, LogType logType = LogType.CoreAppLifeCycle, string details = "", string scheduledEventAltId = "")
        {
            if (!string.IsNullOrEmpty(details))
            {
                // Details go on their own line after the message.
                message = $"{message}{System.Environment.NewLine}Details: {details}";
            }

            Intent sendingIntent = new Intent("com.galvelin.insight.sensor_log_receiver");
            sendingIntent.PutExtra("ExtraSensorLog", $"Belnovel {message}");
            context.SendBroadcast(sendingIntent);
        }
        public static void SendException(Context context, string message, System.Exception exception, string scheduledEventAltId = "")
        {
            message = $"{message}{System.Environment.NewLine}EXCEPTION:{System.Environment.NewLine}{CoreLogic.Helpers.LogHelper.StringifyException(exception)}";
            Intent sendingIntent = new Intent("com.galvelin.insight.sensor_log_receiver");
            sendingIntent.PutExtra("ExtraSensorLog", $"Belnovel {message}");
            context.SendBroadcast(sendingIntent);
        }
    }
}
