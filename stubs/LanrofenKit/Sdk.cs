// Stand-in for the Java side of the cap kit's classes in com.lanrofen.sdk: medications (built,
// registered, updated, listed), their schedules and history records; the device monitor (linked
// caps, their status, syncing their records, and events to the app's listeners); the Bluetooth
// requests of the cap's protocol; the alarm timers a schedule gives; and the kit's enums with the
// cap-status bit coding. Results go back through the app's Callback (onSuccess / onError).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using android.bluetooth;
using android.util;
using com.lanrofen.sdk.bluetooth.gatt;
using com.lanrofen.sdk.characteristics;
using com.lanrofen.sdk.tasks;
using com.lanrofen.sdk.util;
using Java.Interop;
using LanrofenKit;
using Task = com.lanrofen.sdk.bolts.Task;

namespace com.lanrofen.sdk
{
    /// <summary>The app's Callback: the Java interface has onSuccess(Object) and onError(String).</summary>
    static class Callbacks
    {
        public static void Respond(object callback, Func<object> request)
        {
            object result;
            try
            {
                result = request();
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is TimeoutException)
            {
                if (callback != null)
                    JavaVM.Call(callback, "onError", "(Ljava/lang/String;)V", e.Message);
                return;
            }
            if (callback != null)
                JavaVM.Call(callback, "onSuccess", "(Ljava/lang/Object;)V", result);
        }
    }

    public class TCMedication
    {
        internal long id;
        internal string name;
        internal long dosageAllowance;
        internal string linkedCapCode;
        internal float pillsPerBottle;
        internal float pillsPerDosage;
        internal float pillsRemaining;

        public long getId() => id;
        public string getName() => name;
        public long getDosageAllowance() => dosageAllowance;
        public string getLinkedCapCode() => linkedCapCode;
        public float getPillsPerBottle() => pillsPerBottle;
        public float getPillsPerDosage() => pillsPerDosage;
        public float getPillsRemaining() => pillsRemaining;

        public override string ToString() => $"{name} (id {id}): {pillsRemaining} of {pillsPerBottle} pills left, {pillsPerDosage} a dose, {dosageAllowance} doses a day, cap {linkedCapCode ?? "none"}";
    }

    public class TCMedicationBuilder
    {
        TCMedication medication = new TCMedication();

        public static TCMedicationBuilder from(TCMedication medication)
        {
            return new TCMedicationBuilder { medication = Copy(medication) };
        }

        public TCMedicationBuilder setName(string name) => Set(() => medication.name = name);
        public TCMedicationBuilder setDosageAllowance(long dosageAllowance) => Set(() => medication.dosageAllowance = dosageAllowance);
        public TCMedicationBuilder setPillsPerBottle(float pillsPerBottle) => Set(() => medication.pillsPerBottle = pillsPerBottle);
        public TCMedicationBuilder setPillsPerDosage(float pillsPerDosage) => Set(() => medication.pillsPerDosage = pillsPerDosage);
        public TCMedicationBuilder setPillsRemaining(float pillsRemaining) => Set(() => medication.pillsRemaining = pillsRemaining);

        /// <summary>A new medication each time; it has no id until the manager registers it.</summary>
        public TCMedication build() => Copy(medication);

        TCMedicationBuilder Set(Action set)
        {
            set();
            return this;
        }

        static TCMedication Copy(TCMedication m) => new TCMedication { id = m.id, name = m.name, dosageAllowance = m.dosageAllowance, linkedCapCode = m.linkedCapCode, pillsPerBottle = m.pillsPerBottle, pillsPerDosage = m.pillsPerDosage, pillsRemaining = m.pillsRemaining };
    }

    public class TCScheduleEntry
    {
        internal long id;
        internal long medicationId;
        internal readonly int weekday;
        internal readonly long timeSinceMidnight;

        public TCScheduleEntry(int weekday, long timeSinceMidnight)
        {
            this.weekday = weekday;
            this.timeSinceMidnight = timeSinceMidnight;
        }

        public long getId() => id;

        public override string ToString() => $"weekday {weekday} at {TimeSpan.FromMilliseconds(timeSinceMidnight):hh\\:mm}";
    }

