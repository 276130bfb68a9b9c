using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CoreAngular.Models;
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
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"core-{Guid.NewGuid():N}.db3");
        public string GetPath() => Path;
        public ISQLite3Provider GetProvider() => new SQLite3Provider_sqlite3mc();
        public Task<string> GetDBKey() => Task.FromResult("test-key");
        public PhoneInfo GetPhoneInfo() => new PhoneInfo();
    }

    /// <summary>
    /// CoreDBContext is one per process, so every test shares this store.
    /// </summary>
    public static class TestStore
    {
        public static readonly TestDBInfo Info = new TestDBInfo();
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
            await db.AddCoreSetting(CoreSettingEnum.MobileApp, new MobileCoreSetting { SelectedStudyId = 7, SelectedParticipantId = 11 });
            var setting = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.GENERAL_SETTING);
            Assert.Equal(7, setting.SelectedStudyId);
            Assert.Equal(11, setting.SelectedParticipantId);

            Assert.NotEqual("SQLite format 3\0", Encoding.ASCII.GetString(File.ReadAllBytes(TestStore.Info.Path), 0, 16));
            Assert.ThrowsAny<SQLiteException>(() => new SQLiteConnection(new SQLiteConnectionString(TestStore.Info.Path, true, key: "wrong-key")).ExecuteScalar<int>("select count(*) from sqlite_master"));
        }
    }
}
