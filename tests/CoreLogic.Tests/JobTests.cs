using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Services;
using COREShared.CoreValue;
using Newtonsoft.Json.Linq;
using Shiny.Jobs;
using Xamarin.Forms;
using Xunit;

namespace CoreLogic.Tests
{
    /// <summary>
    /// The caller's part of the background jobs: Forms started, and the shared store and the
    /// device clock registered with DependencyService.
    /// </summary>
    public class OpenStore : ICoreDBContext, IDeviceClock
    {
        public Task<CoreDBContext> GetCoreDBContext() => TestStore.Db;
        /// <summary>
        /// Milliseconds since the system started.
        /// </summary>
        public double GetUpTime() => Environment.TickCount64;

        public static JobManager Jobs()
        {
            // Forms must be initialised before DependencyService registrations are made.
            Forms.Init();
            DependencyService.RegisterSingleton<ICoreDBContext>(new OpenStore());
            DependencyService.RegisterSingleton<IDeviceClock>(new OpenStore());
            return JobManager.Create(new InsightJobStartup());
        }
    }

    public class JobTests
    {
        /// <summary>
        /// Each job result logged since then, as its job's name and its JSON; 0 is any participant.
        /// </summary>
        static async Task<string[][]> JobLogs(CoreDBContext db, int participantId, DateTime since) =>
            (await db.GetCoreLogs(participantId)).Where(l => l.LogTypeId == (int)LogType.JobResult_Silent && l.ModifiedDate >= since).Select(l => l.Value.Split('|')).ToArray();

        [Fact]
        public async Task BothJobsRunWhenDueAndLogTheDeviceAndTheParticipantsUpTime()
        {
            var db = await StudyJobSeed.Select(8301, 8311);
            var jobs = OpenStore.Jobs();
            var start = DateTime.UtcNow;

            // At start both jobs are due. Twenty minutes later, only the up-time job runs again.
            Assert.Equal(new[] { ("DEVICEDETAILSCOLLECTORJOB", true), ("SYSTEMUPTIMEJOB", true) }, (await jobs.RunDueJobs(start, CancellationToken.None)).Select(r => (r.Key, r.Value)).OrderBy(r => r));
            Assert.Equal(new[] { "SYSTEMUPTIMEJOB" }, (await jobs.RunDueJobs(start.AddMinutes(20), CancellationToken.None)).Keys);

            var logs = await JobLogs(db, 8311, start);
            // The three logs are one device log and two up-time runs.
            Assert.Equal(new[] { "DEVICEDETAILSCOLLECTORJOB", "SYSTEMUPTIMEJOB", "SYSTEMUPTIMEJOB" }, logs.Select(l => l[0]).OrderBy(n => n));
            var device = JObject.Parse(logs.First(l => l[0] == "DEVICEDETAILSCOLLECTORJOB")[1]);
            Assert.Equal(("Android", "Phone", "Virtual"), ((string)device["Platform"], (string)device["Idiom"], (string)device["DeviceType"]));
            var upTime = JObject.Parse(logs.First(l => l[0] == "SYSTEMUPTIMEJOB")[1]);
            Assert.InRange(double.Parse((string)upTime["BatteryLevel"]), 0, 100);
            Assert.True(double.Parse((string)upTime["UpTime"]) > 0);
        }

        [Fact]
        public async Task BeforeAStudyIsSetUpOnlyTheDeviceIsLogged()
        {
            var db = await TestStore.Db;
            // Removing the core settings leaves no study set up. Both jobs still report success,
            // but only the device job logs.
            await db.PurgeTable<CoreSetting>();
            var start = DateTime.UtcNow;

            Assert.All(await OpenStore.Jobs().RunDueJobs(start, CancellationToken.None), r => Assert.True(r.Value));

            Assert.Equal(new[] { "DEVICEDETAILSCOLLECTORJOB" }, (await JobLogs(db, 0, start)).Select(l => l[0]));
        }
    }
}
