using System;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using COREShared.CoreValue;
using COREShared.Models;
using Newtonsoft.Json;
using Xunit;

namespace CoreLogic.Tests
{
    /// <summary>
    /// Rows as a sync leaves them, for the study jobs' tests.
    /// </summary>
    public static class StudyJobSeed
    {
        /// <summary>
        /// Selects the study and participant in the one mobile setting row, and clears the stage
        /// history: the stage check reads the whole ParticipantStage table as the participant's.
        /// </summary>
        public static async Task<CoreDBContext> Select(int studyId, int participantId)
        {
            // The store is shared by every test that calls this, so each test uses its own study
            // and participant ids.
            var db = await TestStore.Db;
            await Caller.SelectParticipant(db, studyId, participantId);
            await db.PurgeTable<ParticipantStage>();
            return db;
        }

        /// <summary>
        /// Fills in the study id, the archive flag and the modified time, so callers set only the
        /// id, the number and the end rule of each stage.
        /// </summary>
        public static async Task Stages(CoreDBContext db, int studyId, params StudyStage[] stages)
        {
            foreach (var stage in stages)
            {
                stage.StudyId = studyId;
                stage.Archived = false;
                stage.ModifiedDate = DateTime.UtcNow;
                await db.InsertDbItem(stage);
            }
        }

        /// <summary>
        /// The participant in one group, the schedules linked to it, and wake 08:00 / sleep 22:00
        /// local on every weekday.
        /// </summary>
        public static async Task ParticipantSchedules(CoreDBContext db, int studyId, int participantId, int groupId, params EventSchedule[] schedules)
        {
            // The membership row takes the group id as its own id, so one group id serves one
            // participant per run.
            await db.InsertDbItem(new GroupMembership { Id = groupId, StudyId = studyId, ParticipantId = participantId, GroupId = groupId, ModifiedDate = DateTime.UtcNow });
            foreach (var schedule in schedules)
            {
                schedule.ModifiedDate = DateTime.UtcNow;
                await db.InsertDbItem(schedule);
                // The link row takes the schedule's id as its own, so schedule ids must not repeat
                // within a run.
                await db.InsertDbItem(new GroupEventSchedule { Id = schedule.Id, StudyId = studyId, EventScheduleId = schedule.Id, GroupId = groupId, ModifiedDate = DateTime.UtcNow });
            }
            foreach (var day in Enum.GetNames(typeof(DayOfWeek)))
            {
                // One row per name from Sunday to Saturday. The times are local clock times stored
                // as UTC: at UTC+2, 08:00 local is stored as 06:00.
                await db.InsertDbItem(new ParticipantTime { AltId = Guid.NewGuid().ToString(), ParticipantId = participantId, WeekDay = day, ModifiedDate = DateTime.UtcNow, WakeTime = DateTime.Today.AddHours(8).ToUniversalTime(), SleepTime = DateTime.Today.AddHours(22).ToUniversalTime() });
            }
        }

        public static async Task Answer(CoreDBContext db, int questionId, string field, string value, string scheduledEventAltId = null)
        {
            // Adds the question only when no question under this field has this id, so later
            // answers to the same question reuse the row.
            if ((await db.GetQuestionByRedcapFieldName(field)).All(q => q.Id != questionId))
            {
                await db.InsertDbItem(new Question { Id = questionId, RedcapFieldName = field, ModifiedDate = DateTime.UtcNow });
            }
            await db.InsertDbItem(new ParticipantRespons { AltId = Guid.NewGuid().ToString(), QuestionId = questionId, ResponseValue = value, ScheduledEventAltId = scheduledEventAltId, ModifiedDate = DateTime.UtcNow });
        }
    }

