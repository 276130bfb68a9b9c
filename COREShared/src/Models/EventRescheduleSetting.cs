/*
 * Holds reschedule settings: a limit, a minutes value, two notification flags and a notification
 * timeout. It has no behavior of its own.
 */
namespace COREShared.Models
{
    public class EventRescheduleSetting
    {
        public int RescheduleLimit { get; set; }
        public int RescheduleMinutes { get; set; }
        public bool NotificationBar { get; set; }
        public bool LaunchFromNotification { get; set; }
        public int NotificationTimeout { get; set; }
    }
}
