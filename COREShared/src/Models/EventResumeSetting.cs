/*
 * Holds whether resuming is allowed and a timeout in minutes.
 */
namespace COREShared.Models
{
    public class EventResumeSetting
    {
        public bool AllowResume { get; set; }
        public int ResumeTimeoutMinutes { get; set; }
    }
}
