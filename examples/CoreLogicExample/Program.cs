// Example caller of CoreLogic, the study app's shared logic: it hands in the platform services
// through CoreOSBridge, points CoreLogic at the study server stand-in (started here on a free port,
// unless CORE_BASE_URL names one already running), signs in as the sample admin user, lists and
// selects a study, chooses its participant and syncs, runs the stage check and plans the alarms,
// answers one questionnaire, sends the answers up, and prints what it did.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic;
using CoreLogic.Interfaces;
using CoreLogic.Models;
using CoreLogic.Services;
using CoreLogic.ViewModels;
using COREShared.CoreValue;
using SQLitePCL;

namespace CoreLogicExample
{
    static class Program
    {
        static async Task Main()
        {
            Microsoft.AspNetCore.Builder.WebApplication server = null;
            if (Environment.GetEnvironmentVariable("CORE_BASE_URL") == null)
            {
                // Port 0 makes the system pick a free port; the listener is stopped so the server
                // can bind it.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
                listener.Stop();
                Environment.SetEnvironmentVariable("CORE_BASE_URL", url);
                server = StudyServer.Program.Build(new[] { "--urls", url, "--seed", Path.Combine(AppContext.BaseDirectory, "sample-seed.json"), "--Logging:LogLevel:Default=Warning" });
                await server.StartAsync();
            }
            Console.WriteLine($"Study server: {Environment.GetEnvironmentVariable("CORE_BASE_URL")}");

            // A fresh folder per run gives an empty database each time; it is not removed
            // afterwards.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"core-example-{Guid.NewGuid():N}")).FullName;
            var platform = new Platform(folder);
            // One Platform object fills four roles; the remaining services are left null.
            var bridge = new CoreOSBridge(null, platform, null, platform, platform, platform, null, null);
            // The context is built from the bridge first, then handed back to it, so this order is
            // required.
            var db = await CoreDBContext.GetCoreDBContext(bridge);
            bridge.AssignDBContext(db);
            Console.WriteLine($"Phone store: {platform.GetPath()}");

            // Signed in as the sample admin user, who lists studies; the app's own texts stand
            // until the study's are downloaded.
            platform.SaveLogin("insightMhealth_adminUserId", "admin-1", true);
            var app = new COREViewModel { COREContext = db, isAuthenticated = true, AppResources = new[] { "DataSyncModalMessage", "StudySelectionErrorMessage" }.ToDictionary(n => n, n => new AppResource { Name = n, Value = n }) };
            var studies = new StudiesViewModel(app, bridge);
            await studies.GetStudies();
            Console.WriteLine($"Studies: {string.Join(", ", studies.Studies.Select(s => $"{s.Id} {s.Name}"))}");
            // First throws if the server lists no studies.
            var study = studies.Studies.First();
            await StudiesViewModel.SelectStudy(app, study, bridge);
            // ToDictionary throws if two resources share a name.
            app.AppResources = (await db.GetAppResources(study.Id)).ToDictionary(r => r.Name);
            Console.WriteLine($"Selected {study.Name}: {(await db.GetStudyStages(study.Id)).Count} stages, {(await db.GetEventSchedules()).Count} event schedules");

            // The participant on this phone, the one who joined last, and the times they wake and
            // sleep on each day.
            var participant = (await db.GetParticipants(study.Id)).OrderBy(p => p.Id).Last();
            app.Participant = participant;
            var setting = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.Mobile);
            // The chosen participant is stored in the app, the mobile setting and the database
            // context alike.
            setting.SelectedParticipantId = participant.Id;
            await db.EditCoreSetting(CoreSettingEnum.Mobile, setting);
            db.ParticipantId = participant.Id;
            platform.SaveLogin("insightMhealth_setupStatus", "Complete");
            // Both syncs pass all three element types, so study, content and participant data move
            // each time.
            var everything = new List<Type> { typeof(DataSyncService.StudySyncElement), typeof(DataSyncService.ContentSyncElement), typeof(DataSyncService.ParticipantSyncElement) };
            Console.WriteLine($"Participant {participant.Id} ({participant.Alias}) synced: {await new DataSyncService(bridge).SyncData(everything)}, {(await db.GetMobileAssessments()).Count} assessment(s)");
            foreach (var day in Enum.GetNames(typeof(DayOfWeek)))
                await db.InsertOrUpdateParticipantTime(new ParticipantTime { AltId = Guid.NewGuid().ToString(), ParticipantId = participant.Id, WeekDay = day, WakeTime = DateTime.Today.AddHours(8).ToUniversalTime(), SleepTime = DateTime.Today.AddHours(22).ToUniversalTime(), ModifiedDate = DateTime.UtcNow });

            var scheduler = new SchedulerService(db);
            var (newStage, stageEnded, reschedule) = await scheduler.CheckForStageChange(platform, DateTime.UtcNow);
            Console.WriteLine($"Stage check: new stage {newStage}, stage ended {stageEnded}, reschedule {reschedule}");
            foreach (var stage in await db.GetParticipantStages(participant.Id))
                Console.WriteLine($"  stage {stage.StageId}: {stage.StartDate:u} to {stage.EndDate:u}{(stage.IsActive ? ", active" : "")}");
            await scheduler.AddScheduledEventAlarms(null, platform);

