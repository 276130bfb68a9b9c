// Stand-in for the Shiny background-jobs library (not served): ShinyStartup, RegisterJob, IJob,
// JobInfo, and a runner that builds each registered job through DI and runs it when due.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Shiny.Jobs;

namespace Shiny
{
    /// <summary>
    /// The app's registrations; the host calls ConfigureServices once at start.
    /// </summary>
    public abstract class ShinyStartup
    {
        public abstract void ConfigureServices(IServiceCollection services);
    }

    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Records the job's info and lets DI build the job type.
        /// </summary>
        public static void RegisterJob(this IServiceCollection services, JobInfo jobInfo)
        {
            services.AddSingleton(jobInfo);
            services.AddTransient(jobInfo.Type);
        }
    }
}

namespace Shiny.Jobs
{
    public interface IJob
    {
        /// <summary>
        /// Returns whether the job did its work.
        /// </summary>
        Task<bool> Run(JobInfo jobInfo, CancellationToken cancelToken);
    }

    public class JobInfo
    {
        public JobInfo(Type type, string identifier)
        {
            Type = type;
            Identifier = identifier;
        }

        public Type Type { get; }
        public string Identifier { get; }
        public bool Repeat { get; set; }
        public TimeSpan PeriodicTime { get; set; }
        public bool RunOnForeground { get; set; }
        public DateTime? LastRunUtc { get; set; }
    }

    /// <summary>
    /// Runs the registered jobs: each job is due when it never ran, or when it repeats and its
    /// PeriodicTime has passed since its last run.
    /// </summary>
    public class JobManager
    {
        private readonly IServiceProvider services;

        public JobManager(IServiceProvider services)
        {
            this.services = services;
        }

        public static JobManager Create(ShinyStartup startup)
        {
            var collection = new ServiceCollection();
            startup.ConfigureServices(collection);
            return new JobManager(collection.BuildServiceProvider());
        }

        public IEnumerable<JobInfo> Jobs => services.GetServices<JobInfo>();

        /// <summary>
        /// Runs the jobs due at utcNow, one after another, and returns each one's result by
        /// identifier. A job that throws counts as false.
        /// </summary>
        public async Task<Dictionary<string, bool>> RunDueJobs(DateTime utcNow, CancellationToken cancelToken)
        {
            var results = new Dictionary<string, bool>();
            foreach (var jobInfo in Jobs.Where(j => j.LastRunUtc == null || (j.Repeat && utcNow - j.LastRunUtc.Value >= j.PeriodicTime)))
            {
                jobInfo.LastRunUtc = utcNow;
                var job = (IJob)services.GetRequiredService(jobInfo.Type);
                try
                {
                    results[jobInfo.Identifier] = await job.Run(jobInfo, cancelToken);
                }
                catch (Exception)
                {
                    results[jobInfo.Identifier] = false;
                }
            }
            return results;
        }
    }
}
