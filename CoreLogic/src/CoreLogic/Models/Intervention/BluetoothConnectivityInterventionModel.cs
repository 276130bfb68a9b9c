/*
 * Intervention that asks for Microsoft Band DeviceUp sensor reads and reacts to messages saying a
 * Bluetooth device cannot connect. Each such message is passed on at once as a user notification,
 * and a per-device timestamp is kept in a dictionary. The dictionary is saved as JSON in
 * Application.Current.Properties under this class's name and loaded from there. The base
 * constructor calls GetConfigFromAppProperties before StartNotificationSubscriptions, so the
 * settings exist before any message arrives.
 */
using COREShared.CoreValue;
using System;
using System.Collections.Generic;
using CoreLogic.Messages;
using CoreLogic.Helpers;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace CoreLogic.Models.Intervention
{
    public class BluetoothConnectivityInterventionModel : CoreInterventionServiceModel
    {
        private BluetoothConnectivityInterventionModelSetting _InterventionSettings;

        /// <summary>
        /// Add a SensorReadSetting to the RequiredSensorSettings for any sensor types you wish to track
        /// </summary>
        public override void AddRequiredSensorSettings()
        {
            // SensorReadSpeedInMS of 60000 is one minute between reads.
            RequiredSensorSettings.Add(new SensorReadSetting() { Device = COREShared.CoreValue.Device.MicrosoftBand, RepeatCount = -1, SelectedSensor = Sensor.DeviceUp, SensorReadSpeedInMS = 60000 });
        }       

        /// <summary>
        /// Do any IO work here
        /// </summary>
        public override void StartNotificationSubscriptions()
        {
            // The message object is its own sender type, and the null source at the end means
            // messages from any sender are handled.
            MessagingCenter.Subscribe<BluetoothConnectivityMessage>(this, NotificationMessage<BluetoothConnectivityMessage.BluetoothConnectivityMessageEnum>.GetMessageType(BluetoothConnectivityMessage.BluetoothConnectivityMessageEnum.MSBandBluetoothCannotConnect), (message) =>
            {
                // The notification is sent for every cannot-connect message; the stored timestamp
                // plays no part in deciding whether to send it.
                MessagingCenter.Send(new CoreLogic.Messages.Notification()
                {
                    Message = message.Message,
                    NotificationType = COREShared.CoreValue.Notification.InterventionNotification,
                    Subject = $"Cannot connect to {message.Device}."
                }, NotificationMessage<CoreLogic.Messages.Notification.NotificationMessageType>
                .GetMessageType(CoreLogic.Messages.Notification.NotificationMessageType.Notification));

                // _InterventionSettings was loaded by the base constructor, so it is set here; the
                // dictionary is keyed by device name.
                if (_InterventionSettings.deviceConnectivityMessageTimestamps.ContainsKey(message.Device))
                {
                    var now = System.DateTime.UtcNow;
                    var timestamp = _InterventionSettings.deviceConnectivityMessageTimestamps[message.Device];
                    // The timestamp is refreshed once at least five minutes have passed in all.
                    if (now.Subtract(timestamp).TotalMinutes >= 5)
                    {
                        // Example: a stored time of 10:00 stays 10:00 for a message at 10:03 and
                        // becomes 10:06 for a message at 10:06.
                        _InterventionSettings.deviceConnectivityMessageTimestamps[message.Device] = System.DateTime.UtcNow;
                    }
                }
                else
                {
                    // The first message for a device records its time.
                    _InterventionSettings.deviceConnectivityMessageTimestamps.Add(message.Device, System.DateTime.UtcNow);
                }

            }, null);
        }

        /// <summary>
        /// The settings are serialized under a lock on the shared Properties dictionary, keyed by
        /// the run-time class name, so other code that locks it cannot write at the same moment.
        /// </summary>
        public override void StoreConfigToAppProperties()
        {
            lock (Application.Current.Properties)
            {
                Application.Current.Properties[this.GetType().Name] = JsonConvert.SerializeObject(_InterventionSettings);
            }
        }

        /// <summary>
        /// The stored value is cast to string and deserialized; with no entry, the settings start
        /// with an empty dictionary, so the dictionary is never null after this runs.
        /// </summary>
        public override void GetConfigFromAppProperties()
        {
            if (Application.Current.Properties.ContainsKey(this.GetType().Name))
            {
                _InterventionSettings = JsonConvert.DeserializeObject<BluetoothConnectivityInterventionModelSetting>((string)Application.Current.Properties[this.GetType().Name]);
            }
            else
            {
                _InterventionSettings = new BluetoothConnectivityInterventionModelSetting() { deviceConnectivityMessageTimestamps = new Dictionary<string, DateTime>() };
            }

        }

        /// <summary>
        /// Private, so only this class knows the shape of the saved JSON.
        /// </summary>
        private class BluetoothConnectivityInterventionModelSetting
        {
            public Dictionary<string, DateTime> deviceConnectivityMessageTimestamps { get; set; }
        }
    }
}