            // The first event planned from today on, opened as when its alarm goes off.
            var planned = (await db.GetScheduledEvents()).Where(e => e.CompletedTime == null).OrderBy(e => e.ScheduledTime).ToList();
            Console.WriteLine($"Events planned: {planned.Count}");
            // UtcNow.Date is midnight UTC, so an event earlier today still counts; First throws if
            // none remains.
            var scheduledEvent = planned.First(e => e.ScheduledTime >= DateTime.UtcNow.Date);
            var done = new TaskCompletionSource<bool>();
            var questionnaire = new AssessmentViewModel(app, scheduledEvent.AltId, false, participant.Id, bridge, false)
            {
                OnDataLoaded = (s, e) => { },
            };
            questionnaire.StartCompletion += (s, e) => Console.WriteLine("  saving the answers");
            // TrySetResult lets OnComplete fire more than once without throwing.
            questionnaire.OnComplete += (s, e) => done.TrySetResult(true);
            await questionnaire.Init(false);
            Console.WriteLine($"Questionnaire of the event at {scheduledEvent.ScheduledTime:u}:");
            // Every question but the last gets its first offered response unless one is already
            // given; the last is only printed.
            while (!done.Task.IsCompleted && questionnaire.Position < questionnaire.Questions.Count - 1)
            {
                var question = questionnaire.Questions[questionnaire.Position];
                var answer = question.MobileResponses?.FirstOrDefault();
                // Questions with no offered responses are passed over unanswered.
                if (answer != null && !question.ParticipantResponses.Any())
                    question.AddParticipantRespons(answer.Value, answer.Id);
                Console.WriteLine($"  {question.Text} {string.Join(", ", question.ParticipantResponses.Select(r => r.ResponseValue))}");
                await questionnaire.Next();
            }
            Console.WriteLine($"  {questionnaire.Questions.Last().Text}");
            await done.Task;

            Console.WriteLine($"Answers sent: {await new DataSyncService(bridge).SyncData(everything)}");
            foreach (var response in await db.GetParticipantResponsesByScheduledEvent(scheduledEvent.AltId))
                Console.WriteLine($"  question {response.QuestionId} = {response.ResponseValue}, server Id {response.Id}");
            // Counts each recorded call, for example "ScheduleAlarms x2".
            Console.WriteLine($"Platform was asked: {string.Join(", ", platform.Asked.GroupBy(a => a).Select(g => $"{g.Key} x{g.Count()}"))}");
            if (server != null)
                await server.StopAsync();
        }
    }

    /// <summary>
    /// The platform services of this example's "phone": key/value storage, a folder for files and
    /// the database, and the scheduling host, which prints the alarms it is asked to set.
    /// </summary>
    class Platform : IAuthStorage, IFileSystem, ICoreContext, ICoreDBInfo
    {
        private readonly string folder;
        private readonly ConcurrentDictionary<(string, bool), string> values = new ConcurrentDictionary<(string, bool), string>();
        public readonly ConcurrentQueue<string> Asked = new ConcurrentQueue<string>();

        public Platform(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The inMemoryOnly flag is part of the key, so a value saved with true is found only when
        /// asked with true.
        /// </summary>
        public void SaveLogin(string userName, string password, bool inMemoryOnly = false) => values[(userName, inMemoryOnly)] = password;
        public void DeleteLogin(string userName, bool inMemoryOnly = false) => values.TryRemove((userName, inMemoryOnly), out _);
        public string GetPassword(string userName, bool inMemoryOnly = false) => values.TryGetValue((userName, inMemoryOnly), out var value) ? value : null;
        public string GetUserName() => null;
        public bool LoginExists() => false;

        public async Task<string> StoreFileAsync(byte[] data, string fileName)
        {
            await File.WriteAllBytesAsync(Path.Combine(folder, fileName), data);
            return Path.Combine(folder, fileName);
        }
        /// <summary>
        /// Gives null for a file that does not exist instead of a path.
        /// </summary>
        public string GetPath(string fileName) => File.Exists(Path.Combine(folder, fileName)) ? Path.Combine(folder, fileName) : null;
        public string LoadText(string fileName) => File.ReadAllText(Path.Combine(folder, fileName));
        public string ReadFileContentsAsync(string fileName) => LoadText(fileName);
        public string CopyFile(string sourceFile, string destinationFilename, bool overwrite = true)
        {
            File.Copy(sourceFile, Path.Combine(folder, destinationFilename), overwrite);
            return Path.Combine(folder, destinationFilename);
        }

        public string GetPath() => Path.Combine(folder, "core.db3");
        public ISQLite3Provider GetProvider() => new SQLite3Provider_sqlite3mc();
        public Task<string> GetDBKey() => Task.FromResult("example-key");
        public PhoneInfo GetPhoneInfo() => new PhoneInfo();

        /// <summary>
        /// Alarms are printed, not recorded in Asked, so they do not show in the final count.
        /// </summary>
        public void ScheduleEvent(ScheduledEvent scheduledEvent) => Console.WriteLine($"  alarm at {scheduledEvent.ScheduledTime:u} for event {scheduledEvent.AltId}");
        public void ScheduleEvent(ScheduledEvent scheduledEvent, int repeatMinutes) => Console.WriteLine($"  alarm at {scheduledEvent.ScheduledTime:u}, every {repeatMinutes} min, for event {scheduledEvent.AltId}");
        public void CancelAlarm(ScheduledEvent scheduledEvent) => Asked.Enqueue(nameof(CancelAlarm));
        public void LogGPS(string scheduledEventAltId) => Asked.Enqueue(nameof(LogGPS));
        public void ScheduleCheckForStageChange(bool forceReschedule) => Asked.Enqueue(nameof(ScheduleCheckForStageChange));
        public void ScheduleAlarms(bool forceReschedule) => Asked.Enqueue(nameof(ScheduleAlarms));
        public void ScheduleDataSync(List<Type> dataTypes, bool midatecSync, bool updateDebugLog, bool allowPullFromCore, bool allowPushToCore) => Asked.Enqueue(nameof(ScheduleDataSync));
        public void SendEmail(Communication email) => Asked.Enqueue(nameof(SendEmail));
    }
}
