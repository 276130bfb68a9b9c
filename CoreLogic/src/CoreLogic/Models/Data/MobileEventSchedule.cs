/*
 * Wraps an EventSchedule with a display name and a resume flag. Instances come only from
 * GetMobileEventSchedule, because the constructor is private.
 */
namespace CoreLogic.Models.Data
{
    public class MobileEventSchedule
    {
        public CoreAngular.Models.EventSchedule EventSchedule { get; set; }
        public bool IsResume { get; set; } = false;
        public string DisplayName { get; set; }
        public string ResumeScheduledEventAltId { get; set; } = string.Empty;
        MobileEventSchedule(CoreAngular.Models.EventSchedule eventSchedule, bool isResume)
        {
            EventSchedule = eventSchedule;
            // For a schedule named "Daily", a resume entry is shown as "Resume Daily"; otherwise
            // the schedule name is used unchanged.
            if (isResume) { DisplayName = $"Resume {eventSchedule.ScheduleName}"; }
            else { DisplayName = eventSchedule.ScheduleName; } 
        }

        public static MobileEventSchedule GetMobileEventSchedule(CoreAngular.Models.EventSchedule eventSchedule, bool isResume) {
            // The constructor does not store the flag, so the initializer sets IsResume;
            // ResumeScheduledEventAltId stays empty.
            return new MobileEventSchedule(eventSchedule, isResume) { IsResume = isResume };
        }
    }
}
