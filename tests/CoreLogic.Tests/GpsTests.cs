using System;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Services;
using Xunit;

namespace CoreLogic.Tests
{
    /// <summary>
    /// The platform's location reader: the fix it holds, or none.
    /// </summary>
    public class HeldFix : IGPSData
    {
        /// <summary>
        /// Left null to model a reader that has no fix.
        /// </summary>
        public IGPSLocationData Fix;
        public Task<IGPSLocationData> GetGPS(string scheduledEventAltId) => Task.FromResult(Fix);
    }

    public class GpsTests
    {
        /// <summary>
        /// The readings asserted below are these values as text, e.g. Accuracy 8 becomes
        /// "GPSLocationAccuracy=8".
        /// </summary>
        static readonly HeldFix Gps = new HeldFix { Fix = new IGPSLocationData { Lat = 52.5, Long = 13.4, Accuracy = 8, SecondsSinceLocationRead = 3 } };

        /// <summary>
        /// A set-up participant of a study with GPS tracking (not plain GPS), and a GPS-tracking
        /// schedule.
        /// </summary>
        static async Task<(CoreDBContext Db, MemoryAuthStorage Auth, RecordingCoreContext Ctx)> TrackingStudy()
        {
            var db = await StudyJobSeed.Select(8101, 8111);
            // The study and schedule are inserted only once per store. Only GPSTracking is linked
            // to the study; the plain GPS feature is inserted but not linked.
            if (await db.GetStudy(8101) == null)
            {
                await db.InsertDbItem(new Study { Id = 8101, ModifiedDate = DateTime.UtcNow });
                await db.InsertDbItem(new Feature { Id = 8102, FeatureCode = COREShared.CoreValue.Feature.GPSTracking.ToString(), ModifiedDate = DateTime.UtcNow });
                await db.InsertDbItem(new Feature { Id = 8106, FeatureCode = COREShared.CoreValue.Feature.GPS.ToString(), ModifiedDate = DateTime.UtcNow });
                await db.InsertDbItem(new StudyFeature { Id = 8103, StudyId = 8101, FeatureId = 8102, ModifiedDate = DateTime.UtcNow });
                await db.InsertDbItem(new EventSchedule { Id = 8104, StageId = 8105, ScheduleType = "Fixed", ContentType = "GPS Tracking", ModifiedDate = DateTime.UtcNow });
            }
            var auth = new MemoryAuthStorage();
            // Marks the participant's setup complete.
            auth.SaveLogin("insightMhealth_setupStatus", "Complete");
            return (db, auth, new RecordingCoreContext());
        }

        static async Task<ScheduledEvent> TrackingEvent(CoreDBContext db, DateTime scheduledTime)
        {
            var scheduledEvent = new ScheduledEvent { AltId = Guid.NewGuid().ToString(), EventScheduleId = 8104, ParticipantId = 8111, ScheduledTime = scheduledTime, ModifiedDate = scheduledTime };
            await db.InsertDbItem(scheduledEvent);
            return scheduledEvent;
        }

        /// <summary>
        /// Readings are sorted so the comparison does not depend on the order in which they were
        /// stored.
        /// </summary>
        static async Task<(GPSLocation Location, string[] Readings)> Logged(CoreDBContext db, string scheduledEventAltId) =>
            ((await db.GetTable<GPSLocation>()).SingleOrDefault(l => l.ScheduledEventAltId == scheduledEventAltId),
             (await db.GetEventReadings(scheduledEventAltId)).Select(r => $"{r.ReadingType}={r.ReadingValue}").OrderBy(r => r).ToArray());

        static async Task AssertNothingLogged(CoreDBContext db, string scheduledEventAltId)
        {
            var (location, readings) = await Logged(db, scheduledEventAltId);
            Assert.Null(location);
            Assert.Empty(readings);
        }

        [Fact]
        public async Task AFixIsLoggedForANewTrackingEventAndEachRepeatOfAnOpenOneToday()
        {
            var (db, auth, ctx) = await TrackingStudy();

            // With only a schedule id, a new event is made. It has no StartTime and a
            // CompletedTime within the last minute, which tells it apart from events left by
            // earlier runs.
            await GPSService.LogGPS(auth, Gps, db, ctx, GPSTrackingEventScheduleId: "8104");
            var created = (await db.GetScheduledEventsByEventSchedule(8104)).Single(e => e.StartTime == null && e.CompletedTime != null && (DateTime.UtcNow - e.CompletedTime.Value).TotalMinutes < 1);
            var (location, readings) = await Logged(db, created.AltId);
            Assert.Equal((52.5, 13.4, 8.0), (location.Latitude, location.Longitude, location.Accuracy));
            Assert.Equal(new[] { "GPSLocationAccuracy=8", "GPSLocationLatitude=52.5", "GPSLocationLongitude=13.4", "GPSSecondsSinceLocationRead=3" }, readings);

            var open = await TrackingEvent(db, DateTime.UtcNow);
            // A repeat on today's open event logs the fix and starts the event but leaves it open.
            await GPSService.LogGPS(auth, Gps, db, ctx, scheduledEventAltId: open.AltId, IsGPSRepeating: true);
            Assert.NotNull((await Logged(db, open.AltId)).Location);
            open = await db.GetScheduledEventByAltId(open.AltId);
            Assert.NotNull(open.StartTime);
            Assert.Null(open.CompletedTime);
        }

        [Fact]
        public async Task NoFixOrAnEventOfAnotherDayLogsNothingAndTheOtherDaysEventIsClosed()
        {
            var (db, auth, ctx) = await TrackingStudy();

            var open = await TrackingEvent(db, DateTime.UtcNow);
            // With no fix, nothing is logged, yet the event is still started.
            await GPSService.LogGPS(auth, new HeldFix(), db, ctx, scheduledEventAltId: open.AltId, IsGPSRepeating: true);
            await AssertNothingLogged(db, open.AltId);
            Assert.NotNull((await db.GetScheduledEventByAltId(open.AltId)).StartTime);

            // A repeat of yesterday's event logs nothing and closes the event.
            var yesterday = await TrackingEvent(db, DateTime.UtcNow.AddDays(-1));
            await GPSService.LogGPS(auth, Gps, db, ctx, scheduledEventAltId: yesterday.AltId, IsGPSRepeating: true);
            await AssertNothingLogged(db, yesterday.AltId);
            Assert.NotNull((await db.GetScheduledEventByAltId(yesterday.AltId)).CompletedTime);
        }
    }
}
