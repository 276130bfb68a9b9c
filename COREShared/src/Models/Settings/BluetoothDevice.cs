/*
 * Holds a device's id and name, both as strings.
 */
namespace COREShared.Models.Settings
{
    public class BluetoothDevice
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
