using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Bluetooth;
using Android.Util;
using Com.Lanrofen.Sdk;
using Com.Lanrofen.Sdk.Bluetooth.Gatt;
using Com.Lanrofen.Sdk.Bolts;
using Com.Lanrofen.Sdk.Characteristics;
using Com.Lanrofen.Sdk.Tasks;
using Com.Lanrofen.Sdk.Util;
using Xunit;

namespace ZennoRex.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void CapScanFindsOnlyCapsAndLinkingWritesTheScheduleToTheCap()
        {
            var phone = new Phone();
            var all = new Scan();
            // Plain discovery reports every device. FindCap's discovery must report only the cap.
            phone.Scanner.StartDeviceDiscovery(all);
            phone.Scanner.StopDiscovery(all);
            Assert.Equal(new[] { "Pill cap", "Headphones" }, all.Devices.Select(d => d.Name));
            BluetoothDevice device = phone.FindCap();

            TCMedication medication = phone.Register("Aspirin");
            // An entry is (weekday, milliseconds since midnight). These are registered out of
            // order on purpose.
            phone.Medications.RegisterScheduleEntry(medication.Id, new TCScheduleEntry(4, 20 * 3600000L), new Reply());
            phone.Medications.RegisterScheduleEntry(medication.Id, new TCScheduleEntry(2, 8 * 3600000L), new Reply());
            var linked = (TCDevice)Reply.Of(cb => phone.Monitor.LinkDevice(device, cb)).Result;
            Assert.Equal(("483920", "Pill cap", device.Address), (linked.CapCode, linked.Name, linked.Address));
            var result = (TCLinkResult)Reply.Of(cb => phone.Monitor.LinkMedication(medication.Id, device.Address, cb)).Result;
            Assert.Same(linked, result.Device);
            Assert.Equal("483920", medication.LinkedCapCode);
            // The cap's timers are in seconds and sorted by weekday: 8 h is 28800 s and 20 h is
            // 72000 s.
            Assert.Equal(new[] { (2, 8 * 3600), (4, 20 * 3600) }, phone.Cap.Timers);
            Assert.Equal("02:00:00:00:00:01", phone.Cap.CentralAddress);
            Assert.Same(linked, Assert.Single(Reply.Of(cb => phone.Monitor.GetLinkedDevices(cb)).Items<TCDevice>()));

            // Unlinking by cap code clears the cap's timers and the medication's link.
            Assert.Same(linked, Reply.Of(cb => phone.Monitor.UnlinkDevice("483920", cb)).Result);
            Assert.Empty(phone.Cap.Timers);
            Assert.Null(medication.LinkedCapCode);
        }

        [Fact]
        public void MonitorTellsOpeningsAndSyncsWhatTheCapRecordedOutOfRange()
        {
            var phone = new Phone();
            TCMedication medication = phone.Register("Aspirin");
            var events = new List<string>();
            var updates = new List<TCRecordsUpdateEventArgs>();
            EventHandler<TCEventEventArgs> told = (sender, e) => events.Add(e.P1.ToString());
            phone.Monitor.Event += told;
            phone.Monitor.RecordsUpdate += (sender, e) => updates.Add(e);
            phone.Monitor.Enable(new Java.Lang.Boolean(true));
            // Linking a medication to a BluetoothDevice links the device as well.
            TCDevice linked = ((TCLinkResult)Reply.Of(cb => phone.Monitor.LinkMedication(medication.Id, phone.FindCap(), cb)).Result).Device;
            // Linking the linked cap again keeps its one link.
            Assert.Same(linked, Reply.Of(cb => phone.Monitor.LinkDevice(phone.FindCap(), cb)).Result);
            Assert.Same(linked, Assert.Single(Reply.Of(cb => phone.Monitor.GetLinkedDevices(cb)).Items<TCDevice>()));

            phone.Cap.Open();
            phone.Cap.Close();
            // An open and a close give one event each, then a single NewHistoryRecords.
            Assert.Equal(new[] { "CapOpenedClosed", "CapOpenedClosed", "NewHistoryRecords" }, events);
            Assert.Equal(phone.Cap.Address, Assert.Single(updates).P0.Address);

            phone.Cap.InRange = false;
            Assert.Equal(TCCapStatus.CapStatusOutOfRange, Assert.Single(phone.Monitor.GetDeviceStatus(phone.Cap.Address)));
            // Changes made while out of range reach the phone only when the cap is back in range.
            phone.Cap.BatteryLevel = 15;
            phone.Cap.Open();
            phone.Cap.Close();
            phone.Cap.InRange = true;
            Assert.Equal(TCCapStatus.CapStatusClosed, Assert.Single(linked.Status));
            Assert.Equal(new[] { "NewHistoryRecords", "BatteryStatusChanged" }, events.Skip(3));
            Assert.Equal(2, updates.Count);
            // The 15% reading counts as one low-battery measurement.
            Assert.Equal(1, phone.Monitor.GetLowBatteryMeasurements(phone.Cap.Address));
            IList<TCHistoryRecord> history = Reply.Of(cb => phone.Medications.GetHistory(medication.Id, cb)).Items<TCHistoryRecord>();
            // Record 0 is the initial record at 100% battery. Record 1 is the opening made while
            // out of range.
            Assert.Equal(new[] { (0, (short)100, true), (1, (short)15, false) }, history.Select(r => (r.RecordIndex, r.BatteryLevel, r.IsInitial)));
            Assert.Equal(new[] { 0, 1 }, Reply.Of(cb => phone.Monitor.GetHistory("483920", cb)).Items<TCHistoryRecord>().Select(r => r.RecordIndex));

            phone.Monitor.Event -= told;
            // With the handler removed, this opening adds no event: the count stays at 5.
            phone.Cap.Open();
            Assert.Equal(5, events.Count);
            phone.Monitor.Disable();
            // Once disabled, the monitor delivers no records update for this closing.
            phone.Cap.Close();
            Assert.Equal(2, updates.Count);
        }

        [Fact]
        public void RequestsReadAndWriteTheCapOverItsConnection()
        {
            var phone = new Phone();
            BluetoothDevice device = phone.FindCap();
            TCBluetoothRequests requests = phone.Requests;
            var connection = (GattConnection)TaskUtils.Wait(requests.Connect(device));
            Assert.Equal(device.Address, connection.BluetoothDevice.Address);
            // A wrong code fails, and a write made before authenticating fails too.
            Assert.Throws<IOException>(() => TaskUtils.Wait(requests.Authenticate(connection, "000000")));
            Assert.Throws<IOException>(() => TaskUtils.Wait(requests.WriteEarlyLimit(connection, new EarlyTimeLimitCharacteristic(30))));
            TaskUtils.Wait(requests.Authenticate(connection, "483920"));
            TaskUtils.Wait(requests.WriteEarlyLimit(connection, new EarlyTimeLimitCharacteristic(30)));
            Assert.Equal(30, phone.Cap.EarlyLimitMinutes);
            Assert.Equal("483920", TaskUtils.Wait(requests.ReadCapCode(connection)).ToString());
            Assert.Equal("Pill cap", TaskUtils.Wait(requests.ReadDeviceName(connection)).ToString());
            Assert.Equal(device.Address, TaskUtils.Wait(requests.ReadPeripheralMacAddress(connection)).ToString());

            var changes = new Changes();
            requests.AddCharacteristicChangedListener(device, changes);
            TaskUtils.Wait(requests.EnableCapStatusNotification(connection));
            phone.Cap.Open();
            // The notified value's first byte holds the status bits.
            Assert.Equal(TCCapStatus.CapStatusOpen, Assert.Single(TCCapStatus.ListFromInt(Assert.Single(changes.Seen)[0])));
            Assert.Equal(TCCapStatus.CapStatusOpen, Assert.Single(Reply.Items<TCCapStatus>(TaskUtils.Wait(requests.ReadCapStatus(connection)))));
            phone.Cap.Close();
            phone.Cap.Open();
            phone.Cap.Close();

            var info = (Pair)TaskUtils.Wait(requests.ReadHistoryInfo(connection));
            Assert.Equal(1, ((Java.Lang.Integer)info.Second).IntValue());
            var capture = new Capture();
            CaptureUtils.CaptureTask(capture, requests.ReadHistoryRecords(connection, new HistoryRequestCharacteristic(1, 1)));
            IList<TCHistoryRecord> records = Reply.Items<TCHistoryRecord>(capture.Get());
            Assert.Equal((1, "483920", false), (Assert.Single(records).RecordIndex, records[0].CapCode, records[0].IsInitial));
            Assert.Equal(1, TCHistoryUtils.GetMinRecordsIndex(records));

            TaskUtils.Wait(requests.Disconnect(device));
            // The old connection is unusable after disconnecting.
            Assert.Throws<IOException>(() => TaskUtils.Wait(requests.ReadCapCode(connection)));
        }
    }
}
