/*
 * Holds a card number string and whether that card is confirmed.
 */
namespace COREShared.Models
{
    public class GreenphireParticipantSettings
    {
        public string CardNumber { get; set; }
        public bool CardConfirmed { get; set; }
    }
}
