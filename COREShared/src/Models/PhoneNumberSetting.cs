/*
 * Pairs a display label with a phone number string.
 */
namespace COREShared.Models
{
    public class PhoneNumberSetting
    {
        public string Label { get; set; }
        public string PhoneNumber { get; set; }
    }
}
