using CoreLogic.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Shiny;
using Shiny.Jobs;
using System;

namespace CoreLogic.Services
{
    //because this is in a portable app, we must implement ShinyStartup since this name is passed into utilities assembly
    //and then utilities assembly implements platform specific code to startup shiny
    //and then will call our implementation of this
    public class InsightJobStartup : ShinyStartup
    {
        /// <summary>
        /// Both jobs repeat and are also allowed to run while the app is in the foreground. The
        /// uptime job runs every 20 minutes and the device-details job once a day.
        /// </summary>
        public override void ConfigureServices(IServiceCollection services)
        {
            //register system uptime job
            services.RegisterJob(new JobInfo(typeof(SystemUpTimeJob), "SYSTEMUPTIMEJOB")
            {
                Repeat = true,
                PeriodicTime = TimeSpan.FromMinutes(20),
                RunOnForeground = true
            });
            //register device details collector job
            services.RegisterJob(new JobInfo(typeof(DeviceDetailsCollectorJob), "DEVICEDETAILSCOLLECTORJOB")
            {
                Repeat = true,
                PeriodicTime = TimeSpan.FromDays(1),
                RunOnForeground = true
            });
        }

    }
}
