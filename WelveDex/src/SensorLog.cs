using System;
using Android.App;
using Android.Content;
using COREShared.CoreValue;

namespace WelveDex
{
    /// <summary>
    /// Posts log lines as broadcasts; logType is accepted but never affects the broadcast.
    /// </summary>
    public static class SensorLog
    {
        public static void Send(Context context, string message, LogType logType = LogType.All, string details = "")
        {
            // Details are appended on a new line only when non-empty, so null or "" adds nothing.
            if (!string.IsNullOrEmpty(details))
            {
                message += $"{Environment.NewLine}Details: {details}";
            }
            context.SendBroadcast(new Intent("com.galvelin.insight.sensor_log_receiver").PutExtra("ExtraSensorLog", $"Belnovel {message}"));
        }
    }
}
