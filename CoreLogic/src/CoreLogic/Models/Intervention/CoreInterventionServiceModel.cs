/*
 * Base for interventions. The constructor creates the sensor settings list, then loads stored
 * config, then lets the subclass add its sensor settings, then starts its message subscriptions,
 * in that order.
 */
using COREShared.CoreValue;
using System.Collections.Generic;

namespace CoreLogic.Models.Intervention
{
    /// <summary>
    /// Class to contain meta-information to run the intervention on CoreMobile
    /// </summary>
    public abstract class CoreInterventionServiceModel
    {
        public List<SensorReadSetting> RequiredSensorSettings;
        public abstract void AddRequiredSensorSettings();
        public abstract void StartNotificationSubscriptions();
        public abstract void StoreConfigToAppProperties();
           public abstract void GetConfigFromAppProperties();
        /// <summary>
        /// These virtual calls run before any subclass constructor body, so overrides must work
        /// without it.
        /// </summary>
        public CoreInterventionServiceModel()
        {
            RequiredSensorSettings = new List<SensorReadSetting>();
            GetConfigFromAppProperties();
            AddRequiredSensorSettings();
            StartNotificationSubscriptions();
        }

    }
}
