/*
 * Reconciles the device's local database (CoreDBContext) with the web service for the selected
 * study and participant, one table at a time. The public SyncData runs one sync at a time on a
 * static semaphore, loads the mobile core setting, asks the server which tables changed, and
 * parses those table names into one bit mask per group enum. Each group method creates a new sync
 * object for each flagged table; these objects share one CoreDBContext, one WebServiceContext and
 * one sync time, and they run concurrently. Every sync object follows SyncBase.SyncData: an
 * optional purge, then FetchData fills ServerValue and PhoneValue, then a compare pairs the rows
 * and moves the newer side by ModifiedDate, and then the lists are dropped. Server-owned tables
 * pair rows by Id. Tables the phone can also create pair rows by AltId and upload new local rows
 * in batches of 100. File storage pairs rows by GUID and also moves the file contents, with its
 * downloads passing a second static semaphore.
 */
using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Models;
using COREShared.CoreValue;
using COREShared.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreLogic.Helpers;
using COREShared.Models;
using Feature = CoreAngular.Models.Feature;

namespace CoreLogic.Services
{
    /// <summary>
    /// Holds the group enums, the generic sync bases, one nested sync class per table and the
    /// methods that run a sync. The instance keeps the core setting loaded by its latest run in
    /// CurrentCoreSettingVals, and every sync object it creates reads that same reference. Runs on
    /// this instance or any other instance queue on the static SyncSemaphore, so only one run at a
    /// time reads or changes that state.
    /// </summary>
    public class DataSyncService
    {

        /// <summary>
        /// Names server tables that no group syncs. The run removes their names from the
        /// unmatched-table report. In this file only the member names are used, never a combined
        /// value.
        /// </summary>
        public enum IgnoredSyncElement : long
        {
            Default = 0,
            QuestionTypeCategory = 1 << 0,
        };

        /// <summary>
        /// Flags for study-level tables. A server table is synced only if its name matches a member
        /// name, ignoring case, because ListToSyncElement parses table names into these members.
        /// All = (1 &lt;&lt; 19) - 1 = 524287 sets bits 0 to 18. That covers every named member and
        /// also the unnamed bit positions between them, such as 6, 8 and 9.
        /// </summary>
        [Flags]
        public enum StudySyncElement : long
        {
            Default = 0,
            AppResource = 1 << 0,
            Feature = 1 << 1,
            CompensationMode = 1 << 2,
            CoreSetting = 1 << 3,
            GroupFeature = 1 << 4,
            GroupMembership = 1 << 5,
            Participants = 1 << 7,
            Setting = 1 << 10,
            Studies = 1 << 12,
            StudyFeature = 1 << 13,
            StudyGroups = 1 << 14,
            StudyGroupSetting = 1 << 15,
            StudyStages = 1 << 16,
            StudySetting = 1 << 18,
            All = (1 << 19) - 1,
        }

        /// <summary>
        /// Flags for content tables, starting at bit 1, so bit 0 has no name. All = (1 &lt;&lt; 15)
        /// - 1 = 32767. HasFlag works here even though the enum has no [Flags] attribute, because
        /// HasFlag tests bits regardless of the attribute.
        /// </summary>
        public enum ContentSyncElement : long
        {
            Default = 0,
            Assessments = 1 << 1,
            AssessmentTypes = 1 << 2,
            EventAssessment = 1 << 3,
            EventSchedule = 1 << 4,
            GroupEventSchedule = 1 << 5,
            Message = 1 << 6,
            MessageBin = 1 << 7,
            Questions = 1 << 8,
            QuestionTemplateSetting = 1 << 9,
            QuestionType = 1 << 10,
            Responses = 1 << 11,
            ResponseTemplateSetting = 1 << 12,
            EventScheduleSetting = 1 << 13,
            StageSetting = 1 << 14,
            All = (1 << 15) - 1,
        }

        /// <summary>
        /// ParticipantResponses is an alias with the same value, 16, as ParticipantResponse. A
        /// server table reported under either name therefore parses to the same bit and starts the
        /// same SyncParticipantResponses object. All = 8191 covers bits 0 to 12.
        /// </summary>
        public enum ParticipantSyncElement : long
        {
            Default = 0,
            Appointment = 1 << 1,
            CoreLog = 1 << 2,
            EventReading = 1 << 3,
            ParticipantResponse = 1 << 4,
            ParticipantResponses =  ParticipantResponse,
            ParticipantSetting = 1 << 6,
            ParticipantStage = 1 << 7,
            ParticipantTimes = 1 << 8,
            ScheduledEvent = 1 << 9,
            Pedometer = 1 << 10,
            Accelerometer = 1 << 11,
            HeartRate = 1 << 12,
            All = (1 << 13) - 1,
        }

        /// <summary>
        /// Only bit 1 (FileTag, value 2) and bit 3 (FileStorage, value 8) have names. All = (1
        /// &lt;&lt; 4) - 1 = 15 also sets the unnamed bits 0 and 2.
        /// </summary>
        public enum FileSyncElement : long
        {
            Default = 0,
            FileTag = 1 << 1,
            FileStorage = 1 << 3,
            All = (1 << 4) - 1,
        }

        /// <summary>
        /// All = (1 &lt;&lt; 3) - 1 = 7, which is exactly the three named flags 1, 2 and 4.
        /// </summary>
        public enum PaymentSyncElement : long
        {
            Default = 0,
            PaymentScheduleGroup = 1 << 0,
            PaymentSchedule = 1 << 1,
            Payment = 1 << 2,
            All = (1 << 3) - 1,
        }

        /// <summary>
        /// Passed to WebServiceContext, and also used by the run to save the modified-date filter
        /// entry through SaveLogin.
        /// </summary>
        private readonly IAuthStorage _credentialStorage;
        private readonly ICoreDBInfo _connFactory;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// One WebServiceContext per service instance, handed to every sync object this instance
        /// creates, so all tables in a run use the same server client.
        /// </summary>
        private readonly WebServiceContext _webServiceContext;
        private readonly ICoreInsights coreInsights;

        /// <summary>
        /// The local database context shared by every sync object of a run. The group methods start
        /// their tables concurrently, so all of them read and write this context at the same time.
        /// </summary>
        private CoreDBContext CoreContext { get; set; }
        /// <summary>
        /// Loaded at the start of each run from the Mobile core setting. Its SelectedStudyId and
        /// SelectedParticipantId drive every fetch and upload. It stays null until a run reaches
        /// that load.
        /// </summary>
        private MobileCoreSetting CurrentCoreSettingVals { get; set; }

        /// <summary>
        /// Takes each dependency on its own. It builds this instance's WebServiceContext from the
        /// same credential storage, insights, database info and context, so server calls and the
        /// local writes they trigger share one CoreDBContext.
        /// </summary>
        public DataSyncService(IAuthStorage credentialStorage,
                                      CoreDBContext coreContext,
                                      IFileSystem fileSystem,
                                      ICoreInsights p_coreInsights,
                                      ICoreDBInfo connFactory)
        {
            CoreContext = coreContext;
            _credentialStorage = credentialStorage;
            _connFactory = connFactory;
            _fileSystem = fileSystem;
            coreInsights = p_coreInsights;
            _webServiceContext = new WebServiceContext(_credentialStorage, p_coreInsights, _connFactory, CoreContext);
        }

        /// <summary>
        /// Same wiring as the other constructor, with every dependency read from a member of the
        /// bridge object.
        /// </summary>
        public DataSyncService(CoreOSBridge coreOSBridge)
        {
            CoreContext = coreOSBridge.CoreDBContext;
            _credentialStorage = coreOSBridge.authStorage;
            _connFactory = coreOSBridge.coreDBInfo;
            _fileSystem = coreOSBridge.fileSystem;
            coreInsights = coreOSBridge.coreInsights;
            _webServiceContext = new WebServiceContext(_credentialStorage, coreInsights, _connFactory, CoreContext);
        }

        /// <summary>
        /// Bundles one value of each group enum and of the ignore enum. A value of Default (0)
        /// means that no table of that group is selected.
        /// </summary>
        public class DataSyncElementsCollection
        {
            public StudySyncElement StudySyncElement { get; set; }
            public ContentSyncElement ContentSyncElement { get; set; }
            public ParticipantSyncElement ParticipantSyncElement { get; set; }
            public FileSyncElement FileSyncElement { get; set; }
            public PaymentSyncElement PaymentSyncElement { get; set; }
            public IgnoredSyncElement IgnoredSyncElement { get; set; }

            public DataSyncElementsCollection()
            {
                StudySyncElement = StudySyncElement.Default;
                ContentSyncElement = ContentSyncElement.Default;
                ParticipantSyncElement = ParticipantSyncElement.Default;
                FileSyncElement = FileSyncElement.Default;
                PaymentSyncElement = PaymentSyncElement.Default;
                IgnoredSyncElement = IgnoredSyncElement.Default;
            }

            /// <summary>
            /// Copies each argument into the matching property unchanged, so any mix of flags,
            /// including All, can be stored.
            /// </summary>
            public DataSyncElementsCollection(StudySyncElement p_StudySyncElement,
                                              ContentSyncElement p_ContentSyncElement,
                                              ParticipantSyncElement p_ParticipantSyncElement,
                                              FileSyncElement p_FileSyncElement,
                                              PaymentSyncElement p_PaymentSyncElement,
                                              IgnoredSyncElement p_IgnoredSyncElement)
            {
                StudySyncElement = p_StudySyncElement;
                ContentSyncElement = p_ContentSyncElement;
                ParticipantSyncElement = p_ParticipantSyncElement;
                FileSyncElement = p_FileSyncElement;
                PaymentSyncElement = p_PaymentSyncElement;
                IgnoredSyncElement = p_IgnoredSyncElement;
            }
        }

