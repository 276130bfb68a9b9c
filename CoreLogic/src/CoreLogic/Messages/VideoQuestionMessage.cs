/*
 * Message for video questions: start the video, or move to the next or previous question, with the
 * video's name, id, completion flag and percent complete.
 */
using CoreLogic.ViewModels;

namespace CoreLogic.Messages
{
    public class VideoQuestionMessage : NotificationMessage<VideoQuestionMessage.NotificationType>
    {
        public int Id { get; set; }
        public string ScheduledEventAltId { get; set; }
        public bool VideoWasCompleted { get; set; }
        public float PercentComplete { get; set; }
        public string VideoName { get; set; }

        public enum NotificationType
        {
            StartVideo,
            NavigateNext,
            NavigatePrevious
        }

    }
}
