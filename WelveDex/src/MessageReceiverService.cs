using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Gms.Wearable;
using COREShared;
using COREShared.CoreValue;

namespace WelveDex
{
    [Service]
    [IntentFilter(new[] { "com.google.android.gms.wearable.BIND_LISTENER" })]
    public class MessageReceiverService : WearableListenerService
    {
        private DeviceClient deviceClient;

        public override void OnCreate()
        {
            base.OnCreate();
            deviceClient = DeviceClient.getInstance(this);
        }

        /*
         *  Listen to filter for cut out sensor from data transfer.
         */
        public override void OnDataChanged(DataEventBuffer dataEvents)
        {
            base.OnDataChanged(dataEvents);

            foreach (IDataEvent item in dataEvents)
            {
                if (item.Type == DataEvent.TypeChanged)
                {
                    Android.Net.Uri uri = item.DataItem.Uri;
                    String path = uri.Path;

                    // Any path that begins with "/filter" is handled here, including longer paths
                    // that only share this prefix.
                    if (path.StartsWith("/filter"))
                    {
                        DataMap map = DataMapItem.FromDataItem(item.DataItem).DataMap;
                        int phoneFilter = map.GetInt(DataMapKeys.FILTER);

                        // The integer from the phone is cast to a SensorType as it is, with no
                        // check that the value is a defined sensor type.
                        Android.Hardware.SensorType sensorType = (Android.Hardware.SensorType)phoneFilter;
                        deviceClient.setSensorFilter(sensorType);

                    }
                }

            }
        }

        /*
         * Listen to messages from the phone.
         */
        public override void OnMessageReceived(IMessageEvent messageEvent)
        {
            base.OnMessageReceived(messageEvent);

            // Get information about sensor and enable/disable
            var intent = new Intent(this, typeof(SensorService));
            // The last path segment is taken as the sensor type. If it is not a number, no type
            // extra is added.
            string lastPath = messageEvent.Path.Split('/').Last();

            if (Int32.TryParse(lastPath, out int result))
            {
                intent.PutExtra(AndroidWearConstants.SensorTypeExtra, result);
            }

            // Index 1 is the first segment after the leading slash, and a path with no slash there
            // makes this throw. When neither constant matches, the service is started with no
            // enable extra.
            if (messageEvent.Path.Split('/')[1] == AndroidWearConstants.START_MEASUREMENT)
            {
                intent.PutExtra(AndroidWearConstants.SensorEnableExtra, true);
            }
            else if (messageEvent.Path.Split('/')[1] == AndroidWearConstants.STOP_MEASUREMENT)
            {
                intent.PutExtra(AndroidWearConstants.SensorEnableExtra, false);
            }


            StartService(intent);
        }
    }
}
