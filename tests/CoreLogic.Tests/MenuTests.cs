using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Models.Data;
using CoreLogic.ViewModels;
using COREShared.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using static CoreLogic.MenuOption.MenuOptionEnum;

namespace CoreLogic.Tests
{
    /// <summary>
    /// The menu, the test assessment list, the response summaries and the interventions.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public async Task MenuOffersSignInOrStudyOptionsWithBluetoothWhenTheStudyHasIt()
        {
            var db = await TestStore.Db;
            // Feature 15 on study 8401 is what adds the Bluetooth entry below. Study 8402 gets no
            // features.
            if ((await db.GetStudyFeatures(8401)).Count == 0)
                await db.InsertDbItem(new StudyFeature { Id = 8401, StudyId = 8401, FeatureId = 15, ModifiedDate = DateTime.UtcNow });
            // Only ViewSchedule has a resource, giving study[0] its text and icon.
            var resources = new Dictionary<string, AppResource> { ["ViewSchedule"] = new AppResource { Value = "My schedule", Icon = "fa_calendar" } };
            async Task<MenuOption[]> Menu(bool signedIn, int? studyId, int count)
            {
                var menu = new MenuViewModel(new COREViewModel { COREContext = db, isAuthenticated = signedIn, Study = studyId == null ? null : new Study { Id = studyId.Value }, AppResources = resources }, new MemoryAuthStorage());
                // The Bluetooth entry is added once the study's features are read.
                for (var i = 0; i < 50 && menu.Options.Count < count; i++)
                    await Task.Delay(20);
                // Polling is capped at 50 × 20 ms, about one second. If the expected count is
                // never reached, whatever is there is returned and the assertion fails.
                return menu.Options.ToArray();
            }

            Assert.Equal(new[] { Login, PrivacyPolicy }, (await Menu(false, null, 2)).Select(o => o.OptionType));
            Assert.Equal(new[] { SelectStudy, PrivacyPolicy, Logout, ApplicationInfo }, (await Menu(true, null, 4)).Select(o => o.OptionType));
            Assert.Equal(new[] { Login, PrivacyPolicy, BlueToothDevices }, (await Menu(false, 8401, 3)).Select(o => o.OptionType));
            // Asking for 10 when 9 are expected makes the wait run its full second, so a late
            // Bluetooth entry would show up.
            var study = await Menu(true, 8402, 10);
            Assert.Equal(new[] { ViewSchedule, ProcessPayments, TestAssessments, Reschedule, PrivacyPolicy, Logout, ApplicationInfo, UnitTest, ResetApp }, study.Select(o => o.OptionType));
            // Logout has no resource, and its entry's text is "Logout".
            Assert.Equal(("My schedule", "fa_calendar", "Logout"), (study[0].Text, study[0].Icon, study[5].Text));
        }

        [Fact]
        public async Task ChoosingNoStudyLeavesTheAppFree()
        {
            var vm = new COREViewModel { COREContext = await TestStore.Db, AppResources = new Dictionary<string, AppResource> { ["DataSyncModalMessage"] = new AppResource { Value = "Downloading your study..." } } };
            await StudiesViewModel.SelectStudy(vm, null, await Caller.Bridge());
            // Choosing no study must not leave the view model busy.
            Assert.False(vm.Busy);
        }

