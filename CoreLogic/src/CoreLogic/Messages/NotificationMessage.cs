/*
 * Base for message classes; GetMessageType turns an enum value into its name, which serves as the
 * messaging key.
 */
using CoreLogic.ViewModels;

namespace CoreLogic.Messages
{
    public abstract class NotificationMessage<T>
    {
        private T TypeEnum { get; set; }
        public static string GetMessageType(T typeEnum)
        {
            return typeEnum.ToString();
        }


    }
}
