/*
 * Describes which participant details are gathered, in five groups: name, contact, address, social
 * media and demographics. Each group has an on/off flag and a list of named datums, and each datum
 * has its own Collect and Required flags. GetDefaultSetting returns all groups off and every datum
 * neither collected nor required. The requirements method changes a given setting in place. It
 * switches on the address, name and demographics groups, and makes sure certain datums exist and
 * are both collected and required. Datums are found by exact, case-sensitive name, so those names
 * must match the default strings.
 */
using System.Collections.Generic;
using System.Linq;

namespace COREShared.Models
{
    public class ParticipantInformationSetting
    {
        public bool Name { get; set; }
        public List<ParticipantDatum> NameDatums { get; set; }

        public bool ContactInformation { get; set; }
        public List<ParticipantDatum> ContactDatums { get; set; }

        public bool Address { get; set; }
        public List<ParticipantDatum> AddressDatums { get; set; }

        public bool SocialMedia { get; set; }
        public List<ParticipantDatum> SocialMediaDatums { get; set; }

        public bool Demographics { get; set; }
        public List<ParticipantDatum> DemographicDatums { get; set; }

        /// <summary>
        /// Returns a new object graph on each call, so changes made by the requirements method
        /// never leak into later defaults.
        /// </summary>
        public static ParticipantInformationSetting GetDefaultSetting()
        {
            ParticipantInformationSetting setting = new ParticipantInformationSetting
            {
                Name = false,
                ContactInformation = false,
                Address = false,
                SocialMedia = false,
                Demographics = false,
                NameDatums = new List<ParticipantDatum>
                {
                    new ParticipantDatum { Datum = "First Name", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Middle Name", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Last Name", Collect = false, Required = false }
                },
                ContactDatums = new List<ParticipantDatum>
                {
                    new ParticipantDatum { Datum = "Cell Phone", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Home Phone", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Work Phone", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Email", Collect = false, Required = false }
                },
                AddressDatums = new List<ParticipantDatum>
                {
                    new ParticipantDatum { Datum = "Address Line 1", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Address Line 2", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "City", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Zip Code", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "State", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Country", Collect = false, Required = false }
                },
                DemographicDatums = new List<ParticipantDatum>
                {
                    new ParticipantDatum { Datum = "Date of Birth", Collect = false, Required = false },
                    new ParticipantDatum { Datum = "Ethnicity", Collect = false, Required = false },
                },
                SocialMediaDatums = new List<ParticipantDatum>
                {
                    new ParticipantDatum {Datum = "Social Media 1", Collect = false, Required = false },
                    new ParticipantDatum {Datum = "Social Media Username 1", Collect = false, Required = false },
                    new ParticipantDatum {Datum = "Social Media 2", Collect = false, Required = false },
                    new ParticipantDatum {Datum = "Social Media Username 2", Collect = false, Required = false }
                }
            };

            return setting;
        }
        /// <summary>
        /// Requires the setting and its AddressDatums, NameDatums and DemographicDatums lists to be
        /// non-null, or a NullReferenceException is thrown. Contact and social media are left
        /// alone, as are the flags of datums outside the required set. A second run adds nothing,
        /// because each datum is added only when its name is absent.
        /// </summary>
        public static void ApplyGreenphireRequirements(ParticipantInformationSetting setting)
        {
            //address
            setting.Address = true;
            foreach (ParticipantDatum item in setting.AddressDatums.Where(x => x.Datum == "Address Line 1" || x.Datum == "City" || x.Datum == "State" || x.Datum == "Zip Code"))
            {
                item.Collect = true;
                item.Required = true;
            }
            if (setting.AddressDatums.All(x => x.Datum != "Address Line 1"))
            {
                setting.AddressDatums.Add(new ParticipantDatum
                {
                    Datum = "Address Line 1",
                    Collect = true,
                    Required = true
                });
            }
            if (setting.AddressDatums.All(x => x.Datum != "City"))
            {
                setting.AddressDatums.Add(new ParticipantDatum
                {
                    Datum = "City",
                    Collect = true,
                    Required = true
                });
            }
            if (setting.AddressDatums.All(x => x.Datum != "State"))
            {
                setting.AddressDatums.Add(new ParticipantDatum
                {
                    Datum = "State",
                    Collect = true,
                    Required = true
                });
            }
            if (setting.AddressDatums.All(x => x.Datum != "Zip Code"))
            {
                setting.AddressDatums.Add(new ParticipantDatum
                {
                    Datum = "Zip Code",
                    Collect = true,
                    Required = true
                });
            }

            //name
            setting.Name = true;
            // Middle Name is not forced; only first and last name become collected and required.
            foreach (ParticipantDatum item in setting.NameDatums.Where(x => x.Datum == "First Name" || x.Datum == "Last Name"))
            {
                item.Collect = true;
                item.Required = true;
            }
            if (setting.NameDatums.All(x => x.Datum != "First Name"))
            {
                setting.NameDatums.Add(new ParticipantDatum
                {
                    Datum = "First Name",
                    Collect = true,
                    Required = true
                });
            }
            if (setting.NameDatums.All(x => x.Datum != "Last Name"))
            {
                setting.NameDatums.Add(new ParticipantDatum
                {
                    Datum = "Last Name",
                    Collect = true,
                    Required = true
                });
            }

            //demographics
            setting.Demographics = true;
            // Only the first Date of Birth entry is updated. This differs from the address and
            // name loops, which update every match.
            ParticipantDatum dateOfBirth = setting.DemographicDatums.FirstOrDefault(x => x.Datum == "Date of Birth");
            if (dateOfBirth != null)
            {
                dateOfBirth.Collect = true;
                dateOfBirth.Required = true;
            }
            else
            {
                setting.DemographicDatums.Add(new ParticipantDatum
                {
                    Datum = "Date of Birth",
                    Collect = true,
                    Required = true
                });
            }
        }
    }

    /// <summary>
    /// One named detail with its own flags; nothing here stops Required being true while Collect is
    /// false.
    /// </summary>
    public class ParticipantDatum
    {
        public string Datum { get; set; }
        public bool Collect { get; set; }
        public bool Required { get; set; }
    }
}
