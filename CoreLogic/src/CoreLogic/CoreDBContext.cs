/*
 * Keeps a local SQLite store through one shared async connection and offers typed reads, inserts,
 * updates and deletes over many model tables. GetCoreDBContext builds a single process-wide
 * instance under a static semaphore. It opens the connection, creates every table through
 * LoadTables, then loads the stored phone info and current settings that seed ParticipantId and
 * StudyID. Most reads go through conn.Table<T>() and join or filter the results in memory, while
 * the write helpers log failures through AddCoreLog and return -1 instead of throwing. AddCoreLog
 * writes a CoreLog row through InsertDbItem, and buffered data from QueueDatum is written in one
 * transaction by processQueue. The sync helpers report each table's latest ModifiedDate and which
 * tables changed after a stored filter date.
 */
using CoreAngular.Models;
using COREShared.CoreValue;
using COREShared.Models;
using CoreLogic.Helpers;
using CoreLogic.Interfaces;
using CoreLogic.Messages;
using CoreLogic.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin;
using CoreLogic.Models.Data;
using Feature = CoreAngular.Models.Feature;
using Setting = CoreAngular.Models.Setting;

namespace CoreLogic
{
    /// <summary>
    /// Only GetCoreDBContext can create an instance, because the constructor is private, so every
    /// caller in the process shares the same connection, queue and participant/study state.
    /// </summary>
    public class CoreDBContext
    {
        /// <summary>
        /// Read only by GetModifiedEntities, which takes the stored modified-date filter from it.
        /// </summary>
        private IAuthStorage credentialStorage;
        /// <summary>
        /// A static count-one semaphore, so at most one caller at a time runs the create-and-open
        /// path in GetCoreDBContext, even across threads.
        /// </summary>
        private static SemaphoreSlim getContextSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Assigned once in GetCoreDBContext and used by every query and write below; no method
        /// reopens or replaces it.
        /// </summary>
        private SQLiteAsyncConnection conn;
        private ICoreDBInfo connFactory;
        /// <summary>
        /// Set by processQueue after each successful batch insert, with the number of rows written
        /// and the UTC time.
        /// </summary>
        public string StatusMessage { get; set; }
        public readonly ICoreInsights coreInsights;
        /// <summary>
        /// Set before the connection opens, but only inside the semaphore, and reset to null on
        /// failure, so no other caller sees a half-built instance.
        /// </summary>
        private static CoreDBContext CoreDBContextInstance = null;
        /// <summary>
        /// Starts as the factory's value and is replaced by the stored row when one exists;
        /// AddCoreSetting reads its Id, so it has to be non-null before settings are added.
        /// </summary>
        public PhoneInfo PhoneInfo { get; set; }
        /// <summary>
        /// Default participant for AddCoreLog when the caller passes none; filled from
        /// SelectedParticipantId at startup and settable later.
        /// </summary>
        public int? ParticipantId { get; set; }
        /// <summary>
        /// GetParticipantResponesByQuestionType casts this to int, so that call needs it set; a
        /// null value makes the cast throw InvalidOperationException.
        /// </summary>
        public int? StudyID { get; set; }
        public MobileCoreSetting CurrentCoreSettingVals { get; set; }
        
        /// <summary>
        /// Items waiting for a batch insert. dbCurrentTask holds the snapshot that processQueue is
        /// writing, so items added during the write stay queued for the next flush.
        /// </summary>
        private List<ICoreDatum> dbQueue = new List<ICoreDatum>();
        private List<ICoreDatum> dbCurrentTask = new List<ICoreDatum>();

        /// <summary>
        /// Stores only the insights sink. The connection, credential storage and phone info are set
        /// by GetCoreDBContext right after construction.
        /// </summary>
        private CoreDBContext(ICoreInsights p_coreInsights)
        {
            this.coreInsights = p_coreInsights;
        }

        /// <summary>
        /// This returns the one shared context and creates it on the first call. The static
        /// semaphore makes concurrent first calls build only one instance and open only one
        /// connection. The arguments are used only until a call opens the store; later calls
        /// return the existing instance and ignore them. A call that cannot open the store throws
        /// and keeps no instance.
        /// </summary>
        public static async Task<CoreDBContext> GetCoreDBContext(IAuthStorage _credentialStorage, ICoreDBInfo p_connFactory, ICoreInsights p_coreInsights = null)
        {
            await getContextSemaphore.WaitAsync();
            try
            {
                if (CoreDBContextInstance == null)
                {
                    CoreDBContextInstance = new CoreDBContext(p_coreInsights);
                    CoreDBContextInstance.credentialStorage = _credentialStorage;
                    CoreDBContextInstance.connFactory = p_connFactory;
                    // The factory value is set first, so PhoneInfo is non-null even when the
                    // PhoneInfo table is empty or the later read fails.
                    CoreDBContextInstance.PhoneInfo = CoreDBContextInstance.connFactory.GetPhoneInfo();
                    // Must finish before LoadTables and every other method, because they all use
                    // conn.
                    CoreDBContextInstance.conn = await ISQLiteConnectionFactory.GetAsyncConnection(CoreDBContextInstance.connFactory);

                    // Tables are created before the reads below, so a fresh database still has the
                    // PhoneInfo and CoreSetting tables to read from. LoadTables logs its own
                    // errors and does not throw.
                    await CoreDBContextInstance.LoadTables();

                    // Errors while reading the stored phone info or settings are swallowed. The
                    // instance is then still returned, with the factory PhoneInfo and null
                    // ParticipantId and StudyID.
                    try
                    {

                        var currentPhoneInfoValue = (await CoreDBContextInstance.GetTable<PhoneInfo>()).FirstOrDefault();

                        // An Id above zero marks a row that was actually stored; otherwise the
                        // factory value is kept.
                        if (currentPhoneInfoValue != null && currentPhoneInfoValue.Id > 0)
                        {
                            CoreDBContextInstance.PhoneInfo = currentPhoneInfoValue;
                        }

                        // GetCoreSetting returns null both for a missing row and for JSON that
                        // fails to deserialize, so the two IDs stay null in either case.
                        CoreDBContextInstance.CurrentCoreSettingVals = await CoreDBContextInstance.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.CurrentCoreSettings);
                        if (CoreDBContextInstance.CurrentCoreSettingVals != null)
                        {
                            CoreDBContextInstance.ParticipantId = CoreDBContextInstance.CurrentCoreSettingVals.SelectedParticipantId;
                            CoreDBContextInstance.StudyID = CoreDBContextInstance.CurrentCoreSettingVals.SelectedStudyId;
                        }

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {
                // Without its connection the instance is not kept, so the next call opens the
                // store again.
                CoreDBContextInstance = null;
                throw;
            }
            finally
            {
                getContextSemaphore.Release();
            }
            return CoreDBContextInstance;
        }

        /// <summary>
        /// Unpacks the bridge's auth storage, database info and insights and forwards them. After
        /// the first successful call these arguments are ignored like any others.
        /// </summary>
        public static async Task<CoreDBContext> GetCoreDBContext(CoreOSBridge coreOSBridge)
        {
            return await GetCoreDBContext(coreOSBridge.authStorage, coreOSBridge.coreDBInfo, coreOSBridge.coreInsights);
        }

        /// <summary>
        /// Creates a table for every model type. The calls are started together and awaited with
        /// Task.WhenAll on the one connection. A failure is logged as an Error CoreLog rather than
        /// rethrown, so GetCoreDBContext continues; if the CoreLog table is the one missing, that
        /// log insert fails quietly, because AddCoreLog ignores insert failures.
        /// </summary>
        public async Task LoadTables()
        {
            try
            {
                await Task.WhenAll(new List<Task>(){
                conn.CreateTableAsync<Accelerometer> (),
                conn.CreateTableAsync<AdditionalEvent> (),
                conn.CreateTableAsync<Appointment> (),
                conn.CreateTableAsync<AppResource> (),
                conn.CreateTableAsync<AspNetRole> (),
                conn.CreateTableAsync<AspNetUserClaim> (),
                conn.CreateTableAsync<AspNetUserLogin> (),
                conn.CreateTableAsync<AspNetUserRole> (),
                conn.CreateTableAsync<AspNetUser> (),
                conn.CreateTableAsync<Assessment> (),
                conn.CreateTableAsync<AssessmentType> (),
                conn.CreateTableAsync<CompensationMode> (),
                conn.CreateTableAsync<CoreLog> (),
                conn.CreateTableAsync<CoreSetting> (),
                conn.CreateTableAsync<EventAssessment> (),
                conn.CreateTableAsync<EventReading> (),
                conn.CreateTableAsync<EventSchedule> (),
                conn.CreateTableAsync<EventScheduleSetting> (),
                conn.CreateTableAsync<Feature> (),
                conn.CreateTableAsync<FileStorage> (),
                conn.CreateTableAsync<FileStorageRelationship> (),
                conn.CreateTableAsync<FileTag> (),
                conn.CreateTableAsync<FileTagAssignment> (),
                conn.CreateTableAsync<GPSLocation> (),
                conn.CreateTableAsync<GroupEventSchedule> (),
                conn.CreateTableAsync<GroupFeature> (),
                conn.CreateTableAsync<GroupMembership> (),
                conn.CreateTableAsync<HeartRate> (),
                conn.CreateTableAsync<Interaction>(),
                conn.CreateTableAsync<Message> (),
                conn.CreateTableAsync<MessageBin> (),
                conn.CreateTableAsync<MessageBinType> (),
                conn.CreateTableAsync<ParticipantRespons> (),
                conn.CreateTableAsync<Participant> (),
                conn.CreateTableAsync<ParticipantSchedule> (),
                conn.CreateTableAsync<ParticipantSetting> (),
                conn.CreateTableAsync<ParticipantStage> (),
                conn.CreateTableAsync<ParticipantTime> (),
                conn.CreateTableAsync<Payment> (),
                conn.CreateTableAsync<PaymentSchedule> (),
                conn.CreateTableAsync<PaymentScheduleGroup> (),
                conn.CreateTableAsync<Pedometer> (),
                conn.CreateTableAsync<PhoneInfo> (),
                conn.CreateTableAsync<Question> (),
                conn.CreateTableAsync<QuestionTemplateSetting> (),
                conn.CreateTableAsync<QuestionType> (),
                conn.CreateTableAsync<Respons> (),
                conn.CreateTableAsync<ResponseTemplateSetting> (),
                conn.CreateTableAsync<ScheduledEvent> (),
                conn.CreateTableAsync<Setting> (),
                conn.CreateTableAsync<SetupCode> (),
                conn.CreateTableAsync<SensorReading>(),
                conn.CreateTableAsync<StageSetting> (),
                conn.CreateTableAsync<Study> (),
                conn.CreateTableAsync<StudyFeature> (),
                conn.CreateTableAsync<StudyGroup> (),
                conn.CreateTableAsync<StudyGroupSetting> (),
                conn.CreateTableAsync<StudySetting> (),
                conn.CreateTableAsync<StudyStage> (),
                conn.CreateTableAsync<UserModel> (),
                });

            }
            catch (Exception ex)
            {
                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));
            }

        }