    /// <summary>The kit's store of medications, their schedules and the history records synced from their caps.</summary>
    public class TCMedicationManager
    {
        readonly Dictionary<long, TCMedication> medications = new Dictionary<long, TCMedication>();
        readonly Dictionary<long, TCScheduleEntry> schedule = new Dictionary<long, TCScheduleEntry>();
        readonly List<TCHistoryRecord> history = new List<TCHistoryRecord>();
        long lastMedicationId;
        long lastEntryId;

        public void registerMedication(TCMedication medication, object callback) => Callbacks.Respond(callback, () =>
        {
            if (medication.id != 0)
                throw new ArgumentException($"Medication {medication.id} is already registered.");
            medication.id = ++lastMedicationId;
            return medications[medication.id] = medication;
        });

        public void updateMedication(TCMedication medication, object callback) => Callbacks.Respond(callback, () => medications[Find(medication.id).id] = medication);

        public void getRegisteredMedications(object callback) => Callbacks.Respond(callback, () => medications.Values.Cast<object>().ToList());

        public void getRegisteredMedicationById(long id, object callback) => Callbacks.Respond(callback, () => Find(id));

        public void registerScheduleEntry(long medicationId, TCScheduleEntry entry, object callback) => Callbacks.Respond(callback, () =>
        {
            entry.medicationId = Find(medicationId).id;
            entry.id = ++lastEntryId;
            return schedule[entry.id] = entry;
        });

        public void removeScheduleEntry(long entryId, object callback) => Callbacks.Respond(callback, () =>
        {
            if (!schedule.Remove(entryId, out TCScheduleEntry entry))
                throw new ArgumentException($"No schedule entry {entryId}.");
            return entry;
        });

        public void getScheduleByMedicationId(long medicationId, object callback) => Callbacks.Respond(callback, () => Schedule(Find(medicationId).id));

        public void getHistory(object callback) => Callbacks.Respond(callback, () => history.Cast<object>().ToList());

        public void getHistory(long medicationId, object callback) => Callbacks.Respond(callback, () =>
        {
            long id = Find(medicationId).id;
            return history.Where(r => r.medicationId == id).Cast<object>().ToList();
        });

        internal TCMedication Find(long id) => medications.TryGetValue(id, out TCMedication medication) ? medication : throw new ArgumentException($"Unknown medication id {id}.");

        internal IEnumerable<TCMedication> Medications => medications.Values;

        internal List<object> Schedule(long medicationId) => schedule.Values.Where(e => e.medicationId == medicationId).Cast<object>().ToList();

        internal List<TCHistoryRecord> History => history;

        internal void Add(TCHistoryRecord record)
        {
            record.id = history.Count + 1;
            history.Add(record);
        }
    }

    public sealed class TCHistoryRecord
    {
        internal long id;
        internal long medicationId;
        internal readonly string capCode;
        internal readonly int recordIndex;
        internal readonly long closeDate;
        internal readonly int openDuration;
        internal readonly short batteryLevel;
        internal readonly short temperature;
        internal readonly short slotIndex;
        internal readonly TCCapStatus capStatus;
        internal readonly bool initial;
        internal readonly bool unreliable;

        /// <summary>Reads a record in the cap's layout (CapProtocol.RecordSize bytes at offset).</summary>
        internal TCHistoryRecord(string capCode, byte[] bytes, int offset)
        {
            this.capCode = capCode;
            recordIndex = BitConverter.ToInt32(bytes, offset);
            closeDate = BitConverter.ToInt64(bytes, offset + 4);
            openDuration = BitConverter.ToInt32(bytes, offset + 12);
            batteryLevel = BitConverter.ToInt16(bytes, offset + 16);
            temperature = BitConverter.ToInt16(bytes, offset + 18);
            slotIndex = bytes[offset + 20];
            capStatus = TCCapStatus.fromInt(bytes[offset + 21]);
            initial = (bytes[offset + 22] & 1) != 0;
            unreliable = (bytes[offset + 22] & 2) != 0;
        }

        internal static List<object> Read(string capCode, byte[] bytes)
        {
            return Enumerable.Range(0, bytes.Length / CapProtocol.RecordSize).Select(i => (object)new TCHistoryRecord(capCode, bytes, i * CapProtocol.RecordSize)).ToList();
        }

