using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Interfaces;
using COREShared.CoreValue;
using SQLite;
using SQLitePCL;
using Xunit;

// CoreDBContext is one per process: the tests that share it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CoreLogic.Tests
{
    /// <summary>
    /// The caller's part: a new database file, its key, and the keyed provider.
    /// </summary>
    public class TestDBInfo : ICoreDBInfo
    {
        /// <summary>
        /// A new file name for each run, so the store starts empty.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"core-{Guid.NewGuid():N}.db3");
        public string GetPath() => Path;
        /// <summary>
        /// The Multiple Ciphers provider is what makes the key encrypt the file; without it the
        /// header check below would fail.
        /// </summary>
        public ISQLite3Provider GetProvider() => new SQLite3Provider_sqlite3mc();
        public Task<string> GetDBKey() => Task.FromResult("test-key");
        public PhoneInfo GetPhoneInfo() => new PhoneInfo();
    }

    /// <summary>
    /// The same store, whose key store is not ready on the first fetch of the key.
    /// </summary>
    public class KeyLateDBInfo : ICoreDBInfo
    {
        private int keyFetches;
        public string GetPath() => TestStore.Info.Path;
        public ISQLite3Provider GetProvider() => new SQLite3Provider_sqlite3mc();
        /// <summary>
        /// Only the first fetch on an instance throws; every later one returns the real key. A new
        /// instance fails once again.
        /// </summary>
        public Task<string> GetDBKey() => ++keyFetches == 1 ? throw new InvalidOperationException("key store not ready") : TestStore.Info.GetDBKey();
        public PhoneInfo GetPhoneInfo() => new PhoneInfo();
    }

    /// <summary>
    /// A datum of a type whose table the store does not make until the test does.
    /// </summary>
    public class QueuedTap : ICoreDatum
    {
        public Guid GUID { get; set; }
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// CoreDBContext is one per process, so every test shares this store.
    /// </summary>
    public static class TestStore
    {
        public static readonly TestDBInfo Info = new TestDBInfo();
        /// <summary>
        /// A static Task, so the store opens once and every await gets the same context. If opening
        /// throws, every await rethrows.
        /// </summary>
        public static readonly Task<CoreDBContext> Db = CoreDBContext.GetCoreDBContext(null, Info);
    }

    public class CoreDBContextTests
    {
        [Fact]
        public async Task OpensKeyedStoreWithTablesAndReadsMobileSettingUnderAnyName()
        {
            var db = await TestStore.Db;
            Assert.True((await db.GetRecordCounts()).ContainsKey(typeof(StudyStage).ToString()));

            // Other tests share the store: the row written here must be the first one read.
            await db.PurgeTable<CoreSetting>();
            // Written under one setting name and read under another: the read must return the row
            // whatever name it asks for.
            await db.AddCoreSetting(CoreSettingEnum.MobileApp, new MobileCoreSetting { SelectedStudyId = 7, SelectedParticipantId = 11 });
            var setting = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.GENERAL_SETTING);
            Assert.Equal(7, setting.SelectedStudyId);
            Assert.Equal(11, setting.SelectedParticipantId);

            // An unencrypted SQLite file starts with this 16-byte header; a keyed file must not.
            Assert.NotEqual("SQLite format 3\0", Encoding.ASCII.GetString(File.ReadAllBytes(TestStore.Info.Path), 0, 16));
            // A wrong key is found out at the first statement that reads the schema, hence the
            // count query.
            Assert.ThrowsAny<SQLiteException>(() => new SQLiteConnection(new SQLiteConnectionString(TestStore.Info.Path, true, key: "wrong-key")).ExecuteScalar<int>("select count(*) from sqlite_master"));
        }

        [Fact]
        public async Task AFirstOpenThatCannotFetchTheKeyThrowsAndTheNextCallOpensTheStore()
        {
            var db = await TestStore.Db;
            // As at the first launch: no context and no connection yet; put back afterwards.
            var instance = typeof(CoreDBContext).GetField("CoreDBContextInstance", BindingFlags.NonPublic | BindingFlags.Static);
            // The private static fields are reached by name; renaming them breaks this test. The
            // open connection is kept so finally can restore it for the other tests.
            var connection = typeof(ISQLiteConnectionFactory).GetField("privateConn", BindingFlags.NonPublic | BindingFlags.Static);
            var open = connection.GetValue(null);
            instance.SetValue(null, null);
            connection.SetValue(null, null);
            try
            {
                var info = new KeyLateDBInfo();
                Assert.Equal("key store not ready", (await Assert.ThrowsAsync<InvalidOperationException>(() => CoreDBContext.GetCoreDBContext(null, info))).Message);
                var reopened = await CoreDBContext.GetCoreDBContext(null, info);
                // A new context, not the one cached before the reset.
                Assert.NotSame(db, reopened);
                Assert.True((await reopened.GetRecordCounts()).ContainsKey(typeof(StudyStage).ToString()));
            }
            finally
            {
                instance.SetValue(null, db);
                connection.SetValue(null, open);
            }
        }

        [Fact]
        public async Task SleepTimeAndResponseSettingsAnswerWithoutTodaysRowOrATemplateId()
        {
            var db = await TestStore.Db;
            // The only row is for tomorrow's weekday, so today has none; the check must still
            // answer false.
            await db.InsertDbItem(new ParticipantTime { AltId = Guid.NewGuid().ToString(), ParticipantId = 9351, WeekDay = DateTime.Now.AddDays(1).DayOfWeek.ToString(), ModifiedDate = DateTime.UtcNow, WakeTime = DateTime.Today.AddHours(8).ToUniversalTime(), SleepTime = DateTime.Today.AddHours(22).ToUniversalTime() });
            Assert.False(await db.IsPastSleepTime(9351));

            // Two responses to question 9352, one with template 9371 and one with none. The null
            // one must not break the lookup.
            await db.InsertDbCollection(new[] { (9361, (int?)9371), (9362, null) }.Select(r => new Respons { Id = r.Item1, QuestionId = 9352, ResponseTemplateId = r.Item2, ModifiedDate = DateTime.UtcNow }).ToList());
            await db.InsertDbItem(new ResponseTemplateSetting { Id = 9381, ResponseTemplateId = 9371, SettingId = 1, SettingValue = "x", ModifiedDate = DateTime.UtcNow });
            var settings = await db.GetResponseTemplateSettingsForQuestion(9352);
            // Settings are grouped by template id: one group for 9371, holding the single setting.
            Assert.Equal(9381, Assert.Single(Assert.Single(settings, s => s.Key == 9371).Value).Id);
        }

        [Fact]
        public async Task DataQueuedAfterAFailedFlushAreStoredOnceEachWithTheirOwnIdentity()
        {
            var db = await TestStore.Db;
            // Counted first, because other tests leave interactions in the shared store.
            var interactions = (await db.GetRecordCounts())[typeof(Interaction).ToString()];
            var tap = new QueuedTap { GUID = Guid.NewGuid(), Timestamp = DateTime.UtcNow.AddMinutes(-3) };
            // No table for taps yet: the flush fails and the tap stays queued.
            await Assert.ThrowsAnyAsync<SQLiteException>(() => db.QueueDatum(tap));

            // A second connection with the same key creates the tap table outside the context.
            using (var own = new SQLiteConnection(new SQLiteConnectionString(TestStore.Info.Path, true, key: await TestStore.Info.GetDBKey())))
            {
                own.CreateTable<QueuedTap>();
                var first = new Interaction { Timestamp = DateTime.UtcNow };
                var second = new Interaction { Timestamp = DateTime.UtcNow.AddMinutes(-3) };
                // Queuing this interaction flushes the still-queued tap too, now that its table
                // exists.
                await db.QueueDatum(first);
                await db.QueueDatum(second);

                // Exactly one tap row: the failed flush left none, and the retry did not write it
                // twice.
                Assert.Equal(1, own.Table<QueuedTap>().Count(t => t.GUID == tap.GUID));
                Assert.Equal(interactions + 2, (await db.GetRecordCounts())[typeof(Interaction).ToString()]);
                // Each queued datum must get its own non-empty GUID.
                Assert.Equal(2, new[] { first.GUID, second.GUID }.Where(g => g != Guid.Empty).Distinct().Count());
            }
        }
    }
}
