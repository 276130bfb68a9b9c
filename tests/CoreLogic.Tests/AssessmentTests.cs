using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.ViewModels;
using COREShared.CoreValue;
using Xunit;

namespace CoreLogic.Tests
{
    public class AssessmentTests
    {
        /// <summary>
        /// An event of a questionnaire with three questions; the second is asked only when the
        /// first is answered above 3. A follow-up schedule hangs off the event's schedule. Schedule
        /// 7333's questionnaire draws a value for its second question; 7334's has two single-shot
        /// pages.
        /// </summary>
        static async Task<(AssessmentViewModel Vm, RecordingCoreContext Ctx, MemoryAuthStorage Auth, List<string> Seen)> OpenEvent(string altId, bool loadParticipantResponses, int scheduleId = 7331)
        {
            // The seeded database is shared, so the schedules and questions below are inserted
            // only on the first call.
            var db = await StudyJobSeed.Select(7301, 7311);
            // Each call adds another active stage row for the participant.
            await db.InsertDbItem(new ParticipantStage { AltId = Guid.NewGuid().ToString(), ParticipantId = 7311, StageId = 7321, IsActive = true, StartDate = DateTime.UtcNow, ModifiedDate = DateTime.UtcNow });
            if (await db.GetEventSchedulesByScheduleId(7331) == null)
            {
                await StudyJobSeed.ParticipantSchedules(db, 7301, 7311, 7341,
                    new EventSchedule { Id = 7331, StageId = 7321, ScheduleType = "Fixed", ContentType = "EventSchedule" },
                    new EventSchedule { Id = 7332, StageId = 7321, ScheduleType = "FollowUp", ContentType = "EventSchedule", FollowUpOriginatingEventId = 7331, FollowUpMinutesOffset = 15 },
                    new EventSchedule { Id = 7333, StageId = 7321, ScheduleType = "Fixed", ContentType = "EventSchedule" },
                    new EventSchedule { Id = 7334, StageId = 7321, ScheduleType = "Fixed", ContentType = "EventSchedule" });
                await db.InsertDbCollection(new List<EventAssessment> {
                    new EventAssessment { Id = 7351, EventId = 7331, AssessmentId = 7352, ModifiedDate = DateTime.UtcNow },
                    new EventAssessment { Id = 7353, EventId = 7333, AssessmentId = 7354, ModifiedDate = DateTime.UtcNow },
                    new EventAssessment { Id = 7355, EventId = 7334, AssessmentId = 7356, ModifiedDate = DateTime.UtcNow } });
                await db.InsertDbCollection(new List<Question> {
                    new Question { Id = 7361, AssessmentId = 7352, OrderPriority = 1, QuestionTypeId = (int)QuestionTypeEnum.SingleSelect, RedcapFieldName = "asmood", Text = "Mood?", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7362, AssessmentId = 7352, OrderPriority = 2, QuestionTypeId = (int)QuestionTypeEnum.SingleSelect, RedcapFieldName = "aswhy", BranchingLogic = "[asmood] > 3", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7363, AssessmentId = 7352, OrderPriority = 3, QuestionTypeId = (int)QuestionTypeEnum.SingleSelect, RedcapFieldName = "assleep", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7364, AssessmentId = 7354, OrderPriority = 1, QuestionTypeId = (int)QuestionTypeEnum.SingleSelect, RedcapFieldName = "asenergy", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7365, AssessmentId = 7354, OrderPriority = 2, QuestionTypeId = (int)QuestionTypeEnum.Value, RedcapFieldName = "asdraw", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7366, AssessmentId = 7354, OrderPriority = 3, QuestionTypeId = (int)QuestionTypeEnum.SingleSelect, RedcapFieldName = "asnote", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7367, AssessmentId = 7356, OrderPriority = 1, QuestionTypeId = (int)QuestionTypeEnum.SingleShot, Text = "Breathe in.", ModifiedDate = DateTime.UtcNow },
                    new Question { Id = 7368, AssessmentId = 7356, OrderPriority = 2, QuestionTypeId = (int)QuestionTypeEnum.SingleShot, Text = "Breathe out.", ModifiedDate = DateTime.UtcNow } });
            }
            // Reopening an alt id reuses its existing scheduled event rather than making a second
            // one.
            if (await db.GetScheduledEventByAltId(altId) == null)
            {
                await db.InsertDbItem(new ScheduledEvent { AltId = altId, EventScheduleId = scheduleId, ParticipantId = 7311, ScheduledTime = DateTime.UtcNow, ModifiedDate = DateTime.UtcNow });
            }
            // AssessmentTimeout is 30 minutes; LastQuestionContent supplies the closing page.
            var core = new COREViewModel { COREContext = db, Study = new Study { Id = 7301, AssessmentTimeout = 30 }, Participant = new Participant { Id = 7311 }, AppResources = new Dictionary<string, AppResource> { ["LastQuestionContent"] = new AppResource { Value = "Thank you" } } };
            var bridge = await Caller.Bridge();
            var (ctx, auth) = ((RecordingCoreContext)bridge.coreContext, (MemoryAuthStorage)bridge.authStorage);
            var seen = new List<string>();
            var vm = new AssessmentViewModel(core, altId, false, 7311, bridge, loadParticipantResponses);
            // Assigned, not added, so only this handler records loads.
            vm.OnDataLoaded = (s, e) => seen.Add($"loaded {e.Position}");
            vm.StartCompletion += (s, e) => seen.Add("completing");
            vm.OnComplete += (s, e) => seen.Add("complete");
            vm.OnTimedOut += (s, e) => seen.Add("timed out");
            await vm.Init(false);
            return (vm, ctx, auth, seen);
        }

