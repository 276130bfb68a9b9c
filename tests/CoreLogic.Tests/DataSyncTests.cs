using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Models;
using CoreLogic.Services;
using CoreLogic.ViewModels;
using COREShared.CoreValue;
using Newtonsoft.Json.Linq;
using StudyServer;
using Xunit;

namespace CoreLogic.Tests
{
    /// <summary>
    /// Study selection and data sync against the study server stand-in.
    /// </summary>
    public class DataSyncTests
    {
        /// <summary>
        /// The groups most tests sync. Files and payments are synced separately where a test needs
        /// them.
        /// </summary>
        private static readonly List<Type> StudyContentAndParticipant = new List<Type> { typeof(DataSyncService.StudySyncElement), typeof(DataSyncService.ContentSyncElement), typeof(DataSyncService.ParticipantSyncElement) };

        /// <summary>
        /// The server running, and the phone set to participant 5 of study 1.
        /// </summary>
        private static async Task<(StudyStore Server, CoreOSBridge Bridge, CoreDBContext Db)> AsParticipant()
        {
            var server = await StudyServerHost.Start();
            var bridge = await Caller.Bridge();
            // Study 1 and participant 5 come from the sample seed.
            await Caller.SelectParticipant(bridge.CoreDBContext, 1, 5);
            return (server, bridge, bridge.CoreDBContext);
        }

        [Fact]
        public async Task SelectingAStudyStoresItsRowsAndFilesAndReselectingSwitchesStudy()
        {
            await StudyServerHost.Start();
            var bridge = await Caller.Bridge();
            var db = bridge.CoreDBContext;
            bridge.authStorage.SaveLogin("insightMhealth_adminUserId", "admin-1", true);
            var vm = new COREViewModel
            {
                COREContext = db,
                AppResources = new[] { "DataSyncModalMessage", "StudySelectionErrorMessage" }.ToDictionary(n => n, n => new AppResource { Name = n, Value = n }),
            };
            var studies = new StudiesViewModel(vm, bridge);

            await studies.GetStudies();
            Assert.Null(studies.ErrorMessage);
            Assert.Equal(new[] { 1, 2 }, studies.Studies.Select(s => s.Id));

            // Study 2 first, then study 1, so the second selection must switch the stored setting
            // and db.StudyID to 1.
            await StudiesViewModel.SelectStudy(vm, studies.Studies[1], bridge);
            await StudiesViewModel.SelectStudy(vm, studies.Studies[0], bridge);

            Assert.Equal(1, (await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.Mobile)).SelectedStudyId);
            Assert.Equal(1, db.StudyID);
            Assert.Equal(new[] { 1, 2 }, (await db.GetStudyStages(1)).Select(s => s.Id).OrderBy(i => i));
            Assert.Equal(3, (await db.GetEventAssessments(0, true)).Count(ea => ea.EventId <= 2));
            Assert.Equal("Downloading your study...", (await db.GetAppResources(1)).Single(r => r.Name == "DataSyncModalMessage").Value);
            Assert.Equal("Welcome to the Daily Mood Study.\n", bridge.fileSystem.LoadText("welcome.txt"));
            // Read from the kept store, not the in-memory one.
            Assert.Equal("Participant", bridge.authStorage.GetPassword("insightMhealth_setupStatus"));
        }

        [Fact]
        public async Task AResponseAnsweredOnThePhoneReachesTheServerOnTheNextSyncAndIsMarkedSynced()
        {
            var (server, bridge, db) = await AsParticipant();
            var sync = new DataSyncService(bridge);
            Assert.True(await sync.SyncData(StudyContentAndParticipant));

            // Answered a while later: the sync takes changes less than a second apart as the same.
            await Task.Delay(1100);
            var answer = new ParticipantRespons { AltId = Guid.NewGuid().ToString(), StudyId = 1, ParticipantId = 5, AssessmentId = 1, QuestionId = 1, ResponseId = 1, ResponseValue = "2", ModifiedDate = DateTime.UtcNow };
            await db.AddParticipantResponses(new List<ParticipantRespons> { answer });
            Assert.True(await sync.SyncData(StudyContentAndParticipant));

            var onServer = server.Find("ParticipantResponses", new[] { ("AltId", answer.AltId) }).Single();
            var onPhone = (await db.GetParticipantResponses(1)).Single(r => r.AltId == answer.AltId);
            // The phone's row takes the Id the server gave it, so a zero Id means the push was not
            // recorded.
            Assert.NotEqual(0, onPhone.Id);
            Assert.Equal(onPhone.Id, (int)onServer["Id"]);
            Assert.Equal("2", onServer["ResponseValue"].ToString());

            // The sync's own record goes up in the same sync: the participant's sync date and the logs.
            Assert.Equal((await db.GetParticipant(5)).LastSyncDate, DateTime.Parse(server.Find("Participants", new[] { ("Id", "5") }).Single()["LastSyncDate"].ToString()));
            Assert.Empty(await db.GetUnsyncedCoreLogs(5));
        }

