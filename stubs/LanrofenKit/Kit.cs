// Stand-in for the cap kit as an app process holds it, and for the cap (a device): Kit makes the
// kit's Java objects (medication manager, device monitor, scanner, Bluetooth requests) over one
// Bluetooth adapter and hands them over as JNI references, the way the kit gives its objects to the
// app; SimulatedCap is a medication cap in range of that adapter, a Bluetooth peripheral that keeps
// its cap code, name, status, history records (one per opening) and alarm timers, and
// answers the kit through the GATT characteristics of CapProtocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using android.bluetooth;
using com.lanrofen.sdk;
using com.lanrofen.sdk.bluetooth.gatt;
using Java.Interop;

namespace LanrofenKit
{
    public sealed class Kit
    {
        readonly BluetoothManager bluetooth = new BluetoothManager("02:00:00:00:00:01");
        readonly TCMedicationManager medications = new TCMedicationManager();
        readonly TCBluetoothRequests requests;
        readonly TCDeviceMonitor monitor;
        readonly TCDeviceScanner scanner;

        public Kit()
        {
            requests = new TCBluetoothRequests(bluetooth);
            monitor = new TCDeviceMonitor(medications, requests, new TCDeviceScanner(bluetooth));
            scanner = new TCDeviceScanner(bluetooth);
        }

        /// <summary>A new local reference to the kit's com.lanrofen.sdk.TCMedicationManager.</summary>
        public IntPtr MedicationManager() => JavaVM.NewRef(medications);

        public IntPtr DeviceMonitor() => JavaVM.NewRef(monitor);

        public IntPtr DeviceScanner() => JavaVM.NewRef(scanner);

        public IntPtr BluetoothRequests() => JavaVM.NewRef(requests);


        /// <summary>Puts a cap in range of the phone.</summary>
        public SimulatedCap AddCap(string address, string name, string capCode) => new SimulatedCap(bluetooth, address, name, capCode);

        /// <summary>Puts a Bluetooth device that is not a cap in range.</summary>
        public void AddDevice(string address, string name) => bluetooth.Add(new BluetoothDevice(bluetooth, address, name, null));
    }

    /// <summary>The cap's GATT services and characteristics, and its record layout.</summary>
    static class CapProtocol
    {
        public static readonly Guid Service = Uuid(0x0001);
        public static readonly Guid CapCode = Uuid(0x0010);
        public static readonly Guid Status = Uuid(0x0011);
        public static readonly Guid CentralMac = Uuid(0x0012);
        public static readonly Guid PeripheralMac = Uuid(0x0013);
        public static readonly Guid Auth = Uuid(0x0014);
        public static readonly Guid CurrentRecord = Uuid(0x0015);
        public static readonly Guid HistoryInfo = Uuid(0x0016);
        public static readonly Guid HistoryRequest = Uuid(0x0017);
        public static readonly Guid HistoryRecords = Uuid(0x0018);
        public static readonly Guid AlarmTimers = Uuid(0x0019);
        public static readonly Guid AlarmActions = Uuid(0x001a);
        public static readonly Guid EarlyLimit = Uuid(0x001b);
        public static readonly Guid Link = Uuid(0x001c);
        public static readonly Guid GenericAccess = Guid.Parse("00001800-0000-1000-8000-00805f9b34fb");
        public static readonly Guid DeviceName = Guid.Parse("00002a00-0000-1000-8000-00805f9b34fb");
        public static readonly Guid[] Characteristics = { CapCode, Status, CentralMac, PeripheralMac, Auth, CurrentRecord, HistoryInfo, HistoryRequest, HistoryRecords, AlarmTimers, AlarmActions, EarlyLimit, Link };

        /// <summary>A history record: index, close time (ms), open seconds, battery, temperature, slot, status, flags (1 initial, 2 unreliable), pad.</summary>
        public const int RecordSize = 24;
        public const int TimerSize = 7;

        static Guid Uuid(int n) => Guid.Parse($"7a1c{n:x4}-3c5e-4b8e-9d3a-5f4c2b1e0a01");

        public static byte[] Mac(string address) => address == null ? new byte[6] : address.Split(':').Select(b => Convert.ToByte(b, 16)).ToArray();

        public static string Mac(byte[] bytes) => bytes.All(b => b == 0) ? null : string.Join(":", bytes.Take(6).Select(b => b.ToString("X2")));
    }

    public sealed class SimulatedCap
    {
        readonly BluetoothManager bluetooth;
        readonly List<BluetoothGattCharacteristic> table = new List<BluetoothGattCharacteristic>();
        readonly List<byte[]> records = new List<byte[]>();
        readonly List<(int Weekday, int SecondsSinceMidnight)> timers = new List<(int, int)>();
        DateTimeOffset openedAt;
        bool inRange = true;

        internal SimulatedCap(BluetoothManager bluetooth, string address, string name, string capCode)
        {
            this.bluetooth = bluetooth;
            CapCode = capCode;
            Name = name;
            foreach (Guid uuid in CapProtocol.Characteristics)
                table.Add(new BluetoothGattCharacteristic(CapProtocol.Service, uuid));
            table.Add(new BluetoothGattCharacteristic(CapProtocol.GenericAccess, CapProtocol.DeviceName));
            Device = new BluetoothDevice(bluetooth, address, name, this);
            bluetooth.Add(Device);
        }

