/*
 * Records one GPS fix for a scheduled event, after checking that setup is complete and that the
 * study has a GPS feature. When given a schedule id, it first creates a new, already completed
 * scheduled event for the reading to attach to. For repeating tracking, the existing event is
 * checked first. Missing, disabled or completed events stop the run and may cancel their alarm,
 * and an event outside its day or its participant stage is closed. The fix is stored as one
 * GPSLocation row plus four EventReading rows that share the same time and offset.
 */
using CoreAngular.Models;
using CoreLogic.Interfaces;
using COREShared.CoreValue;
using COREShared.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Feature = COREShared.CoreValue.Feature;

namespace CoreLogic.Services
{
    public class GPSService
    {
        public static async Task LogGPS(IAuthStorage credentialStorage, IGPSData locationFetcher, CoreDBContext dbContext, ICoreContext coreContext, string GPSTrackingEventScheduleId = null, string scheduledEventAltId = null, bool IsGPSRepeating = false) {

            // No location is fetched and nothing is written unless the stored setup status is
            // exactly "Complete".
            if (credentialStorage.GetPassword("insightMhealth_setupStatus", false) != "Complete") return;

            var CurrentSettings = await dbContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.Mobile).ConfigureAwait(false);

            if (GPSTrackingEventScheduleId != null)
            {
                // The id string is parsed with int.Parse, so it must be a whole number such as
                // "42".
                var eventSchedule = await dbContext.GetEventSchedulesByScheduleId(int.Parse(GPSTrackingEventScheduleId));
                // The new event is scheduled and completed at the current time. Its AltId replaces
                // any scheduledEventAltId passed in, so the readings below attach to it.
                var currentScheduledEvent = new ScheduledEvent()
                {
                    AltId = Guid.NewGuid().ToString(),
                    DisabledFlag = false,
                    EventScheduleId = eventSchedule.Id,
                    ModifiedDate = DateTime.UtcNow,
                    ParticipantId = CurrentSettings.SelectedParticipantId.Value,
                    LocalOffsetMinutes = (int)(DateTime.Now - DateTime.UtcNow).TotalMinutes,
                    CompletedTime = DateTime.UtcNow,
                    ScheduledTime = DateTime.UtcNow
                };
                await dbContext.InsertDbItem(currentScheduledEvent).ConfigureAwait(false);
                scheduledEventAltId = currentScheduledEvent.AltId;
            }

            if (IsGPSRepeating)
            {
                // When both a schedule id and IsGPSRepeating are given, the event just created
                // already has CompletedTime set, so the completed check below returns before any
                // reading is taken.
                var currentScheduledEvent = await dbContext.GetScheduledEventByAltId(scheduledEventAltId);
                if (currentScheduledEvent == null || currentScheduledEvent.AltId == string.Empty)
                {
                    await dbContext.AddCoreLog(LogType.CrashLog, $"unable to find scheduledeventaltid {scheduledEventAltId}, aborting");
                    return;
                }
                if (currentScheduledEvent.DisabledFlag == true)
                {
                    await dbContext.AddCoreLog(LogType.CrashLog, $"scheduledeventaltid {scheduledEventAltId} was disabled, aborting");
                    // A disabled event's alarm is cancelled only when its scheduled UTC date is
                    // before today's; an event disabled today just ends this run.
                    if (currentScheduledEvent.ScheduledTime.Date < DateTime.UtcNow.Date)
                    {
                        coreContext.CancelAlarm(currentScheduledEvent);
                    }
                    return;
                }
                if (currentScheduledEvent.CompletedTime != null)
                {
                    await dbContext.AddCoreLog(LogType.CrashLog, $"scheduledeventaltid {scheduledEventAltId} has already been completed, aborting");
                    // Completed events follow the same rule, keyed on the completion date.
                    if (currentScheduledEvent.CompletedTime.Value.Date < DateTime.UtcNow.Date)
                    {
                        coreContext.CancelAlarm(currentScheduledEvent);
                    }
                    return;
                }

                var eventScheduleItems = await dbContext.GetEventSchedules(true);

                var currentEventSchedule = eventScheduleItems.Where(esItem => esItem.Id == currentScheduledEvent.EventScheduleId).FirstOrDefault();
                // A schedule that is missing or has an empty ContentType also ends the run.
                if (currentEventSchedule == null || currentEventSchedule.ContentType == string.Empty)
                {
                    await dbContext.AddCoreLog(LogType.CrashLog, $"unable to find scheduledeventaltid {scheduledEventAltId}, aborting");
                    return;
                }
                var isOutOfBounds = false;

                //out of date bounds check
                if (DateTime.UtcNow.ToLocalTime().Date != currentScheduledEvent.ScheduledTime.ToLocalTime().Date)
                {
                    // Dates are compared in local time; for example, an event scheduled yesterday
                    // at 23:30 local is out of bounds at 00:10 today.
                    isOutOfBounds = true;
                }
                else
                {
                    // The stage is checked only when the day matches. The first active participant
                    // stage for the schedule's stage is out of bounds once its EndDate has passed.
                    // No matching stage, or no EndDate, keeps the event in bounds.
                    var currentParticipantStages = (await dbContext.GetParticipantStages(currentScheduledEvent.ParticipantId)).Where(
                        ps => ps.StageId == currentEventSchedule.StageId && ps.IsActive == true).ToList();
                    if (currentParticipantStages.Any())
                    {
                        var currentParticipantStage = currentParticipantStages.First();
                        if (currentParticipantStage.EndDate != null)
                        {
                            if (currentParticipantStage.EndDate.Value < DateTime.UtcNow)
                            {
                                isOutOfBounds = true;
                            }
                        }
                    }
                }
                if (isOutOfBounds)
                {
                    await dbContext.AddCoreLog(LogType.CrashLog, $"scheduledeventaltid {scheduledEventAltId} is out of the time boundary for the stage or day");
                }
                //end out of date bounds check


                currentScheduledEvent.ModifiedDate = DateTime.UtcNow;
                // The event is saved on every run that gets this far. StartTime is set only on the
                // first run, and an out-of-bounds event is also completed so that later runs stop
                // at the completed check.
                if (currentScheduledEvent.StartTime == null)
                {
                    currentScheduledEvent.StartTime = DateTime.UtcNow;
                }
                if (isOutOfBounds)
                {
                    currentScheduledEvent.CompletedTime = DateTime.UtcNow;
                }
                currentScheduledEvent.LocalOffsetMinutes = DateHelper.GetLocalOffsetMinutes();
                await dbContext.UpdateDbItem(currentScheduledEvent);

                if (isOutOfBounds)
                {
                    return;
                }
            }

