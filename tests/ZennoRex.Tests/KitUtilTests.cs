using System;
using System.Collections.Generic;
using System.Linq;
using Com.Lanrofen.Sdk;
using Com.Lanrofen.Sdk.Util;
using Xunit;

namespace ZennoRex.Tests
{
    public class KitUtilTests
    {
        [Fact]
        public void SchedulerMakesOneTimerPerEntryInItsMedicationsSlot()
        {
            TCMedication a = new TCMedicationBuilder().SetName("A").Build();
            TCMedication b = new TCMedicationBuilder().SetName("B").Build();
            var morning = new TCScheduleEntry(2, 8 * 3600000L);
            // (20 × 60 + 30) × 60000 = 73,800,000 ms, which is 20:30.
            var evening = new TCScheduleEntry(2, (20 * 60 + 30) * 60000L);
            var sunday = new TCScheduleEntry(1, 9 * 3600000L);
            var timers = new TCAlarmScheduler().TimersForMedications(new[] { a, b }, new IList<TCScheduleEntry>[] { new[] { evening, morning }, new[] { sunday } });
            // The slot is the medication's index. Timers are sorted by time within a slot and
            // numbered across slots.
            Assert.Equal(new[] { "timer 0: slot 0, weekday 2 at 08:00", "timer 1: slot 0, weekday 2 at 20:30", "timer 2: slot 1, weekday 1 at 09:00" }, timers.Select(t => t.ToString()));
            Assert.Equal(2, new TCAlarmScheduler().TimersForMedication(a, new[] { morning, evening }).Count);
            Assert.Equal(new[] { "light for 60 s", "sound for 10 s" }, TCDefaultAlarmActions.Get().Select(action => action.ToString()));
        }

        [Fact]
        public void CapStatusesAreBitCoded()
        {
            TCCapStatus open = TCCapStatus.CapStatusOpen;
            Assert.Same(open, TCCapStatus.CapStatusOpen);
            Assert.Same(open, TCCapStatus.ValueOf("CapStatusOpen"));
            // Each status is one bit: open is 4 and out of range is 8, so 4 + 8 = 12.
            Assert.Equal(12, TCCapStatus.ToLong(new[] { open, TCCapStatus.CapStatusOutOfRange }));
            Assert.Equal(new[] { open, TCCapStatus.CapStatusOutOfRange }, TCCapStatus.ListFromInt(12));
            Assert.Equal(TCCapStatus.CapStatusClosed, TCCapStatus.FromInt(1));
            // 9 is not one status bit, so it maps to Unknown.
            Assert.Equal(TCCapStatus.CapStatusUnknown, TCCapStatus.FromInt(9));
            Assert.Equal(new[] { TCCapStatus.CapStatusClosed, open }, TCCapStatus.ListFromBytes(new byte[] { 1, 2 }));
            const long word = 0x1000_0000_0000_0004;
            // The high bit counts only for a box, where it means Ignored. For a cap, only the open
            // bit is read.
            Assert.Equal(new[] { open }, TCCapStatus.ListFromLong(word, TCDeviceType.Cap));
            Assert.Equal(new[] { open, TCCapStatus.CapStatusIgnored }, TCCapStatus.ListFromLong(word, TCDeviceType.Box));
            Assert.Equal(5, TCCapStatus.Values().Length);
            Assert.Throws<ArgumentException>(() => TCCapStatus.ValueOf("Lost"));
        }

        [Fact]
        public void LogGivesLoggableMessagesToTheListener()
        {
            var log = new LogListener();
            TCLog.SetListener(log);
            // Debug level, so the verbose line is dropped.
            TCLog.LogLevel = TCLog.Debug;
            try
            {
                TCLog.V("hidden");
                TCLog.D("cap %s has %d pills left", new Java.Lang.Integer(7), new Java.Lang.Integer(3));
                TCLog.E(new Java.Lang.Integer(42));
                var value = new Java.Lang.Integer(5);
                // LogReturn hands back its value and logs "read: 5" at debug level.
                Assert.Same(value, TCLog.LogReturn(value, null, "read"));
                Assert.False(TCLog.IsLoggable(TCLog.Verbose));
                // Levels follow Android's numbering: 3 is debug and 6 is error.
                Assert.Equal(new[] { "3 TCLog cap 7 has 3 pills left", "6 TCLog 42", "3 TCLog read: 5" }, log.Messages);
            }
            finally
            {
                // The listener and level are static, so they are reset even when an assert fails.
                TCLog.SetListener(null);
                TCLog.LogLevel = TCLog.Info;
            }
        }

        [Fact]
        public void ConversionsReadBitsUnsignedBytesLocalDatesAndMissingIndexes()
        {
            Assert.Equal((sbyte)1, Bytes.GetBit(0b100, 2));
            Assert.Equal((sbyte)0, Bytes.GetBit(0b100L, 1));
            Assert.Equal("00FF7A", Bytes.ToHexString(new byte[] { 0, 255, 0x7a }));
            // Signed values read as unsigned: -1 byte is 255, -56 is 256 - 56 = 200, and -1 int is
            // 2^32 - 1.
            Assert.Equal(255, Bytes.ToInt(-1));
            Assert.Equal(200L, Bytes.ToLong((sbyte)-56));
            Assert.Equal(4294967295L, Bytes.ToLong(-1));
            Assert.Equal((short)128, Bytes.ToShort(-128));

            var tuesday = new DateTime(2024, 3, 5, 8, 30, 0, DateTimeKind.Local);
            var date = new Java.Util.Date(new DateTimeOffset(tuesday).ToUnixTimeMilliseconds());
            // 08:30 is 30,600,000 ms after midnight.
            Assert.Equal((8 * 60 + 30) * 60000L, DateUtils.TimeSinceMidnight(date));
            // Weekdays count Sunday as 1, so Tuesday is 3.
            Assert.Equal(3, DateUtils.Weekday(date));

            // The gaps in 0..9 around 2, 3 and 7 come back as inclusive ranges.
            var missing = TCHistoryUtils.GetMissingIndexes(0, 9, new[] { 2, 3, 7 }.Select(i => new Java.Lang.Integer(i)).ToList());
            Assert.Equal(new[] { "0-1", "4-6", "8-9" }, missing.Select(p => $"{((Java.Lang.Integer)p.First).IntValue()}-{((Java.Lang.Integer)p.Second).IntValue()}"));
        }
    }
}