        public short getBatteryLevel() => batteryLevel;
        public string getCapCode() => capCode;
        public TCCapStatus getCapStatus() => capStatus;
        public long getCloseDate() => closeDate;
        public long getId() => id;
        public bool isInitial() => initial;
        public bool isUnreliable() => unreliable;
        public long getMedicationId() => medicationId;
        public int getOpenDuration() => openDuration;
        public int getRecordIndex() => recordIndex;
        public short getSlotIndex() => slotIndex;
        public short getTemperature() => temperature;
        public long getTimeSinceClose() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - closeDate;

        public override string ToString() => $"record {recordIndex} of cap {capCode}: closed {DateTimeOffset.FromUnixTimeMilliseconds(closeDate).ToLocalTime():yyyy-MM-dd HH:mm:ss} after {openDuration} s open, battery {batteryLevel} %, {temperature} °C";
    }

    public sealed class TCDevice
    {
        internal readonly BluetoothDevice device;
        internal readonly string capCode;
        internal readonly string name;
        internal readonly TCDeviceType type;
        internal List<object> status;
        internal long lastSync;
        internal int lowBatteryMeasurements;

        internal TCDevice(BluetoothDevice device, string capCode, string name, TCDeviceType type, List<object> status)
        {
            this.device = device;
            this.capCode = capCode;
            this.name = name;
            this.type = type;
            this.status = status;
        }

        public string getAddress() => device.getAddress();
        public string getCapCode() => capCode;
        public string getName() => name;
        public long getLastSync() => lastSync;
        public int getLowBatteryMeasurements() => lowBatteryMeasurements;
        public List<object> getStatus() => status;
        public void setStatus(List<object> status) => this.status = status;
        public TCDeviceType getType() => type;

        public override string ToString() => $"{name} {capCode} at {getAddress()}, {string.Join(", ", status)}";
    }

    public class TCLinkResult
    {
        public TCMedication medication;
        public TCDevice device;

        public TCLinkResult(TCMedication medication, TCDevice device)
        {
            this.medication = medication;
            this.device = device;
        }

        public override string ToString() => $"{medication?.name} on cap {device?.capCode}";
    }

    public class TCRecordsResult
    {
        internal readonly List<object> records;

        internal TCRecordsResult(List<object> records)
        {
            this.records = records;
        }

        public override string ToString() => $"{records.Count} new records";
    }

    /// <summary>
    /// Links caps to the phone and medications to caps (writing the medication's alarm timers to its
    /// cap), syncs each cap's history records into the manager, and, while enabled, watches linked
    /// caps' notifications and tells the app's listeners.
    /// </summary>
    public sealed class TCDeviceMonitor
    {
        const int LowBattery = 20;
        readonly TCMedicationManager medications;
        readonly TCBluetoothRequests requests;
        readonly TCDeviceScanner scanner;
        readonly Dictionary<string, TCDevice> devices = new Dictionary<string, TCDevice>();
        readonly Dictionary<string, Watcher> watchers = new Dictionary<string, Watcher>();
        object eventListener;
        object recordsUpdateListener;
        bool enabled;

        internal TCDeviceMonitor(TCMedicationManager medications, TCBluetoothRequests requests, TCDeviceScanner scanner)
        {
            this.medications = medications;
            this.requests = requests;
            this.scanner = scanner;
        }

        public void enable() => enable(null);

        /// <summary>With continuous scanning, a linked cap that comes back in range is synced and watched again.</summary>
        public void enable(bool? continuousScanning)
        {
            enabled = true;
            foreach (TCDevice device in devices.Values)
                Watch(device);
            if (continuousScanning == true)
                scanner.startGalvoToDeviceDiscovery(new Rescan(this));
        }

        public void disable()
        {
            enabled = false;
            foreach (var watcher in watchers)
                requests.removeCharacteristicChangedListener(devices[watcher.Key].device, watcher.Value);
            watchers.Clear();
        }

        public List<object> getDeviceStatus(string address)
        {
            TCDevice device = devices.Values.FirstOrDefault(d => d.getAddress() == address);
            if (device == null)
                return new List<object> { TCCapStatus.CapStatusUnknown };
            try
            {
                device.status = (List<object>)TaskUtils.wait(requests.readCapStatus(Connection(device)));
            }
            catch (IOException)
            {
                device.status = new List<object> { TCCapStatus.CapStatusOutOfRange };
            }
            return device.status.ToList();
        }

        public int getLowBatteryMeasurements(string address) => devices.Values.FirstOrDefault(d => d.getAddress() == address)?.lowBatteryMeasurements ?? 0;

