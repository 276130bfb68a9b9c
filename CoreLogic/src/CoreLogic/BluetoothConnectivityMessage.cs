/*
 * A notification message whose only kind is MSBandBluetoothCannotConnect, carrying Device, Message
 * and URL strings that callers set freely.
 */
namespace CoreLogic {

    using CoreLogic.Messages;
    public class BluetoothConnectivityMessage: NotificationMessage<BluetoothConnectivityMessage.BluetoothConnectivityMessageEnum> {
        public enum BluetoothConnectivityMessageEnum {
            MSBandBluetoothCannotConnect
        }

        public string Device {
            get; set;
        }

        public string Message {
            get; set;
        }

        public string URL {
            get; set;
        }
    }
}