        /// <summary>
        /// The per-table sync lifecycle that all sync classes inherit. An instance serves one call
        /// to SyncData: that call sets ServerValue and PhoneValue to null at the end, so a second
        /// call on the same object would throw inside FetchData or the compare, log the error and
        /// return false. Every caller in this file creates a new object for each call.
        /// </summary>
        private abstract class SyncBase<T>
            where T : SQLiteTable, new()
        {
            protected WebServiceContext WebServiceContext { get; }
            /// <summary>
            /// Rows fetched from the web service for this table. FetchData fills the list, the
            /// compare matches it against PhoneValue, and SyncData then sets it to null.
            /// </summary>
            protected List<T> ServerValue { get; set; }
            /// <summary>
            /// Rows read from the local database for the same table, filled by FetchData alongside
            /// ServerValue.
            /// </summary>
            protected List<T> PhoneValue { get; set; }
            protected CoreDBContext CoreContext { get; }
            /// <summary>
            /// Upload batch size used by both shared bases. For example, 250 new local rows go up
            /// as three batches of 100, 100 and 50.
            /// </summary>
            protected static readonly int batchSize = 100;

            /// <summary>
            /// The same MobileCoreSetting object the service loaded for this run. Subclasses read
            /// SelectedStudyId and SelectedParticipantId from it with .Value, which throws when the
            /// id is null.
            /// </summary>
            protected readonly MobileCoreSetting CurrentCoreSettingVals;
            /// <summary>
            /// The cut-off time passed in by the caller. Phone rows modified after it are neither
            /// uploaded nor compared in this run, so they wait for a later one.
            /// </summary>
            protected System.DateTime SyncTime { get; set; }
            /// <summary>
            /// False unless SetFullComparison changes it. Only SyncEventReading reads it, to decide
            /// between a two-way compare and an upload-only pass.
            /// </summary>
            protected bool DoFullComparison;

            protected SyncBase(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
            {
                WebServiceContext = web;
                CoreContext = coreContext;
                CurrentCoreSettingVals = currentCoreSettingVals;
                ServerValue = new List<T>();
                PhoneValue = new List<T>();
                DoFullComparison = false;
            }

            /// <summary>
            /// Must fill ServerValue and/or PhoneValue. It runs once per SyncData, after any purge
            /// and before the compare.
            /// </summary>
            protected abstract Task FetchData();
            /// <summary>
            /// Reconciles the two lists, writes to the local database and posts to the server, in
            /// an order each base defines.
            /// </summary>
            protected abstract Task CompareValuesAndPopulateCollections();

            public void SetFullComparison(bool comparisonType)
            {
                DoFullComparison = comparisonType;
            }

            /// <summary>
            /// Runs purge, fetch, compare and analyze in that order. Any exception from these steps
            /// becomes an ERROR core log entry and a false result, so one table's failure never
            /// throws into the group method that started it.
            /// </summary>
            public async Task<bool> SyncData(bool purgeData, System.DateTime syncTime)
            {
                try
                {
                    SyncTime = syncTime;
                    // PurgeTable runs before FetchData, so the compare sees the table as the purge
                    // left it. CoreSetting, CoreLog, Study, AppResource and UserModel are exempt:
                    // for those types a purge request is ignored and their rows are reconciled as
                    // usual.
                    if (purgeData &&
                        typeof(T) != typeof(CoreSetting) && // do not remove core setting
                        typeof(T) != typeof(CoreLog) && // never remove core log entries
                        typeof(T) != typeof(Study) && // do not remove storedstudy
                        typeof(T) != typeof(AppResource) && // do not remove appResources
                        typeof(T) != typeof(UserModel) // do not remove user - this should only really ever happen to the core setting table
                    )
                    {
                        await CoreContext.PurgeTable<T>();
                    }

                    // Both lists must be complete before the compare, because the compare joins
                    // them in one pass.
                    await FetchData();
                    await CompareValuesAndPopulateCollections();
                    // Dropping the references means this object no longer holds the fetched rows
                    // once the compare is done. It is also why the object cannot be reused.
                    ServerValue = null;
                    PhoneValue = null;
                    // Reached only if purge, fetch and compare all succeeded. A failure in any of
                    // them jumps to the catch and skips this step.
                    await CoreContext.AnalyzeTable(typeof(T));
                }
                catch (Exception e)
                {
                    // StringifyException turns the exception into the entry text. The group method
                    // keeps waiting on the other tables and only sees this table's false result.
                    await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Base for tables whose rows can be created on either side. Rows are paired on AltId
        /// rather than Id, so that a local row still carrying Id 0, which marks a row the server
        /// has not yet returned, can still meet its server copy.
        /// </summary>
        private abstract class SyncClassFromPhoneOrServer<T> : SyncBase<T>
            where T : ISQLiteFromPhoneOrServer, new()
        {
            protected SyncClassFromPhoneOrServer(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            /// <summary>
            /// Returns the server's copies of the posted rows. The compare writes them over the
            /// local rows with UpdateDbCollection.
            /// </summary>
            protected abstract Task<List<T>> UpdateToServer(List<T> values);
            /// <summary>
            /// Same contract as UpdateToServer, used for local rows that have no server partner
            /// yet.
            /// </summary>
            protected abstract Task<List<T>> InsertToServer(List<T> values);

            protected override async Task CompareValuesAndPopulateCollections()
            {
                // Pairs each server row with every phone row that has the same AltId. Repeated
                // AltIds on either side produce more than one pair, and each pair is judged on its
                // own.
                var intersection = ServerValue.Join(PhoneValue, sv => sv.AltId, pv => pv.AltId, (sv, pv) => new { sv, pv }).ToList();
                // Server rows that had no phone partner in the join. Except compares against the
                // objects the join returned and also drops repeated elements.
                var newFromServer = ServerValue.Except(intersection.Select(i => i.sv)).ToList();
                // Local rows not yet sent: Id 0, modified before SyncTime, and not in any pair.
                // For example, with SyncTime 10:00, an unpaired Id-0 row changed at 09:59 is
                // uploaded, while one changed at 10:01 waits for the next run.
                var newFromPhone = PhoneValue.Where(x => x.Id == 0 && x.ModifiedDate < SyncTime).Except(intersection.Select(i => i.pv)).ToList();

                // Update To Server
                var batches =  (int) Math.Ceiling((double)newFromPhone.Count() / batchSize);
                // Receives each batch's upload task as the lazy Select below runs.
                var uploadTasks = new List<Task>();
                // A lazy query: each batch's lambda runs only when the sequence is enumerated.
                // Batch i takes rows i*100 to i*100+99, so 0 new rows means 0 batches and no
                // upload.
                var taskList = Enumerable.Range(0, batches).Select(async batchIterator =>
                {
                    var list = newFromPhone.Skip(batchIterator * batchSize).Take(batchSize).ToList();
                    // Waits on the static semaphore that every sync object in every run shares. It
                    // starts with a count of 1, so only one batch at a time is between this wait
                    // and the release.
                    await DataSyncService.SyncMaxOutboundThreadsSemaphore.WaitAsync();
                    try
                    {
                        var uploadTask = InsertToServer(list);
                        uploadTasks.Add(uploadTask);
                        // Once the upload finishes, the rows it returned overwrite the local ones.
                        // Reading result.Result on a faulted upload rethrows, so a failed batch
                        // faults this continuation, the WhenAll below and finally SyncData, which
                        // then returns false.
                        return uploadTask.ContinueWith(result => CoreContext.UpdateDbCollection(result.Result)).Unwrap();
                    }
                    finally
                    {
                        // The semaphore is released as soon as the upload and its continuation
                        // have been started, not when they finish.
                        DataSyncService.SyncMaxOutboundThreadsSemaphore.Release();
                    }
                });

                // uploadTasks is filled only as the lazy Select runs, and that happens in the next
                // WhenAll, so this WhenAll sees an empty list. Waiting on the batches is left to it.
                await Task.WhenAll(uploadTasks);
                // The inner WhenAll enumerates taskList, which starts every batch, and collects
                // each batch's unwrapped continuation. The outer WhenAll waits for those, so every
                // batch's local write-back is done before matched pairs are reconciled.
                await Task.WhenAll(await Task.WhenAll(taskList));

                var updatesForServer = new List<T>();
                var updatesForPhone = new List<T>();

                // Decides the direction of transfer for each matched pair, using ModifiedDate
                // only.
                foreach (var item in intersection)
                {
                    var server = item.sv;
                    var phone = item.pv;

                    // don't allow future dates
                    if (phone.ModifiedDate > SyncTime)
                        continue;

                    // When DatesAreClose treats the two stamps as equal, nothing moves. The
                    // exception is a phone row still at Id 0: it is replaced by passing the server
                    // row to UpdateDbCollection.
                    if (phone.ModifiedDate.DatesAreClose(server.ModifiedDate))
                    {
                        if (phone.Id == 0)
                        {
                            updatesForPhone.Add(server);
                        }

                        continue;
                    }

                    // Otherwise the later stamp wins. A newer server row goes to the phone, and a
                    // newer phone row goes to the server. A pair where neither is later adds
                    // nothing.
                    if (server.ModifiedDate > phone.ModifiedDate)
                        updatesForPhone.Add(server);
                    else if (phone.ModifiedDate > server.ModifiedDate)
                        updatesForServer.Add(phone);
                }

                // Local inserts and updates are written before the second upload phase starts.
                // They therefore stay in place even if an update upload then fails.
                await CoreContext.InsertDbCollection(newFromServer);
                await CoreContext.UpdateDbCollection(updatesForPhone);
                // The same list is reused to collect the update-phase uploads.
                uploadTasks.Clear();


                // Update to Server
                batches = (int) Math.Ceiling((double)updatesForServer.Count() / batchSize);
                // Same batching as the insert phase, this time for phone rows newer than their
                // server copies. For example, 120 such rows give batches of 100 and 20.
                taskList = Enumerable.Range(0, batches).Select(async batchIterator =>
                {
                    var list = updatesForServer.Skip(batchIterator * batchSize).Take(batchSize).ToList();
                    await DataSyncService.SyncMaxOutboundThreadsSemaphore.WaitAsync();
                    try
                    {
                        var uploadTask = UpdateToServer(list);
                        uploadTasks.Add(uploadTask);
                        // The server's answer replaces the local rows that were sent. This is the
                        // same write-back as in the insert phase.
                        return uploadTask.ContinueWith(result => CoreContext.UpdateDbCollection(result.Result)).Unwrap();
                    }
                    finally
                    {
                        DataSyncService.SyncMaxOutboundThreadsSemaphore.Release();
                    }
                });

                await Task.WhenAll(uploadTasks);
                // Waits for every update batch and its write-back, with the same two-level wait as
                // the insert phase.
                await Task.WhenAll(await Task.WhenAll(taskList));
            }
        }

        /// <summary>
        /// Base for tables the server owns. Rows are paired on Id. A phone row with no server row
        /// of the same Id is neither uploaded nor deleted by this compare.
        /// </summary>
        private abstract class SyncClassFromServer<T> : SyncBase<T>
            where T : ISQLiteFromServer, new()
        {
            protected SyncClassFromServer(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected abstract Task<List<T>> UpdateToServer(List<T> values);
            protected override async Task CompareValuesAndPopulateCollections()
            {
                // Pairs on the server Id. A local row whose Id no server row carries takes no part
                // in the rest of the method.
                var intersection = ServerValue.Join(PhoneValue, sv => sv.Id, pv => pv.Id, (sv, pv) => new { sv, pv }).ToList();
                // Server rows with no local row of the same Id are inserted locally as new.
                var newFromServer = ServerValue.Except(intersection.Select(i => i.sv)).ToList();
                // In this class the phone only sends updates to rows that already exist.
                var updatesForServer = new List<T>();
                var updatesForPhone = new List<T>();

                foreach (var item in intersection)
                {
                    var server = item.sv;
                    var phone = item.pv;

                    // don't allow future dates
                    if (phone.ModifiedDate > SyncTime)
                        continue;


                    // Close stamps leave the pair alone, unless the phone row's Id is 0. Because
                    // pairing is on Id, the server row in that pair also has Id 0, and it is
                    // passed to UpdateDbCollection.
                    if (phone.ModifiedDate.DatesAreClose(server.ModifiedDate))
                    {
                        if (phone.Id == 0)
                        {
                            updatesForPhone.Add(server);
                        }

                        continue;
                    }

                    // A newer server row updates the phone. A newer phone row is queued for
                    // UpdateToServer, which is the only way local changes leave this class.
                    if (server.ModifiedDate > phone.ModifiedDate)
                        updatesForPhone.Add(server);
                    else if (phone.ModifiedDate > server.ModifiedDate)
                        updatesForServer.Add(phone);
                }

                // Server changes are written locally before any upload is attempted, so they
                // persist whatever happens to the uploads.
                await CoreContext.InsertDbCollection(newFromServer);
                await CoreContext.UpdateDbCollection(updatesForPhone);


                // Update To Server
                var batches = (int) Math.Ceiling((double)updatesForServer.Count() / batchSize);
                var uploadTasks = new List<Task>();
                // Batches of up to 100 phone-side updates, started lazily and one at a time
                // through the semaphore, as in the other base.
                var taskList = Enumerable.Range(0, batches).Select(async batchIterator =>
                {
                    var list = updatesForServer.Skip(batchIterator * batchSize).Take(batchSize).ToList();
                    await DataSyncService.SyncMaxOutboundThreadsSemaphore.WaitAsync();
                    try
                    {
                        // For a subclass whose UpdateToServer throws, reaching this line faults
                        // the batch. SyncData then logs the error and returns false, but the local
                        // writes above remain.
                        var uploadTask = UpdateToServer(list);
                        uploadTasks.Add(uploadTask);
                        return uploadTask.ContinueWith(result => CoreContext.UpdateDbCollection(result.Result)).Unwrap();
                    }
                    finally
                    {
                        DataSyncService.SyncMaxOutboundThreadsSemaphore.Release();
                    }
                });

                await Task.WhenAll(uploadTasks);
                // This follows the same two-stage wait as the base class. The returned
                // continuations, not uploadTasks, are what make sure the local writes have finished.
                await Task.WhenAll(await Task.WhenAll(taskList));
            }
        }

        /// <summary>
        /// Base for tables whose reconciliation does not fit the shared rules. The compare step is
        /// handed entirely to DoCustomActions, and the purge and fetch steps still come from
        /// SyncBase.
        /// </summary>
        private abstract class SyncClassCustom<T> : SyncBase<T>
            where T : SQLiteTable, new()
        {
            protected SyncClassCustom(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            { }

            protected override async Task CompareValuesAndPopulateCollections()
            {
                await DoCustomActions();
            }

            /// <summary>
            /// Does all pairing, transfers and local writes for the table, using ServerValue,
            /// PhoneValue and SyncTime as the other bases do.
            /// </summary>
            protected abstract Task DoCustomActions();
        }

        #region Sync Groups

        /// <summary>
        /// Server-owned assessments for the selected study and participant. FetchData reads
        /// SelectedParticipantId.Value, which is why SyncContentElements starts this class only
        /// when a participant is selected.
        /// </summary>
        private class SyncAssessments : SyncClassFromServer<Assessment>
        {
            public SyncAssessments(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Server rows are filtered by study and participant, while local rows are the
                // whole table. Local rows with no server Id match are simply left out of the
                // compare.
                ServerValue.AddRange(await this.WebServiceContext.GetParticipantAssessments(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value));
                PhoneValue.AddRange(await CoreContext.GetTable<Assessment>());
            }

            /// <summary>
            /// Throws. It is reached only when a local assessment is newer than its server copy.
            /// That makes this table's SyncData log an error and return false, after server rows
            /// have already been written locally.
            /// </summary>
            protected override Task<List<Assessment>> UpdateToServer(List<Assessment> values)
            {
                throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Assessment types are fetched from the server with no study or participant filter, and
        /// compared against the whole local table.
        /// </summary>
        private class SyncAssessmentType : SyncClassFromServer<AssessmentType>
        {
            public SyncAssessmentType(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // No id is needed here, so this table syncs even when no participant is selected.
                ServerValue.AddRange(await this.WebServiceContext.GetAssessmentTypes());
                PhoneValue.AddRange(await CoreContext.GetTable<AssessmentType>());
            }

            protected override Task<List<AssessmentType>> UpdateToServer(List<AssessmentType> values)
            {
                throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Event assessments for the selected study, compared against a local query rather than the
        /// whole table.
        /// </summary>
        private class SyncEventAssessment : SyncClassFromServer<EventAssessment>
        {
            public SyncEventAssessment(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetEventAssessments(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Local rows come from GetEventAssessments with the arguments 0 and true. A server
                // row whose Id is not among the rows this returns counts as new and is inserted.
                PhoneValue.AddRange(await CoreContext.GetEventAssessments(0, true));
            }

            protected override Task<List<EventAssessment>> UpdateToServer(List<EventAssessment> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Event schedules for the selected study, server-owned.
        /// </summary>
        private class SyncEventSchedule : SyncClassFromServer<EventSchedule>
        {
            public SyncEventSchedule(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetEventSchedules(CurrentCoreSettingVals.SelectedStudyId.Value));
                // The compare sees only what GetEventSchedules(false) returns. Any local row this
                // call leaves out cannot be matched, so its server copy goes to InsertDbCollection
                // as new.
                PhoneValue.AddRange(await CoreContext.GetEventSchedules(false));
            }

            protected override Task<List<EventSchedule>> UpdateToServer(List<EventSchedule> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Group event schedules for the study, compared against the whole local table. Local rows
        /// from other studies are present in the compare but only meet server rows with the same
        /// Id.
        /// </summary>
        private class SyncGroupEventSchedule : SyncClassFromServer<GroupEventSchedule>
        {
            public SyncGroupEventSchedule(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetGroupEventSchedules(CurrentCoreSettingVals.SelectedStudyId.Value));
                // The whole table is read, so the compare has every local row available to pair
                // with.
                PhoneValue.AddRange(await CoreContext.GetTable<GroupEventSchedule>());
            }

            protected override Task<List<GroupEventSchedule>> UpdateToServer(List<GroupEventSchedule> values)
            {
                throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Study messages, server-owned. Local messages with no server Id match are kept untouched.
        /// </summary>
        private class SyncMessage : SyncClassFromServer<Message>
        {
            public SyncMessage(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Needs only the study id, so this table syncs without a selected participant.
                ServerValue.AddRange(await this.WebServiceContext.GetMessages(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetTable<Message>());
            }

            protected override Task<List<Message>> UpdateToServer(List<Message> values)
            {
                throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Message bins for the study, with the same server-owned rules as messages.
        /// </summary>
        private class SyncMessageBin : SyncClassFromServer<MessageBin>
        {
            public SyncMessageBin(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Server rows for the study and the whole local table, paired on Id.
                ServerValue.AddRange(await this.WebServiceContext.GetMessageBins(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetTable<MessageBin>());
            }

            protected override Task<List<MessageBin>> UpdateToServer(List<MessageBin> values)
            {
                throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Questions for the selected study and participant. SyncContentElements starts this class
        /// only when a participant is selected, because the server call reads
        /// SelectedParticipantId.Value.
        /// </summary>
        private class SyncQuestions : SyncClassFromServer<Question>
        {
            public SyncQuestions(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetStudyParticipantQuestions(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value));
                // excludeArchived: false brings archived local questions into the compare. They
                // can then match their server rows instead of being inserted again.
                PhoneValue.AddRange(await CoreContext.GetQuestions(excludeArchived: false));
            }

            protected override Task<List<Question>> UpdateToServer(List<Question> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Question template settings for the study, server-owned.
        /// </summary>
        private class SyncQuestionTemplateSetting : SyncClassFromServer<QuestionTemplateSetting>
        {
            public SyncQuestionTemplateSetting(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetQuestionTemplateSettingsForStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Local rows come from GetQuestionSettings. Server rows it does not return are
                // treated as new.
                PhoneValue.AddRange(await CoreContext.GetQuestionSettings());
            }

            protected override Task<List<QuestionTemplateSetting>> UpdateToServer(List<QuestionTemplateSetting> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Global question types, fetched with no filter and compared against the whole local
        /// table.
        /// </summary>
        private class SyncQuestionTypes : SyncClassFromServer<QuestionType>
        {
            public SyncQuestionTypes(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Needs no id. IgnoredSyncElement lists the QuestionTypeCategory table separately,
                // so it is never parsed into this group.
                ServerValue.AddRange(await this.WebServiceContext.GetQuestionTypes());
                PhoneValue.AddRange(await CoreContext.GetTable<QuestionType>());
            }

            protected override Task<List<QuestionType>> UpdateToServer(List<QuestionType> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Responses for the selected study and participant. Like assessments and questions, this
        /// class is started only when a participant is selected.
        /// </summary>
        private class SyncResponses : SyncClassFromServer<CoreAngular.Models.Respons>
        {
            public SyncResponses(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Both ids are read with .Value, so a null participant would throw here and fail
                // this table.
                ServerValue.AddRange(await this.WebServiceContext.GetStudyParticipantResponses(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value));
                PhoneValue.AddRange(await CoreContext.GetResponses(0, false));
            }

            protected override Task<List<CoreAngular.Models.Respons>> UpdateToServer(List<CoreAngular.Models.Respons> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Response template settings for the study, compared against the whole local table.
        /// </summary>
        private class SyncResponseTemplateSetting : SyncClassFromServer<ResponseTemplateSetting>
        {
            public SyncResponseTemplateSetting(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetResponseTemplateSettingsForStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Local rows of every study take part, but only those with a matching server Id
                // are paired.
                PhoneValue.AddRange(await CoreContext.GetTable<ResponseTemplateSetting>());
            }

            protected override Task<List<ResponseTemplateSetting>> UpdateToServer(List<ResponseTemplateSetting> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Event schedule settings for the study, server-owned.
        /// </summary>
        private class SyncEventScheduleSetting : SyncClassFromServer<EventScheduleSetting>
        {
            public SyncEventScheduleSetting(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetEventScheduleSettingsForStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Server rows for the study, local rows from the whole table.
                PhoneValue.AddRange(await CoreContext.GetTable<EventScheduleSetting>());
            }

            protected override Task<List<EventScheduleSetting>> UpdateToServer(List<EventScheduleSetting> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stage settings for the study, server-owned.
        /// </summary>
        private class SyncStageSetting : SyncClassFromServer<StageSetting>
        {
            public SyncStageSetting(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetStageSettingsForStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Local rows come from GetStageSettings rather than the whole table.
                PhoneValue.AddRange(await CoreContext.GetStageSettings());
            }

            protected override Task<List<StageSetting>> UpdateToServer(List<StageSetting> values)
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        #region File Sync Group

        /// <summary>
        /// File rows paired by GUID, with the file contents moved as well. New phone files are
        /// posted one by one. Files that are new or newer on the server are downloaded and stored.
        /// Their local rows are written only after every download and store has finished.
        /// </summary>
        private class SyncFileStorage : SyncClassCustom<FileStorage>
        {
            /// <summary>
            /// The file system used to find local paths for uploads and to store downloaded
            /// content.
            /// </summary>
            private readonly IFileSystem _fileSystem;
            /// <summary>
            /// Holds the same WebServiceContext object that was passed to the base, under a second
            /// name.
            /// </summary>
            private readonly WebServiceContext _web;

            public SyncFileStorage(
                           CoreDBContext coreContext,
                           MobileCoreSetting currentCoreSettingVals,
                           WebServiceContext web,
                           IFileSystem fileSystem
            )
                : base(coreContext, currentCoreSettingVals, web)
            {
                _fileSystem = fileSystem;
                _web = web;
            }

            protected override async Task DoCustomActions()
            {
                // Pairs on GUID, the same key FetchData uses to load each local file's
                // relationships and tags.
                var intersection = ServerValue.Join(
                    PhoneValue,
                    sv => sv.GUID,
                    pv => pv.GUID,
                    (sv, pv) => new { sv, pv }
                ).ToList();
                var newFromServer = ServerValue.Except(intersection.Select(i => i.sv)).ToList();
                // Same filter as the shared base: Id 0, changed before SyncTime, and not paired.
                var newFromPhone = PhoneValue.Where(x => x.Id == 0 && x.ModifiedDate < SyncTime).Except(intersection.Select(i => i.pv)).ToList();

                // New phone files are posted one at a time rather than in batches. Each returned
                // row is written back before the next post starts.
                foreach (var file in newFromPhone)
                {
                    // PostFile receives the local path from GetPath together with the row. Its
                    // returned row replaces the local one.
                    var result = await WebServiceContext.PostFile(_fileSystem.GetPath(file.FileName), file);
                    await CoreContext.UpdateDbCollection(new List<FileStorage>() { result });
                }

                var updatesForServer = new List<FileStorage>();
                var updatesForPhone = new List<FileStorage>();

                // Unlike the shared bases, these pairs have no future-date check. The newer stamp
                // wins as usual.
                foreach (var item in intersection)
                {
                    var server = item.sv;
                    var phone = item.pv;

                    // Stamps that DatesAreClose treats as equal move nothing. There is no special
                    // case here for a phone row with Id 0.
                    if (phone.ModifiedDate.DatesAreClose(server.ModifiedDate))
                        continue;

                    if (server.ModifiedDate > phone.ModifiedDate)
                        updatesForPhone.Add(server);
                    else if (phone.ModifiedDate > server.ModifiedDate)
                    {
                        // A file whose phone copy is newer is posted here, inside the loop, and
                        // again after the downloads through the updatesForServer list.
                        await WebServiceContext.PostFileStorage(phone);
                        updatesForServer.Add(phone);
                    }
                }

                // Relationship and tag rows come only from the server rows chosen to update
                // existing local files. Rows new from the server contribute none.
                var fileRelationshipsForPhone = updatesForPhone.SelectMany(x => x.FileStorageRelationships).ToList();
                var fileTagAssignmentsForPhone = updatesForPhone.SelectMany(y => y.FileTagAssignments).ToList();

                // Holds every download and every store task, so the WhenAll below also fails when
                // any store fails.
                var fileTasks = new List<Task>();

                // Downloads run in parallel; each continuation's store task is awaited through
                // the unwrapped continuation.
                foreach (var fs in newFromServer)
                {
                    // Each download start passes the shared semaphore. It is released as soon as
                    // the download and its continuation are started, so downloads then run in
                    // parallel.
                    await SyncMaxOutboundThreadsSemaphore.WaitAsync();
                    try
                    {
                        // DownloadFile returns a task for the file content. Its result is passed
                        // to StoreFileAsync under the row's FileName.
                        var downloadTask = WebServiceContext.DownloadFile(fs);
                        fileTasks.Add(downloadTask);
                        var storeTask = downloadTask.ContinueWith((result) =>
                        {
                            // A download that returns null, or a store that fails, fails the
                            // sync before the file's row is written, so the next sync
                            // downloads the file again.
                            if (result != null && result.Result != null)
                            {
                                // result is the finished download task. Reading result.Result on a
                                // faulted download rethrows, which faults this store task as well.
                                return _fileSystem.StoreFileAsync(result.Result, fs.FileName);
                            }
                            throw new Exception($"File {fs.GUID} was not downloaded.");
                        }).Unwrap();
                        fileTasks.Add(storeTask);
                    }
                    finally
                    {
                        SyncMaxOutboundThreadsSemaphore.Release();
                    }
                }

                // Files whose server copy is newer are downloaded again and stored under the same
                // FileName, in the same way as new files.
                foreach (var fs in updatesForPhone)
                {
                    await SyncMaxOutboundThreadsSemaphore.WaitAsync();
                    try
                    {
                        var downloadTask = WebServiceContext.DownloadFile(fs);
                        fileTasks.Add(downloadTask);
                        var storeTask = downloadTask.ContinueWith((result) =>
                        {
                            if (result != null && result.Result != null)
                            {
                                return _fileSystem.StoreFileAsync(result.Result, fs.FileName);
                            }
                            throw new Exception($"File {fs.GUID} was not downloaded.");
                        }).Unwrap();

                        fileTasks.Add(storeTask);
                    }
                    finally
                    {
                        SyncMaxOutboundThreadsSemaphore.Release();
                    }
                }

                // Waits for every download and store. One failure faults this await, no local row
                // below is written, and SyncData reports false for the table.
                await Task.WhenAll(fileTasks);

                // Rows are written only now, after their files are stored, so a local row never
                // exists for a file whose download failed.
                await CoreContext.InsertDbCollection(newFromServer);
                await CoreContext.UpdateDbCollection(updatesForPhone);
                // Relationship and tag rows follow the file rows they belong to.
                await CoreContext.UpdateDbCollection(fileRelationshipsForPhone);
                await CoreContext.UpdateDbCollection(fileTagAssignmentsForPhone);

                // Posts each phone-newer file row once more, after all local writes.
                foreach (var fs in updatesForServer)
                {
                    await _web.PostFileStorage(fs);
                }
            }



            /// <summary>
            /// Gathers server rows for study files and, when a participant is selected, for the
            /// participant's files and each of their groups' files. A file returned by more than
            /// one of these calls appears once per call in ServerValue. The method then loads every
            /// local row together with its relationships and tags.
            /// </summary>
            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetFilesForStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Without a participant, only study files are compared, and the facial-image and
                // group lookups are skipped.
                if (CurrentCoreSettingVals.SelectedParticipantId != null)
                {
                    ServerValue.AddRange(await this.WebServiceContext.GetFilesForParticipant(CurrentCoreSettingVals.SelectedParticipantId.Value));

                    var tableSettings = await CoreContext.GetTable<CoreAngular.Models.Setting>();
                    // Finds the setting whose SettingCode is the FacialRecognitionReferenceImage
                    // name. When that setting is absent, the filter below keeps no participant
                    // setting.
                    var facialRecognitionSetting = tableSettings.FirstOrDefault(x => x.SettingCode == COREShared.CoreValue.Setting.FacialRecognitionReferenceImage.ToString());
                    var facialRecognitionSettings = (await CoreContext.GetParticipantSettings(CurrentCoreSettingVals.SelectedParticipantId.Value)).Where(ps => facialRecognitionSetting != null && ps.SettingId == facialRecognitionSetting.Id);
                    // When the participant has that setting, its value is treated as a file name.
                    // The matching server file is downloaded and stored right away if GetPath
                    // gives null for it, before the general compare runs.
                    if (facialRecognitionSettings?.Any() == true)
                    {
                        var facialRecognitionParticipantSetting = facialRecognitionSettings.First();
                        foreach (var file in ServerValue)
                        {
                            var fileName = file.FileName;
                            if (fileName == facialRecognitionParticipantSetting.SettingValue)
                            {
                                // A non-null path means the file is already present, so it is not
                                // downloaded. A download that returns null is skipped without
                                // error.
                                if (_fileSystem.GetPath(fileName) == null)
                                {
                                    var fileResult = await WebServiceContext.DownloadFile(file);
                                    if (fileResult != null)
                                        await _fileSystem.StoreFileAsync(fileResult, fileName);
                                }
                            }
                        }
                    }

                    // Group files are added for each membership, one group at a time, after the
                    // participant's own files.
                    var groupMemberships = await WebServiceContext.GetParticipantGroupMembership(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value);

                    foreach (var groupMembership in groupMemberships)
                    {
                        ServerValue.AddRange(await this.WebServiceContext.GetFilesForGroup(groupMembership.GroupId));
                    }
                }
                PhoneValue.AddRange(await CoreContext.GetTable<FileStorage>());

                // Each local file gets its relationship and tag rows loaded by GUID, which is two
                // queries per file.
                foreach (var file in PhoneValue)
                {
                    file.FileStorageRelationships = await CoreContext.GetFileStorageRelationships(file.GUID);
                    file.FileTagAssignments = await CoreContext.GetFileTagAssignments(file.GUID);
                }
            }
        }

        /// <summary>
        /// File tags are server-owned and global: the server list is fetched with no study or
        /// participant argument.
        /// </summary>
        private class SyncFileTag : SyncClassFromServer<FileTag>
        {
            public SyncFileTag(CoreDBContext coreContext,
                           MobileCoreSetting currentCoreSettingVals,
                           WebServiceContext web
            )
                : base(coreContext, currentCoreSettingVals, web)
            {

            }

            protected override async Task FetchData()
            {
                // Tags are compared against the whole local table, paired on Id.
                ServerValue.AddRange(await this.WebServiceContext.GetFileTags());
                PhoneValue.AddRange(await CoreContext.GetTable<FileTag>());
            }

            protected override Task<List<FileTag>> UpdateToServer(List<FileTag> values)
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region ParticipantSync Group

        /// <summary>
        /// Appointments for the selected participant. SyncParticipantElements runs only with a
        /// participant, so .Value is set here.
        /// </summary>
        private class SyncAppointments : SyncClassFromServer<Appointment>
        {
            public SyncAppointments(CoreDBContext coreContext,
                                    MobileCoreSetting currentCoreSettingVals,
                                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetAppointments(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value));
                // Local rows are limited to the participant's appointments, while server rows are
                // filtered by study and participant.
                PhoneValue.AddRange(await CoreContext.GetAppointments(CurrentCoreSettingVals.SelectedParticipantId.Value));
            }

            protected override Task<List<Appointment>> UpdateToServer(List<Appointment> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Upload-only. FetchData leaves ServerValue empty, so no pairs form, and the compare's
        /// only work is posting unsynced logs in batches of 100 and writing the returned rows back.
        /// </summary>
        private class SyncCoreLog : SyncClassFromPhoneOrServer<CoreLog>
        {
            public SyncCoreLog(CoreDBContext coreContext,
                               MobileCoreSetting currentCoreSettingVals,
                               WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Logs are read for one participant. Both places that start this class do so only
                // when a participant is selected.
                PhoneValue.AddRange(await CoreContext.GetUnsyncedCoreLogs(CurrentCoreSettingVals.SelectedParticipantId.Value));
            }

            /// <summary>
            /// Returns the server's copies, which the base writes over the local log rows.
            /// </summary>
            protected override Task<List<CoreLog>> InsertToServer(List<CoreLog> values)
            {
                return WebServiceContext.PostCoreLogs(CurrentCoreSettingVals.SelectedParticipantId.Value, values);
            }

            /// <summary>
            /// With ServerValue empty there are no pairs and no updates to send, so this method is
            /// not called.
            /// </summary>
            protected override Task<List<CoreLog>> UpdateToServer(List<CoreLog> values)
            {
                // Nothing to do here...
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Readings go both ways only when DoFullComparison is set. Otherwise only unsynced local
        /// readings are read and uploaded, and nothing comes down from the server.
        /// </summary>
        private class SyncEventReading : SyncClassFromPhoneOrServer<EventReading>
        {
            public SyncEventReading(CoreDBContext coreContext,
                                    MobileCoreSetting currentCoreSettingVals,
                                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // The full path reads every local reading and the participant's server readings,
                // pairing them on AltId.
                if (DoFullComparison)
                {
                    ServerValue.AddRange(await this.WebServiceContext.GetEventReadings(CurrentCoreSettingVals.SelectedParticipantId.Value));
                    PhoneValue.AddRange(await CoreContext.GetTable<EventReading>());
                }
                else
                {
                    // Only have to do one way
                    PhoneValue.AddRange(await CoreContext.GetUnsyncedEventReadings(CurrentCoreSettingVals.SelectedParticipantId.Value));
                }
            }

            /// <summary>
            /// Both directions use the same list post and convert its result to a List.
            /// </summary>
            protected override async Task<List<EventReading>> InsertToServer(List<EventReading> values)
            {
                return (await WebServiceContext.PostEventReadingsList(CurrentCoreSettingVals.SelectedParticipantId.Value, values)).ToList();
            }

            protected override async Task<List<EventReading>> UpdateToServer(List<EventReading> values)
            {
                return (await WebServiceContext.PostEventReadingsList(CurrentCoreSettingVals.SelectedParticipantId.Value, values)).ToList();
            }
        }

        /// <summary>
        /// Participant responses, which both sides can create, paired on AltId.
        /// </summary>
        private class SyncParticipantResponses : SyncClassFromPhoneOrServer<ParticipantRespons>
        {
            public SyncParticipantResponses(CoreDBContext coreContext,
                                         MobileCoreSetting currentCoreSettingVals,
                                         WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Local responses are read for the study, server responses for the study and
                // participant, so local rows of other participants in the study take part without
                // a server partner.
                var phoneData = await CoreContext.GetParticipantResponses(CurrentCoreSettingVals.SelectedStudyId.Value);
                var serverData = await this.WebServiceContext.GetParticipantResponses(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value);

                ServerValue.AddRange(serverData);
                PhoneValue.AddRange(phoneData);
            }

            protected override async Task<List<ParticipantRespons>> InsertToServer(List<ParticipantRespons> values)
            {
                // Sends the whole batch, up to 100 rows, in one call together with the study and
                // participant ids.
                return await WebServiceContext.PostParticipantResponseList(values, CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value);
            }

            protected override async Task<List<ParticipantRespons>> UpdateToServer(List<ParticipantRespons> values)
            {
                return await WebServiceContext.PostParticipantResponseList(values, CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value);
            }
        }

        /// <summary>
        /// Participant settings, which both sides can create. Each row is posted on its own.
        /// </summary>
        private class SyncParticipantSettings : SyncClassFromPhoneOrServer<ParticipantSetting>
        {
            public SyncParticipantSettings(CoreDBContext coreContext,
                                               MobileCoreSetting currentCoreSettingVals,
                                               WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                var phoneData = await CoreContext.GetParticipantSettings(CurrentCoreSettingVals.SelectedParticipantId.Value);
                var serverData = await this.WebServiceContext.GetParticipantSettings(CurrentCoreSettingVals.SelectedParticipantId.Value);

                ServerValue.AddRange(serverData);
                PhoneValue.AddRange(phoneData);
            }

            /// <summary>
            /// Starts a post for every setting in the batch at once. Task.WhenAll keeps the results
            /// in input order, and one failed post faults the whole batch.
            /// </summary>
            protected override async Task<List<ParticipantSetting>> InsertToServer(List<ParticipantSetting> values)
            {
                var tasks = new List<Task<ParticipantSetting>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.SetParticipantSetting(value));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }

            protected override async Task<List<ParticipantSetting>> UpdateToServer(List<ParticipantSetting> values)
            {
                var tasks = new List<Task<ParticipantSetting>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.SetParticipantSetting(value));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }
        }

        /// <summary>
        /// Participant stages. The whole local table is compared against the participant's server
        /// stages.
        /// </summary>
        private class SyncParticipantStages : SyncClassFromPhoneOrServer<ParticipantStage>
        {
            public SyncParticipantStages(CoreDBContext coreContext,
                                         MobileCoreSetting currentCoreSettingVals,
                                         WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetParticipantStages(CurrentCoreSettingVals.SelectedParticipantId.Value));
                // Local stages of other participants have no server partner. Unless they have Id
                // 0, they are left alone.
                PhoneValue.AddRange(await CoreContext.GetTable<ParticipantStage>());
            }

            /// <summary>
            /// Posts each stage concurrently for the selected participant. The results come back in
            /// input order.
            /// </summary>
            protected override async Task<List<ParticipantStage>> InsertToServer(List<ParticipantStage> values)
            {
                var tasks = new List<Task<ParticipantStage>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostParticipantStage(CurrentCoreSettingVals.SelectedParticipantId.Value, value));
                }

                return (await Task.WhenAll(tasks)).ToList();
            }

            protected override async Task<List<ParticipantStage>> UpdateToServer(List<ParticipantStage> values)
            {
                var tasks = new List<Task<ParticipantStage>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostParticipantStage(CurrentCoreSettingVals.SelectedParticipantId.Value, value));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }
        }

        /// <summary>
        /// Participant times, which both sides can create, with the participant filter on both
        /// sides.
        /// </summary>
        private class SyncParticipantTimes : SyncClassFromPhoneOrServer<ParticipantTime>
        {
            public SyncParticipantTimes(CoreDBContext coreContext,
                                        MobileCoreSetting currentCoreSettingVals,
                                        WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetParticipantTimes(CurrentCoreSettingVals.SelectedParticipantId.Value));
                PhoneValue.AddRange(await CoreContext.GetParticipantTimes(CurrentCoreSettingVals.SelectedParticipantId.Value));
            }

            /// <summary>
            /// New rows and updates use the same per-row post.
            /// </summary>
            protected override Task<List<ParticipantTime>> InsertToServer(List<ParticipantTime> values)
            {
                return UpdateToServer(values);
            }

            protected override async Task<List<ParticipantTime>> UpdateToServer(List<ParticipantTime> values)
            {
                var tasks = new List<Task<ParticipantTime>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostParticipantTime(value));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }
        }

        /// <summary>
        /// Scheduled events, which both sides can create. SyncParticipantElements waits for this
        /// table before starting event readings.
        /// </summary>
        private class SyncScheduledEvent : SyncClassFromPhoneOrServer<ScheduledEvent>
        {
            public SyncScheduledEvent(CoreDBContext coreContext,
                                      MobileCoreSetting currentCoreSettingVals,
                                      WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Fetches the server events first and then the whole local table.
                var serverEvents = await this.WebServiceContext.GetScheduledEvents(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value);
                var phoneEvents = await CoreContext.GetTable<ScheduledEvent>();
                ServerValue.AddRange(serverEvents);
                PhoneValue.AddRange(phoneEvents);
            }

            /// <summary>
            /// Both directions post the batch in one call for the study and participant.
            /// </summary>
            protected override Task<List<ScheduledEvent>> InsertToServer(List<ScheduledEvent> values)
            {
                return WebServiceContext.PostScheduledEvent(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value, values);
            }

            protected override Task<List<ScheduledEvent>> UpdateToServer(List<ScheduledEvent> values)
            {
                return WebServiceContext.PostScheduledEvent(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value, values);
            }
        }

        /// <summary>
        /// Pedometer readings. New readings and changed readings go up through different calls.
        /// </summary>
        private class SyncPedometer : SyncClassFromPhoneOrServer<Pedometer>
        {
            public SyncPedometer(CoreDBContext coreContext,
                                 MobileCoreSetting currentCoreSettingVals,
                                 WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetPedometerReadings(CurrentCoreSettingVals.SelectedParticipantId.Value));
                PhoneValue.AddRange(await CoreContext.GetPedometerReadings());
            }

            /// <summary>
            /// New readings go up in one list call per batch.
            /// </summary>
            protected override Task<List<Pedometer>> InsertToServer(List<Pedometer> values)
            {
                return WebServiceContext.PostPedometerReadings(CurrentCoreSettingVals.SelectedParticipantId.Value, values);
            }

            /// <summary>
            /// Changed readings are posted one at a time, all started at once, with results in
            /// input order.
            /// </summary>
            protected override async Task<List<Pedometer>> UpdateToServer(List<Pedometer> values)
            {
                var tasks = new List<Task<Pedometer>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostPedometerReading(CurrentCoreSettingVals.SelectedParticipantId.Value, value));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }
        }

        /// <summary>
        /// Accelerometer readings. Only new local readings are uploaded.
        /// </summary>
        private class SyncAccelerometer : SyncClassFromPhoneOrServer<Accelerometer>
        {
            public SyncAccelerometer(CoreDBContext coreContext,
                                 MobileCoreSetting currentCoreSettingVals,
                                 WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetAccelerometerReadings(CurrentCoreSettingVals.SelectedParticipantId.Value));
                PhoneValue.AddRange(await CoreContext.GetAccelerometerReadings());
            }

            protected override Task<List<Accelerometer>> InsertToServer(List<Accelerometer> values)
            {
                return WebServiceContext.PostAccelerometerReadings(CurrentCoreSettingVals.SelectedParticipantId.Value, values);
            }

            /// <summary>
            /// Throws. It is reached only when a paired local reading is newer than its server
            /// copy.
            /// </summary>
            protected override Task<List<Accelerometer>> UpdateToServer(List<Accelerometer> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Heart-rate readings, with the same upload-only rule for new rows as accelerometer
        /// readings.
        /// </summary>
        private class SyncHeartRate : SyncClassFromPhoneOrServer<HeartRate>
        {
            public SyncHeartRate(CoreDBContext coreContext,
                                 MobileCoreSetting currentCoreSettingVals,
                                 WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            { }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetHeartRateReadings(CurrentCoreSettingVals.SelectedParticipantId.Value));
                PhoneValue.AddRange(await CoreContext.GetHeartRateReadings());
            }

            protected override Task<List<HeartRate>> InsertToServer(List<HeartRate> values)
            {
                return WebServiceContext.PostHeartRateReadings(CurrentCoreSettingVals.SelectedParticipantId.Value, values);
            }

            /// <summary>
            /// Throws. It is reached only when a paired local reading is newer than its server
            /// copy.
            /// </summary>
            protected override Task<List<HeartRate>> UpdateToServer(List<HeartRate> values)
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region PaymentSync Group

        /// <summary>
        /// Payment schedule groups for the study, server-owned.
        /// </summary>
        private class SyncPaymentScheduleGroup : SyncClassFromServer<PaymentScheduleGroup>
        {
            public SyncPaymentScheduleGroup(CoreDBContext coreContext,
                                            MobileCoreSetting currentCoreSettingVals,
                                            WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetPaymentScheduleGroups(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Both sides are filtered to the selected study.
                PhoneValue.AddRange(await CoreContext.GetPaymentScheduleGroups(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<PaymentScheduleGroup>> UpdateToServer(List<PaymentScheduleGroup> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Payment schedules for the study, server-owned.
        /// </summary>
        private class SyncPaymentSchedule : SyncClassFromServer<PaymentSchedule>
        {
            public SyncPaymentSchedule(CoreDBContext coreContext,
                                       MobileCoreSetting currentCoreSettingVals,
                                       WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetPaymentSchedules(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Both sides are filtered to the selected study, so rows of other studies never
                // take part.
                PhoneValue.AddRange(await CoreContext.GetPaymentSchedules(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<PaymentSchedule>> UpdateToServer(List<PaymentSchedule> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Payments, which both sides can create, paired on AltId.
        /// </summary>
        private class SyncPayment : SyncClassFromPhoneOrServer<Payment>
        {
            public SyncPayment(CoreDBContext coreContext,
                                      MobileCoreSetting currentCoreSettingVals,
                                      WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            { }

            protected override async Task FetchData()
            {
                var serverPayments = await this.WebServiceContext.GetPayments(CurrentCoreSettingVals.SelectedStudyId.Value, CurrentCoreSettingVals.SelectedParticipantId.Value);
                var phonePayments = await CoreContext.GetPayments();
                ServerValue.AddRange(serverPayments);
                PhoneValue.AddRange(phonePayments);
            }

            /// <summary>
            /// Posts each payment concurrently. UpdateToServer reuses this method, so new and
            /// changed payments are sent the same way.
            /// </summary>
            protected override async Task<List<Payment>> InsertToServer(List<Payment> values)
            {
                var tasks = new List<Task<Payment>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostPayment(value));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }

            protected override Task<List<Payment>> UpdateToServer(List<Payment> values)
            {
                return InsertToServer(values);
            }
        }

        #endregion

        #region StudySync Group

        /// <summary>
        /// App resources for the study. AppResource is exempt from purging, so its local rows
        /// always take part in the compare.
        /// </summary>
        private class SyncAppResource : SyncClassFromServer<AppResource>
        {
            public SyncAppResource(CoreDBContext coreContext,
                                   MobileCoreSetting currentCoreSettingVals,
                                   WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetAppResources(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Both sides are filtered to the selected study.
                PhoneValue.AddRange(await CoreContext.GetAppResources(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<AppResource>> UpdateToServer(List<AppResource> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Features are global: neither call takes an id.
        /// </summary>
        private class SyncFeature : SyncClassFromServer<Feature>
        {
            public SyncFeature(CoreDBContext coreContext,
                               MobileCoreSetting currentCoreSettingVals,
                               WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // The server list is compared with the local rows from GetFeatures, paired on Id.
                ServerValue.AddRange(await this.WebServiceContext.GetFeatures());
                PhoneValue.AddRange(await CoreContext.GetFeatures());
            }

            protected override Task<List<Feature>> UpdateToServer(List<Feature> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Compensation modes for the study, server-owned.
        /// </summary>
        private class SyncCompensationMode : SyncClassFromServer<CompensationMode>
        {
            public SyncCompensationMode(CoreDBContext coreContext,
                                        MobileCoreSetting currentCoreSettingVals,
                                        WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Both sides are filtered to the selected study.
                ServerValue.AddRange(await this.WebServiceContext.GetCompensationModes(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetCompensationModes(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<CompensationMode>> UpdateToServer(List<CompensationMode> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Core settings are kept per phone, keyed by CoreContext.PhoneInfo.Id, and are exempt from
        /// purging. New and changed rows alike are posted one at a time, concurrently, through
        /// PostCoreSetting.
        /// </summary>
        private class SyncCoreSettings : SyncClassFromPhoneOrServer<CoreSetting>
        {
            public SyncCoreSettings(CoreDBContext coreContext,
                                    MobileCoreSetting currentCoreSettingVals,
                                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // The server rows are those stored for this phone, compared with the whole local
                // table on AltId.
                ServerValue.AddRange(await this.WebServiceContext.GetCoreSettings(CoreContext.PhoneInfo.Id));
                PhoneValue.AddRange(await CoreContext.GetTable<CoreSetting>());
            }

            /// <summary>
            /// Each post carries the phone id. Results come back in input order for the write-back.
            /// </summary>
            protected override async Task<List<CoreSetting>> InsertToServer(List<CoreSetting> values)
            {
                var tasks = new List<Task<CoreSetting>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostCoreSetting(value, CoreContext.PhoneInfo.Id));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }

            protected override async Task<List<CoreSetting>> UpdateToServer(List<CoreSetting> values)
            {
                var tasks = new List<Task<CoreSetting>>();
                foreach (var value in values)
                {
                    tasks.Add(WebServiceContext.PostCoreSetting(value, CoreContext.PhoneInfo.Id));
                }
                return (await Task.WhenAll(tasks)).ToList();
            }
        }

        /// <summary>
        /// Group features for every group of the study, fetched group by group.
        /// </summary>
        private class SyncGroupFeature : SyncClassFromServer<GroupFeature>
        {
            public SyncGroupFeature(CoreDBContext coreContext,
                                    MobileCoreSetting currentCoreSettingVals,
                                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // The groups come from the server, not from the local table. When there are none,
                // both lists stay empty and nothing is written.
                var groups = await this.WebServiceContext.GetGroups(CurrentCoreSettingVals.SelectedStudyId.Value);
                if (groups == null || !groups.Any())
                    return;

                // Server and local rows are gathered for each group in turn, so local rows of
                // groups the server no longer lists are not compared.
                foreach (var groupId in groups.Select(sg => sg.Id))
                {
                    ServerValue.AddRange(await this.WebServiceContext.GetGroupFeatures(CurrentCoreSettingVals.SelectedStudyId.Value, groupId));
                    PhoneValue.AddRange(await CoreContext.GetGroupFeatures(groupId));
                }
            }

            protected override Task<List<GroupFeature>> UpdateToServer(List<GroupFeature> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Group memberships for the study, server-owned.
        /// </summary>
        private class SyncGroupMembership : SyncClassFromServer<GroupMembership>
        {
            public SyncGroupMembership(CoreDBContext coreContext,
                                       MobileCoreSetting currentCoreSettingVals,
                                       WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Both lists are filtered to the selected study, and the server list is read
                // first.
                var serverData = await this.WebServiceContext.GetGroupMembership(CurrentCoreSettingVals.SelectedStudyId.Value);
                var phoneData = await CoreContext.GetGroupMembership(CurrentCoreSettingVals.SelectedStudyId.Value);

                ServerValue.AddRange(serverData);
                PhoneValue.AddRange(phoneData);
            }

            protected override Task<List<GroupMembership>> UpdateToServer(List<GroupMembership> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The one server-owned class here that sends changes back: a local participant newer than
        /// its server copy is posted.
        /// </summary>
        private class SyncParticipants : SyncClassFromServer<Participant>
        {
            public SyncParticipants(CoreDBContext coreContext,
                                    MobileCoreSetting currentCoreSettingVals,
                                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            { }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetParticipants(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetParticipants(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            /// <summary>
            /// Select starts every post at once. WhenAll returns the server's copies in input order
            /// for the write-back.
            /// </summary>
            protected override async Task<List<Participant>> UpdateToServer(List<Participant> values)
            {
                return (await Task.WhenAll(values.Select(value => WebServiceContext.PostParticipant(value)))).ToList();
            }
        }

        /// <summary>
        /// Global settings, fetched with no filter and compared against the whole local table.
        /// </summary>
        private class SyncSetting : SyncClassFromServer<CoreAngular.Models.Setting>
        {
            public SyncSetting(CoreDBContext coreContext,
                    MobileCoreSetting currentCoreSettingVals,
                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // SyncFileStorage later reads this local table to find the facial recognition
                // setting.
                ServerValue.AddRange(await this.WebServiceContext.GetSettings());
                PhoneValue.AddRange(await CoreContext.GetTable<CoreAngular.Models.Setting>());
            }

            protected override Task<List<CoreAngular.Models.Setting>> UpdateToServer(List<CoreAngular.Models.Setting> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Compares at most one study, the selected one. Study is exempt from purging, so its local
        /// row survives a purge request.
        /// </summary>
        private class SyncStudy : SyncClassFromServer<Study>
        {
            public SyncStudy(CoreDBContext coreContext,
                                       MobileCoreSetting currentCoreSettingVals,
                                       WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // With no selected study, both lists stay empty. Otherwise each list holds the
                // study, or nothing where it is not found.
                if (CurrentCoreSettingVals.SelectedStudyId != null)
                {
                    // GetStudy may return null, and the null is then removed below, so an empty
                    // list means the study was not found on that side.
                    ServerValue.Add(await this.WebServiceContext.GetStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                    PhoneValue.Add(await CoreContext.GetStudy(CurrentCoreSettingVals.SelectedStudyId.Value));
                    ServerValue.RemoveAll(s => s == null);
                    PhoneValue.RemoveAll(s => s == null);
                }
            }

            protected override Task<List<Study>> UpdateToServer(List<Study> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Study features for the selected study, server-owned.
        /// </summary>
        private class SyncStudyFeature : SyncClassFromServer<StudyFeature>
        {
            public SyncStudyFeature(CoreDBContext coreContext,
                    MobileCoreSetting currentCoreSettingVals,
                    WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Both sides are filtered to the selected study.
                ServerValue.AddRange(await this.WebServiceContext.GetStudyFeatures(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetStudyFeatures(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<StudyFeature>> UpdateToServer(List<StudyFeature> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Study groups for the selected study. SyncGroupFeature fetches the group list itself
        /// rather than reading these rows.
        /// </summary>
        private class SyncGroups : SyncClassFromServer<StudyGroup>
        {
            public SyncGroups(CoreDBContext coreContext, MobileCoreSetting currentCoreSettingVals, WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Both sides are filtered to the selected study, paired on Id.
                ServerValue.AddRange(await this.WebServiceContext.GetGroups(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetGroups(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<StudyGroup>> UpdateToServer(List<StudyGroup> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Study group settings. The server list is for the study, and the local list is the whole
        /// table.
        /// </summary>
        private class SyncStudyGroupSetting : SyncClassFromServer<StudyGroupSetting>
        {
            public SyncStudyGroupSetting(CoreDBContext coreContext,
                        MobileCoreSetting currentCoreSettingVals,
                        WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetStudyGroupSettings(CurrentCoreSettingVals.SelectedStudyId.Value));
                // Local rows of other studies are present but only pair with server rows of the
                // same Id.
                PhoneValue.AddRange(await CoreContext.GetTable<StudyGroupSetting>());
            }

            protected override Task<List<StudyGroupSetting>> UpdateToServer(List<StudyGroupSetting> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Study stages for the selected study, including archived ones.
        /// </summary>
        private class SyncStudyStages : SyncClassFromServer<StudyStage>
        {
            public SyncStudyStages(CoreDBContext coreContext,
                                       MobileCoreSetting currentCoreSettingVals,
                                       WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                ServerValue.AddRange(await this.WebServiceContext.GetStudyStages(CurrentCoreSettingVals.SelectedStudyId.Value));
                // excludeArchived: false lets archived local stages match their server rows
                // instead of being inserted again.
                PhoneValue.AddRange(await CoreContext.GetStudyStages(CurrentCoreSettingVals.SelectedStudyId.Value, excludeArchived: false));
            }

            protected override Task<List<StudyStage>> UpdateToServer(List<StudyStage> values)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Study settings for the selected study, server-owned.
        /// </summary>
        private class SyncStudySetting : SyncClassFromServer<StudySetting>
        {
            public SyncStudySetting(CoreDBContext coreContext,
                                       MobileCoreSetting currentCoreSettingVals,
                                       WebServiceContext web)
                : base(coreContext, currentCoreSettingVals, web)
            {
            }

            protected override async Task FetchData()
            {
                // Both sides are filtered to the selected study.
                ServerValue.AddRange(await this.WebServiceContext.GetStudySettings(CurrentCoreSettingVals.SelectedStudyId.Value));
                PhoneValue.AddRange(await CoreContext.GetStudySettings(CurrentCoreSettingVals.SelectedStudyId.Value));
            }

            protected override Task<List<StudySetting>> UpdateToServer(List<StudySetting> values)
            {
                throw new NotImplementedException();
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Asks the server for each table's last modified date and returns the names of the tables
        /// to sync. With dateOverride it returns every reported name. Otherwise it returns only
        /// those whose dates differ from the local date by more than 500 ms, or where only the
        /// local side has a date.
        /// </summary>
        private async Task<List<string>> GetTablesToSync(bool dateOverride = false)
        {
            var results = new List<string>();
            // we only need the participant id for tables that are database participant specific
            var currentParticipantId = 0;
            // When no participant is selected, 0 is sent as the participant id.
            if (CurrentCoreSettingVals.SelectedParticipantId.HasValue)
            {
                currentParticipantId = CurrentCoreSettingVals.SelectedParticipantId.Value;
            }
            // SelectedStudyId.Value throws if no study is selected. The only caller has already
            // returned false in that case.
            var modifiedDates = await _webServiceContext.GetModifiedDates(CurrentCoreSettingVals.SelectedStudyId.Value, currentParticipantId);
            foreach (var tableDate in modifiedDates)
            {
                // The local date is looked up by table name through GetModifiedDateMapper.
                var phoneModifiedDate = await CoreContext.GetModifiedDateMapper(tableDate.TableName);
                if (dateOverride)
                    results.Add(tableDate.TableName);
                else
                {
                    // if the dates are more then half a second apart we should try a sync
                    if (tableDate.ModifiedDate.HasValue && Math.Abs(tableDate.ModifiedDate.Value.Subtract(phoneModifiedDate).TotalMilliseconds) > 500)
                    {
                        // For example, a server date of 10:00:00.900 against a local 10:00:00.200
                        // differs by 700 ms and is synced. A server date of 10:00:00.400 differs
                        // by 200 ms and is not.
                        results.Add(tableDate.TableName);
                    }
                    else if (!tableDate.ModifiedDate.HasValue && phoneModifiedDate > DateTime.MinValue)
                    {
                        // A table the server reports without a date, but which has a local date
                        // above DateTime.MinValue, is synced too. With neither date, the table is
                        // skipped.
                        results.Add(tableDate.TableName);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// ORs together the values of all names in tables that parse, ignoring case, into enum T,
        /// so one list of server table names yields a separate mask for each group. Example with
        /// StudySyncElement: ["Studies", "studyfeature", "Message"] gives 4096 | 8192 = 12288, and
        /// Message, a ContentSyncElement name, fails to parse and is skipped.
        /// </summary>
        private long ListToSyncElement<T>(List<string> tables)
            where T : struct, IConvertible
        {
            // The where clause also admits non-enum structs, so this check stops them at run time.
            if (!typeof(T).IsEnum)
            {
                throw new Exception("listToSyncElement<T> only works with enum types.");
            }

            long retVal = 0;
            foreach (var item in tables)
            {
                try
                {
                    // Unboxing to long works because every enum here has long as its underlying
                    // type. An enum with any other underlying type would throw here and be
                    // swallowed like a non-match.
                    var valAsLong = (long)Enum.Parse(typeof(T), item, true);
                    retVal |= valAsLong;
                }
                catch { } // we don't care if there isn't a matching enum value we want to ignore non-matches.
            }

            return retVal;
        }

        /// <summary>
        /// Count 1 of 1: only one run, across all instances, is inside SyncDataNoSyncContext at a
        /// time, and others wait in WaitAsync.
        /// </summary>
        private static readonly SemaphoreSlim SyncSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Initial count 1 with a maximum of 100, shared by the uploads and downloads of every sync
        /// object in every run. The maximum only limits how far Release may raise the count.
        /// </summary>
        private static readonly SemaphoreSlim SyncMaxOutboundThreadsSemaphore = new SemaphoreSlim(1, 100);

        // This method assumes you are syncing for the current participant.
        public async Task<bool> SyncData(List<Type> syncGroups, bool refreshVM = false, bool purgeTables = false, bool syncAllRegardlessOfDate = false)
        {
            //https://stackoverflow.com/a/43607473 - make task continue run in a different context
            return await SyncDataNoSyncContext(syncGroups, refreshVM, purgeTables, syncAllRegardlessOfDate).ConfigureAwait(false);
        }

        // This method assumes you are syncing for the current participant.
        private async Task<bool> SyncDataNoSyncContext(List<Type> syncGroups, bool refreshVM = false, bool purgeTables = false, bool syncAllRegardlessOfDate = false)
        {
            // Taken before the try, so the finally releases it only after it was acquired. A run
            // that returns early inside the try still releases it.
            await SyncSemaphore.WaitAsync();
            // Filled by continuations that may run on other threads. It ends up with one entry for
            // each group type whose task started.
            ConcurrentDictionary<Type, bool> syncResults = new ConcurrentDictionary<Type, bool>();

            try
            {
                // Loads the tables before the first log entry and the first read of the core
                // setting.
                await CoreContext.LoadTables();

                await CoreContext.AddCoreLog(LogType.DATASYNC, "Data sync started");

                // The cut-off passed to every table of the groups. Phone rows changed after it are
                // left for the next run.
                var syncTime = DateTime.UtcNow;
                var syncTimeStamp = DateTime.UtcNow; // We need this to be a UTC date for WebService

                // Loaded fresh on each run, so a changed study or participant selection takes
                // effect at the next sync.
                CurrentCoreSettingVals = await CoreContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.Mobile);
                // Without a study nothing is synced and the run returns false. The finally still
                // releases the semaphore.
                if (CurrentCoreSettingVals == null || !CurrentCoreSettingVals.SelectedStudyId.HasValue)
                    return false;

                await _webServiceContext.GetStudy(CurrentCoreSettingVals.SelectedStudyId.Value);
                #region Gather Work To Do

                // A single list of table names shared by all groups. Each group parses out the
                // names its enum knows.
                var tablesToSync = await GetTablesToSync(syncAllRegardlessOfDate);

                // This is a little hacky - we will do this so that when adding a new field we can have it
                // allow for syncing the entire dataset, instead of just the data that was modified since the last sync.
                if (syncAllRegardlessOfDate)
                {
                    // The early date replaces the stored filter value under this key. A run with a
                    // selected participant overwrites it with this run's start time near the end.
                    _credentialStorage.SaveLogin("lordeNia_modifiedDateFilter", new DateTime(1900, 1, 1).ToString(), false);
                }

                // UnMatched tables are failure cases: names no sync group knows, requested or not.
                var unMatchedTables = tablesToSync
                    .Except(Enum.GetValues(typeof(IgnoredSyncElement)).Cast<IgnoredSyncElement>().Select(x => x.ToString()))
                    .Except(new[] { typeof(StudySyncElement), typeof(ContentSyncElement), typeof(ParticipantSyncElement), typeof(FileSyncElement), typeof(PaymentSyncElement) }.SelectMany(Enum.GetNames)).ToList();

                var syncTasks = new List<Task>();

                // Each group's task is started without waiting, so the groups run concurrently.
                foreach (var syncType in syncGroups)
                {
                    // A null entry in the list is skipped and removes no names from the unmatched
                    // list.
                    if (syncType == null)
                        continue;
                    Task<bool> syncTask = null;
                    // Dispatch is by the type's simple name, so the list is expected to hold these
                    // nested enum types. A type with any other name starts nothing.
                    switch (syncType.Name)
                    {
                        case nameof(StudySyncElement):
                            syncTask = SyncStudyElements(ListToSyncElement<StudySyncElement>(tablesToSync), purgeTables, syncTime);
                            break;
                        case nameof(ContentSyncElement):
                            syncTask = SyncContentElements(ListToSyncElement<ContentSyncElement>(tablesToSync), purgeTables, syncTime);
                            break;
                        case nameof(ParticipantSyncElement):
                            // The participant and file groups need a selected participant. Without
                            // one they start no task and record no result.
                            if (CurrentCoreSettingVals.SelectedParticipantId == null)
                                break;
                            syncTask = SyncParticipantElements(ListToSyncElement<ParticipantSyncElement>(tablesToSync), purgeTables, syncTime);
                            break;
                        case nameof(FileSyncElement):
                            if (CurrentCoreSettingVals.SelectedParticipantId == null)
                                break;
                            syncTask = SyncFileElements(ListToSyncElement<FileSyncElement>(tablesToSync), purgeTables, syncTime);
                            break;
                        case nameof(PaymentSyncElement):
                            syncTask = SyncPaymentElements(ListToSyncElement<PaymentSyncElement>(tablesToSync), purgeTables, syncTime);
                            break;
                    }
                    // Both the group's task and a continuation that stores its result are awaited,
                    // so syncResults is complete once the WhenAll below returns.
                    if (syncTask != null)
                    {
                        syncTasks.Add(syncTask);
                        // Keyed by the group type. A type listed twice starts twice, and the later
                        // result to finish overwrites the earlier one.
                        syncTasks.Add(syncTask.ContinueWith(st => syncResults[syncType] = st.Result));
                    }
                    // Enum.GetNames throws for a type that is not an enum. The outer catch turns
                    // that into a false result, and no group task is awaited.
                    unMatchedTables = unMatchedTables.Except(Enum.GetNames(syncType)).ToList();
                }

                // Waits for every group and every result-recording continuation before the report
                // and the participant update.
                await Task.WhenAll(syncTasks.ToArray());

                #endregion

                unMatchedTables = unMatchedTables.Where(x => x != nameof(ParticipantSyncElement.ParticipantResponse) && x != nameof(ParticipantSyncElement.ParticipantResponses)).ToList();
                if (unMatchedTables.Count > 0)
                {
                    await CoreContext.AddCoreLog(LogType.ERROR, "Cannot find a matching table for: " + string.Join(",", unMatchedTables));
                }

                if (CurrentCoreSettingVals.SelectedParticipantId != null)
                {
                    // Stores this run's start time under the same key as the override above, only
                    // when a participant is selected.
                    _credentialStorage.SaveLogin("lordeNia_modifiedDateFilter", syncTimeStamp.ToString(), false);
                }

                if (CurrentCoreSettingVals.SelectedParticipantId != null)
                {
                    // mark the synced date so we are more efficient next go around
                    var participant = await CoreContext.GetParticipant(CurrentCoreSettingVals.SelectedParticipantId.Value);
                    // If GetParticipant returns null, setting this property throws and the catch
                    // returns false, after all groups have already synced.
                    participant.LastSyncDate = DateTime.UtcNow;
                    // Setting ModifiedDate to now makes the local participant newer than its
                    // server copy. The SyncParticipants call below then posts it, unless
                    // DatesAreClose treats the two stamps as equal.
                    participant.ModifiedDate = DateTime.UtcNow;
                    await CoreContext.UpdateDbItem(participant);

                    await CoreContext.AddCoreLog(LogType.DATASYNC, "Data sync complete");

                    // Runs after the groups with a fresh sync time, later than the ModifiedDate
                    // just set. Its result, like that of SyncCoreLog, does not change the return
                    // value.
                    await new SyncParticipants(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, DateTime.UtcNow);
                    // Runs last, after the completion entry has been written, so that entry
                    // already exists when the unsynced logs are read.
                    await new SyncCoreLog(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, DateTime.UtcNow);
                }

            }
            catch (Exception e)
            {
                // Any exception in this run is logged and the run returns false, whatever the
                // groups reported.
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                return false;
            }
            finally
            {
                // Released on every path, including the early return and the catch.
                SyncSemaphore.Release();
            }

            // All returns true on an empty set. So a run where no group started, such as one
            // asking only for the participant group without a selected participant, reports true.
            return syncResults.Values.All(b => b);
        }

        /// <summary>
        /// Starts one sync object per set flag, all at once, and returns false if any table's
        /// SyncData reported false. Example: a mask of 2 | 1024 = 1026 starts SyncAssessments, when
        /// a participant is selected, and SyncQuestionTypes.
        /// </summary>
        private async Task<bool> SyncContentElements(long syncElementBitMask, bool purgeTables, System.DateTime syncTime)
        {
            // Bits in the mask that match no flag below are ignored.
            var contentSyncElement = (ContentSyncElement)syncElementBitMask;
            var elementsSyncing = new List<Task<bool>>();
            var retVal = true;
            try
            {
                // Assessments, Questions and Responses also require a participant, because their
                // FetchData reads SelectedParticipantId.Value.
                if (contentSyncElement.HasFlag(ContentSyncElement.Assessments) && CurrentCoreSettingVals.SelectedParticipantId != null)
                {
                    elementsSyncing.Add(new SyncAssessments(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.AssessmentTypes))
                {
                    elementsSyncing.Add(new SyncAssessmentType(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.EventAssessment))
                {
                    elementsSyncing.Add(new SyncEventAssessment(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.EventSchedule))
                {
                    elementsSyncing.Add(new SyncEventSchedule(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.GroupEventSchedule))
                {
                    elementsSyncing.Add(new SyncGroupEventSchedule(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.Message))
                {
                    elementsSyncing.Add(new SyncMessage(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.MessageBin))
                {
                    elementsSyncing.Add(new SyncMessageBin(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.Questions) && CurrentCoreSettingVals.SelectedParticipantId != null)
                {
                    elementsSyncing.Add(new SyncQuestions(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (contentSyncElement.HasFlag(ContentSyncElement.QuestionTemplateSetting))
                {
                    elementsSyncing.Add(new SyncQuestionTemplateSetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.QuestionType))
                {
                    elementsSyncing.Add(new SyncQuestionTypes(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.Responses) && CurrentCoreSettingVals.SelectedParticipantId != null)
                {
                    elementsSyncing.Add(new SyncResponses(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (contentSyncElement.HasFlag(ContentSyncElement.ResponseTemplateSetting))
                {
                    elementsSyncing.Add(new SyncResponseTemplateSetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (contentSyncElement.HasFlag(ContentSyncElement.StageSetting))
                {
                    elementsSyncing.Add(new SyncStageSetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (contentSyncElement.HasFlag(ContentSyncElement.EventScheduleSetting))
                {
                    elementsSyncing.Add(new SyncEventScheduleSetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Each SyncData catches its own exceptions, so this normally completes. The
                // results are then read from the finished tasks without blocking.
                await Task.WhenAll(elementsSyncing.ToArray());

                // One false result is enough to make the whole group report false. The other
                // tables still finish first.
                foreach (var item in elementsSyncing)
                {
                    if (item.Result == false)
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the per-table handlers, logs them, and turns the
                // group's result to false.
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Both file tables start together and are not ordered against each other.
        /// </summary>
        private async Task<bool> SyncFileElements(long syncElementBitMask, bool purgeTables, System.DateTime syncTime)
        {
            var fileSyncElement = (FileSyncElement)syncElementBitMask;
            var elementsSyncing = new List<Task<bool>>();
            var retVal = true;
            try
            {
                if (fileSyncElement.HasFlag(FileSyncElement.FileTag))
                {
                    elementsSyncing.Add(new SyncFileTag(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Sync File Storage
                if (fileSyncElement.HasFlag(FileSyncElement.FileStorage))
                {
                    elementsSyncing.Add(new SyncFileStorage(CoreContext, CurrentCoreSettingVals, _webServiceContext, _fileSystem).SyncData(purgeTables, syncTime));
                }

                await Task.WhenAll(elementsSyncing.ToArray());

                foreach (var item in elementsSyncing)
                {
                    if (item.Result == false)
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception e)
            {
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Same pattern as the other groups, except that event readings wait until scheduled events
        /// have finished.
        /// </summary>
        private async Task<bool> SyncParticipantElements(long syncElementBitMask, bool purgeTables, System.DateTime syncTime)
        {
            var participantSyncElement = (ParticipantSyncElement)syncElementBitMask;
            var elementsSyncing = new List<Task<bool>>();
            var retVal = true;
            // Kept so that the event-reading step can wait for it.
            Task<bool> scheduledEventTask = null;
            try
            {
                if (participantSyncElement.HasFlag(ParticipantSyncElement.Appointment))
                {
                    elementsSyncing.Add(new SyncAppointments(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Upload Sync Log
                if (participantSyncElement.HasFlag(ParticipantSyncElement.CoreLog))
                {
                    elementsSyncing.Add(new SyncCoreLog(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (participantSyncElement.HasFlag(ParticipantSyncElement.ParticipantResponse))
                {
                    elementsSyncing.Add(new SyncParticipantResponses(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (participantSyncElement.HasFlag(ParticipantSyncElement.ParticipantSetting))
                {
                    elementsSyncing.Add(new SyncParticipantSettings(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (participantSyncElement.HasFlag(ParticipantSyncElement.ParticipantStage))
                {
                    elementsSyncing.Add(new SyncParticipantStages(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (participantSyncElement.HasFlag(ParticipantSyncElement.ParticipantTimes))
                {
                    elementsSyncing.Add(new SyncParticipantTimes(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (participantSyncElement.HasFlag(ParticipantSyncElement.ScheduledEvent))
                {
                    scheduledEventTask = new SyncScheduledEvent(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime);
                    elementsSyncing.Add(scheduledEventTask);
                }
                if (participantSyncElement.HasFlag(ParticipantSyncElement.Pedometer))
                {
                    elementsSyncing.Add(new SyncPedometer(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (participantSyncElement.HasFlag(ParticipantSyncElement.Accelerometer))
                {
                    elementsSyncing.Add(new SyncAccelerometer(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (participantSyncElement.HasFlag(ParticipantSyncElement.HeartRate))
                {
                    elementsSyncing.Add(new SyncHeartRate(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (participantSyncElement.HasFlag(ParticipantSyncElement.EventReading))
                {
                    // Waiting here delays only the start of the reading sync. Tables already
                    // started keep running in the meantime.
                    if (scheduledEventTask != null)
                        await scheduledEventTask;
                    elementsSyncing.Add(new SyncEventReading(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Waits for all tables, including scheduled events, which may already be finished.
                await Task.WhenAll(elementsSyncing.ToArray());

                foreach (var item in elementsSyncing)
                {
                    if (item.Result == false)
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception e)
            {
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Schedule groups, schedules and payments start together, with no ordering between them.
        /// </summary>
        private async Task<bool> SyncPaymentElements(long syncElementBitMask, bool purgeTables, System.DateTime syncTime)
        {
            var paymentSyncElement = (PaymentSyncElement)syncElementBitMask;
            var elementsSyncing = new List<Task<bool>>();
            var retVal = true;
            try
            {
                if (paymentSyncElement.HasFlag(PaymentSyncElement.PaymentScheduleGroup))
                {
                    elementsSyncing.Add(new SyncPaymentScheduleGroup(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (paymentSyncElement.HasFlag(PaymentSyncElement.PaymentSchedule))
                {
                    elementsSyncing.Add(new SyncPaymentSchedule(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                if (paymentSyncElement.HasFlag(PaymentSyncElement.Payment))
                {
                    elementsSyncing.Add(new SyncPayment(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                await Task.WhenAll(elementsSyncing.ToArray());

                foreach (var item in elementsSyncing)
                {
                    if (item.Result == false)
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception e)
            {
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// All study-level tables start concurrently. CoreSetting, Study and AppResource stay
        /// exempt from purging in SyncBase even when purgeTables is true.
        /// </summary>
        private async Task<bool> SyncStudyElements(long syncElementBitMask, bool purgeTables, System.DateTime syncTime)
        {
            // The mask comes from ListToSyncElement, so only bits of names the server reported are
            // set here.
            var studySyncElement = (StudySyncElement)syncElementBitMask;
            var elementsSyncing = new List<Task<bool>>();
            var retVal = true;
            try
            {
                if (studySyncElement.HasFlag(StudySyncElement.AppResource))
                {
                    elementsSyncing.Add(new SyncAppResource(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Generic lookup tables
                if (studySyncElement.HasFlag(StudySyncElement.Feature))
                {
                    elementsSyncing.Add(new SyncFeature(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.CompensationMode))
                {
                    elementsSyncing.Add(new SyncCompensationMode(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Other tables


                if (studySyncElement.HasFlag(StudySyncElement.CoreSetting))
                {
                    elementsSyncing.Add(new SyncCoreSettings(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.GroupFeature))
                {
                    elementsSyncing.Add(new SyncGroupFeature(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.GroupMembership))
                {
                    elementsSyncing.Add(new SyncGroupMembership(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                // The run's final SyncParticipants call, with a fresh sync time, happens after
                // this group finishes.
                if (studySyncElement.HasFlag(StudySyncElement.Participants))
                {
                    elementsSyncing.Add(new SyncParticipants(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.Setting))
                {
                    elementsSyncing.Add(new SyncSetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // SyncStudy compares only the selected study, not every study the server knows.
                if (studySyncElement.HasFlag(StudySyncElement.Studies))
                {
                    elementsSyncing.Add(new SyncStudy(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.StudyFeature))
                {
                    elementsSyncing.Add(new SyncStudyFeature(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.StudyGroups))
                {
                    elementsSyncing.Add(new SyncGroups(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.StudyGroupSetting))
                {
                    elementsSyncing.Add(new SyncStudyGroupSetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.StudyStages))
                {
                    elementsSyncing.Add(new SyncStudyStages(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }
                if (studySyncElement.HasFlag(StudySyncElement.StudySetting))
                {
                    elementsSyncing.Add(new SyncStudySetting(CoreContext, CurrentCoreSettingVals, _webServiceContext).SyncData(purgeTables, syncTime));
                }

                // Waits for every study table before the results are read and the group reports.
                await Task.WhenAll(elementsSyncing.ToArray());

                foreach (var item in elementsSyncing)
                {
                    if (item.Result == false)
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception e)
            {
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
                retVal = false;
            }

            return retVal;
        }

        #endregion

    }
}