        public void getHistory(string capCode, object callback) => Callbacks.Respond(callback, () =>
        {
            TCDevice device = Linked(capCode);
            return medications.History.Where(r => r.capCode == device.capCode).Cast<object>().ToList();
        });

        public void getLinkedDevices(object callback) => Callbacks.Respond(callback, () => devices.Values.Cast<object>().ToList());

        public void linkDevice(BluetoothDevice bluetoothDevice, object callback) => Callbacks.Respond(callback, () => devices.Values.FirstOrDefault(d => d.getAddress() == bluetoothDevice.getAddress()) ?? Link(bluetoothDevice));

        public void linkMedication(long medicationId, BluetoothDevice bluetoothDevice, object callback) => Callbacks.Respond(callback, () =>
        {
            TCMedication medication = medications.Find(medicationId);
            return LinkMedication(medication, devices.Values.FirstOrDefault(d => d.getAddress() == bluetoothDevice.getAddress()) ?? Link(bluetoothDevice));
        });

        public void linkMedication(long medicationId, string deviceAddress, object callback) => Callbacks.Respond(callback, () =>
        {
            TCMedication medication = medications.Find(medicationId);
            return LinkMedication(medication, devices.Values.FirstOrDefault(d => d.getAddress() == deviceAddress) ?? throw new ArgumentException($"No cap at {deviceAddress} is linked."));
        });

        public void unlinkDevice(string capCode, object callback) => Callbacks.Respond(callback, () =>
        {
            TCDevice device = Linked(capCode);
            try
            {
                TaskUtils.wait(requests.cancelAllAlarmTimers(Connection(device)));
            }
            catch (IOException)
            {
                // Out of range: the cap keeps its timers until it is reset.
            }
            if (watchers.Remove(capCode, out Watcher watcher))
                requests.removeCharacteristicChangedListener(device.device, watcher);
            TaskUtils.wait(requests.disconnect(device.device));
            devices.Remove(capCode);
            foreach (TCMedication medication in medications.Medications.Where(m => m.linkedCapCode == capCode))
                medication.linkedCapCode = null;
            return device;
        });

        public void setEventListener(object deviceCallback) => eventListener = deviceCallback;

        public void setRecordsUpdateListener(object callback) => recordsUpdateListener = callback;

        TCDevice Linked(string capCode) => capCode != null && devices.TryGetValue(capCode, out TCDevice device) ? device : throw new ArgumentException($"Cap {capCode} is not linked.");

        TCDevice Link(BluetoothDevice bluetoothDevice)
        {
            var connection = (GattConnection)TaskUtils.wait(requests.connect(bluetoothDevice, 2));
            var capCode = (string)TaskUtils.wait(requests.readCapCode(connection));
            TaskUtils.wait(requests.authenticate(connection, capCode));
            TaskUtils.wait(requests.link(connection, new List<object>()));
            var name = (string)TaskUtils.wait(requests.readDeviceName(connection));
            var device = new TCDevice(bluetoothDevice, capCode, name, TCDeviceType.Cap, (List<object>)TaskUtils.wait(requests.readCapStatus(connection)));
            devices[capCode] = device;
            Sync(device);
            if (enabled)
                Watch(device);
            return device;
        }

        TCLinkResult LinkMedication(TCMedication medication, TCDevice device)
        {
            List<object> timers = new TCAlarmScheduler().timersForMedication(medication, medications.Schedule(medication.id));
            TaskUtils.wait(requests.writeAlarmTimers(Connection(device), timers));
            foreach (TCMedication other in medications.Medications.Where(m => m.linkedCapCode == device.capCode))
                other.linkedCapCode = null;
            medication.linkedCapCode = device.capCode;
            return new TCLinkResult(medication, device);
        }

        GattConnection Connection(TCDevice device)
        {
            GattConnection connection = requests.Connection(device.device);
            if (connection != null)
                return connection;
            connection = (GattConnection)TaskUtils.wait(requests.connect(device.device, 2));
            TaskUtils.wait(requests.authenticate(connection, device.capCode));
            return connection;
        }

