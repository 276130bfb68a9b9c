using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using CoreLogic.Models.Sensors;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using COREShared;
using COREShared.CoreValue;

namespace CoreHardware
{
    /// <summary>
    /// Passes a serialized sensor reading list on to ReadSensorService through an alarm set for the
    /// current time, so the service start goes through AlarmManager with a wakeup.
    /// </summary>
    [BroadcastReceiver(Enabled = true)]
    public class SensorReadingReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (IsInitialStickyBroadcast)
            {
                //we dont want to process a sticky intent as it may get resent at the start of the service.
                return;
            }

            if (intent.HasExtra("ExtraSensorReading"))
            {
                var serializedSensorReadingList = intent.GetStringExtra("ExtraSensorReading"); 
                var serviceIntent = new Intent(context, typeof(ReadSensorService))
                    .AddFlags(ActivityFlags.NewTask)
                    .PutExtra("ExtraSensorReading", serializedSensorReadingList);


                // The request code is the payload's hash, so different payloads get separate
                // PendingIntents. An identical payload reuses one, and UpdateCurrent refreshes its
                // extras.
                PendingIntent pendingIntent = PendingIntent.GetService(Android.App.Application.Context, serializedSensorReadingList.GetHashCode(), serviceIntent, PendingIntentFlags.UpdateCurrent);
                AlarmManager alarmManager = AlarmManager.FromContext(Android.App.Application.Context);
                alarmManager.Set(AlarmType.RtcWakeup, Java.Lang.JavaSystem.CurrentTimeMillis(), pendingIntent);

                string thisSensorTypeString = "";
                string thisScheduledEventAltId = "";
                // "cancel" is a control value, not JSON. It is still forwarded to the service
                // above, and it is logged with an empty type and alt id.
                var sensorReadingList = serializedSensorReadingList == "cancel" ? new List<BelnovelSensorReading>() : JsonConvert.DeserializeObject<List<BelnovelSensorReading>>(intent.GetStringExtra("ExtraSensorReading"));
                if(sensorReadingList.Any())
                {
                    thisSensorTypeString = sensorReadingList[0].SensorType.ToString();
                    thisScheduledEventAltId = sensorReadingList[0].ScheduledEventAltId;
                }
                SensorLog.Send(context, "SensorReadingReceiver OnReceive " + thisSensorTypeString + ", scheduledEventAltId: " + thisScheduledEventAltId);
            }
        }

    }
}
