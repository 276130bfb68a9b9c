// Example caller of the cap-kit binding (assembly ZennoRex): it gets the kit's medication manager,
// device monitor and scanner (the kit stand-in hands them over as JNI references), builds and
// registers a medication with a dose time, scans for the simulated cap and links it to the
// medication, opens the cap once, and prints the medications, the link and the cap's history.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Runtime;
using Com.Lanrofen.Sdk;
using Com.Lanrofen.Sdk.Bluetooth.Gatt;
using LanrofenKit;

namespace CapKitExample
{
    static class Program
    {
        static void Main()
        {
            var kit = new Kit();
            SimulatedCap cap = kit.AddCap("C4:7A:10:00:00:01", "Pill cap", "483920");
            kit.AddDevice("5E:11:22:33:44:55", "Headphones");
            // TransferLocalRef hands the local JNI reference to the wrapper, so the raw handle
            // must not be used again.
            var medications = Java.Lang.Object.GetObject<TCMedicationManager>(kit.MedicationManager(), JniHandleOwnership.TransferLocalRef);
            var monitor = Java.Lang.Object.GetObject<TCDeviceMonitor>(kit.DeviceMonitor(), JniHandleOwnership.TransferLocalRef);
            var scanner = Java.Lang.Object.GetObject<TCDeviceScanner>(kit.DeviceScanner(), JniHandleOwnership.TransferLocalRef);

            TCMedication medication = new TCMedicationBuilder().SetName("Metformin").SetDosageAllowance(2).SetPillsPerBottle(60).SetPillsPerDosage(1).SetPillsRemaining(60).Build();
            medications.RegisterMedication(medication, new Reply());
            // The time is 8 hours in milliseconds: 8 × 3600 × 1000 = 28 800 000.
            medications.RegisterScheduleEntry(medication.Id, new TCScheduleEntry(2, 8 * 3600 * 1000L), new Reply());

            var scan = new Scan();
            scanner.StartGalvoToDeviceDiscovery(scan);
            scanner.StopDiscovery(scan);
            // Devices are collected only through the callback between start and stop; if none was
            // reported, indexing throws.
            BluetoothDevice device = scan.Devices[0];
            Console.WriteLine($"Found {device.Name} at {device.Address}");

            // Attached before the cap is opened, so the records from the open and close below are
            // printed.
            monitor.RecordsUpdate += (sender, e) => Console.WriteLine($"New records from {e.P0.Address}: {e.P1}");
            monitor.Enable();
            var link = new Reply();
            monitor.LinkMedication(medication.Id, device, link);
            // If the kit answered through OnError, Result stays null and the member access below
            // throws.
            var result = (TCLinkResult)link.Result;
            Console.WriteLine($"Linked {result.Medication.Name} to cap {result.Device.CapCode} ({result.Device.Name}), status {string.Join(", ", monitor.GetDeviceStatus(device.Address))}");

            cap.Open();
            cap.Close();

            Console.WriteLine("Medications:");
            var registered = new Reply();
            medications.GetRegisteredMedications(registered);
            foreach (TCMedication m in registered.Items<TCMedication>())
                Console.WriteLine($"  {m.Id} {m.Name}: {m.PillsRemaining} of {m.PillsPerBottle} pills, {m.PillsPerDosage} a dose, cap {m.LinkedCapCode}");

            Console.WriteLine($"History of cap {cap.CapCode}:");
            var history = new Reply();
            monitor.GetHistory(cap.CapCode, history);
            foreach (TCHistoryRecord r in history.Items<TCHistoryRecord>())
                Console.WriteLine($"  record {r.RecordIndex}: closed {DateTimeOffset.FromUnixTimeMilliseconds(r.CloseDate).ToLocalTime():HH:mm:ss} after {r.OpenDuration} s, battery {r.BatteryLevel} %, {r.Temperature} °C, medication {r.MedicationId}");
        }
    }

    /// <summary>The kit answers a request through its Callback; this one keeps the answer.</summary>
    class Reply : Java.Lang.Object, ICallback
    {
        public Java.Lang.Object Result;

        public void OnSuccess(Java.Lang.Object p0) => Result = p0;

        public void OnError(string p0) => Console.WriteLine("The kit refused: " + p0);

        /// <summary>
        /// DoNotTransfer leaves the handle owned by Result; a null Result throws here.
        /// </summary>
        public IList<T> Items<T>() => JavaList<T>.FromJniHandle(Result.Handle, JniHandleOwnership.DoNotTransfer);
    }

    class Scan : Java.Lang.Object, IGattScanCallback
    {
        public List<BluetoothDevice> Devices { get; } = new List<BluetoothDevice>();

        public void OnDeviceFound(BluetoothDevice p0) => Devices.Add(p0);
    }
}