        void Watch(TCDevice device)
        {
            try
            {
                GattConnection connection = Connection(device);
                device.status = (List<object>)TaskUtils.wait(requests.readCapStatus(connection));
                TaskUtils.wait(requests.enableCapStatusNotification(connection));
                TaskUtils.wait(requests.enableHistoryNotification(connection));
                if (!watchers.ContainsKey(device.capCode))
                    requests.addCharacteristicChangedListener(device.device, watchers[device.capCode] = new Watcher(this, device));
                Updated(device, Sync(device));
            }
            catch (IOException)
            {
                device.status = new List<object> { TCCapStatus.CapStatusOutOfRange };
            }
        }

        /// <summary>Reads the records the cap holds that the manager lacks.</summary>
        List<object> Sync(TCDevice device)
        {
            GattConnection connection = Connection(device);
            var info = (Pair)TaskUtils.wait(requests.readHistoryInfo(connection));
            List<object> known = medications.History.Where(r => r.capCode == device.capCode).Select(r => (object)r.recordIndex).ToList();
            long medicationId = medications.Medications.FirstOrDefault(m => m.linkedCapCode == device.capCode)?.id ?? 0;
            var added = new List<object>();
            foreach (Pair gap in TCHistoryUtils.getMissingIndexes((int)info.first, (int)info.second, known).Cast<Pair>())
            {
                var request = new HistoryRequestCharacteristic((int)gap.first, (int)gap.second);
                foreach (TCHistoryRecord record in (List<object>)TaskUtils.wait(requests.readHistoryRecords(connection, request)))
                {
                    record.medicationId = medicationId;
                    medications.Add(record);
                    added.Add(record);
                    if (record.batteryLevel < LowBattery)
                        device.lowBatteryMeasurements++;
                }
            }
            device.lastSync = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return added;
        }

        void Updated(TCDevice device, List<object> records)
        {
            if (records.Count == 0)
                return;
            Event(device, TCEventType.NewHistoryRecords);
            var all = medications.History.Where(r => r.capCode == device.capCode).ToList();
            if (all.Count > records.Count && all[all.Count - records.Count - 1].batteryLevel != ((TCHistoryRecord)records.Last()).batteryLevel)
                Event(device, TCEventType.BatteryStatusChanged);
            if (recordsUpdateListener != null)
                JavaVM.Call(recordsUpdateListener, "onRecordsUpdated", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/TCRecordsResult;)V", device.device, new TCRecordsResult(records));
        }

        void Event(TCDevice device, TCEventType type)
        {
            if (eventListener != null)
                JavaVM.Call(eventListener, "onEvent", "(Landroid/bluetooth/BluetoothDevice;Lcom/lanrofen/sdk/TCEventType;)V", device.device, type);
        }

        /// <summary>Listens to one linked cap's notifications.</summary>
        sealed class Watcher
        {
            readonly TCDeviceMonitor monitor;
            readonly TCDevice device;

            internal Watcher(TCDeviceMonitor monitor, TCDevice device)
            {
                this.monitor = monitor;
                this.device = device;
            }

            public void onCharacteristicChanged(BluetoothGattCharacteristic characteristic)
            {
                if (characteristic.getUuid() == CapProtocol.Status)
                {
                    device.status = TCCapStatus.listFromInt(characteristic.getValue()[0]);
                    monitor.Event(device, device.type == TCDeviceType.Box ? TCEventType.BoxOpenedClosed : TCEventType.CapOpenedClosed);
                }
                else if (characteristic.getUuid() == CapProtocol.CurrentRecord)
                {
                    monitor.Updated(device, monitor.Sync(device));
                }
            }
        }

        /// <summary>The continuous scan: a linked cap found again is watched again.</summary>
        sealed class Rescan
        {
            readonly TCDeviceMonitor monitor;

            internal Rescan(TCDeviceMonitor monitor)
            {
                this.monitor = monitor;
            }

            public void onDeviceFound(BluetoothDevice found)
            {
                TCDevice device = monitor.devices.Values.FirstOrDefault(d => d.getAddress() == found.getAddress());
                if (monitor.enabled && device != null)
                    monitor.Watch(device);
            }
        }
    }

    /// <summary>The cap's protocol over GATT; every request returns a completed task.</summary>
    public sealed class TCBluetoothRequests
    {
        const int Timeout = 5000;
        readonly BluetoothManager bluetooth;
        readonly Dictionary<string, GattConnection> connections = new Dictionary<string, GattConnection>();
        readonly Dictionary<string, GattObservableCallback> observers = new Dictionary<string, GattObservableCallback>();

