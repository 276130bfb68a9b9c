/*
 * Holds three flags: show the next button, the previous button and a timer.
 */
namespace COREShared.Models
{
    public class QuestionNavigationSetting
    {
        public bool ShowNextButton { get; set; }
        public bool ShowPreviousButton { get; set; }
        public bool ShowTimer { get; set; }
    }
}
