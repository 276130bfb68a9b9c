using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Models;
using COREShared.CoreValue;
using Microsoft.AspNetCore.Builder;
using StudyServer;

namespace CoreLogic.Tests
{
    /// <summary>
    /// The caller's part: the platform services the app hands to CoreLogic through CoreOSBridge,
    /// over the shared store.
    /// </summary>
    public static class Caller
    {
        public static async Task<CoreOSBridge> Bridge()
        {
            // Each call gets its own auth storage, file folder and recording context, but every
            // bridge shares the one TestStore database.
            var bridge = new CoreOSBridge(null, new MemoryAuthStorage(), null, new FolderFileSystem(), new RecordingCoreContext(), TestStore.Info, null, null);
            bridge.AssignDBContext(await TestStore.Db);
            return bridge;
        }

        /// <summary>
        /// Writes the mobile core setting with the study and participant, as the app does once a
        /// participant is chosen.
        /// </summary>
        public static async Task SelectParticipant(CoreDBContext db, int studyId, int participantId)
        {
            var setting = new MobileCoreSetting { SelectedStudyId = studyId, SelectedParticipantId = participantId };
            // A negative result from the edit is taken as "no Mobile row yet", so the row is added
            // instead. Either way, one row holds the selection.
            if (await db.EditCoreSetting(CoreSettingEnum.Mobile, setting) < 0)
                await db.AddCoreSetting(CoreSettingEnum.Mobile, setting);
            // The context's own fields are set as well as the stored row. Tests check both.
            db.StudyID = studyId;
            db.ParticipantId = participantId;
        }
    }

    /// <summary>
    /// IAuthStorage as a key/value store: one kept, one in memory only.
    /// </summary>
    public class MemoryAuthStorage : IAuthStorage
    {
        private readonly ConcurrentDictionary<string, string> saved = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, string> inMemory = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// The indexer replaces an earlier password for the same user. The kept and in-memory
        /// dictionaries never see each other's entries.
        /// </summary>
        public void SaveLogin(string userName, string password, bool inMemoryOnly = false) => (inMemoryOnly ? inMemory : saved)[userName] = password;
        public void DeleteLogin(string userName, bool inMemoryOnly = false) => (inMemoryOnly ? inMemory : saved).TryRemove(userName, out _);
        /// <summary>
        /// Always null, and LoginExists always false, whatever has been saved.
        /// </summary>
        public string GetUserName() => null;
        /// <summary>
        /// A missing user gives null rather than throwing.
        /// </summary>
        public string GetPassword(string userName, bool inMemoryOnly = false) => (inMemoryOnly ? inMemory : saved).TryGetValue(userName, out var value) ? value : null;
        public bool LoginExists() => false;
    }

    /// <summary>
    /// IFileSystem over a new folder; GetPath(name) is null while the file is absent.
    /// </summary>
    public class FolderFileSystem : IFileSystem
    {
        /// <summary>
        /// A fresh GUID-named folder per instance, so each bridge sees only the files it wrote
        /// itself.
        /// </summary>
        public readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"core-files-{Guid.NewGuid():N}")).FullName;

        public async Task<string> StoreFileAsync(byte[] data, string fileName)
        {
            var path = Path.Combine(Folder, fileName);
            await File.WriteAllBytesAsync(path, data);
            return path;
        }

        /// <summary>
        /// Reads synchronously through LoadText, so an absent file throws FileNotFoundException.
        /// </summary>
        public string ReadFileContentsAsync(string fileName) => LoadText(fileName);
        /// <summary>
        /// Null rather than a path while the file is absent. The sync tests use this to tell that a
        /// download did not land.
        /// </summary>
        public string GetPath(string fileName) => File.Exists(Path.Combine(Folder, fileName)) ? Path.Combine(Folder, fileName) : null;
        public string GetPath() => Folder;
        public string LoadText(string fileName) => File.ReadAllText(Path.Combine(Folder, fileName));

        public string CopyFile(string sourceFile, string destinationFilename, bool overwrite = true)
        {
            var path = Path.Combine(Folder, destinationFilename);
            // With overwrite false, an existing destination throws IOException.
            File.Copy(sourceFile, path, overwrite);
            return path;
        }
    }

    /// <summary>
    /// ICoreContext that records what it is asked, in order.
    /// </summary>
    public class RecordingCoreContext : ICoreContext
    {
        /// <summary>
        /// A concurrent queue, since members may be called from tasks other than the test's own.
        /// Entries keep call order.
        /// </summary>
        public readonly ConcurrentQueue<(string Member, object[] Args)> Asked = new ConcurrentQueue<(string, object[])>();

        /// <summary>
        /// CallerMemberName fills in the calling member's name, e.g. "SendEmail", which tests
        /// compare with nameof.
        /// </summary>
        private void Record(object[] args, [CallerMemberName] string member = "") => Asked.Enqueue((member, args));

        public void ScheduleEvent(ScheduledEvent scheduledEvent) => Record(new object[] { scheduledEvent });
        /// <summary>
        /// Both overloads record as "ScheduleEvent". Only the length of Args, 1 or 2, tells them
        /// apart.
        /// </summary>
        public void ScheduleEvent(ScheduledEvent scheduledEvent, int repeatMinutes) => Record(new object[] { scheduledEvent, repeatMinutes });
        public void CancelAlarm(ScheduledEvent scheduledEvent) => Record(new object[] { scheduledEvent });
        public void LogGPS(string scheduledEventAltId) => Record(new object[] { scheduledEventAltId });
        public void ScheduleCheckForStageChange(bool forceReschedule) => Record(new object[] { forceReschedule });
        public void ScheduleAlarms(bool forceReschedule) => Record(new object[] { forceReschedule });
        public void ScheduleDataSync(List<Type> dataTypes, bool midatecSync, bool updateDebugLog, bool allowPullFromCore, bool allowPushToCore) => Record(new object[] { dataTypes, midatecSync, updateDebugLog, allowPullFromCore, allowPushToCore });
        public void SendEmail(Communication email) => Record(new object[] { email });
    }

    /// <summary>
    /// The study server stand-in, run in this process on one loopback port over one store seeded
    /// from the sample seed, which lasts the run as the phone's store does. The port is chosen and
    /// CORE_BASE_URL set as the test assembly loads, before EnvironmentConstants is first used.
    /// </summary>
    public static class StudyServerHost
    {
        public static string Url { get; private set; }
        public static readonly StudyStore Store = StudyStore.Load(Path.Combine(AppContext.BaseDirectory, "sample-seed.json"));
        private static WebApplication running;

        [ModuleInitializer]
        internal static void PointClientAtServer()
        {
            // Port 0 lets the OS pick a free loopback port. The listener is stopped at once so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            Environment.SetEnvironmentVariable("CORE_BASE_URL", Url);
        }

        /// <summary>
        /// Starts the server unless it runs; returns what it holds.
        /// </summary>
        public static async Task<StudyStore> Start()
        {
            if (running == null)
            {
                // The same Store instance is passed on every start, so rows written before a Stop
                // are still there after the next Start.
                running = Program.Build(new[] { "--urls", Url, "--Logging:LogLevel:Default=Warning" }, Store);
                await running.StartAsync();
            }
            return Store;
        }

        public static async Task Stop()
        {
            if (running == null)
                return;
            await running.StopAsync();
            // Disposing releases the port. Clearing running makes the next Start build a new app;
            // Stop with nothing running does nothing.
            await running.DisposeAsync();
            running = null;
        }
    }
}
