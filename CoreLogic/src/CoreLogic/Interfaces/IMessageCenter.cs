/*
 * Checks whether messaging is available and subscribes or unsubscribes by topic string.
 */
namespace CoreLogic.Interfaces
{
    public interface IMessageCenter
    {
        bool IsAvailable();

        void Subscribe(string topic);

        void Unsubscribe(string topic);
    }
}