        /// <summary>
        /// Drops every table in the connection's table mappings one at a time and does not recreate
        /// any of them. LoadTables or PurgeTable must run again before those tables can be queried.
        /// </summary>
        public async Task WipeDatabase()
        {
            foreach (var tablemapping in conn.TableMappings)
            {
                await conn.DropTableAsync(tablemapping);
            }
        }

        /// <summary>
        /// Returns the first PhoneInfo row, or null when the table is empty. This is the same row
        /// GetCoreDBContext prefers over the factory value.
        /// </summary>
        public async Task<PhoneInfo> GetPhoneInfo()
        {
            return await conn.Table<PhoneInfo>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the first SetupCode row or null; the table is not filtered by participant or
        /// study.
        /// </summary>
        public async Task<SetupCode> GetSetupCode()
        {
            return await conn.Table<SetupCode>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the first UserModel row or null.
        /// </summary>
        public async Task<UserModel> GetLogin()
        {
            return await conn.Table<UserModel>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns null when no study has that Id.
        /// </summary>
        public async Task<Study> GetStudy(int studyId)
        {
            return await conn.Table<Study>().Where(x => x.Id == studyId).FirstOrDefaultAsync();
        }

        public async Task<List<ParticipantTime>> GetParticipantTimes(int participantId)
        {
            return await conn.Table<ParticipantTime>().Where(x => x.ParticipantId == participantId).ToListAsync();
        }

        /// <summary>
        /// This compares only times of day in local time, taken from today's ParticipantTime row.
        /// It returns true once the local time of day reaches or passes the stored SleepTime. For
        /// example, with a sleep time of 22:00 local, 21:59 gives false and 22:00 gives true.
        /// Without a row for today there is no sleep time to pass, so the result is false.
        /// </summary>
        public async Task<bool> IsPastSleepTime(int participantId, DateTime? dateTime = null)
        {
            // The weekday always comes from the current local date, even when dateTime is passed.
            // WeekDay is matched against DayOfWeek.ToString(), for example "Monday", so the stored
            // text must use the same English day names.
            var participantTime = (await GetParticipantTimes(participantId)).FirstOrDefault(x => x.WeekDay == DateTime.Now.DayOfWeek.ToString());
            if (participantTime == null)
            {
                return false;
            }
            var resumeCoreProcessingAfter = participantTime.SleepTime;
            // For a Utc or Unspecified SleepTime, ToLocalTime shifts it by the device offset; a
            // value already of Local kind is left as it is. Only the time-of-day part is used
            // after this.
            resumeCoreProcessingAfter = resumeCoreProcessingAfter.ToLocalTime();
            var resumeCoreProcessingAfterTimeSpan = resumeCoreProcessingAfter.TimeOfDay;
            if (dateTime == null)
            {
                // The default is the current moment in UTC, which is converted to local time below
                // like any value that is passed in.
                dateTime = DateTime.UtcNow;
            }

            var currentTimeLocal = dateTime.Value;
            currentTimeLocal = currentTimeLocal.ToLocalTime();

            var currentTimeLocalTimeSpan = currentTimeLocal.TimeOfDay;

            // Equal times fall through to true. For example, sleep 22:00 and now 22:00:00 returns
            // true, while 21:59:59 returns false.
            if (resumeCoreProcessingAfterTimeSpan > currentTimeLocalTimeSpan)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// A row counts as existing when it has the same ParticipantId and WeekDay, so there is at
        /// most one time row per participant per day through this method. The existing AltId and Id
        /// are copied onto input so UpdateAsync overwrites that row by key. ModifiedDate is
        /// refreshed only on the update path, so an insert keeps whatever the caller set.
        /// </summary>
        public async Task<ParticipantTime> InsertOrUpdateParticipantTime(ParticipantTime input)
        {
            //Check To See if Exists
            var checkIfExists = await conn.Table<ParticipantTime>().FirstOrDefaultAsync(x=> x.ParticipantId == input.ParticipantId && x.WeekDay == input.WeekDay);

            if (checkIfExists != null)
            {
                input.AltId = checkIfExists.AltId;
                input.Id = checkIfExists.Id;
                input.ModifiedDate = DateTime.UtcNow;
                await conn.UpdateAsync(input);
            }
            else
            {
                await conn.InsertAsync(input);
            }

            return input;
        }

        public async Task<List<Appointment>> GetAppointments(int participantId)
        {
            return await conn.Table<Appointment>().Where(x => x.ParticipantId == participantId).ToListAsync();
        }

        public async Task<List<AppResource>> GetAppResources(int studyId)
        {
            return await conn.Table<AppResource>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        /// <summary>
        /// Resources with a null StudyId act as the defaults, shared by no particular study.
        /// </summary>
        public async Task<List<AppResource>> GetDefaultAppResources()
        {
            return await conn.Table<AppResource>().Where(x => x.StudyId == null).ToListAsync();
        }

        public async Task<List<MobileAssessment>> GetMobileAssessments()
        {
            // An assessment with no link gets a default tuple from FirstOrDefault, so its StageId
            // and OrderPriority take the default values of their types.
            var assessments = await conn.Table<Assessment>().ToListAsync();
            // An assessment's stage and order are those of the first event schedule it is given in,
            // a live link before an archived one.
            var links = (from ea in await GetEventAssessments(0, true) join es in await GetEventSchedules(false) on ea.EventId equals es.Id orderby ea.Archived || es.Archived select (ea.AssessmentId, es.StageId, ea.OrderPriority)).ToList();
            // Each assessment appears once, linked or not. For example, assessment 5 given in
            // archived schedule 2 (stage 1) and live schedule 7 (stage 3) takes stage 3, because
            // false sorts before true.
            return assessments.Select(x => (x, link: links.FirstOrDefault(l => l.AssessmentId == x.Id))).Select(p => new MobileAssessment() { Assessment = p.x, StageId = p.link.StageId, OrderPriority = p.link.OrderPriority }).ToList();
        }

        /// <summary>
        /// Returns null both when the assessment is missing and when it exists with a null
        /// AssessmentTimeout.
        /// </summary>
        public async Task<int?> GetMobileAssessmentTimeoutByAssessmentId(int assessmentId)
        {
            var assessment = await conn.Table<Assessment>().Where(a => a.Id == assessmentId).FirstOrDefaultAsync();
            if (assessment == null)
            {
                return null;
            }
            else
            {
                return assessment.AssessmentTimeout;
            }
        }

        /// <summary>
        /// Matches on the assessment's own Name, not on any schedule row. All assessments are
        /// loaded and then filtered in memory, and archived ones are left out.
        /// </summary>
        public async Task<int[]> GetAssessmentIdsByScheduleName(string scheduleName)
        {
            return (await conn.Table<Assessment>().ToListAsync()).Where(a => a.Name == scheduleName && !a.Archived).Select(a => a.Id).Distinct().ToArray();
        }

        /// <summary>
        /// Expects a ScheduledEvent with this AltId; when none exists, schEvent is null and reading
        /// EventScheduleId throws. Archived event-assessment links are included here, while the
        /// next method leaves them out.
        /// </summary>
        public async Task<int[]> GetAssessmentIdsForScheduledEvent(string _scheduledEventAltId)
        {
            var schEvent = await conn.Table<ScheduledEvent>().Where(x => x.AltId == _scheduledEventAltId).FirstOrDefaultAsync();
            return (await conn.Table<EventAssessment>().Where(x => x.EventId == schEvent.EventScheduleId).ToListAsync()).Select(x => x.AssessmentId).Distinct().ToArray();
        }

        /// <summary>
        /// Only non-archived links are counted, and each assessment id appears once even if it is
        /// linked more than once.
        /// </summary>
        public async Task<int[]> GetAssessmentIdsForScheduledEventByScheduledEventId(int eventScheduleid)
        {
            return (await conn.Table<EventAssessment>().Where(x => x.EventId == eventScheduleid && x.Archived == false).ToListAsync()).Select(x => x.AssessmentId).Distinct().ToArray();
        }

        /// <summary>
        /// The row is found by the enum member's name, for example CurrentCoreSettings, and its
        /// JSON value is deserialized to T. A missing row, bad JSON or any query error all give
        /// default(T), so callers cannot tell them apart.
        /// </summary>
        public async Task<T> GetCoreSetting<T>(CoreSettingEnum coreSettingEnum)
        {
            try
            {
                var compareString = coreSettingEnum.ToString();
                var matchingSetting = await conn.Table<CoreSetting>().Where(s => s.SettingName == compareString).FirstOrDefaultAsync();

                if (matchingSetting == null)
                {
                    return default(T);
                }

                return JsonConvert.DeserializeObject<T>(matchingSetting.SettingValue);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Always inserts a new row and never checks for an existing one. Calling it twice with the
        /// same enum leaves two rows, and GetCoreSetting and EditCoreSetting then act on whichever
        /// one FirstOrDefault returns.
        /// </summary>
        public async Task<int> AddCoreSetting<T>(CoreSettingEnum coreSettingEnum, T newObject)
        {
            var compareString = coreSettingEnum.ToString();
            var newEntry = new CoreSetting();
            newEntry.ModifiedDate = DateTime.UtcNow;
            newEntry.SettingName = compareString;
            newEntry.SettingValue = JsonConvert.SerializeObject(newObject);
            newEntry.PhoneInfoId = PhoneInfo.Id;
            newEntry.AltId = Guid.NewGuid().ToString();

            // IgnoreFails is false, so InsertDbItem logs an insert failure. The return value is -1
            // on failure.
            return await InsertDbItem(newEntry, false);
        }

        /// <summary>
        /// Returns -1 when no row has this name. UpdateDbCollection also returns -1 when the update
        /// fails, so -1 alone does not say which case happened. On success it returns the number of
        /// rows updated.
        /// </summary>
        public async Task<int> EditCoreSetting<T>(CoreSettingEnum coreSettingEnum, T newObject)
        {
            var compareString = coreSettingEnum.ToString();
            var matchingSetting = await conn.Table<CoreSetting>().Where(s => s.SettingName == compareString).FirstOrDefaultAsync();

            if (matchingSetting == null)
            {
                return -1;
            }

            matchingSetting.SettingValue = JsonConvert.SerializeObject(newObject);
            matchingSetting.ModifiedDate = DateTime.UtcNow;

            return await UpdateDbCollection(new List<CoreSetting>() { matchingSetting });
        }

        /// <summary>
        /// Defaults to leaving out archived schedules; pass false to get every row.
        /// </summary>
        public async Task<List<EventSchedule>> GetEventSchedules(bool excludeArchived = true)
        {
            if (excludeArchived)
            {
                return await conn.Table<EventSchedule>().Where(x => !x.Archived).ToListAsync();
            }
            else
            {
                return await conn.Table<EventSchedule>().ToListAsync();
            }
        }

        /// <summary>
        /// A schedule counts as sensor data when its ScheduleType is "Sensor Data" or it has a
        /// SensorData EventScheduleSetting. For example, schedule 9 of type "Survey" that has that
        /// setting is returned with ScheduleType rewritten to "Sensor Data". The rewrite happens
        /// only on the returned objects and is not saved.
        /// </summary>
        public async Task<List<EventSchedule>> GetSensorEventSchedules(bool excludeArchived = true)
        {
            string[] eventschedulesTypesToRepeat = new string[] { "Sensor Data" };

            var sensorEventScheduleSettings = (await GetEventScheduleSettings(COREShared.CoreValue.Setting.SensorData)).Select(ess => ess.EventScheduleId).Distinct().ToArray();
            var eventSchedule = await conn.Table<EventSchedule>().Where(x => (!x.Archived || !excludeArchived) && (eventschedulesTypesToRepeat.Contains(x.ScheduleType) || sensorEventScheduleSettings.Contains(x.Id))).ToListAsync();
            foreach (var schedule in eventSchedule)
            {
                if (sensorEventScheduleSettings.Contains(schedule.Id))
                {
                    schedule.ScheduleType = "Sensor Data"; // override the schedule type for an event with sensor data
                }
            }

            return eventSchedule;
        }

        /// <summary>
        /// A stageId of -1 means any stage. Because of the inner joins, a schedule linked to two of
        /// the given groups appears twice in the result, and an empty groupIds gives an empty list.
        /// </summary>
        public async Task<List<EventSchedule>> GetEventSchedules(List<int> groupIds, int stageId = -1)
        {
            List<EventSchedule> EsList = await conn.Table<EventSchedule>()
               .Where(es => (stageId == -1 || es.StageId == stageId) && !es.Archived)
               .ToListAsync();

            List<GroupEventSchedule> gesList = await conn.Table<GroupEventSchedule>().ToListAsync();
            
            var results = (from esItem in EsList 
                           join cgesItem in gesList 
                           on esItem.Id equals cgesItem.EventScheduleId
                           join gId in groupIds
                           on cgesItem.GroupId equals gId
                           select esItem);


            return results.ToList();
        }

        public async Task<EventSchedule> GetEventSchedulesByScheduleId(int eventScheduleId)
        {
            return await conn.Table<EventSchedule>().Where(x => x.Id == eventScheduleId).FirstOrDefaultAsync();
        }

        

        /// <summary>
        /// A schedule is returned when it is linked to any of the participant's groups and its
        /// StageId is one of the participant's stages (only active stages by default). The
        /// schedule's own Archived flag is not checked here.
        /// </summary>
        public async Task<List<EventSchedule>> GetParticipantEventSchedules(int participantId, bool activeOnly = true)
        {
            var csglist = await conn.Table<GroupMembership>().Where(x => x.ParticipantId == participantId).ToListAsync();
            List<int> groupIds = csglist.Select(g => g.GroupId).ToList();

            var stages = await conn.Table<ParticipantStage>().Where(x => x.ParticipantId == participantId && (activeOnly == false || x.IsActive)).ToListAsync();

            var currentGroupEventSchedules = await conn.Table<GroupEventSchedule>().Where(x => groupIds.Contains(x.GroupId)).ToListAsync();
            List<int> eventScheduleIds = currentGroupEventSchedules.Select(x => x.EventScheduleId).ToList();
            List<int> stageIds = stages.Select(s => s.StageId).ToList();
            return await conn.Table<EventSchedule>().Where(x => (eventScheduleIds.Contains(x.Id) && stageIds.Contains(x.StageId))).ToListAsync();
        }

        /// <summary>
        /// The active-stage query reads every active ParticipantStage row, for any participant, and
        /// only the first row's StageId is used. When no row is active, the result is an empty
        /// list.
        /// </summary>
        public async Task<List<EventSchedule>> GetActiveEventSchedules(int participantId, int studyId, List<string> eventScheduleTypes)
        {
            var results = new List<EventSchedule>();
            var currentStageQuery = await conn.Table<ParticipantStage>().Where(ps => ps.IsActive).ToListAsync();
            if (currentStageQuery.Any())
            {
                var currentParticipantGroups = await conn.Table<GroupMembership>().Where(x => x.StudyId == studyId && x.ParticipantId == participantId).ToListAsync();
                List<int> currentParticipantGroupIds = currentParticipantGroups.Select(csg => csg.GroupId).ToList();
                var currentGroupEventSchedules = await conn.Table<GroupEventSchedule>().ToListAsync();

                var currentEventScheduleSettings = (await GetTable<EventScheduleSetting>());
                var settings = await GetTable<Setting>();

                // Fills each EventScheduleSetting's Setting object from the Setting table by
                // SettingId. A SettingId with no matching row leaves it null.
                currentEventScheduleSettings.ForEach(x => x.Setting = settings.FirstOrDefault(y => y.Id == x.SettingId));

                var firstStageId = currentStageQuery.First().StageId;

                // Keeps non-archived schedules of that stage whose ScheduleType is in the
                // requested list and that are linked to one of the participant's groups in this
                // study. They are sorted by SortOrder; a schedule linked to two of the
                // participant's groups appears twice.
                results = (from esItem in await conn.Table<EventSchedule>().Where(es => es.StageId == firstStageId && eventScheduleTypes.Contains(es.ScheduleType) && !es.Archived).ToListAsync()
                           join cgesItem in currentGroupEventSchedules
                           on esItem.Id equals cgesItem.EventScheduleId
                           join gId in currentParticipantGroupIds
                           on cgesItem.GroupId equals gId
                           select esItem).OrderBy(x=> x.SortOrder).ToList();

                // Attaches the matching settings, with their Setting filled in above, to each
                // returned schedule in memory.
                results.ForEach(x => x.EventScheduleSettings = currentEventScheduleSettings.Where(y => y.EventScheduleId == x.Id).ToList());

            }
            return results;
        }

        /// <summary>
        /// Stages come from the study and are sorted by StageNumber. With OnlyActive, a stage is
        /// kept when any ParticipantStage row is active for it, whatever participant that row
        /// belongs to. The active row's StageId is matched against StudyStage.Id.
        /// </summary>
        public async Task<List<EventSchedule>> GetAllActiveEventSchedules(int participantId, int studyId, bool OnlyActive = true)
        {
            var results = new List<EventSchedule>();
            var stages = await conn.Table<StudyStage>().Where(ss => ss.StudyId == studyId).OrderBy(s => s.StageNumber).ToListAsync();
            if (OnlyActive)
            {
                var currentStageItems = await conn.Table<ParticipantStage>().ToListAsync();
                var currentStageQuery = currentStageItems.Where(ps => ps.IsActive);

                stages = stages.Where(ss => currentStageQuery.Select(cs => cs.StageId).Contains(ss.Id)).OrderBy(s => s.StageNumber).ToList();
            }
            
            // The group and group-link lists are loaded again on every stage and give the same
            // rows each time. Each stage also loads the whole EventSchedule table and filters it
            // in memory.
            foreach (var currentStageItem in stages)
            {
                var currentParticipantGroups = await conn.Table<GroupMembership>().Where(x => x.StudyId == studyId && x.ParticipantId == participantId).ToListAsync();
                var currentParticipantGroupIds = currentParticipantGroups.Select(csg => csg.GroupId).ToList();
                var currentGroupEventSchedules = await conn.Table<GroupEventSchedule>().ToListAsync();
                var esItems = (await conn.Table<EventSchedule>().ToListAsync()).Where(es => es.StageId == currentStageItem.Id && !es.Archived).ToList();

                // Schedules that are linked to no group at all are included for every participant,
                // on top of the group-linked ones added next.
                var csglessEventSchedules = esItems.Where(esItem => !currentGroupEventSchedules.Select(cges => cges.EventScheduleId).Contains(esItem.Id)).ToList();

                results.AddRange(csglessEventSchedules);
                results.AddRange((from esItem in esItems
                                  join cgesItem in currentGroupEventSchedules
                                  on esItem.Id equals cgesItem.EventScheduleId
                                  join gId in currentParticipantGroupIds
                                  on cgesItem.GroupId equals gId
                                  select esItem).ToList());

            }
            // The final order is by ScheduleName across all stages, so the stage order above
            // decides only the order among equal names.
            return results.OrderBy(res => res.ScheduleName).ToList();
        }

        public async Task<List<GroupEventSchedule>> GetGroupEventSchedules(int eventScheduleId)
        {
            return await conn.Table<GroupEventSchedule>().Where(x => x.EventScheduleId == eventScheduleId).ToListAsync();
        }

        /// <summary>
        /// An eventId of 0 means every event. Archived links are left out unless includeArchived is
        /// true.
        /// </summary>
        public async Task<List<EventAssessment>> GetEventAssessments(int eventId = 0, bool includeArchived = false)
        {
            return await conn.Table<EventAssessment>().Where(ea => (eventId == 0 || ea.EventId == eventId) && (includeArchived == true || ea.Archived == false)).ToListAsync();
        }

        /// <summary>
        /// The default window runs from one year before now to one year after, in UTC. Both bounds
        /// are exclusive, and a null DisabledFlag counts as enabled. On a query error it logs and
        /// returns null, not an empty list.
        /// </summary>
        public async Task<List<ScheduledEvent>> GetScheduledEvents(DateTime? minDate = null, DateTime? maxDate = null, bool includeDisabled = false)
        {
            if(minDate == null)
            {
                minDate = DateTime.UtcNow.AddYears(-1);
            }

            if(maxDate == null)
            {
                maxDate = DateTime.UtcNow.AddYears(1);
            }
            try
            {
                return await conn.Table<ScheduledEvent>()
                    .Where(x => x.ScheduledTime > minDate && x.ScheduledTime < maxDate.Value && (x.DisabledFlag == null || x.DisabledFlag == false  || includeDisabled == true)).ToListAsync();
            }catch(Exception ex)
            {
                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));
                return null;
            }
        }
        
        /// <summary>
        /// Returns null when no event has this AltId; GetScheduledEventByAltId runs the same query.
        /// </summary>
        public async Task<ScheduledEvent> GetScheduledEvent(string scheduledEventAltId)
        {
            return await conn.Table<ScheduledEvent>().Where(x => x.AltId == scheduledEventAltId).FirstOrDefaultAsync();
        }

        public async Task<List<ScheduledEvent>> GetScheduledEventsByEventSchedule(int eventScheduleId)
        {
            // ConfigureAwait(false) lets the method continue on a pool thread instead of the
            // caller's context.
            return await conn.Table<ScheduledEvent>().Where(x => x.EventScheduleId == eventScheduleId).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the newest ModifiedDate among this schedule's events, or null when the schedule
        /// has none.
        /// </summary>
        public async Task<DateTime?> GetMaxScheduledEventsModifiedDateByEventSchedule(int eventScheduleId)
        {
            var scheduledEvent = await conn.Table<ScheduledEvent>().Where(x => x.EventScheduleId == eventScheduleId)
                .OrderByDescending(se => se.ModifiedDate).FirstOrDefaultAsync().ConfigureAwait(false);

            if(scheduledEvent == null)
                return null;

            return scheduledEvent.ModifiedDate;
        }
        
        public async Task<ScheduledEvent> GetScheduledEventByAltId(string _scheduledEventAltId)
        {
            return await conn.Table<ScheduledEvent>().Where(x => x.AltId == _scheduledEventAltId).FirstOrDefaultAsync();
        }
        
        /// <summary>
        /// A missing event is ignored silently. StartTime is set only on the first interaction and
        /// uses the current clock, not timestamp, while LastInteractionTime always takes the passed
        /// timestamp.
        /// </summary>
        public async Task UpdateScheduledEventInteraction(string scheduledEventAltId, DateTime timestamp)
        {
            var currentScheduledEventQuery = await conn.Table<ScheduledEvent>().Where(x => x.AltId == scheduledEventAltId).FirstOrDefaultAsync();
            if (currentScheduledEventQuery == null)
            {
                return;
            }
            if (currentScheduledEventQuery.StartTime == null)
            {
                currentScheduledEventQuery.StartTime = DateTime.UtcNow;
            }

            currentScheduledEventQuery.LastInteractionTime = timestamp;
            currentScheduledEventQuery.ModifiedDate = DateTime.UtcNow;
            await this.UpdateDbItem(currentScheduledEventQuery);
            return;
        }

        /// <summary>
        /// Returns the same schedule's event with the latest ScheduledTime strictly before the
        /// current one, or null when there is none. The current AltId must exist, because its
        /// fields are read in the query.
        /// </summary>
        public async Task<ScheduledEvent> GetPreviousEventScheduleScheduledEvent(string currentScheduledEventAltId)
        {
            var currentScheduledEvent = await conn.Table<ScheduledEvent>().FirstOrDefaultAsync(x => x.AltId == currentScheduledEventAltId);
            return await conn.Table<ScheduledEvent>()
                .Where(x => x.EventScheduleId == currentScheduledEvent.EventScheduleId)
                .Where(x => x.ScheduledTime < currentScheduledEvent.ScheduledTime)
                .OrderByDescending(x => x.ScheduledTime).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The AltId must match an event, since its EventScheduleId is read to find the schedule.
        /// </summary>
        public async Task<EventSchedule> GetEventScheduleFromScheduledEvent(string scheduledEventAltId)
        {
            var scheduledEvent = await conn.Table<ScheduledEvent>().Where(se => se.AltId == scheduledEventAltId).FirstOrDefaultAsync();
            return await conn.Table<EventSchedule>().Where(es => es.Id == scheduledEvent.EventScheduleId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the least recently modified event of this schedule that has started, is not
        /// completed, is not disabled (null counts as not disabled), and started within the
        /// timeout. For example, a 30-minute timeout at 10:00 UTC needs StartTime at 09:30 or
        /// later. A negative timeout makes the ResumeTimeoutMinutes &gt; -1 term false, so the
        /// result is null.
        /// </summary>
        public async Task<ScheduledEvent> GetResumedScheduledEvent(int eventScheduleId, EventResumeSetting eventResumeSetting)
        {
            
            var resumeMinDateTime = DateTime.UtcNow.Subtract(TimeSpan.FromMinutes(eventResumeSetting.ResumeTimeoutMinutes));

            return await conn.Table<ScheduledEvent>()
                .Where(se => se.EventScheduleId == eventScheduleId && se.DisabledFlag != true && se.CompletedTime == null && se.StartTime != null && eventResumeSetting.ResumeTimeoutMinutes > -1 && se.StartTime >= resumeMinDateTime)
                .OrderBy(se => se.ModifiedDate).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The default empty string returns every reading. Any other value, including null, filters
        /// on ScheduledEventAltId.
        /// </summary>
        public async Task<List<EventReading>> GetEventReadings(string ScheduledEventAltId = "")
        {
            if (ScheduledEventAltId == string.Empty)
            {
                return await conn.Table<EventReading>().ToListAsync();
            }
            else
            {
                return await conn.Table<EventReading>().Where(x => x.ScheduledEventAltId == ScheduledEventAltId).ToListAsync();
            }
        }

        /// <summary>
        /// Selects readings whose Id is still 0; participantId is not used in the query.
        /// </summary>
        public async Task<List<EventReading>> GetUnsyncedEventReadings(int participantId)
        {
            return await conn.Table<EventReading>().Where(x => x.Id == 0).ToListAsync();
        }

        public async Task<int> GetEventReadingsCount(string ScheduledEventAltId)
        {
            // Counts the readings stored for one scheduled event without loading them.
            return await conn.Table<EventReading>().Where(x => x.ScheduledEventAltId == ScheduledEventAltId).CountAsync();
        }

        public async Task<EventReading> GetEventReadingsLastReading(string ScheduledEventAltId)
        {
            // Returns the most recently modified reading for the event, or null when it has none.
            return await conn.Table<EventReading>().Where(x => x.ScheduledEventAltId == ScheduledEventAltId).OrderByDescending(x => x.ModifiedDate).FirstOrDefaultAsync();
        }
        public async Task<List<EventReading>> GetEventReadingsByType(string EventReadingType, DateTime? minimumDate = null)
        {
            // The type filter is always applied; the optional date bound is inclusive and compares
            // against ModifiedDate.
            var query = conn.Table<EventReading>().Where(x => x.ReadingType == EventReadingType);

            if (minimumDate != null)
            {
                query = query.Where(x => x.ModifiedDate >= minimumDate.Value);
            }

            return await query.ToListAsync();
        }
        public async Task<EventReading> GetLastEventReadingsByType(string EventReadingType)
        {
            // Latest reading of that type by ModifiedDate, or null.
            return await conn.Table<EventReading>().Where(x => x.ReadingType == EventReadingType).OrderByDescending(x => x.ModifiedDate).FirstOrDefaultAsync();
        }
        
        public async Task<List<StudyFeature>> GetStudyFeatures(int studyId)
        {
            return await conn.Table<StudyFeature>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        public async Task<List<CompensationMode>> GetCompensationModes(int studyId)
        {
            return await conn.Table<CompensationMode>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        public async Task<List<PaymentScheduleGroup>> GetPaymentScheduleGroups(int studyId)
        {
            return await conn.Table<PaymentScheduleGroup>().Where(x => x.StudyId == studyId).ToListAsync();
        }
        public async Task<List<PaymentSchedule>> GetPaymentSchedules(int studyId)
        {
            return await conn.Table<PaymentSchedule>().Where(x => x.StudyId == studyId).ToListAsync();
        }
        public async Task<List<Feature>> GetFeatures()
        {
            return await conn.Table<Feature>().ToListAsync();
        }

        public async Task<List<GroupFeature>> GetGroupFeatures(int groupId)
        {
            return await conn.Table<GroupFeature>().Where(x => x.GroupId == groupId).ToListAsync();
        }

        public async Task<List<FileStorageRelationship>> GetFileStorageRelationships(Guid fileGUID)
        {
            return await conn.Table<FileStorageRelationship>().Where(x => x.FileGUID == fileGUID).ToListAsync();
        }

        public async Task<List<FileTagAssignment>> GetFileTagAssignments(Guid fileGUID)
        {
            return await conn.Table<FileTagAssignment>().Where(x => x.FileGUID == fileGUID).ToListAsync();
        }

        public async Task<List<StudyGroup>> GetGroups(int studyId)
        {
            return await conn.Table<StudyGroup>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        public async Task<List<GroupMembership>> GetGroupMembership(int studyId)
        {
            return await conn.Table<GroupMembership>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        public async Task<List<GroupMembership>> GetGroupMembershipByParticipant(int participantId)
        {
            return await conn.Table<GroupMembership>().Where(x => x.ParticipantId == participantId).ToListAsync();
        }

        /// <summary>
        /// A participantId of zero or below returns the logs of all participants.
        /// </summary>
        public async Task<List<CoreLog>> GetCoreLogs(int participantId)
        {
            if(participantId > 0)
            {
                return await conn.Table<CoreLog>().Where(x => x.ParticipantId == participantId).ToListAsync();
            }else
            {
                return await conn.Table<CoreLog>().ToListAsync();
            }
        }

        /// <summary>
        /// Like GetUnsyncedEventReadings, this selects rows with Id 0 and does not use
        /// participantId.
        /// </summary>
        public async Task<List<CoreLog>> GetUnsyncedCoreLogs(int participantId)
        {
            return await conn.Table<CoreLog>().Where(x => x.Id == 0).ToListAsync();
        }

        /// <summary>
        /// Never throws. LogType.None writes nothing and returns 1, and any failure while building
        /// or writing the entry returns -1 after reporting it.
        /// </summary>
        public async Task<int> AddCoreLog(LogType LogType, string Message, int? p_participantId = null, string uniqueId = "")
        {
            try
            {
                if (LogType == LogType.None)
                {
                    return 1;
                }
                if (LogType == LogType.Error)
                {
                    try
                    {
                        // Only Error entries are also sent out through Insights.Report with the
                        // message wrapped in an Exception. A failure there is swallowed, so the
                        // local row is still written.
                        Insights.Report(new Exception(Message), coreInsights, uniqueId);
                    }
                    catch (Exception)
                    {

                    }
                }

                // ParticipantId falls back to the context's current participant.
                // LocalOffsetMinutes is the device's UTC offset, for example 120 at UTC+2;
                // rounding hides the tiny gap between the two clock reads.
                var newLogEntry = new CoreLog
                {
                    AltId = Guid.NewGuid().ToString(),
                    LogDescription = LogType.ToString(),
                    LogTypeId = (int)LogType,
                    ParticipantId = p_participantId == null ? ParticipantId : p_participantId,
                    Value = Message,
                    ModifiedDate = DateTime.UtcNow,
                    LocalOffsetMinutes = (int)Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes)
                };
                // IgnoreFails is true here because InsertDbItem with false would call AddCoreLog
                // again for its own failure, which would recurse.
                return await InsertDbItem(newLogEntry, true).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                try
                {
                    Insights.Report(ex, coreInsights, "");
                }
                catch (Exception)
                {

                }
                return -1;
            }
        }

        /// <summary>
        /// Forwards the message's type, text and participant; uniqueId is left empty.
        /// </summary>
        public async Task<int> AddCoreLog(CoreLogMessage message)
        {
            return await AddCoreLog(message.LogType, message.Message, message.ParticipantId);
        }

        /// <summary>
        /// Inserts the row as given, without the Error reporting or participant fallback of the
        /// main overload. IgnoreFails is false, so a failed insert is logged through AddCoreLog.
        /// </summary>
        public async Task<int> AddCoreLog(CoreLog coreLog)
        {
            return await InsertDbItem(coreLog);
        }

        public async Task<Participant> GetParticipant(int ParticipantId)
        {

            // Returns null when no participant has this Id.
            return await conn.Table<Participant>().Where(s => s.Id == ParticipantId).FirstOrDefaultAsync();
        }

        public async Task<List<Participant>> GetParticipants(int studyId)
        {
            return await conn.Table<Participant>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        public async Task<List<ParticipantRespons>> GetParticipantResponses(int studyId)
        {
            return await conn.Table<ParticipantRespons>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        // Get all Participant Responses by Question Type

        public async Task<List<ParticipantRespons>> GetParticipantResponesByQuestionType(QuestionTypeEnum QuestionType)
        {
            // Question types are matched through the enum's integer value.
            var getQuestionList = await conn.Table<Question>().Where(question => question.QuestionTypeId == (int)QuestionType).ToListAsync();
            var questionIds = getQuestionList.Select(question => question.Id).Distinct().ToList();
            // StudyID must be set, because a null value makes the cast throw before the query
            // runs.
            return await conn.Table<ParticipantRespons>().Where(response => (response.StudyId == (int)StudyID && questionIds.Contains(response.QuestionId))).ToListAsync();


        }

        public async Task<ParticipantRespons> GetLatestParticipantResponse(string redcapFieldName)
        {
            // Field names are not unique to one question, so every question sharing the name is
            // included.
            var getQuestionList = await conn.Table<Question>().Where(qItem => qItem.RedcapFieldName == redcapFieldName).ToListAsync();
            var questionIds = getQuestionList.Select(qItem => qItem.Id).Distinct().ToList();
            // Empty response values are skipped and the rest are sorted newest first in SQL, so
            // the first row below is the latest answer.
            var allResponses = await conn.Table<ParticipantRespons>().Where(rItem => rItem.ResponseValue != string.Empty && questionIds.Contains(rItem.QuestionId)).OrderByDescending(qItem => qItem.ModifiedDate).ToListAsync();

            if (!allResponses.Any())
            {
                return null;
            }

            return allResponses.First();

        }

        /// <summary>
        /// Collects non-empty responses for every question with this field name and finds the
        /// newest one's ScheduledEventAltId. It returns all collected responses that share that id,
        /// or null when there are none. For example, if the newest response belongs to event X,
        /// every response to these questions from event X is returned.
        /// </summary>
        public async Task<List<ParticipantRespons>> GetLastScheduledEventParticipantResponses(string redcapFieldName)
        {
            var getQuestionList = await conn.Table<Question>().Where(qItem => qItem.RedcapFieldName == redcapFieldName).ToListAsync();
            var responses = new List<ParticipantRespons>();
            foreach (var question in getQuestionList)
            {
                var allResponses = await conn.Table<ParticipantRespons>().Where(rItem => rItem.ResponseValue != string.Empty && question.Id == rItem.QuestionId).ToListAsync();
                if (allResponses.Count > 0)
                {
                    responses.AddRange(allResponses);
                }
            }

            if (!responses.Any())
            {
                return null;
            }
            responses = responses.OrderByDescending(qItem => qItem.ModifiedDate).ToList();
            var lastScheduledEventAltId = responses.FirstOrDefault().ScheduledEventAltId;
            return responses.Where(res => res.ScheduledEventAltId.Equals(lastScheduledEventAltId)).ToList();
        }

        /// <summary>
        /// With onlyUnValidated, only responses whose value is the literal "-999" are kept;
        /// otherwise every response to these questions is returned.
        /// </summary>
        public async Task<List<ParticipantRespons>> GetFacialRecognitionParticipantResponses(bool onlyUnValidated = true)
        {
            var questionsList = await conn.Table<Question>().Where(q => q.QuestionTypeId == 23).ToListAsync();
            var frQuestionsIds = questionsList.Select(q => q.Id).ToList();

            //Load All That Match this Id
            var query = conn.Table<ParticipantRespons>().Where(x => frQuestionsIds.Contains(x.QuestionId));

            if (onlyUnValidated)
            {
                query = query.Where(x => x.ResponseValue == "-999");
            }

            return await query.ToListAsync();

        }

        /// <summary>
        /// With eventId above 0, questions are limited to assessments linked to that event,
        /// archived links included. Empty response values are always left out.
        /// </summary>
        public async Task<List<ParticipantRespons>> GetParticipantResponses(string redcapFieldName, int eventId = 0)
        {
            var questionsQuery = conn.Table<Question>().Where(qItem => qItem.RedcapFieldName == redcapFieldName);
            if (eventId > 0)
            {
                var eventAssessments = await conn.Table<EventAssessment>().Where(ea => ea.EventId == eventId).ToListAsync();
                var eventAssessmentsIds = eventAssessments.Select(ea => ea.AssessmentId).ToList();
                questionsQuery = questionsQuery.Where(x => eventAssessmentsIds.Contains(x.AssessmentId));
            }

            var getQuestionList = await questionsQuery.ToListAsync();
            var questionIds = getQuestionList.Select(x => x.Id).Distinct().ToList();
            return await conn.Table<ParticipantRespons>().Where(x => x.ResponseValue != string.Empty && questionIds.Contains(x.QuestionId)).ToListAsync();
        }

        /// <summary>
        /// Each bound is optional and inclusive and is compared against ModifiedDate. Passing both
        /// nulls returns every non-empty response for the field.
        /// </summary>
        public async Task<List<ParticipantRespons>> GetParticipantResponsesBetweenDates(string redcapFieldName, DateTime? startDate, DateTime? endDate)
        {
            var getQuestionList = await conn.Table<Question>().Where(qItem => qItem.RedcapFieldName == redcapFieldName).ToListAsync();
            var questionIds = getQuestionList.Select(x => x.Id).Distinct().ToList();
            var query = conn.Table<ParticipantRespons>().Where(x => x.ResponseValue != string.Empty && questionIds.Contains(x.QuestionId));
            if (startDate != null)
            {
                query = query.Where(x => x.ModifiedDate >= startDate.Value);
            }

            if (endDate != null)
            {
                query = query.Where(x => x.ModifiedDate <= endDate.Value);
            }

            return await query.ToListAsync();
        }

        public async Task<List<ParticipantRespons>> GetParticipantResponsesByScheduledEvent(string scheduledEventAltId)
        {
            return await conn.Table<ParticipantRespons>().Where(x => x.ScheduledEventAltId == scheduledEventAltId).ToListAsync();
        }


        public async Task<ParticipantRespons> GetParticipantResponseByScheduledEventAndFieldName(string scheduledEventAltId, string fieldName)
        {
            var questionList = await conn.Table<Question>().Where(x => x.RedcapFieldName == fieldName).ToListAsync();
            var questionIds = questionList.Select(x => x.Id).Distinct().ToList();
            //Load All That Match this ScheduledAltEventId
            return await conn.Table<ParticipantRespons>().Where(x => x.ScheduledEventAltId == scheduledEventAltId)
                .Where(x => questionIds.Contains(x.QuestionId)).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Deletes with a bound parameter rather than string concatenation and returns the number
        /// of rows removed.
        /// </summary>
        public async Task<int> deleteParticipantResponsesByScheduledEvent(string scheduledEventAltId)
        {
            return await conn.ExecuteAsync("delete from ParticipantRespons where ScheduledEventAltId=?", scheduledEventAltId);
        }

       
        /// <summary>
        /// Delegates to InsertDbCollection, so an empty list returns 1 and a failed transaction
        /// returns -1 with nothing inserted.
        /// </summary>
        public async Task<int> AddParticipantResponses(List<ParticipantRespons> participantResponses)
        {
            return await InsertDbCollection(participantResponses);
        }

        public async Task<PaymentSchedule> GetPaymentSchedule(int paymentScheduleId)
        {
            return await conn.Table<PaymentSchedule>().Where(x => x.Id == paymentScheduleId).FirstOrDefaultAsync();
        }

        public async Task<List<PaymentSchedule>> GetPaymentSchedulesByGroup(int paymentScheduleGroupId)
        {
            return await conn.Table<PaymentSchedule>().Where(x => x.PaymentScheduleGroupId == paymentScheduleGroupId).OrderBy(x => x.Order).ToListAsync();
        }

        public async Task<List<Payment>> GetPayments()
        {
            // Sorted oldest first by CreatedDate.
            return await conn.Table<Payment>().OrderBy(x => x.CreatedDate).ToListAsync();
        }

        /// <summary>
        /// By default, this leaves out created payments whose scheduled event already has an
        /// initiated or cancelled payment, or the queued or not-processed one a processing pass
        /// writes, so each event is paid at most once.
        /// </summary>
        public async Task<List<Payment>> GetCreatedPayments(bool excludeInitiatedAndCancelled = true)
        {
            var created = PaymentStatus.Created.GetEnumName();

            if (excludeInitiatedAndCancelled)
            {
                var initiated = PaymentStatus.Initiated.GetEnumName();
                var cancelled = PaymentStatus.Cancelled.GetEnumName();
                var queued = PaymentStatus.Queued.GetEnumName();
                var notProcessed = PaymentStatus.Not_Processed.GetEnumName();

                // The ids come from every payment in a blocking status. For example, if event A
                // has a Created and a Queued payment, A's Created one is left out below; if event
                // B has only a Created one, it is returned.
                var excludedIds = (await conn.Table<Payment>().Where(x => x.Status == initiated || x.Status == cancelled || x.Status == queued || x.Status == notProcessed).ToListAsync()).Select(x => x.ScheduledEventAltId).ToList();


                return (await conn.Table<Payment>().Where(x => x.Status == created && !excludedIds.Contains(x.ScheduledEventAltId)).OrderBy(x => x.CreatedDate).ToListAsync()).ToList();
            }
            else
            {
                return (await conn.Table<Payment>().Where(x => x.Status == created).OrderBy(x => x.CreatedDate).ToListAsync()).ToList();
            }
        }

        public async Task<int> AddPayments(List<Payment> payments)
        {
            return await InsertDbCollection(payments);
        }
        
        
        /// <summary>
        /// An assessmentId of 0 means all assessments.
        /// </summary>
        public async Task<List<Question>> GetQuestions(int assessmentId = 0, bool excludeArchived = true)
        {
            if (excludeArchived)
            {
                if (assessmentId == 0)
                {
                    return await conn.Table<Question>().Where(x => x.Archived == false).ToListAsync();
                }
                else
                {
                    return await conn.Table<Question>().Where(x => x.AssessmentId == assessmentId && !x.Archived).ToListAsync();
                }
            }
            else
            {
                if (assessmentId == 0)
                {
                    return await conn.Table<Question>().ToListAsync();
                }
                else
                {
                    return await conn.Table<Question>().Where(x => x.AssessmentId == assessmentId).ToListAsync();
                }
            }
        }

        public async Task<Question> GetQuestion(int questionId)
        {
            // Uses FirstAsync, so a missing id throws instead of returning null as the
            // neighbouring lookups do.
            return await conn.Table<Question>().Where(x => x.Id == questionId).FirstAsync();
        }

        public async Task<List<Question>> GetQuestionByRedcapFieldName(string redcapFieldName)
        {
            return await conn.Table<Question>().Where(qItem => qItem.RedcapFieldName == redcapFieldName).ToListAsync();
        }

        public async Task<(List<Question> Questions, List<ParticipantRespons> Responses)> GetQuestionsAndResponses(List<string> redcapFieldNames)
        {
            // Loads all questions whose field name is in the list, then only the non-empty
            // responses to those questions. The two lists are returned unpaired.
            var questionsQuery = await conn.Table<Question>().Where(qItem => redcapFieldNames.Contains(qItem.RedcapFieldName)).ToListAsync();
            var questionIds = questionsQuery.Select(qItem => qItem.Id).Distinct().ToList();
            var allResponses = await conn.Table<ParticipantRespons>().Where(rItem => rItem.ResponseValue != string.Empty && questionIds.Contains(rItem.QuestionId)).ToListAsync();
            return (questionsQuery, allResponses);
        }


        public async Task<List<Question>> GetMultipleAssessmentQuestions(int[] assessmentIds)
        {
            // Archived questions are left out; an empty id array gives an empty list.
            return await conn.Table<Question>().Where(q => assessmentIds.Contains(q.AssessmentId) && !q.Archived).ToListAsync();
        }

        public async Task<List<Respons>> GetMultipleAssessmentResponses(int[] questionIds)
        {
            // Archived answer options are left out.
            return await conn.Table<Respons>().Where(r => questionIds.Contains(r.QuestionId) && !r.Archived).ToListAsync();
        }

        /// <summary>
        /// A questionId of 0 means every question.
        /// </summary>
        public async Task<List<Respons>> GetResponses(int questionId = 0, bool excludeArchived = true)
        {
            if (excludeArchived)
            {
                if (questionId == 0)
                {
                    return await conn.Table<Respons>().Where(x => x.Archived == false).ToListAsync();
                }
                else
                {
                    return await conn.Table<Respons>().Where(x => x.QuestionId == questionId && !x.Archived).ToListAsync();
                }
            }
            else
            {
                if (questionId == 0)
                {
                    return await conn.Table<Respons>().ToListAsync();
                }
                else
                {
                    return await conn.Table<Respons>().Where(x => x.QuestionId == questionId).ToListAsync();
                }
            }
        }



        /// <summary>
        /// A questionTemplateId of 0 returns every setting.
        /// </summary>
        public async Task<List<QuestionTemplateSetting>> GetQuestionSettings(int questionTemplateId = 0)
        {
            if (questionTemplateId == 0)
            {
                return await conn.Table<QuestionTemplateSetting>().ToListAsync();
            }
            else
            {
                return await conn.Table<QuestionTemplateSetting>().Where(y => y.QuestionTemplateId == questionTemplateId).ToListAsync();
            }
        }

        public async Task<List<QuestionTemplateSetting>> GetQuestionSettings(List<int> questionTemplateIdList)
        {
            return (await conn.Table<QuestionTemplateSetting>().Where(y => questionTemplateIdList.Contains(y.QuestionTemplateId)).ToListAsync());
        }

        /// <summary>
        /// Ids are queried in batches of 50 so each IN list stays bounded. For example, 120
        /// question ids give 3 batches of 50, 50 and 20. The batch queries run together on the
        /// shared connection.
        /// </summary>
        public async Task<Dictionary<int, Dictionary<int, List<ResponseTemplateSetting>>>> GetResponseSettingsForQuestions(List<int> questionIdList)
        {
            var responseTaskList = new List<Task<List<Respons>>>();

            int batchSize = 50;

            var questionBatchCount = (int)Math.Ceiling((double)questionIdList.Count() / batchSize);
            foreach (var r in Enumerable.Range(0, questionBatchCount))
            {
                var batchGroup = questionIdList.Skip(r * batchSize).Take(batchSize).ToList();
                responseTaskList.Add(conn.Table<Respons>().Where(y => batchGroup.Contains(y.QuestionId)).ToListAsync());
            }

            await Task.WhenAll(responseTaskList);
            // Distinct uses the Respons type's own equality, so this collapses only rows that
            // compare equal by that rule.
            var responses = responseTaskList.SelectMany(r => r.Result).Distinct().ToList();

            var responseSettingIds = responses.Select(z => z.ResponseTemplateId).Distinct().ToList();
            var ResponseTemplateSettings = new List<ResponseTemplateSetting>();
            var settingBatchCount = (int)Math.Ceiling((double)responseSettingIds.Count() / batchSize);
            var ResponseTemplateSettingTaskList = new List<Task<List<ResponseTemplateSetting>>>();
            foreach (var r in Enumerable.Range(0, settingBatchCount))
            {
                var batchGroup = responseSettingIds.Skip(r * batchSize).Take(batchSize).ToList();
                ResponseTemplateSettingTaskList.Add(conn.Table<ResponseTemplateSetting>().Where(y => batchGroup.Contains(y.ResponseTemplateId)).ToListAsync());
            }

            await Task.WhenAll(ResponseTemplateSettingTaskList);
            ResponseTemplateSettings = ResponseTemplateSettingTaskList.SelectMany(r => r.Result).ToList();

            // Every requested question id gets an entry, even with no responses, in which case its
            // inner dictionary is empty. Responses with a null ResponseTemplateId are skipped, and
            // repeated template ids write the same list again.
            var globalDic = new Dictionary<int, Dictionary<int, List<ResponseTemplateSetting>>>();
            foreach (var qId in questionIdList)
            {
                globalDic[qId] = new Dictionary<int, List<ResponseTemplateSetting>>();
                foreach (var questionResponse in responses.Where(r => r.QuestionId == qId && r.ResponseTemplateId != null))
                {
                    globalDic[qId][questionResponse.ResponseTemplateId.Value] = ResponseTemplateSettings.Where(y => y.ResponseTemplateId == questionResponse.ResponseTemplateId.Value).ToList();
                }
            }

            return globalDic;
        }

        /// <summary>
        /// Every distinct ResponseTemplateId of the question's responses gets its own query. An
        /// empty dictionary means the question has no responses with a ResponseTemplateId.
        /// </summary>
        public async Task<Dictionary<int, List<ResponseTemplateSetting>>> GetResponseTemplateSettingsForQuestion(int questionId)
        {
            var responseIdList = (await conn.Table<Respons>().Where(y => y.QuestionId == questionId).ToListAsync()).Where(z => z.ResponseTemplateId != null).Select(z => z.ResponseTemplateId).Distinct().ToArray();

            if (responseIdList != null && responseIdList.Count() > 0)
            {
                var result = new Dictionary<int, List<ResponseTemplateSetting>>();
                foreach (var key in responseIdList)
                {
                    // One query runs per distinct template id, one after another, not in batches.
                    result[key.Value] = await conn.Table<ResponseTemplateSetting>().Where(y => y.ResponseTemplateId == key).ToListAsync();
                }
                return result;
            }
            else
            {
                return new Dictionary<int, List<ResponseTemplateSetting>>();
            }
        }

        public async Task QueueDatum(ICoreDatum datum)
        {
            dbQueue.Add(datum);
            // The queue is flushed only when its oldest item is more than a minute old. Until
            // then, data stays in memory only.
            if (DateTime.UtcNow.Subtract(dbQueue[0].Timestamp).TotalMinutes > 1)
                await processQueue();
        }

        /// <summary>
        /// Takes a snapshot under the lock and writes it outside the lock, then removes only the
        /// snapshot's items. Items queued during the write therefore wait for the next flush.
        /// </summary>
        private async Task processQueue()
        {
            lock (this)
            {
                dbCurrentTask = new List<ICoreDatum>(this.dbQueue);
            }
            try
            {
                // With runInTransaction set to true, either all items are inserted or none are. A
                // failure leaves the queue as it was, and the next flush takes a new snapshot.
                var res = await conn.InsertAllAsync(dbCurrentTask, true);

                StatusMessage = String.Format("{0} record(s) added [Time: {1})", res, DateTime.UtcNow);

                lock (this)
                {
                    foreach (var item in dbCurrentTask)
                    {
                        dbQueue.Remove(item);
                    }
                    dbCurrentTask = new List<ICoreDatum>();
                }
            }
            catch (Exception ex)
            {
                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));
                // The error is logged and then rethrown, so QueueDatum's caller sees the failure.
                throw;
            }
        }

        public async Task<List<SensorReading>> GetRecentActivity()
        {
            // UtcNow.Date is midnight UTC, so this returns readings after the start of the current
            // UTC day, not the local day.
            return await conn.Table<SensorReading>().Where(s => s.Timestamp > DateTime.UtcNow.Date).ToListAsync();
        }

        /// <summary>
        /// Each bound is optional and inclusive: StartDate is compared with the lower bound and
        /// EndDate with the upper one. Results are newest first.
        /// </summary>
        public async Task<List<Accelerometer>> GetAccelerometerReadings(DateTime? startDate = null, DateTime? endDate = null)
        {
            var query = conn.Table<Accelerometer>();
            if (startDate != null)
            {
                query = query.Where(x => x.StartDate >= startDate);
            }

            if (endDate != null)
            {
                query = query.Where(x => x.EndDate <= endDate);
            }

            return await query.OrderByDescending(x => x.StartDate).ToListAsync();
        }


        /// <summary>
        /// Both bounds apply to CreatedDate, and results are newest first.
        /// </summary>
        public async Task<List<GPSLocation>> GetGPSReadings(DateTime? startDate = null, DateTime? endDate = null)
        {
            var query = conn.Table<GPSLocation>();
            if (startDate != null)
            {
                query = query.Where(x => x.CreatedDate >= startDate);
            }

            if (endDate != null)
            {
                query = query.Where(x => x.CreatedDate <= endDate);
            }

            return await query.OrderByDescending(x => x.CreatedDate).ToListAsync();
        }

        /// <summary>
        /// Same bounds as the accelerometer query: StartDate for the lower bound and EndDate for
        /// the upper one.
        /// </summary>
        public async Task<List<HeartRate>> GetHeartRateReadings(DateTime? startDate = null, DateTime? endDate = null)
        {
            var query = conn.Table<HeartRate>();
            if (startDate != null)
            {
                query = query.Where(x => x.StartDate >= startDate);
            }

            if (endDate != null)
            {
                query = query.Where(x => x.EndDate <= endDate);
            }

            return await query.OrderByDescending(x => x.StartDate).ToListAsync();
        }

        public async Task<List<Pedometer>> GetPedometerReadings(DateTime? startDate = null, DateTime? endDate = null)
        {
            var query = conn.Table<Pedometer>();
            if (startDate != null)
            {
                query = query.Where(x => x.StartDate >= startDate);
            }

            if (endDate != null)
            {
                query = query.Where(x => x.EndDate <= endDate);
            }

            return await query.OrderByDescending(x => x.StartDate).ToListAsync();
        }

        /// <summary>
        /// Returns the newest reading with StartDate on or after the minimum, or null when there is
        /// none.
        /// </summary>
        public async Task<Pedometer> GetLastPedometerReading(DateTime? minimumDate = null)
        {
            var query = conn.Table<Pedometer>();
            
            if (minimumDate != null)
            {
                query = query.Where(x => x.StartDate >= minimumDate.Value);
            }

            return await query.OrderByDescending(x => x.StartDate).FirstOrDefaultAsync();
        }

        public async Task<List<StudySetting>> GetStudySettings(int studyId)
        {
            return await conn.Table<StudySetting>().Where(x => x.StudyId == studyId).ToListAsync();
        }

        public async Task<List<ParticipantSetting>> GetParticipantSettings(int participantId)
        {
            return await conn.Table<ParticipantSetting>().Where(x => x.ParticipantId == participantId).ToListAsync();
        }

        public async Task<List<StudyGroupSetting>> GetStudyGroupSettings(int studyId, int groupId)
        {
            // Both the study and the group must match.
            return await conn.Table<StudyGroupSetting>().Where(x => x.StudyId == studyId && x.GroupId == groupId).ToListAsync();
        }

        public async Task<List<StageSetting>> GetStageSettings()
        {
            return await conn.Table<StageSetting>().ToListAsync();
        }

        /// <summary>
        /// An eventScheduleId of 0 returns the settings of every schedule.
        /// </summary>
        public async Task<List<EventScheduleSetting>> GetEventScheduleSettings(int eventScheduleId = 0)
        {
            if (eventScheduleId == 0)
            {
                return await conn.Table<EventScheduleSetting>().ToListAsync();
            }
            else
            {
                return await conn.Table<EventScheduleSetting>().Where(ess => ess.EventScheduleId == eventScheduleId).ToListAsync();
            }
        }

        public async Task<List<EventScheduleSetting>> GetEventScheduleSettings(COREShared.CoreValue.Setting setting, int eventScheduleId = 0)
        {
            // The enum's integer value is used as the SettingId, so enum members must match the
            // Setting table's ids.
            int eventScheduleSettingInt = (int)setting;
            var query = conn.Table<EventScheduleSetting>().Where(ess => ess.SettingId == eventScheduleSettingInt);

            if (eventScheduleId == 0)
            {
                return await query.ToListAsync();
            }
            else
            {
                return await query.Where(ess => ess.EventScheduleId == eventScheduleId).ToListAsync();
            }
        }

        /// <summary>
        /// A studyId of 0 returns the stages of every study. Archived != true keeps every row not
        /// marked as archived.
        /// </summary>
        public async Task<List<StudyStage>> GetStudyStages(int studyId = 0, bool excludeArchived = true)
        {


            var query = conn.Table<StudyStage>();
            if (studyId != 0)
            {
                query = query.Where(x => x.StudyId == studyId);
            }

            if (excludeArchived)
            {
                return await query.Where(x => x.Archived != true).ToListAsync();
            }
            else
            {
                return await query.ToListAsync();
            }

           
        }

        public async Task<List<ParticipantStage>> GetParticipantStages(int participantId)
        {
            return await conn.Table<ParticipantStage>().Where(x => x.ParticipantId == participantId).ToListAsync();
        }

        /// <summary>
        /// A null or empty list returns 1 without touching the database. Otherwise all rows are
        /// inserted in one transaction and the inserted count is returned, so 1 does not always
        /// mean one row was written.
        /// </summary>
        public async Task<int> InsertDbCollection<T>(List<T> dbCollection)
        {
            if (dbCollection == null || !dbCollection.Any())
            {
                return 1;
            }

            try
            {
                return await conn.InsertAllAsync(dbCollection, true);
            }
            catch (Exception ex)
            {
                // After a failure, the first five items (or all, if fewer) are logged as JsonData
                // entries, so the bad data can be found without flooding the log.
                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));

                //If there is an error this will help us find it
                var trialDbCollection = dbCollection;
                if (trialDbCollection.Count > 5)
                {
                    trialDbCollection = trialDbCollection.Take(5).ToList();
                }
                foreach (var item in trialDbCollection)
                {
                    await this.AddCoreLog(LogType.JsonData, JsonConvert.SerializeObject(item));
                }


                return -1;
            }

        }

        /// <summary>
        /// A null item returns 1. Otherwise it returns the number of rows inserted, or -1 on
        /// failure; IgnoreFails only stops the failure from being logged.
        /// </summary>
        public async Task<int> InsertDbItem<T>(T dbItem, bool IgnoreFails = false)
        {
            if (dbItem == null)
            {
                return 1;
            }

            try
            {
                return await conn.InsertAsync(dbItem);
            }
            catch (Exception ex)
            {
                if (!IgnoreFails)
                {
                    await this.AddCoreLog(LogType.Error, JsonConvert.SerializeObject(dbItem) + ":" + CoreUtil.StringifyException(ex));
                }
                return -1;

            }
        }

        /// <summary>
        /// Existence is decided by AltId, not by primary key. A null item or any query error gives
        /// false.
        /// </summary>
        public async Task<bool> CheckRecordExists<T>(T dbItem) where T : class, ISQLiteFromPhoneOrServer, SQLiteTable, new()
        {
            if (dbItem == null)
            {
                return false;
            }

            try
            {
                var currentRecordCount = await conn.Table<T>().CountAsync(t => t.AltId == dbItem.AltId);
                return currentRecordCount > 0;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Runs SQLite's ANALYZE on the table named after the type's class name. ExecuteAsync does
        /// not return a negative value here, so the result is true unless the statement throws.
        /// </summary>
        public async Task<bool> AnalyzeTable(Type type)
        {
            try
            {
                var q = string.Format("Analyze {0};", type.Name);
                if (await conn.ExecuteAsync(q) >= 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                await this.AddCoreLog(LogType.Error, JsonConvert.SerializeObject(type) + ":" + CoreUtil.StringifyException(ex));
                return false;
            }

        }

        /// <summary>
        /// Loads the whole table into memory with no filter.
        /// </summary>
        public async Task<List<T>> GetTable<T>() where T : class, SQLiteTable, new()
        {
            return await conn.Table<T>().ToListAsync();
        }

        /// <summary>
        /// UpdateAsync matches on the primary key and returns the number of rows changed, so an
        /// item whose key is not in the table gives 0, not -1.
        /// </summary>
        public async Task<int> UpdateDbItem<T>(T dbItem)
        {
            if (dbItem == null)
            {
                return 1;
            }

            try
            {
                return await conn.UpdateAsync(dbItem);
            }
            catch (Exception ex)
            {

                await this.AddCoreLog(LogType.Error, JsonConvert.SerializeObject(dbItem) + ":" + CoreUtil.StringifyException(ex));
                return -1;
            }
        }

        /// <summary>
        /// Updates all rows in one transaction. A failure logs the first five items, but as Error
        /// entries rather than JsonData as in InsertDbCollection.
        /// </summary>
        public async Task<int> UpdateDbCollection<T>(List<T> dbCollection)
        {
            if (dbCollection == null || !dbCollection.Any())
            {
                return 1;
            }

            try
            {
                return await conn.UpdateAllAsync(dbCollection, true);
            }
            catch (Exception ex)
            {

                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));

                //If there is an error this will help us find it
                var trialDbCollection = dbCollection;
                if (trialDbCollection.Count > 5)
                {
                    trialDbCollection = trialDbCollection.Take(5).ToList();
                }
                foreach (var item in trialDbCollection)
                {
                    await this.AddCoreLog(LogType.Error, JsonConvert.SerializeObject(item));
                }
                return -1;
            }
        }

        /// <summary>
        /// Starts one DeleteDbItem per item and awaits them together. DeleteDbItem catches and logs
        /// its own errors, so per-item failures do not reach this catch and the method still
        /// returns 1.
        /// </summary>
        public async Task<int> DeleteDbCollection<T>(List<T> dbCollection)
        {
            if (dbCollection == null || !dbCollection.Any())
            {
                return 1;
            }

            try
            {
                return await Task.Run(async () =>
                {
                    var deleteTasks = new List<Task>();
                    foreach (var item in dbCollection)
                    {
                        deleteTasks.Add(DeleteDbItem(item));
                    }
                    await Task.WhenAll(deleteTasks);
                    return 1;
                });
            }
            catch (Exception ex)
            {
                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));
                return -1;
            }
        }

        /// <summary>
        /// Drops and recreates the table, leaving it empty with the current mapping. The value
        /// returned is the drop's result.
        /// </summary>
        public async Task<int> PurgeTable<T>() where T : SQLiteTable, new()
        {
            var result = await conn.DropTableAsync<T>();
            await conn.CreateTableAsync<T>();
            return result;
        }

        public async Task<int> DeleteDbItem<T>(T dbItem)
        {
            if (dbItem == null)
            {
                return 1;
            }

            try
            {
                // DeleteAsync removes the row with the item's primary key.
                return await conn.DeleteAsync(dbItem);
            }
            catch (Exception ex)
            {
                await this.AddCoreLog(LogType.Error, CoreUtil.StringifyException(ex));
                return -1;
            }
        }

        /// <summary>
        /// An empty table gives DateTime.MinValue, which is earlier than any stored date.
        /// </summary>
        public async Task<DateTime> GetModifiedDateForType<T>() where T : class, SQLiteTable, new()
        {
            var obj = await conn.Table<T>().OrderByDescending(y => y.ModifiedDate).FirstOrDefaultAsync();
            if (obj == null)
            {
                return DateTime.MinValue;
            }
            else
            {
                return obj.ModifiedDate;
            }
        }

        /// <summary>
        /// Maps the names used by the sync layer, some plural such as Assessments or
        /// ParticipantResponses, to local types. An unknown name returns DateTime.MinValue, the
        /// same as an empty table.
        /// </summary>
        public async Task<DateTime> GetModifiedDateMapper(string ServerTableName)
        {
            switch (ServerTableName)
            {
                case "AdditionalEvent":
                    return await GetModifiedDateForType<AdditionalEvent>();
                case "Appointment":
                    return await GetModifiedDateForType<Appointment>();
                case "AppResource":
                    return await GetModifiedDateForType<AppResource>();
                case "Assessments":
                    return await GetModifiedDateForType<Assessment>();
                case "AssessmentTypes":
                    return await GetModifiedDateForType<AssessmentType>();
                case "CompensationMode":
                    return await GetModifiedDateForType<CompensationMode>();
                case "CoreLog":
                    return await GetModifiedDateForType<CoreLog>();
                case "CoreSetting":
                    return await GetModifiedDateForType<CoreSetting>();
                case "EventAssessment":
                    return await GetModifiedDateForType<EventAssessment>();
                case "EventReading":
                    return await GetModifiedDateForType<EventReading>();
                case "EventSchedule":
                    return await GetModifiedDateForType<EventSchedule>();
                case "EventScheduleSetting":
                    return await GetModifiedDateForType<EventScheduleSetting>();
                case "Feature":
                    return await GetModifiedDateForType<Feature>();
                case "FileStorage":
                    return await GetModifiedDateForType<FileStorage>();
                case "FileStorageRelationship":
                    return await GetModifiedDateForType<FileStorageRelationship>();
                case "FileTag":
                    return await GetModifiedDateForType<FileTag>();
                case "FileTagAssignment":
                    return await GetModifiedDateForType<FileTagAssignment>();
                case "GroupEventSchedule":
                    return await GetModifiedDateForType<GroupEventSchedule>();
                case "GroupFeature":
                    return await GetModifiedDateForType<GroupFeature>();
                case "GroupMembership":
                    return await GetModifiedDateForType<GroupMembership>();
                case "Message":
                    return await GetModifiedDateForType<Message>();
                case "MessageBin":
                    return await GetModifiedDateForType<MessageBin>();
                case "MessageBinType":
                    return await GetModifiedDateForType<MessageBinType>();
                case "ParticipantResponses":
                    return await GetModifiedDateForType<ParticipantRespons>();
                case "Participants":
                    return await GetModifiedDateForType<Participant>();
                case "ParticipantSchedules":
                    return await GetModifiedDateForType<ParticipantSchedule>();
                case "ParticipantSetting":
                    return await GetModifiedDateForType<ParticipantSetting>();
                case "ParticipantStage":
                    return await GetModifiedDateForType<ParticipantStage>();
                case "ParticipantTimes":
                    return await GetModifiedDateForType<ParticipantTime>();
                case "PaymentScheduleGroup":
                    return await GetModifiedDateForType<PaymentScheduleGroup>();
                case "PaymentSchedule":
                    return await GetModifiedDateForType<PaymentSchedule>();
                case "Payment":
                    return await GetModifiedDateForType<Payment>();
                case "PhoneInfo":
                    return await GetModifiedDateForType<PhoneInfo>();
                case "Questions":
                    return await GetModifiedDateForType<Question>();
                case "QuestionTemplateSetting":
                    return await GetModifiedDateForType<QuestionTemplateSetting>();
                case "QuestionType":
                    return await GetModifiedDateForType<QuestionType>();
                case "Responses":
                    return await GetModifiedDateForType<Respons>();
                case "ResponseTemplateSetting":
                    return await GetModifiedDateForType<ResponseTemplateSetting>();
                case "ScheduledEvent":
                    return await GetModifiedDateForType<ScheduledEvent>();
                case "Setting":
                    return await GetModifiedDateForType<Setting>();
                case "Studies":
                    return await GetModifiedDateForType<Study>();
                case "StudyFeature":
                    return await GetModifiedDateForType<StudyFeature>();
                case "StudyGroups":
                    return await GetModifiedDateForType<StudyGroup>();
                case "StudyGroupSetting":
                    return await GetModifiedDateForType<StudyGroupSetting>();
                case "StudySetting":
                    return await GetModifiedDateForType<StudySetting>();
                case "StudyStages":
                    return await GetModifiedDateForType<StudyStage>();
                default:
                    return DateTime.MinValue;
            }

            
        }

        public async Task<DateTime?> GetModifiedDateForTable(string tableType)
        {
            // The same string is used to resolve the type and, unquoted, as the table name in SQL,
            // so it must work as both. If the type cannot be resolved, GetType gives null,
            // IsAssignableFrom(null) is false, and the method returns null.
            var type = Type.GetType(tableType);
            if (typeof(SQLiteTable).IsAssignableFrom(type))
            {
                return await conn.ExecuteScalarAsync<DateTime>("select Max(ModifiedDate) from " + tableType);
            }
            return null;
        }

        public async Task<List<string>> GetModifiedEntities()
        {
            // A missing stored value leaves the filter at DateTime.MinValue, so every table that
            // has any rows is reported. A stored value is parsed with the current culture's rules.
            var modifiedDateFilterString = credentialStorage.GetPassword("insightMhealth_modifiedDateFilter", false);
            var modifiedDateFilter = DateTime.MinValue;
            if (modifiedDateFilterString != null)
            {
                modifiedDateFilter = DateTime.Parse(modifiedDateFilterString);
            }

            var tables = new List<string>();

            // Only these nine tables are checked; each is listed when at least one row has
            // ModifiedDate after the filter.
            if ((await conn.Table<AdditionalEvent>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(AdditionalEvent).Name);
            }
            if ((await conn.Table<CoreLog>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(CoreLog).Name);
            }
            if ((await conn.Table<CoreSetting>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(CoreSetting).Name);
            }
            if ((await conn.Table<EventReading>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(EventReading).Name);
            }
            if ((await conn.Table<ParticipantRespons>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                // The "es" suffix produces "ParticipantResponses", the same name
                // GetModifiedDateMapper accepts for this table.
                tables.Add(typeof(ParticipantRespons).Name + "es");
            }
            if ((await conn.Table<ParticipantSchedule>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(ParticipantSchedule).Name);
            }
            if ((await conn.Table<ParticipantStage>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(ParticipantStage).Name);
            }
            if ((await conn.Table<ParticipantTime>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(ParticipantTime).Name);
            }
            if ((await conn.Table<ScheduledEvent>().Where(x => x.ModifiedDate > modifiedDateFilter).CountAsync()) > 0)
            {
                tables.Add(typeof(ScheduledEvent).Name);
            }

            return tables;
        }

        /// <summary>
        /// Keys are the namespace-qualified type names, and SortedDictionary keeps them in
        /// alphabetical order whatever the assignment order below. The counts run one after another
        /// on the shared connection.
        /// </summary>
        public async Task<SortedDictionary<string, int>> GetRecordCounts()
        {
            var results = new SortedDictionary<string, int>();

            //Sensor Readings
            results[typeof(SensorReading).ToString()] = await conn.Table<SensorReading>().CountAsync();
            results[typeof(Interaction).ToString()] = await conn.Table<Interaction>().CountAsync();

            //Participant Stuff
            results[typeof(Participant).ToString()] = await conn.Table<Participant>().CountAsync();
            results[typeof(Appointment).ToString()] = await conn.Table<Appointment>().CountAsync();
            results[typeof(AspNetRole).ToString()] = await conn.Table<AspNetRole>().CountAsync();
            results[typeof(AspNetUser).ToString()] = await conn.Table<AspNetUser>().CountAsync();
            results[typeof(AspNetUserClaim).ToString()] = await conn.Table<AspNetUserClaim>().CountAsync();
            results[typeof(AspNetUserLogin).ToString()] = await conn.Table<AspNetUserLogin>().CountAsync();
            results[typeof(AspNetUserRole).ToString()] = await conn.Table<AspNetUserRole>().CountAsync();

            //Study Stuff
            results[typeof(Study).ToString()] = await conn.Table<Study>().CountAsync();
            results[typeof(Assessment).ToString()] = await conn.Table<Assessment>().CountAsync();
            results[typeof(ParticipantRespons).ToString()] = await conn.Table<ParticipantRespons>().CountAsync();
            results[typeof(Question).ToString()] = await conn.Table<Question>().CountAsync();
            results[typeof(QuestionType).ToString()] = await conn.Table<QuestionType>().CountAsync();
            results[typeof(StudyGroup).ToString()] = await conn.Table<StudyGroup>().CountAsync();
            results[typeof(StudyStage).ToString()] = await conn.Table<StudyStage>().CountAsync();
            results[typeof(StudyFeature).ToString()] = await conn.Table<StudyFeature>().CountAsync();
            results[typeof(Respons).ToString()] = await conn.Table<Respons>().CountAsync();

            //Unused Stuff
            results[typeof(ParticipantTime).ToString()] = await conn.Table<ParticipantTime>().CountAsync();
            results[typeof(ParticipantSchedule).ToString()] = await conn.Table<ParticipantSchedule>().CountAsync();
            results[typeof(MessageBinType).ToString()] = await conn.Table<MessageBinType>().CountAsync();
            results[typeof(MessageBin).ToString()] = await conn.Table<MessageBin>().CountAsync();
            results[typeof(Message).ToString()] = await conn.Table<Message>().CountAsync();
            results[typeof(GroupMembership).ToString()] = await conn.Table<GroupMembership>().CountAsync();
            results[typeof(GroupFeature).ToString()] = await conn.Table<GroupFeature>().CountAsync();
            results[typeof(Feature).ToString()] = await conn.Table<Feature>().CountAsync();
            results[typeof(CompensationMode).ToString()] = await conn.Table<CompensationMode>().CountAsync();
            results[typeof(AssessmentType).ToString()] = await conn.Table<AssessmentType>().CountAsync();
            results[typeof(PhoneInfo).ToString()] = await conn.Table<PhoneInfo>().CountAsync();
            results[typeof(CoreSetting).ToString()] = await conn.Table<CoreSetting>().CountAsync();
            results[typeof(EventSchedule).ToString()] = await conn.Table<EventSchedule>().CountAsync();
            results[typeof(GroupEventSchedule).ToString()] = await conn.Table<GroupEventSchedule>().CountAsync();
            results[typeof(ScheduledEvent).ToString()] = await conn.Table<ScheduledEvent>().CountAsync();
            results[typeof(EventAssessment).ToString()] = await conn.Table<EventAssessment>().CountAsync();
            results[typeof(AdditionalEvent).ToString()] = await conn.Table<AdditionalEvent>().CountAsync();
            results[typeof(ParticipantStage).ToString()] = await conn.Table<ParticipantStage>().CountAsync();
            results[typeof(EventReading).ToString()] = await conn.Table<EventReading>().CountAsync();
            results[typeof(UserModel).ToString()] = await conn.Table<UserModel>().CountAsync();
            results[typeof(CoreLog).ToString()] = await conn.Table<CoreLog>().CountAsync();
            // Message and MessageBin are assigned a second time under the same key, which just
            // overwrites the earlier count with the same value.
            results[typeof(Message).ToString()] = await conn.Table<Message>().CountAsync();
            results[typeof(MessageBin).ToString()] = await conn.Table<MessageBin>().CountAsync();
            results[typeof(Setting).ToString()] = await conn.Table<Setting>().CountAsync();
            results[typeof(ParticipantSetting).ToString()] = await conn.Table<ParticipantSetting>().CountAsync();
            results[typeof(StudyGroupSetting).ToString()] = await conn.Table<StudyGroupSetting>().CountAsync();
            results[typeof(AppResource).ToString()] = await conn.Table<AppResource>().CountAsync();
            results[typeof(QuestionTemplateSetting).ToString()] = await conn.Table<QuestionTemplateSetting>().CountAsync();
            results[typeof(ResponseTemplateSetting).ToString()] = await conn.Table<ResponseTemplateSetting>().CountAsync();
            results[typeof(FileStorage).ToString()] = await conn.Table<FileStorage>().CountAsync();
            results[typeof(FileTag).ToString()] = await conn.Table<FileTag>().CountAsync();
            results[typeof(FileTagAssignment).ToString()] = await conn.Table<FileTagAssignment>().CountAsync();
            results[typeof(FileStorageRelationship).ToString()] = await conn.Table<FileStorageRelationship>().CountAsync();



            return results;
        }
    }

}
