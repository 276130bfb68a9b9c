/*
 * Asks the device to dial a phone number and returns the outcome as a bool.
 */
namespace CoreLogic.Interfaces
{
    public interface IDialer
    {
        bool Dial(string PhoneNumber);
    }
}