            // SelectedStudyId must have a value here. The study needs either the GPS or the
            // GPSTracking feature, and either one is enough.
            var study = await dbContext.GetStudy(CurrentSettings.SelectedStudyId.Value).ConfigureAwait(false);

            if (!await study.StudyHasFeature(Feature.GPS, dbContext, CurrentSettings).ConfigureAwait(false) && !await study.StudyHasFeature(Feature.GPSTracking, dbContext, CurrentSettings).ConfigureAwait(false))
            {
                return;
            }

            // A null result from the location fetcher ends the run without writing anything.
            var locationData = await locationFetcher.GetGPS(scheduledEventAltId).ConfigureAwait(false);
            if (locationData == null) return;

            // One offset and one UTC timestamp are shared by the location row and all of its
            // readings, so they carry identical times.
            int localOffsetMinutes = COREShared.Helpers.DateHelper.GetLocalOffsetMinutes();
            var now = DateTime.UtcNow;
            var gpsLocationReading = new GPSLocation
            {
                AltId = Guid.NewGuid().ToString(),//for now we are causing many dupe readings when event times out... need to spend time to not cause this
                CreatedDate = now,
                ModifiedDate = now,
                LocalOffsetMinutes = localOffsetMinutes,
                ScheduledEventAltId = scheduledEventAltId,
                Latitude = locationData.Lat,
                Longitude = locationData.Long,
                Accuracy = locationData.Accuracy,
            };
            await dbContext.InsertDbItem(gpsLocationReading, false).ConfigureAwait(false);

            // The fix is also split into four string readings: accuracy, latitude, longitude and
            // seconds since the location was read. Each one is tagged with ProcessedValue
            // "GPSLocation".
            var newReadings = new List<EventReading>();

            newReadings.Add(new EventReading
            {
                AltId = Guid.NewGuid().ToString(),//for now we are causing many dupe readings when event times out... need to spend time to not cause this
                ModifiedDate = now,
                LocalOffsetMinutes = localOffsetMinutes,
                ReadingType = EventReadingTypeEnum.GPSLocationAccuracy.ToString(),
                ReadingValue = locationData.Accuracy.ToString(),
                ScheduledEventAltId = scheduledEventAltId,
                ProcessedValue = "GPSLocation"
            });

            newReadings.Add(new EventReading
            {
                AltId = Guid.NewGuid().ToString(),//for now we are causing many dupe readings when event times out... need to spend time to not cause this
                ModifiedDate = now,
                LocalOffsetMinutes = localOffsetMinutes,
                ReadingType = EventReadingTypeEnum.GPSLocationLatitude.ToString(),
                ReadingValue = locationData.Lat.ToString(),
                ScheduledEventAltId = scheduledEventAltId,
                ProcessedValue = "GPSLocation"
            });

            newReadings.Add(new EventReading
            {
                AltId = Guid.NewGuid().ToString(),//for now we are causing many dupe readings when event times out... need to spend time to not cause this
                ModifiedDate = now,
                LocalOffsetMinutes = localOffsetMinutes,
                ReadingType = EventReadingTypeEnum.GPSLocationLongitude.ToString(),
                ReadingValue = locationData.Long.ToString(),
                ScheduledEventAltId = scheduledEventAltId,
                ProcessedValue = "GPSLocation"
            });

            newReadings.Add(new EventReading
            {
                AltId = Guid.NewGuid().ToString(),//for now we are causing many dupe readings when event times out... need to spend time to not cause this
                ModifiedDate = now,
                LocalOffsetMinutes = localOffsetMinutes,
                ReadingType = EventReadingTypeEnum.GPSSecondsSinceLocationRead.ToString(),
                ReadingValue = locationData.SecondsSinceLocationRead.ToString(),
                ScheduledEventAltId = scheduledEventAltId,
                ProcessedValue = "GPSLocation"
            });
            // All four readings are inserted in one call, after the GPSLocation row.
            await dbContext.InsertDbCollection(newReadings).ConfigureAwait(false);
        }

    }
}
