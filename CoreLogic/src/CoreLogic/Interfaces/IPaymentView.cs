/*
 * Lets a payment view be handed a boolean reset value.
 */
namespace CoreLogic.Interfaces
{
    public interface IPaymentView
    {
        void AssignResetValue(bool newValue);
    }
}
