/*
 * Builds a JSON snapshot of the selected participant's settings and of stored event readings whose
 * type is Microsoft Band height. GetJSON reads the mobile settings row, runs two CoreDBContext
 * queries, fills a SensorLog and serializes it with Newtonsoft.Json.
 */
using CoreAngular.Models;
using COREShared.CoreValue;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreLogic.Models.JSON
{
    public class SensorLogViewModel
    {

        private readonly CoreDBContext dbContext;
        MobileCoreSetting currentCoreSettingVals;
        public SensorLog SensorLog { get; set; }
        public SensorLogViewModel(CoreDBContext coreDBContext)
        {
            dbContext = coreDBContext;
            Initialize();
        }

        void Initialize()
        {
            SensorLog = new SensorLog();
        }

        public async Task<string> GetJSON()
        {

            try
            {
                currentCoreSettingVals = await dbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.MobileCore_Mobile).ConfigureAwait(false);
                // The type key is the device enum name, a comma, then the sensor enum name, as
                // GetEnumName returns them.
                var sensorType = CoreValue.GetEnumName(Device.MicrosoftBand) + "," + CoreValue.GetEnumName(Sensor.Height);
                SensorLog.ParticipantSettings = await dbContext.GetParticipantSettings(currentCoreSettingVals.SelectedParticipantId.Value);
                SensorLog.EventReadings = await dbContext.GetEventReadingsByType(sensorType, null);
                return Newtonsoft.Json.JsonConvert.SerializeObject(SensorLog);
            } catch (Exception) {
                return null;
            }

        }

    }

    /// <summary>
    /// Both lists start empty, so an unfilled log serializes them as [].
    /// </summary>
    public class SensorLog { 
        public List<EventReading> EventReadings { get; set; }
        public List<ParticipantSetting> ParticipantSettings { get; set; }
        public SensorLog()
        {
            EventReadings = new List<EventReading>();
            ParticipantSettings = new List<ParticipantSetting>();
        }
    }
}
