// The caller's side of the kit, as an app has it: the kit's objects handed over, and the Callback,
// scan and listener objects the app passes to the kit.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Runtime;
using Com.Lanrofen.Sdk;
using Com.Lanrofen.Sdk.Bluetooth.Gatt;
using Com.Lanrofen.Sdk.Util;
using LanrofenKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZennoRex.Tests
{
    /// <summary>A phone with the kit and one cap (and one other Bluetooth device) in range.</summary>
    class Phone
    {
        public readonly Kit Kit = new Kit();
        public readonly SimulatedCap Cap;
        public readonly TCMedicationManager Medications;
        public readonly TCDeviceMonitor Monitor;
        public readonly TCDeviceScanner Scanner;
        public readonly TCBluetoothRequests Requests;

        public Phone()
        {
            // The cap code "483920" is what the tests authenticate with and link by.
            Cap = Kit.AddCap("C4:7A:10:00:00:01", "Pill cap", "483920");
            // A device that is not a cap, so the cap-only scan has something to leave out.
            Kit.AddDevice("5E:11:22:33:44:55", "Headphones");
            Medications = Get<TCMedicationManager>(Kit.MedicationManager());
            Monitor = Get<TCDeviceMonitor>(Kit.DeviceMonitor());
            Scanner = Get<TCDeviceScanner>(Kit.DeviceScanner());
            Requests = Get<TCBluetoothRequests>(Kit.BluetoothRequests());
        }

        /// <summary>
        /// The wrapper takes over the local reference, so each handle can be wrapped only once.
        /// </summary>
        public static T Get<T>(IntPtr reference) where T : class => Java.Lang.Object.GetObject<T>(reference, JniHandleOwnership.TransferLocalRef);

        public TCMedication Register(string name)
        {
            // 30 pills per bottle, all remaining, one pill per dose, allowance 1.
            TCMedication medication = new TCMedicationBuilder().SetName(name).SetDosageAllowance(1).SetPillsPerBottle(30).SetPillsPerDosage(1).SetPillsRemaining(30).Build();
            Medications.RegisterMedication(medication, new Reply());
            return medication;
        }

        public BluetoothDevice FindCap()
        {
            var scan = new Scan();
            // Discovery is stopped straight away. The cap must already be reported by then, since
            // the scan is read right after.
            Scanner.StartGalvoToDeviceDiscovery(scan);
            Scanner.StopDiscovery(scan);
            return Assert.Single(scan.Devices);
        }
    }

    class Reply : Java.Lang.Object, ICallback
    {
        public Java.Lang.Object Result;
        public string Error;

        /// <summary>
        /// Result and Error are read as soon as the request returns, so the kit must have called
        /// back by then.
        /// </summary>
        public static Reply Of(Action<ICallback> request)
        {
            var reply = new Reply();
            request(reply);
            return reply;
        }

        public void OnSuccess(Java.Lang.Object p0) => Result = p0;

        public void OnError(string p0) => Error = p0;

        public IList<T> Items<T>() => Items<T>(Result);

        /// <summary>
        /// The list's handle stays owned by the Java object it came from.
        /// </summary>
        public static IList<T> Items<T>(Java.Lang.Object list) => JavaList<T>.FromJniHandle(list.Handle, JniHandleOwnership.DoNotTransfer);
    }

    class Scan : Java.Lang.Object, IGattScanCallback
    {
        public List<BluetoothDevice> Devices { get; } = new List<BluetoothDevice>();

        public void OnDeviceFound(BluetoothDevice p0) => Devices.Add(p0);
    }

    class Changes : Java.Lang.Object, GattObservableCallback.ICharacteristicChangedListener
    {
        public List<byte[]> Seen { get; } = new List<byte[]>();

        public void OnCharacteristicChanged(BluetoothGattCharacteristic p0) => Seen.Add(p0.GetValue());
    }

    class LogListener : Java.Lang.Object, TCLog.IListener
    {
        public List<string> Messages { get; } = new List<string>();

        public void OnMessageLogged(int p0, string p1, string p2) => Messages.Add($"{p0} {p1} {p2}");
    }
}
