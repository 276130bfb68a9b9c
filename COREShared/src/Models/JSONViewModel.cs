/*
 * Wraps one string value in a class with one property.
 */
namespace COREShared.Models
{
    public class JSONViewModel
    {
        public string Value { get; set; }
    }
}