        [Fact]
        public async Task AnEventScheduledOnTheServerReachesThePhoneBesideOldAndDisabledEvents()
        {
            var (server, bridge, db) = await AsParticipant();
            var sync = new DataSyncService(bridge);
            Assert.True(await sync.SyncData(StudyContentAndParticipant));

            var altId = Guid.NewGuid().ToString();
            // Written straight into the server store, as though scheduled there.
            server.Upsert("ScheduledEvent", JObject.FromObject(new ScheduledEvent { AltId = altId, EventScheduleId = 1, ParticipantId = 5, ScheduledTime = DateTime.UtcNow.AddHours(1), ModifiedDate = DateTime.UtcNow }));
            Assert.True(await sync.SyncData(StudyContentAndParticipant));

            Assert.NotNull(await db.GetScheduledEventByAltId(altId));
        }

        [Fact]
        public async Task WakeTimesSetAndPaymentsChangedOnThePhoneReachTheServer()
        {
            var (server, bridge, db) = await AsParticipant();
            var groups = new List<Type> { typeof(DataSyncService.StudySyncElement), typeof(DataSyncService.ParticipantSyncElement), typeof(DataSyncService.PaymentSyncElement) };
            var earlier = DateTime.UtcNow.AddMinutes(-5);
            var wakeTime = await db.InsertOrUpdateParticipantTime(new ParticipantTime { AltId = Guid.NewGuid().ToString(), ParticipantId = 5, WeekDay = "Tuesday", WakeTime = earlier, SleepTime = earlier.AddHours(15), ModifiedDate = earlier });
            var payment = new Payment { AltId = Guid.NewGuid().ToString(), StudyId = 1, ParticipantId = 5, ScheduledEventAltId = Guid.NewGuid().ToString(), PaymentScheduleId = 1, Status = "Created", Amount = 10, CreatedDate = earlier, ModifiedDate = earlier };
            await db.InsertDbItem(payment);
            // The first sync pushes both new rows; the second must push the changed payment.
            Assert.True(await new DataSyncService(bridge).SyncData(groups));

            payment = (await db.GetPayments()).Single(p => p.AltId == payment.AltId);
            payment.Status = "Queued";
            // ModifiedDate is moved on from five minutes back, so the sync sees the payment as
            // changed.
            payment.ModifiedDate = DateTime.UtcNow;
            await db.UpdateDbItem(payment);
            Assert.True(await new DataSyncService(bridge).SyncData(groups));

            Assert.Equal("Tuesday", server.Find("ParticipantTimes", new[] { ("AltId", wakeTime.AltId) }).Single()["WeekDay"].ToString());
            Assert.Equal("Queued", server.Find("Payment", new[] { ("AltId", payment.AltId) }).Single()["Status"].ToString());
        }

        [Fact]
        public async Task AFileThatFailsToDownloadFailsTheSyncAndArrivesWithTheNextOne()
        {
            var (server, bridge, db) = await AsParticipant();
            Assert.True(await new DataSyncService(bridge).SyncData(StudyContentAndParticipant));
            // Files other tests made on the phone have no bytes in this phone's folder.
            await db.PurgeTable<FileStorage>();
            var files = new List<Type> { typeof(DataSyncService.FileSyncElement) };
            var file = new FileStorage { GUID = Guid.NewGuid(), FileName = "diary-5.txt", Extension = ".txt", CreatedDate = DateTime.UtcNow, ModifiedDate = DateTime.UtcNow };
            file.FileStorageRelationships.Add(new FileStorageRelationship { AltId = Guid.NewGuid(), FileGUID = file.GUID, ParticipantId = 5, CreatedDate = DateTime.UtcNow, ModifiedDate = DateTime.UtcNow });
            server.Upsert("FileStorage", JObject.FromObject(file));

            // The server has the record but not yet the file's bytes.
            Assert.False(await new DataSyncService(bridge).SyncData(files));
            // Nothing is written to the folder when the download fails.
            Assert.Null(bridge.fileSystem.GetPath(file.FileName));

            server.PutFile(file.GUID.ToString(), new byte[] { 1, 2, 3 });
            // The next sync takes the same record again and this time stores its bytes.
            Assert.True(await new DataSyncService(bridge).SyncData(files));
            Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(bridge.fileSystem.GetPath(file.FileName)));
        }

        [Fact]
        public async Task SyncWithTheServerDownReturnsFalse()
        {
            // Stopped first; finally restarts the server so later tests find it running.
            await StudyServerHost.Stop();
            var bridge = await Caller.Bridge();
            await Caller.SelectParticipant(bridge.CoreDBContext, 1, 5);

            try
            {
                // A server that cannot be reached gives false rather than an exception.
                Assert.False(await new DataSyncService(bridge).SyncData(StudyContentAndParticipant));
            }
            finally
            {
                await StudyServerHost.Start();
            }
        }
    }
}
