// Stand-in for the Java side of Bluetooth as the cap kit uses it: the phone's adapter
// (android.bluetooth.BluetoothManager) with the devices in range and the scans listening for them,
// GATT connections to a simulated cap, and the kit's GATT layer (com.lanrofen.sdk.bluetooth.gatt:
// GattConnection, whose requests return completed tasks; the scanners; the observable callback
// that passes notified characteristics to listeners) and scan filters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.lanrofen.sdk.bluetooth.compat;
using com.lanrofen.sdk.bluetooth.gatt;
using Java.Interop;
using LanrofenKit;
using Task = com.lanrofen.sdk.bolts.Task;

namespace android.bluetooth
{
    public sealed class BluetoothManager
    {
        readonly List<BluetoothDevice> devices = new List<BluetoothDevice>();

        internal BluetoothManager(string address)
        {
            Address = address;
        }

        /// <summary>The phone's own Bluetooth address.</summary>
        internal string Address { get; }
        internal List<GattDeviceScanner> Scanners { get; } = new List<GattDeviceScanner>();
        internal IEnumerable<BluetoothDevice> InRange => devices.Where(d => d.InRange);

        internal void Add(BluetoothDevice device)
        {
            devices.Add(device);
            Advertise(device);
        }

        internal void Advertise(BluetoothDevice device)
        {
            foreach (GattDeviceScanner scanner in Scanners.ToArray())
                scanner.Found(device);
        }
    }

    public sealed class BluetoothDevice
    {
        readonly BluetoothManager bluetooth;
        readonly string address;
        readonly string name;

        internal BluetoothDevice(BluetoothManager bluetooth, string address, string name, SimulatedCap cap)
        {
            this.bluetooth = bluetooth;
            this.address = address;
            this.name = name;
            Cap = cap;
        }

        internal SimulatedCap Cap { get; }
        internal bool InRange => Cap == null || Cap.InRange;
        internal IEnumerable<Guid> Services => Cap == null ? Enumerable.Empty<Guid>() : new[] { CapProtocol.Service };

        public string getAddress() => address;

        public string getName() => name;

        internal BluetoothGatt ConnectGatt(GattObservableCallback callback)
        {
            if (Cap == null || !Cap.InRange)
                throw new IOException($"Device {address} is not in range or offers no GATT services.");
            var gatt = new BluetoothGatt(this, callback);
            Cap.Connections.Add(gatt);
            return gatt;
        }

        public override string ToString() => $"{name} ({address})";
    }

    public sealed class BluetoothGatt
    {
        readonly BluetoothDevice device;
        readonly GattObservableCallback callback;
        readonly Dictionary<BluetoothGattCharacteristic, int> notified = new Dictionary<BluetoothGattCharacteristic, int>();
        internal bool authenticated;

        internal BluetoothGatt(BluetoothDevice device, GattObservableCallback callback)
        {
            this.device = device;
            this.callback = callback;
        }

        public BluetoothDevice getDevice() => device;

        internal IEnumerable<Guid> Services => Table.Select(c => c.service).Distinct();

        IEnumerable<BluetoothGattCharacteristic> Table => Open().Table;

        internal BluetoothGattCharacteristic Characteristic(Guid? service, Guid uuid)
        {
            return Table.FirstOrDefault(c => c.uuid == uuid && (service == null || c.service == service))
                ?? throw new IOException($"{device} has no characteristic {uuid}.");
        }

        internal byte[] Read(BluetoothGattCharacteristic characteristic) => (byte[])Open().Read(characteristic).Clone();

        internal void Write(BluetoothGattCharacteristic characteristic, byte[] value) => Open().Write(this, characteristic, value);

        internal int ReadRssi() => Open().Rssi;

        internal int Notifications(BluetoothGattCharacteristic characteristic) => notified.TryGetValue(characteristic, out int count) ? count : 0;

