/*
 * Message saying a headset was plugged in or unplugged, with its name, a state string and a
 * microphone flag.
 */
using CoreLogic.ViewModels;

namespace CoreLogic.Messages.iCO
{
    public class HeadsetMessage : NotificationMessage<HeadsetMessage.HeadsetAction>
    {
        public string State { get; set; }
        public string HeadsetName { get; set; }
        public bool MicrophoneFlag { get; set; }

        public enum HeadsetAction
        {
            PluggedIn,
            Unplugged
        }
    }
}