    public class SchedulerTests
    {
        [Fact]
        public async Task ParticipantEntersStageOnePlansWakeWindowAsksAlarmsAndMovesOnWhenDurationEnds()
        {
            var db = await StudyJobSeed.Select(7101, 7111);
            await StudyJobSeed.Stages(db, 7101, new StudyStage { Id = 7121, StageNumber = 1, DurationInDays = 2 }, new StudyStage { Id = 7122, StageNumber = 2 });
            var days = new EventSchedule { Id = 7131, StageId = 7121, ScheduleType = "Fixed", ContentType = "EventSchedule", DayType = "RelativeDays", FixedTimeType = "Wake_Time", TimeOffset = 60, Sunday = true, Monday = true, Tuesday = true, Wednesday = true, Thursday = true, Friday = true, Saturday = true };
            var random = new EventSchedule { Id = 7132, StageId = 7121, ScheduleType = "Random", ContentType = "EventSchedule", DayType = "RelativeDays", OccurencesPerDate = 3, Sunday = true, Monday = true, Tuesday = true, Wednesday = true, Thursday = true, Friday = true, Saturday = true };
            var sensor = new EventSchedule { Id = 7133, StageId = 7121, ScheduleType = "Sensor Data", ContentType = "Passive", DayType = "RelativeDays", FixedTimeType = "Sleep_Time", TimeOffset = -60, Sunday = true, Monday = true, Tuesday = true, Wednesday = true, Thursday = true, Friday = true, Saturday = true };
            await StudyJobSeed.ParticipantSchedules(db, 7101, 7111, 7141, days, random, sensor);
            await db.InsertDbItem(new EventScheduleSetting { Id = 7134, EventScheduleId = 7133, SettingId = (int)COREShared.CoreValue.Setting.SensorData, SettingValue = JsonConvert.SerializeObject(new SensorReadSetting { RepeatCount = 3, SensorReadSpeedInMS = 600000 }), ModifiedDate = DateTime.UtcNow });
            var ctx = new RecordingCoreContext();
            var scheduler = new SchedulerService(db);
            var now = DateTime.UtcNow;

            // Entering stage one from an empty history gives (true, false, true). Moving on from
            // an ended stage later gives (true, true, true).
            Assert.Equal((true, false, true), await scheduler.CheckForStageChange(ctx, now));

            var stage1 = Assert.Single(await db.GetParticipantStages(7111));
            Assert.True(stage1.IsActive);
            Assert.Equal(7121, stage1.StageId);
            // DurationInDays = 2 puts the end two days after the check time passed in, not after
            // the clock.
            Assert.Equal(now.AddDays(2), stage1.EndDate.Value, TimeSpan.FromSeconds(1));
            var planned = (await db.GetScheduledEvents(now.AddDays(-1), now.AddDays(3))).Where(e => e.EventScheduleId == 7131 || e.EventScheduleId == 7132).ToList();
            // A two-day stage holds the daily wake-time event twice, one hour after waking.
            Assert.Equal(2, planned.Count(e => e.EventScheduleId == 7131));
            // Wake_Time 08:00 local plus TimeOffset 60 minutes is 09:00 local.
            Assert.All(planned.Where(e => e.EventScheduleId == 7131), e => Assert.Equal(TimeSpan.FromHours(9), e.ScheduledTime.ToLocalTime().TimeOfDay));
            // Random times must also fall between the seeded wake time (08:00) and sleep time
            // (22:00).
            Assert.All(planned, e => Assert.InRange(e.ScheduledTime.ToLocalTime().TimeOfDay, TimeSpan.FromHours(8), TimeSpan.FromHours(22)));
            Assert.All(planned, e => Assert.InRange(e.ScheduledTime, now, stage1.EndDate.Value));
            // OccurencesPerDate = 3 caps the random schedule at three events a local day. The
            // wake-time schedule has one.
            Assert.All(planned.GroupBy(e => (e.EventScheduleId, e.ScheduledTime.ToLocalTime().Date)), day => Assert.InRange(day.Count(), 1, 3));

            await scheduler.AddScheduledEventAlarms(null, ctx);
            // Alarms cover only the next 24 hours, so events on the stage's second day must not
            // have one yet.
            var due = planned.Where(e => e.ScheduledTime < now.AddDays(1)).Select(e => e.AltId).OrderBy(a => a);
            // A missing second argument gives a null repeat.
            var alarms = ctx.Asked.Where(a => a.Member == nameof(ICoreContext.ScheduleEvent)).Select(a => (Event: (ScheduledEvent)a.Args[0], RepeatMinutes: a.Args.Skip(1).Cast<int?>().FirstOrDefault())).ToList();
            Assert.Equal(due, alarms.Where(a => a.Event.EventScheduleId == 7131 || a.Event.EventScheduleId == 7132).Select(a => a.Event.AltId).OrderBy(a => a));
            // A sensor schedule keeps one read a day; its alarm repeats at the read interval.
            var reads = (await db.GetScheduledEvents(now.AddDays(-1), now.AddDays(3))).Where(e => e.EventScheduleId == 7133).ToList();
            Assert.InRange(reads.Count, 1, 3);
            // SensorReadSpeedInMS 600000 is 10 minutes, so the repeat is 10.
            Assert.Equal(reads.Where(e => e.ScheduledTime < now.AddDays(1)).Select(e => (e.AltId, (int?)10)), alarms.Where(a => a.Event.EventScheduleId == 7133).Select(a => (a.Event.AltId, a.RepeatMinutes)));

            // One minute past the end date is enough to close the stage. The check takes the time
            // as an argument rather than reading the clock.
            Assert.Equal((true, true, true), await scheduler.CheckForStageChange(ctx, stage1.EndDate.Value.AddMinutes(1)));
            var stages = await db.GetParticipantStages(7111);
            Assert.False(stages.Single(s => s.StageId == 7121).IsActive);
            var stage2 = stages.Single(s => s.IsActive);
            Assert.Equal(7122, stage2.StageId);
            // Stage two starts at stage one's end date, not at the time of the check that moved it
            // on.
            Assert.Equal(stage1.EndDate, stage2.StartDate);
        }

