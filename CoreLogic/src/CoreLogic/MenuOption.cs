/*
 * Describes a menu entry stored through SQLite, with OptionType as primary key plus icon, text and
 * font attribute strings.
 */
namespace CoreLogic
{
    using System.Collections.Generic;
    using SQLite;

    public class MenuOption
    {
        /// <summary>
        /// The explicit numbers fix each option's value, so renumbering changes which option a
        /// stored OptionType refers to.
        /// </summary>
        public enum MenuOptionEnum
        {
            Login = 1,
            SyncData = 2,
            SelectStudy = 3,
            ChangeParticipant = 4,
            TestAssessments = 5,
            Reschedule = 6,
            Logout = 7,
            ViewSchedule = 8,
            FullSync = 9,
            SkipStage = 10,
            ApplicationInfo = 11,
            ResetApp = 12,
            UnitTest = 13,
            ProcessPayments = 14,
            PrivacyPolicy = 15,
            BlueToothDevices = 16,
        }

        [PrimaryKey]
        public MenuOptionEnum OptionType { get; set; }

        public string Icon { get; set; }

        public string Text { get; set; }

        public List<string> FontAttributes { get; set; }
    }
}
