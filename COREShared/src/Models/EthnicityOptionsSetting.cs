/*
 * Holds a list of ethnicity option strings and supplies a default list.
 */
using System.Collections.Generic;

namespace COREShared.Models
{
    public class EthnicityOptionsSetting
    {
        public List<string> Options { get; set; }

        /// <summary>
        /// Builds a new instance with a fresh list of seven options on each call, so a caller can
        /// edit the list without changing later defaults.
        /// </summary>
        public static EthnicityOptionsSetting GetDefaultSetting()
        {
            EthnicityOptionsSetting setting = new EthnicityOptionsSetting
            {
                Options = new List<string>{
                    "White",
                    "Black or African American",
                    "American Indian or Alaska Native",
                    "Asian",
                    "Native Hawaiian or other Pacific Islander",
                    "Other",
                    "Two or more races"
                }
            };

            return setting;
        }
    }
}