        [Fact]
        public async Task StageEndsWhenItsFormulaHoldsAndBranchesByStageSetting()
        {
            var db = await StudyJobSeed.Select(7201, 7211);
            await StudyJobSeed.Stages(db, 7201, new StudyStage { Id = 7221, StageNumber = 1, EndDateFormula = "[stagedone] = 1" }, new StudyStage { Id = 7222, StageNumber = 2 }, new StudyStage { Id = 7223, StageNumber = 3 });
            // The branch names stage 7223, so when its logic holds, stage number 2 is skipped.
            await db.InsertDbItem(new StageSetting { Id = 7231, StageId = 7221, StudyId = 7201, SettingId = 23, SettingValue = JsonConvert.SerializeObject(new StageSettingBranchingLogic { StageId = 7223, BranchingLogic = "[stagedone] = 1" }), ModifiedDate = DateTime.UtcNow });
            var ctx = new RecordingCoreContext();
            var scheduler = new SchedulerService(db);

            Assert.Equal((true, false, true), await scheduler.CheckForStageChange(ctx, DateTime.UtcNow));
            // Unanswered, the formula does not hold: the stage stays open.
            Assert.Equal((false, false, false), await scheduler.CheckForStageChange(ctx, DateTime.UtcNow));
            Assert.Equal(7221, (await db.GetParticipantStages(7211)).Single(s => s.IsActive).StageId);

            // This one answer makes both the end formula and the branching logic hold.
            await StudyJobSeed.Answer(db, 7241, "stagedone", "1");
            Assert.Equal((true, true, true), await scheduler.CheckForStageChange(ctx, DateTime.UtcNow));
            // The branch target comes before the next stage number.
            Assert.Equal(7223, (await db.GetParticipantStages(7211)).Single(s => s.IsActive).StageId);
        }
    }
}
