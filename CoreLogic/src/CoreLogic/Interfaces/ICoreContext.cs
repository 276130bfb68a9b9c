using CoreAngular.Models;
using System;
using System.Collections.Generic;

namespace CoreLogic
{
    /// <summary>
    /// The platform's scheduler host: OS alarms for scheduled events, and background passes for
    /// stage checks, GPS, data sync and e-mail. ScheduleEvent is called from parallel loops, so an
    /// implementation must be thread-safe.
    /// </summary>
    public interface ICoreContext
    {
        /// <summary>
        /// Registers a single alarm; the overload below adds a repeat interval. Both may be called
        /// concurrently, as noted above.
        /// </summary>
        void ScheduleEvent(ScheduledEvent scheduledEvent);
        /// <summary>
        /// Registers an alarm at ScheduledTime that repeats every repeatMinutes.
        /// </summary>
        void ScheduleEvent(ScheduledEvent scheduledEvent, int repeatMinutes);
        /// <summary>
        /// Takes the event whose alarm was registered through ScheduleEvent.
        /// </summary>
        void CancelAlarm(ScheduledEvent scheduledEvent);
        void LogGPS(string scheduledEventAltId);
        void ScheduleCheckForStageChange(bool forceReschedule);
        void ScheduleAlarms(bool forceReschedule);
        /// <summary>
        /// dataTypes holds DataSyncService's sync element enum types.
        /// </summary>
        void ScheduleDataSync(List<Type> dataTypes, bool midatecSync, bool updateDebugLog, bool allowPullFromCore, bool allowPushToCore);
        void SendEmail(Communication email);
    }
}
