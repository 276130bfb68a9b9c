/*
 * A notification message of the single SensorReadError kind, carrying the Sensor, Device and a
 * message string set by callers.
 */
namespace CoreLogic
{
    using COREShared.CoreValue;
    using CoreLogic.Messages;
    public class SensorErrorMessage : NotificationMessage<SensorErrorMessage.SensorNotificationType>
    {
        public enum SensorNotificationType
        {
            SensorReadError
        }

        public Sensor Sensor { get; set; }

        public string message { get; set; }

        public Device Device { get; set; }
    }
}
