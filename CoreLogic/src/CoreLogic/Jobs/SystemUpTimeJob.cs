/*
 * Runs as a Shiny background job that logs the device's uptime and battery level for the selected
 * participant. It gets the database context and mobile settings, stops early unless both a
 * participant and a study are selected, reads uptime through the IDeviceClock dependency and the
 * charge level through Xamarin.Essentials, and writes one silent job-result log entry holding
 * tagged JSON. It always returns true, including when it skips.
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
    public class SystemUpTimeJob : IJob
    {
        public async Task<bool> Run(JobInfo jobInfo, CancellationToken cancelToken)
        {
            var coreDbContext = await Xamarin.Forms.DependencyService.Get<ICoreDBContext>().GetCoreDBContext();

            if (coreDbContext == null) { return true; }

            var mobileCoreSettings = await coreDbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.MobileCore_Mobile);

            // Unlike the device details job, this entry needs a participant id; a missing settings
            // row, participant or study ends the run with nothing written.
            if (mobileCoreSettings?.SelectedParticipantId == null) { return true; }
            if (!mobileCoreSettings.SelectedStudyId.HasValue) { return true; }
            var participantId = mobileCoreSettings.SelectedParticipantId.Value;

            var upTime = DependencyService.Get<IDeviceClock>().GetUpTime();
            var batteryLevel = Battery.ChargeLevel;
            // ChargeLevel is a fraction, so 0.5 is stored as "50"; both values go into the JSON as
            // strings.
            var model = new SystemUpTimeObject { UpTime = $"{upTime}", BatteryLevel = $"{ batteryLevel * 100}" };
            var message = $"SYSTEMUPTIMEJOB|{JsonConvert.SerializeObject(model)}";
            await coreDbContext.AddCoreLog(LogType.JobResult_Silent, message, participantId, "");

            return true;
        }
    }
}