        internal TCBluetoothRequests(BluetoothManager bluetooth)
        {
            this.bluetooth = bluetooth;
        }

        public void addCharacteristicChangedListener(BluetoothDevice device, object listener) => Observer(device).Listeners.Add(listener);

        public void removeCharacteristicChangedListener(BluetoothDevice device, object listener) => Observer(device).Listeners.Remove(listener);

        public Task connect(BluetoothDevice device) => connect(device, 0);

        /// <summary>Completes with the GattConnection, after up to retries more attempts.</summary>
        public Task connect(BluetoothDevice device, int retries)
        {
            Task task = Task.call(() =>
            {
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        return connections[device.getAddress()] = new GattConnection(device.ConnectGatt(Observer(device)));
                    }
                    catch (IOException) when (attempt < retries)
                    {
                    }
                }
            });
            return TCLog.logReturnTask(task, device, "Connected", "Connection failed");
        }

        public Task disconnect(BluetoothDevice device) => Task.call(() =>
        {
            if (connections.Remove(device.getAddress(), out GattConnection connection))
                connection.getBluetoothGatt().Close();
            return null;
        });

        public Task authenticate(GattConnection connection, string capCode) => connection.writeCharacteristic(CapProtocol.Service, CapProtocol.Auth, Encoding.UTF8.GetBytes(capCode ?? ""));

        public Task readCapCode(GattConnection connection) => Read(connection, CapProtocol.CapCode, v => Encoding.UTF8.GetString(v));

        public Task readDeviceName(GattConnection connection) => connection.readCharacteristic(CapProtocol.GenericAccess, CapProtocol.DeviceName).onSuccess(v => Encoding.UTF8.GetString((byte[])v));

        /// <summary>Completes with the list of TCCapStatus the cap reports (its status byte, bit coded).</summary>
        public Task readCapStatus(GattConnection connection) => Read(connection, CapProtocol.Status, v => TCCapStatus.listFromInt(v[0]));

        public Task readCentralMacAddress(GattConnection connection) => Read(connection, CapProtocol.CentralMac, CapProtocol.Mac);

        public Task readPeripheralMacAddress(GattConnection connection) => Read(connection, CapProtocol.PeripheralMac, CapProtocol.Mac);

        /// <summary>Completes with the cap's latest TCHistoryRecord, or null before its first.</summary>
        public Task readCurrentRecord(GattConnection connection) => Read(connection, CapProtocol.CurrentRecord, v => TCHistoryRecord.Read((string)TaskUtils.wait(readCapCode(connection)), v).LastOrDefault());

        /// <summary>Completes with a Pair of the first and last record index the cap holds (last is -1 before the first record).</summary>
        public Task readHistoryInfo(GattConnection connection) => Read(connection, CapProtocol.HistoryInfo, v => new Pair(BitConverter.ToInt32(v, 0), BitConverter.ToInt32(v, 4)));

        /// <summary>Completes with the list of TCHistoryRecord in the requested range.</summary>
        public Task readHistoryRecords(GattConnection connection, HistoryRequestCharacteristic request)
        {
            return connection.requestResponse(CapProtocol.Service, CapProtocol.HistoryRequest, CapProtocol.HistoryRecords, request.Bytes, Timeout, 1)
                .onSuccess(v => TCHistoryRecord.Read((string)TaskUtils.wait(readCapCode(connection)), (byte[])v));
        }

        public Task enableCapStatusNotification(GattConnection connection) => connection.setupCharacteristicNotification(CapProtocol.Service, CapProtocol.Status, true);

        public Task enableHistoryNotification(GattConnection connection) => connection.setupCharacteristicNotification(CapProtocol.Service, CapProtocol.CurrentRecord, true);

        public Task disableHistoryNotification(GattConnection connection) => connection.setupCharacteristicNotification(CapProtocol.Service, CapProtocol.CurrentRecord, false);

        /// <summary>Links the cap to this phone (its address and the time), then writes the default actions and the timers.</summary>
        public Task link(GattConnection connection, List<object> timers)
        {
            byte[] value = CapProtocol.Mac(bluetooth.Address).Concat(BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())).ToArray();
            return connection.writeCharacteristic(CapProtocol.Service, CapProtocol.Link, value).onSuccess(_ => TaskUtils.wait(resetActionsAndTimers(connection, timers)));
        }

        public Task writeAlarmTimers(GattConnection connection, List<object> timers) => Write(connection, CapProtocol.AlarmTimers, timers.Cast<AlarmTimerCharacteristic>().SelectMany(t => t.Bytes));

        public Task writeAlarmActions(GattConnection connection, List<object> actions) => Write(connection, CapProtocol.AlarmActions, actions.Cast<AlarmActionCharacteristic>().SelectMany(a => a.Bytes));

        public Task writeDefaultAlarmActions(GattConnection connection) => writeAlarmActions(connection, TCDefaultAlarmActions.get());

        public Task resetActionsAndTimers(GattConnection connection, List<object> actions, List<object> timers) => writeAlarmActions(connection, actions).onSuccess(_ => TaskUtils.wait(writeAlarmTimers(connection, timers)));

        public Task resetActionsAndTimers(GattConnection connection, List<object> timers) => resetActionsAndTimers(connection, TCDefaultAlarmActions.get(), timers);

        public Task cancelAllAlarmTimers(GattConnection connection) => writeAlarmTimers(connection, new List<object>());

        public Task writeEarlyLimit(GattConnection connection, EarlyTimeLimitCharacteristic limit) => Write(connection, CapProtocol.EarlyLimit, limit.Bytes);

        internal GattConnection Connection(BluetoothDevice device) => connections.TryGetValue(device.getAddress(), out GattConnection connection) && device.Cap.Connections.Contains(connection.getBluetoothGatt()) ? connection : null;

        GattObservableCallback Observer(BluetoothDevice device)
        {
            if (!observers.TryGetValue(device.getAddress(), out GattObservableCallback observer))
                observers.Add(device.getAddress(), observer = new GattObservableCallback());
            return observer;
        }

        static Task Read(GattConnection connection, Guid characteristic, Func<byte[], object> decode) => connection.readCharacteristic(CapProtocol.Service, characteristic).onSuccess(v => decode((byte[])v));

        static Task Write(GattConnection connection, Guid characteristic, IEnumerable<byte> value) => connection.writeCharacteristic(CapProtocol.Service, characteristic, value.ToArray());
    }

    /// <summary>Alarm timers from schedules: one per schedule entry, in the slot of its medication.</summary>
    public sealed class TCAlarmScheduler
    {
        public List<object> timersForMedication(TCMedication medication, List<object> schedule) => timersForMedications(new List<object> { medication }, new List<object> { schedule });

        /// <summary>Each pair holds a medication and its schedule.</summary>
        public List<object> timersForMedications(List<object> schedules) => timersForMedications(schedules.Select(p => ((Pair)p).first).ToList(), schedules.Select(p => ((Pair)p).second).ToList());

        public List<object> timersForMedications(List<object> medications, List<object> schedules)
        {
            var timers = new List<object>();
            for (int slot = 0; slot < medications.Count; slot++)
            {
                var entries = ((List<object>)schedules[slot] ?? new List<object>()).Cast<TCScheduleEntry>();
                foreach (TCScheduleEntry entry in entries.OrderBy(e => e.weekday).ThenBy(e => e.timeSinceMidnight))
                    timers.Add(new AlarmTimerCharacteristic(timers.Count, slot, entry.weekday, (int)(entry.timeSinceMidnight / 1000)));
            }
            return timers;
        }
    }

    public class TCDefaultAlarmActions
    {
        /// <summary>Light for a minute, and sound for ten seconds.</summary>
        public static List<object> get() => new List<object> { new AlarmActionCharacteristic(AlarmActionCharacteristic.Light, 60), new AlarmActionCharacteristic(AlarmActionCharacteristic.Sound, 10) };
    }

    public sealed class TCDeviceScanner : GattDeviceScanner
    {
        internal TCDeviceScanner(BluetoothManager bluetoothManager) : base(bluetoothManager)
        {
        }

        /// <summary>Finds caps only: devices that advertise the cap's service.</summary>
        public void startGalvoToDeviceDiscovery(com.lanrofen.sdk.bluetooth.compat.ScanSettingsCompat settings, object callback)
        {
            startDeviceDiscovery(new List<object> { new com.lanrofen.sdk.bluetooth.compat.ScanFilterCompat(CapProtocol.Service) }, settings, callback);
        }

        public void startGalvoToDeviceDiscovery(object callback) => startGalvoToDeviceDiscovery(null, callback);
    }

    /// <summary>A cap's status, by code (the ordinal); a set of statuses is bit coded, bit (1 &lt;&lt; code) for each.</summary>
    public sealed class TCCapStatus : java.lang.Enum
    {
        public static readonly TCCapStatus CapStatusUnknown = new TCCapStatus(nameof(CapStatusUnknown), 0);
        public static readonly TCCapStatus CapStatusClosed = new TCCapStatus(nameof(CapStatusClosed), 1);
        public static readonly TCCapStatus CapStatusOpen = new TCCapStatus(nameof(CapStatusOpen), 2);
        public static readonly TCCapStatus CapStatusOutOfRange = new TCCapStatus(nameof(CapStatusOutOfRange), 3);
        public static readonly TCCapStatus CapStatusIgnored = new TCCapStatus(nameof(CapStatusIgnored), 4);

        TCCapStatus(string name, int ordinal) : base(name, ordinal)
        {
        }

        public static TCCapStatus[] values() => Values<TCCapStatus>();

        public static TCCapStatus valueOf(string name) => ValueOf<TCCapStatus>(name);

        /// <summary>The status with that code; CapStatusUnknown for any other.</summary>
        public static TCCapStatus fromInt(int code) => values().FirstOrDefault(s => s.Ordinal == code) ?? CapStatusUnknown;

        /// <summary>The statuses whose bits are set.</summary>
        public static List<object> listFromInt(int bits) => values().Where(s => Bytes.getBit(bits, s.Ordinal) == 1).Cast<object>().ToList();

        /// <summary>A cap reports its status bits in the low byte; a box one byte per slot, and the list holds the statuses of any slot.</summary>
        public static List<object> listFromLong(long value, TCDeviceType type)
        {
            int bits = (int)(value & 0xff);
            if (type == TCDeviceType.Box)
            {
                for (int slot = 1; slot < 8; slot++)
                    bits |= (int)(value >> (8 * slot) & 0xff);
            }
            return listFromInt(bits);
        }

        /// <summary>One status per byte, by code (as a box reports its slots).</summary>
        public static List<object> listFromBytes(byte[] codes) => codes.Select(code => (object)fromInt(code)).ToList();

        public static long toLong(List<object> statuses) => statuses.Cast<TCCapStatus>().Aggregate(0L, (bits, s) => bits | 1L << s.Ordinal);
    }

    public sealed class TCDeviceType : java.lang.Enum
    {
        public static readonly TCDeviceType Cap = new TCDeviceType(nameof(Cap), 0);
        public static readonly TCDeviceType Box = new TCDeviceType(nameof(Box), 1);

        TCDeviceType(string name, int ordinal) : base(name, ordinal)
        {
        }

        public static TCDeviceType[] values() => Values<TCDeviceType>();

        public static TCDeviceType valueOf(string name) => ValueOf<TCDeviceType>(name);
    }

    public sealed class TCEventType : java.lang.Enum
    {
        public static readonly TCEventType BatteryStatusChanged = new TCEventType(nameof(BatteryStatusChanged), 0);
        public static readonly TCEventType BoxOpenedClosed = new TCEventType(nameof(BoxOpenedClosed), 1);
        public static readonly TCEventType CapOpenedClosed = new TCEventType(nameof(CapOpenedClosed), 2);
        public static readonly TCEventType NewHistoryRecords = new TCEventType(nameof(NewHistoryRecords), 3);

        TCEventType(string name, int ordinal) : base(name, ordinal)
        {
        }

        public static TCEventType[] values() => Values<TCEventType>();

        public static TCEventType valueOf(string name) => ValueOf<TCEventType>(name);
    }

    public sealed class TCNotificationType : java.lang.Enum
    {
        public static readonly TCNotificationType MissedDosage = new TCNotificationType(nameof(MissedDosage), 0);
        public static readonly TCNotificationType OnTimeDosage = new TCNotificationType(nameof(OnTimeDosage), 1);
        public static readonly TCNotificationType SyncRequired = new TCNotificationType(nameof(SyncRequired), 2);

        TCNotificationType(string name, int ordinal) : base(name, ordinal)
        {
        }

        public static TCNotificationType[] values() => Values<TCNotificationType>();

        public static TCNotificationType valueOf(string name) => ValueOf<TCNotificationType>(name);
    }
}