        [Fact]
        public async Task TestAssessmentsAreGroupedByTheStageOfTheirLiveSchedulesInOrder()
        {
            var db = await TestStore.Db;
            // Inserted only once per store.
            if (await db.GetEventSchedulesByScheduleId(8411) == null)
            {
                await db.InsertDbCollection(new List<EventSchedule> { new EventSchedule { Id = 8411, StageId = 8421, ModifiedDate = DateTime.UtcNow }, new EventSchedule { Id = 8412, StageId = 8422, ModifiedDate = DateTime.UtcNow } });
                await db.InsertDbCollection(new[] { 8431, 8432, 8433, 8434 }.Select(id => new Assessment { Id = id, StudyId = 8401, ModifiedDate = DateTime.UtcNow }).ToList());
                // The archived link of 8434 to stage 8421's schedule must not count, so 8434
                // appears only under 8422.
                await db.InsertDbCollection(new List<EventAssessment> {
                    // 8434 was moved from the first stage's schedule to the second's.
                    new EventAssessment { Id = 8430, EventId = 8411, AssessmentId = 8434, OrderPriority = 0, Archived = true, ModifiedDate = DateTime.UtcNow },
                    new EventAssessment { Id = 8434, EventId = 8412, AssessmentId = 8434, OrderPriority = 3, ModifiedDate = DateTime.UtcNow },
                    new EventAssessment { Id = 8431, EventId = 8411, AssessmentId = 8431, OrderPriority = 2, ModifiedDate = DateTime.UtcNow },
                    new EventAssessment { Id = 8432, EventId = 8412, AssessmentId = 8432, OrderPriority = 1, ModifiedDate = DateTime.UtcNow },
                    new EventAssessment { Id = 8433, EventId = 8411, AssessmentId = 8433, OrderPriority = 1, ModifiedDate = DateTime.UtcNow } });
            }
            var loaded = new TaskCompletionSource<bool>();
            var vm = new TestAssessmentsViewModel(new COREViewModel { COREContext = db });
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(vm.AssessmentsGrouped)) loaded.TrySetResult(true); };
            // Waits at most 5 s for the grouping. A timeout is not asserted, so it shows up as a
            // failure on the lines below.
            await Task.WhenAny(loaded.Task, Task.Delay(5000));

            // Only this test's stages (8421, 8422) are kept, since the store holds other groups.
            var groups = vm.AssessmentsGrouped.Where(g => g.Key > 8420 && g.Key < 8430).ToDictionary(g => g.Key, g => g.Select(a => a.Assessment.Id));
            // Each stage is ordered by OrderPriority: 8433 (1) before 8431 (2), and 8432 (1)
            // before 8434 (3).
            Assert.Equal(new[] { 8433, 8431 }, groups[8421]);
            Assert.Equal(new[] { 8432, 8434 }, groups[8422]);
        }

        [Fact]
        public async Task SummariesListTheAnswersOfTheLastDaysGiven()
        {
            var db = await TestStore.Db;
            if ((await db.GetQuestionByRedcapFieldName("sleep8501")).Count == 0)
            {
                await db.InsertDbItem(new Question { Id = 8501, RedcapFieldName = "sleep8501", ModifiedDate = DateTime.UtcNow });
                // The answers are "6" from today, "" from 1 day ago, "3" from 2 days ago and "9"
                // from 8 days ago. MaxDaysInPast 7 drops "9" and the empty answer is left out,
                // leaving "3" and "6".
                await db.InsertDbCollection(new[] { ("6", 0), ("", 1), ("3", 2), ("9", 8) }.Select(a => new ParticipantRespons { AltId = Guid.NewGuid().ToString(), QuestionId = 8501, ResponseValue = a.Item1, ModifiedDate = DateTime.UtcNow.AddDays(-a.Item2) }).ToList());
            }
            var question = new MobileQuestion { QuestionSettings = new List<QuestionTemplateSetting> { new QuestionTemplateSetting { SettingId = 45, SettingValue = JsonConvert.SerializeObject(new ResponseSummarySetting { QuestionName = "sleep8501", MaxDaysInPast = 7 }) } } };

            Assert.Equal(new[] { "3", "6" }, (await ResponseSummaryViewModel.Create(question, db)).ParticipantResponses.Select(r => r.ResponseValue).OrderBy(v => v));
            Assert.Equal(new[] { "3", "6" }, (await SensorSummaryViewModel.Create(question, db)).ParticipantResponses.Select(r => r.ResponseValue).OrderBy(v => v));
            // With no summary setting, the list stays null rather than empty.
            Assert.Null((await ResponseSummaryViewModel.Create(new MobileQuestion { QuestionSettings = new List<QuestionTemplateSetting>() }, db)).ParticipantResponses);
        }

        [Fact]
        public async Task ABluetoothDeviceThatCannotConnectRaisesAnInterventionNotification()
        {
            // The app's part: Forms started and its Application made.
            Forms.Init();
            // An Application is made only when none is current.
            if (Application.Current == null)
                new Application();
            var broker = new MessageBrokerService();
            broker.Init(await TestStore.Db);
            broker.InitializeInterventions();
            var notified = new List<Messages.Notification>();
            MessagingCenter.Subscribe<Messages.Notification>(this, "Notification", n => notified.Add(n));

            // The subject of the notification is built from the device name, and the message is
            // passed through.
            MessagingCenter.Send(new BluetoothConnectivityMessage { Device = "Band 2", Message = "Turn Bluetooth on." }, "MSBandBluetoothCannotConnect");

            var notification = Assert.Single(notified);
            Assert.Equal(("Cannot connect to Band 2.", "Turn Bluetooth on.", COREShared.CoreValue.Notification.InterventionNotification), (notification.Subject, notification.Message, notification.NotificationType));
            // MessagingCenter holds subscribers weakly. Without this, the broker could be
            // collected before Send and no notification would arrive.
            GC.KeepAlive(broker);
        }
    }
}
