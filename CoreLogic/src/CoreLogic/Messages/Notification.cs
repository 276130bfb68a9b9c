/*
 * Message used for user notifications and app lifecycle signals, carrying a subject, text,
 * scheduled event id and alt id, the page Type to open on click, and the kind of notification.
 */
namespace CoreLogic.Messages
{
    using System;
    using COREShared.CoreValue;

    public class Notification :  NotificationMessage<Notification.NotificationMessageType>
    {

        public String Subject { get; set; }

        public String Message { get; set; }
        public int? ScheduledEventId { get; set; }
        public string ScheduledEventAltId { get; set; }        
        public Type OnClickPageType { get; set; }
        /// <summary>
        /// This class and the CoreValue type share the name Notification, so the property's type
        /// must be written fully qualified.
        /// </summary>
        public COREShared.CoreValue.Notification NotificationType { get; set; }

        public enum NotificationMessageType
        {
            Notification,
            CancelledNotification,
            AppLoaded,
            AuthenticationModified,
            AppSleep,
            AppResume,
            CauseSleep,
            SuccessfulLogon,
            ServiceLoaded,
            ParticipantInitiatedAssessment,
            Validate,
            KillService
        }
    }

}