        /// <summary>The cap notifies a changed characteristic; it reaches the callback while notifications are on.</summary>
        internal void Notify(BluetoothGattCharacteristic characteristic)
        {
            if (characteristic.getDescriptor(GattConnection.DEFAULT_CONFIG_DESCRIPTOR_UUID).value[0] == 0)
                return;
            notified[characteristic] = Notifications(characteristic) + 1;
            callback.onCharacteristicChanged(this, characteristic);
        }

        internal void Close() => device.Cap?.Connections.Remove(this);

        SimulatedCap Open()
        {
            if (!device.Cap.Connections.Contains(this))
                throw new IOException($"The connection to {device} is closed.");
            return device.Cap;
        }
    }

    public class BluetoothGattCharacteristic
    {
        internal readonly Guid service;
        internal readonly Guid uuid;
        internal byte[] value = new byte[0];
        readonly BluetoothGattDescriptor config;

        internal BluetoothGattCharacteristic(Guid service, Guid uuid)
        {
            this.service = service;
            this.uuid = uuid;
            config = new BluetoothGattDescriptor(GattConnection.DEFAULT_CONFIG_DESCRIPTOR_UUID);
        }

        public Guid getUuid() => uuid;

        public byte[] getValue() => value;

        internal BluetoothGattDescriptor getDescriptor(Guid descriptor)
        {
            // Throws for an unknown descriptor, where Android's getDescriptor returns null.
            return config.uuid == descriptor ? config : throw new IOException($"Characteristic {uuid} has no descriptor {descriptor}.");
        }
    }

    public class BluetoothGattDescriptor
    {
        internal readonly Guid uuid;
        internal byte[] value = { 0, 0 };

        internal BluetoothGattDescriptor(Guid uuid)
        {
            this.uuid = uuid;
        }
    }
}

namespace com.lanrofen.sdk.bluetooth.compat
{
    public class ScanSettingsCompat
    {
    }

    /// <summary>Matches devices that advertise a service.</summary>
    public class ScanFilterCompat
    {
        readonly Guid service;

        internal ScanFilterCompat(Guid service)
        {
            this.service = service;
        }

        internal bool Matches(android.bluetooth.BluetoothDevice device) => device.Services.Contains(service);
    }
}

namespace com.lanrofen.sdk.bluetooth.gatt
{
    using android.bluetooth;

    public sealed class GattConnection
    {
        public static readonly Guid DEFAULT_CONFIG_DESCRIPTOR_UUID = Guid.Parse("00002902-0000-1000-8000-00805f9b34fb");
        static readonly byte[] NotificationsOn = { 1, 0 };
        static readonly byte[] NotificationsOff = { 0, 0 };
        readonly BluetoothGatt gatt;

        internal GattConnection(BluetoothGatt gatt)
        {
            this.gatt = gatt;
        }

        public BluetoothDevice getBluetoothDevice() => gatt.getDevice();

        public BluetoothGatt getBluetoothGatt() => gatt;

        /// <summary>Completes with the list of the device's service UUIDs.</summary>
        public Task discoverServices() => Task.call(() => gatt.Services.Cast<object>().ToList());

        public Task getCharacteristic(Guid characteristic) => Task.call(() => gatt.Characteristic(null, characteristic));

        public Task getCharacteristic(Guid service, Guid characteristic) => Task.call(() => gatt.Characteristic(service, characteristic));

        public Task getDescriptor(Guid characteristic, Guid descriptor) => Task.call(() => gatt.Characteristic(null, characteristic).getDescriptor(descriptor));

        public Task getDescriptor(Guid service, Guid characteristic, Guid descriptor) => Task.call(() => gatt.Characteristic(service, characteristic).getDescriptor(descriptor));

        public Task getDefaultConfigurationDescriptor(BluetoothGattCharacteristic characteristic) => Task.call(() => characteristic.getDescriptor(DEFAULT_CONFIG_DESCRIPTOR_UUID));

        public Task getDefaultConfigurationDescriptor(Guid characteristic) => getDescriptor(characteristic, DEFAULT_CONFIG_DESCRIPTOR_UUID);

