using System.Linq;
using Com.Lanrofen.Sdk;
using Xunit;

namespace ZennoRex.Tests
{
    public class MedicationTests
    {
        [Fact]
        public void MedicationsAreRegisteredUpdatedListedAndScheduled()
        {
            var phone = new Phone();
            TCMedication aspirin = phone.Register("Aspirin");
            phone.Register("Metformin");
            // Registering assigns the id, and 0 is never assigned.
            Assert.NotEqual(0, aspirin.Id);

            // From copies every field, and only the pill count is changed.
            TCMedication refill = TCMedicationBuilder.From(aspirin).SetPillsRemaining(12).Build();
            // A success leaves Error null.
            Assert.Null(Reply.Of(cb => phone.Medications.UpdateMedication(refill, cb)).Error);
            var found = (TCMedication)Reply.Of(cb => phone.Medications.GetRegisteredMedicationById(aspirin.Id, cb)).Result;
            // Pill counts come back as floats and the allowance as a long.
            Assert.Equal(("Aspirin", 12f, 30f, 1L), (found.Name, found.PillsRemaining, found.PillsPerBottle, found.DosageAllowance));
            // Medications are listed in registration order.
            Assert.Equal(new[] { "Aspirin", "Metformin" }, Reply.Of(cb => phone.Medications.GetRegisteredMedications(cb)).Items<TCMedication>().Select(m => m.Name));

            var entry = new TCScheduleEntry(2, 8 * 3600000L);
            phone.Medications.RegisterScheduleEntry(aspirin.Id, entry, new Reply());
            // The same entry instance comes back, not a copy.
            Assert.Same(entry, Assert.Single(Reply.Of(cb => phone.Medications.GetScheduleByMedicationId(aspirin.Id, cb)).Items<TCScheduleEntry>()));
            phone.Medications.RemoveScheduleEntry(entry.Id, new Reply());
            Assert.Empty(Reply.Of(cb => phone.Medications.GetScheduleByMedicationId(aspirin.Id, cb)).Items<TCScheduleEntry>());
        }

        [Fact]
        public void UnknownIdsAndUnlinkedCapsAreRefused()
        {
            var phone = new Phone();
            Assert.Equal("Unknown medication id 99.", Reply.Of(cb => phone.Medications.GetRegisteredMedicationById(99, cb)).Error);
            Assert.Equal("Unknown medication id 99.", Reply.Of(cb => phone.Medications.RegisterScheduleEntry(99, new TCScheduleEntry(1, 0), cb)).Error);
            Assert.Equal("Unknown medication id 99.", Reply.Of(cb => phone.Monitor.LinkMedication(99, phone.FindCap(), cb)).Error);
            Assert.Equal("No schedule entry 5.", Reply.Of(cb => phone.Medications.RemoveScheduleEntry(5, cb)).Error);

            Assert.Equal("Cap 483920 is not linked.", Reply.Of(cb => phone.Monitor.GetHistory("483920", cb)).Error);
            Assert.Equal("Cap 483920 is not linked.", Reply.Of(cb => phone.Monitor.UnlinkDevice("483920", cb)).Error);
            TCMedication medication = phone.Register("Aspirin");
            // Linking by address needs the cap to be linked as a device first. Linking by
            // BluetoothDevice (as in the monitor tests) does that itself.
            Assert.Equal("No cap at C4:7A:10:00:00:01 is linked.", Reply.Of(cb => phone.Monitor.LinkMedication(medication.Id, phone.Cap.Address, cb)).Error);
            // A cap that was never linked reports Unknown.
            Assert.Equal(TCCapStatus.CapStatusUnknown, Assert.Single(phone.Monitor.GetDeviceStatus(phone.Cap.Address)));

            // The cap is found while in range. Linking after it goes out of range must fail.
            var cap = phone.FindCap();
            phone.Cap.InRange = false;
            Assert.StartsWith("Device C4:7A:10:00:00:01 is not in range", Reply.Of(cb => phone.Monitor.LinkDevice(cap, cb)).Error);
        }
    }
}
