/*
 * Names a device and three service identifiers (base, read and write), all kept as strings.
 */
namespace COREShared.Models.Settings
{
    public class BluetoothDeviceSetting
    {
        public string DeviceName { get; set; }
        public string BaseService { get; set; }
        public string ReadService { get; set; }
        public string WriteService { get; set; }
    }
}