        public Task getDefaultConfigurationDescriptor(Guid service, Guid characteristic) => getDescriptor(service, characteristic, DEFAULT_CONFIG_DESCRIPTOR_UUID);

        /// <summary>Completes with the value read.</summary>
        public Task readCharacteristic(BluetoothGattCharacteristic characteristic) => Task.call(() => gatt.Read(characteristic));

        public Task readCharacteristic(Guid characteristic) => Task.call(() => gatt.Read(gatt.Characteristic(null, characteristic)));

        public Task readCharacteristic(Guid service, Guid characteristic) => Task.call(() => gatt.Read(gatt.Characteristic(service, characteristic)));

        public Task readDescriptor(BluetoothGattDescriptor descriptor) => Task.call(() => (byte[])descriptor.value.Clone());

        public Task readDescriptor(Guid characteristic, Guid descriptor) => Then(getDescriptor(characteristic, descriptor), d => readDescriptor((BluetoothGattDescriptor)d));

        public Task readDescriptor(Guid service, Guid characteristic, Guid descriptor) => Then(getDescriptor(service, characteristic, descriptor), d => readDescriptor((BluetoothGattDescriptor)d));

        /// <summary>Completes with the signal strength (java.lang.Integer).</summary>
        public Task readRssi() => Task.call(() => gatt.ReadRssi());

        /// <summary>Writes the characteristic's current value; the write tasks complete with null.</summary>
        public Task writeCharacteristic(BluetoothGattCharacteristic characteristic) => Task.call(() => Write(characteristic, characteristic.getValue()));

        public Task writeCharacteristic(Guid characteristic, byte[] value) => Task.call(() => Write(gatt.Characteristic(null, characteristic), value));

        public Task writeCharacteristic(Guid service, Guid characteristic, byte[] value) => Task.call(() => Write(gatt.Characteristic(service, characteristic), value));

        public Task writeDescriptor(BluetoothGattDescriptor descriptor) => Task.call(() => WriteDescriptor(descriptor, descriptor.value));

        public Task writeDescriptor(Guid characteristic, Guid descriptor, byte[] value) => Task.call(() => WriteDescriptor(gatt.Characteristic(null, characteristic).getDescriptor(descriptor), value));

        public Task writeDescriptor(Guid service, Guid characteristic, Guid descriptor, byte[] value) => Task.call(() => WriteDescriptor(gatt.Characteristic(service, characteristic).getDescriptor(descriptor), value));

        public Task setupCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => setupCharacteristicNotification(characteristic.getDescriptor(DEFAULT_CONFIG_DESCRIPTOR_UUID), enable);

        public Task setupCharacteristicNotification(BluetoothGattDescriptor descriptor, bool enable) => Task.call(() => WriteDescriptor(descriptor, enable ? NotificationsOn : NotificationsOff));

        public Task setupCharacteristicNotification(Guid characteristic, bool enable) => Then(getCharacteristic(characteristic), c => setupCharacteristicNotification((BluetoothGattCharacteristic)c, enable));

        public Task setupCharacteristicNotification(Guid service, Guid characteristic, bool enable) => Then(getCharacteristic(service, characteristic), c => setupCharacteristicNotification((BluetoothGattCharacteristic)c, enable));

        public Task setupCharacteristicNotification(Guid service, Guid characteristic, Guid descriptor, bool enable) => Then(getDescriptor(service, characteristic, descriptor), d => setupCharacteristicNotification((BluetoothGattDescriptor)d, enable));

        public Task requestResponse(BluetoothGattCharacteristic request, BluetoothGattCharacteristic response, int timeout) => requestResponse(request, response, timeout, 0);

        /// <summary>Writes the request and completes with the value the device notifies on the response characteristic.</summary>
        public Task requestResponse(BluetoothGattCharacteristic request, BluetoothGattCharacteristic response, int timeout, int retries) => Task.call(() => Exchange(request, request.getValue(), response, timeout, retries));

