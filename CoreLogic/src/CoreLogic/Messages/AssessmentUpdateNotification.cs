/*
 * Message announcing that the value of the participant response with the given alt id has changed;
 * ValueUpdated is its only type.
 */
using CoreLogic.ViewModels;
using System;

namespace CoreLogic.Messages
{
    public class AssessmentUpdateNotification : NotificationMessage<AssessmentUpdateNotification.NotificationType>
    {
        public String ParticipantResponseAltId { get ; set; }
        public String Value { get; set; }

        public enum NotificationType
        {
            ValueUpdated
        }

    }
}