        [Fact]
        public async Task QuestionnaireSkipsByBranchingSavesAnswersCompletesAndAsksFollowUpAndStageCheck()
        {
            var db = await TestStore.Db;
            var altId = Guid.NewGuid().ToString();
            var (vm, ctx, auth, seen) = await OpenEvent(altId, false);
            // Id 0 is the closing page after the three questions.
            Assert.Equal(new[] { 7361, 7362, 7363, 0 }, vm.Questions.Select(q => q.Id));
            Assert.Contains((nameof(ICoreContext.LogGPS), (object)altId), ctx.Asked.Select(a => (a.Member, a.Args[0])));

            // 2 is not above 3, so Next skips question 7362 and goes from 0 to 2.
            vm.Questions[0].AddParticipantRespons("2");
            await vm.Next();
            Assert.Equal(2, vm.Position);
            Assert.True(vm.Questions[1].wasSkipped);
            // Previous from 2 goes back over the skipped question to 0.
            vm.Questions[2].AddParticipantRespons("7");
            await vm.Previous();
            Assert.Equal(0, vm.Position);
            await vm.Next();
            // Answering again replaces the earlier 7; only "8" is saved.
            vm.Questions[2].AddParticipantRespons("8");
            await vm.Next();

            Assert.Equal(3, vm.Position);
            // Half an hour on, past the study's 30-minute timeout, the completed questionnaire
            // does not time out.
            vm.AssessmentBeginTime = DateTime.UtcNow.AddMinutes(-31);
            await Task.Delay(1500);
            Assert.Equal(new[] { "loaded 0", "loaded 0", "completing", "complete" }, seen);
            var saved = await db.GetParticipantResponsesByScheduledEvent(altId);
            Assert.Equal(new[] { (7361, "2"), (7363, "8") }, saved.OrderBy(r => r.QuestionId).Select(r => (r.QuestionId, r.ResponseValue)));
            Assert.All(saved, r => Assert.Equal((7311, 7301, 7352), (r.ParticipantId, r.StudyId, r.AssessmentId)));
            Assert.NotNull((await db.GetScheduledEventByAltId(altId)).CompletedTime);
            var followUp = Assert.Single(await db.GetScheduledEventsByEventSchedule(7332));
            // The follow-up schedule's 15-minute offset from the completed event.
            Assert.InRange(followUp.ScheduledTime, DateTime.UtcNow.AddMinutes(14), DateTime.UtcNow.AddMinutes(15));
            // The stored assessment state is reset to DateTime.MinValue once the questionnaire
            // completes.
            Assert.Equal(DateTime.MinValue.ToString(), auth.GetPassword("lordeNia_assessmentState", true));
            Assert.Contains((nameof(ICoreContext.ScheduleAlarms), (object)true), ctx.Asked.Select(a => (a.Member, a.Args[0])));
            Assert.Contains((nameof(ICoreContext.ScheduleCheckForStageChange), (object)true), ctx.Asked.Select(a => (a.Member, a.Args[0])));
        }

        [Fact]
        public async Task ReopeningWithEarlierAnswersMovesThemToANewEventAndResumesAfterTheLastAnswer()
        {
            var db = await TestStore.Db;
            var altId = Guid.NewGuid().ToString();
            var (first, _, _, _) = await OpenEvent(altId, false);
            // 5 is above 3, so the branching question 7362 follows at Position 1.
            first.Questions[0].AddParticipantRespons("5");
            await first.Next();
            Assert.Equal(1, first.Position);

            // Loading earlier answers disables the old event and carries its answers to a new alt
            // id.
            var (vm, ctx, _, seen) = await OpenEvent(altId, true);
            Assert.NotEqual(altId, vm.ScheduledEventAltId);
            Assert.True((await db.GetScheduledEventByAltId(altId)).DisabledFlag);
            Assert.Equal("5", Assert.Single(vm.Questions[0].ParticipantResponses).ResponseValue);
            // Only one load is seen, at position 1, right after the last answered question.
            Assert.Equal(new[] { "loaded 1" }, seen);
            Assert.Contains((nameof(ICoreContext.LogGPS), (object)vm.ScheduledEventAltId), ctx.Asked.Select(a => (a.Member, a.Args[0])));
        }

        [Fact]
        public async Task GoingBackOverPagesNotAskedAndOnAgainKeepsOneDrawnValueAndShowsProgress()
        {
            var db = await TestStore.Db;
            var altId = Guid.NewGuid().ToString();
            var (vm, _, _, _) = await OpenEvent(altId, false, 7333);
            // The drawn-value page is never shown, so Next goes from 0 straight to 2 and Previous
            // back to 0.
            vm.Questions[0].AddParticipantRespons("4");
            await vm.Next();
            await vm.Previous();
            await vm.Next();

            Assert.Equal(2, vm.Position);
            // Passing the value page twice still leaves one drawn value, and it matches the saved
            // row.
            var drawn = Assert.Single(vm.Questions[1].ParticipantResponses);
            Assert.Equal(drawn.ResponseValue, Assert.Single(await db.GetParticipantResponsesByScheduledEvent(altId), r => r.QuestionId == 7365).ResponseValue);

            // No page of this one counts toward progress.
            var (shots, _, _, _) = await OpenEvent(Guid.NewGuid().ToString(), false, 7334);
            await shots.Next();
            await shots.Previous();
            // Single-shot pages leave progress at 0, and Previous returns to the first page.
            Assert.Equal((0, 0d), (shots.Position, shots.Progress));
        }
    }
}