        public Task requestResponse(Guid request, Guid response, byte[] value, int timeout) => requestResponse(request, response, value, timeout, 0);

        public Task requestResponse(Guid request, Guid response, byte[] value, int timeout, int retries) => Task.call(() => Exchange(gatt.Characteristic(null, request), value, gatt.Characteristic(null, response), timeout, retries));

        public Task requestResponse(Guid service, Guid request, Guid response, byte[] value, int timeout, int retries) => Task.call(() => Exchange(gatt.Characteristic(service, request), value, gatt.Characteristic(service, response), timeout, retries));

        object Write(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            gatt.Write(characteristic, value);
            return null;
        }

        static object WriteDescriptor(BluetoothGattDescriptor descriptor, byte[] value)
        {
            descriptor.value = (byte[])value.Clone();
            return null;
        }

        object Exchange(BluetoothGattCharacteristic request, byte[] value, BluetoothGattCharacteristic response, int timeout, int retries)
        {
            WriteDescriptor(response.getDescriptor(DEFAULT_CONFIG_DESCRIPTOR_UUID), NotificationsOn);
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                int before = gatt.Notifications(response);
                gatt.Write(request, value);
                if (gatt.Notifications(response) > before)
                    return (byte[])response.getValue().Clone();
            }
            throw new TimeoutException($"{gatt.getDevice()} gave no response on {response.getUuid()} within {timeout} ms.");
        }

        static Task Then(Task task, Func<object, Task> next) => task.isFaulted() ? task : next(task.getResult());
    }

    /// <summary>Passes each notified characteristic of one device's connection to its listeners.</summary>
    public class GattObservableCallback
    {
        internal List<object> Listeners { get; } = new List<object>();

        public void onCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            foreach (object listener in Listeners.ToArray())
                JavaVM.Call(listener, "onCharacteristicChanged", "(Landroid/bluetooth/BluetoothGattCharacteristic;)V", characteristic);
        }
    }

    public class GattDeviceScanner
    {
        readonly BluetoothManager bluetooth;
        readonly Dictionary<object, List<object>> scans = new Dictionary<object, List<object>>();
        object scanCallback;

        public GattDeviceScanner(BluetoothManager bluetoothManager)
        {
            bluetooth = bluetoothManager;
        }

        public void setScanCallback(object callback) => scanCallback = callback;

        public void startDeviceDiscovery(ScanSettingsCompat settings, object callback) => startDeviceDiscovery(null, settings, callback);

        public void startDeviceDiscovery(object callback) => startDeviceDiscovery(null, null, callback);

        public void startDeviceDiscovery(List<object> filters, object callback) => startDeviceDiscovery(filters, null, callback);

        /// <summary>Reports each device in range that passes a filter, then each one that comes in range, until stopped.</summary>
        public void startDeviceDiscovery(List<object> filters, ScanSettingsCompat settings, object callback)
        {
            if (scans.Count == 0)
            {
                bluetooth.Scanners.Add(this);
                if (scanCallback != null)
                    JavaVM.Call(scanCallback, "onScanStarted", "()V");
            }
            scans[callback] = filters;
            foreach (BluetoothDevice device in bluetooth.InRange.ToArray())
                Report(callback, device);
        }

        public void stopDiscovery(object callback)
        {
            if (!scans.Remove(callback) || scans.Count > 0)
                return;
            bluetooth.Scanners.Remove(this);
            if (scanCallback != null)
                JavaVM.Call(scanCallback, "onScanStopped", "()V");
        }

        internal void Found(BluetoothDevice device)
        {
            foreach (object callback in scans.Keys.ToArray())
                Report(callback, device);
        }

        void Report(object callback, BluetoothDevice device)
        {
            if (scans.TryGetValue(callback, out List<object> filters) && (filters == null || filters.Cast<ScanFilterCompat>().Any(f => f.Matches(device))))
                JavaVM.Call(callback, "onDeviceFound", "(Landroid/bluetooth/BluetoothDevice;)V", device);
        }
    }
}