        public string CapCode { get; }
        public string Name { get; }
        public string Address => Device.getAddress();
        public short BatteryLevel { get; set; } = 100;
        public short Temperature { get; set; } = 21;
        public int Rssi { get; set; } = -60;
        public bool IsOpen { get; private set; }

        /// <summary>The phone the cap was linked to, and whether its clock was set then.</summary>
        public string CentralAddress { get; private set; }
        public IReadOnlyList<(int Weekday, int SecondsSinceMidnight)> Timers => timers;
        public int EarlyLimitMinutes { get; private set; }

        /// <summary>Out of range, the cap drops its connections and keeps recording; back in range it advertises.</summary>
        public bool InRange
        {
            get => inRange;
            set
            {
                inRange = value;
                Connections.Clear();
                if (value)
                    bluetooth.Advertise(Device);
            }
        }

        internal BluetoothDevice Device { get; }
        internal List<BluetoothGatt> Connections { get; } = new List<BluetoothGatt>();
        internal IEnumerable<BluetoothGattCharacteristic> Table => table;

        public void Open()
        {
            IsOpen = true;
            openedAt = DateTimeOffset.UtcNow;
            Notify(CapProtocol.Status);
        }

        /// <summary>Closing ends an opening: the cap stores it as a history record.</summary>
        public void Close()
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            DateTimeOffset now = DateTimeOffset.UtcNow;
            var record = new byte[CapProtocol.RecordSize];
            BitConverter.GetBytes(records.Count).CopyTo(record, 0);
            BitConverter.GetBytes(now.ToUnixTimeMilliseconds()).CopyTo(record, 4);
            BitConverter.GetBytes((int)(now - openedAt).TotalSeconds).CopyTo(record, 12);
            BitConverter.GetBytes(BatteryLevel).CopyTo(record, 16);
            BitConverter.GetBytes(Temperature).CopyTo(record, 18);
            record[21] = (byte)TCCapStatus.CapStatusOpen.Ordinal;
            record[22] = (byte)((records.Count == 0 ? 1 : 0) | (CentralAddress == null ? 2 : 0));
            records.Add(record);
            Notify(CapProtocol.Status);
            Notify(CapProtocol.CurrentRecord);
        }

        internal byte[] Read(BluetoothGattCharacteristic characteristic)
        {
            Guid uuid = characteristic.uuid;
            if (uuid == CapProtocol.CapCode)
                characteristic.value = Encoding.UTF8.GetBytes(CapCode);
            else if (uuid == CapProtocol.DeviceName)
                characteristic.value = Encoding.UTF8.GetBytes(Name);
            else if (uuid == CapProtocol.Status)
                characteristic.value = new[] { (byte)TCCapStatus.toLong(new List<object> { IsOpen ? TCCapStatus.CapStatusOpen : TCCapStatus.CapStatusClosed }) };
            else if (uuid == CapProtocol.CentralMac)
                characteristic.value = CapProtocol.Mac(CentralAddress);
            else if (uuid == CapProtocol.PeripheralMac)
                characteristic.value = CapProtocol.Mac(Address);
            else if (uuid == CapProtocol.CurrentRecord)
                characteristic.value = records.LastOrDefault() ?? new byte[0];
            else if (uuid == CapProtocol.HistoryInfo)
                characteristic.value = BitConverter.GetBytes(0).Concat(BitConverter.GetBytes(records.Count - 1)).ToArray();
            return characteristic.value;
        }

        internal void Write(BluetoothGatt from, BluetoothGattCharacteristic characteristic, byte[] value)
        {
            Guid uuid = characteristic.uuid;
            if (uuid == CapProtocol.Auth)
            {
                if (Encoding.UTF8.GetString(value) != CapCode)
                    throw new IOException($"Cap {Address} rejected the cap code.");
                from.authenticated = true;
            }
            else if (!from.authenticated)
            {
                throw new IOException($"Cap {Address} takes no writes before authentication.");
            }
            characteristic.value = value;
            if (uuid == CapProtocol.Link)
            {
                CentralAddress = CapProtocol.Mac(value);
            }
            else if (uuid == CapProtocol.AlarmTimers)
            {
                timers.Clear();
                for (int i = 0; i + CapProtocol.TimerSize <= value.Length; i += CapProtocol.TimerSize)
                    timers.Add((value[i + 2], BitConverter.ToInt32(value, i + 3)));
            }
            else if (uuid == CapProtocol.EarlyLimit)
            {
                EarlyLimitMinutes = BitConverter.ToInt16(value, 0);
            }
            else if (uuid == CapProtocol.HistoryRequest)
            {
                int start = Math.Max(0, BitConverter.ToInt32(value, 0)), end = Math.Min(records.Count - 1, BitConverter.ToInt32(value, 4));
                table.First(c => c.uuid == CapProtocol.HistoryRecords).value = records.Skip(start).Take(end - start + 1).SelectMany(r => r).ToArray();
                Notify(CapProtocol.HistoryRecords);
            }
        }

        void Notify(Guid uuid)
        {
            BluetoothGattCharacteristic characteristic = table.First(c => c.uuid == uuid);
            Read(characteristic);
            foreach (BluetoothGatt gatt in Connections.ToArray())
                gatt.Notify(characteristic);
        }
    }
}
