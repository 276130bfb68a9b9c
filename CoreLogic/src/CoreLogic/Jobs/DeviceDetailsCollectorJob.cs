/*
 * Runs as a Shiny background job that records the phone's make, model, name, platform, OS version,
 * idiom and device type as one silent job-result log entry. It takes the database context from the
 * Xamarin.Forms DependencyService, reads the mobile settings row only to find the selected
 * participant, builds the description from Xamarin.Essentials DeviceInfo, and stores it as a
 * tagged JSON string. Every path returns true.
 */
using CoreLogic.Interfaces;
using COREShared;
using COREShared.CoreValue;
using COREShared.Models.JobResultModels;
using Newtonsoft.Json;
using Shiny.Jobs;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CoreLogic.Jobs
{
    class DeviceDetailsCollectorJob : IJob
    {

        public async Task<bool> Run(JobInfo jobInfo, CancellationToken cancelToken)
        {
            var coreDbContext = await Xamarin.Forms.DependencyService.Get<ICoreDBContext>().GetCoreDBContext();

            // With no database context there is nowhere to write the log, so the job returns true
            // without doing anything else.
            if (coreDbContext == null) { return true; }

            // Before a study is set up there is no settings row. SelectedParticipantId is passed
            // through as it is, even when null.
            var mobileCoreSettings = await coreDbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.MobileCore_Mobile);

            // Platform, Idiom and DeviceType are turned to strings with ToString, so the
            // serialized JSON holds their names rather than objects.
            var model = new DeviceDetailsCollectorJobObject { 
                Manufacturer = DeviceInfo.Manufacturer,
                Model = DeviceInfo.Model,
                Name = DeviceInfo.Name,
                Platform = DeviceInfo.Platform.ToString(),
                Version = DeviceInfo.VersionString,
                Idiom = DeviceInfo.Idiom.ToString(),
                DeviceType = DeviceInfo.DeviceType.ToString(),
            };

            // The message is a fixed tag, a pipe, then the JSON object, for example
            // DEVICEDETAILSCOLLECTORJOB|{"Manufacturer":...}.
            var message = $"DEVICEDETAILSCOLLECTORJOB|{JsonConvert.SerializeObject(model)}";

            await coreDbContext.AddCoreLog(LogType.JobResult_Silent, message, mobileCoreSettings?.SelectedParticipantId, "");

            return true;
        }
    }
}
