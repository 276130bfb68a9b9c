using CoreAngular.Models;
using CoreLogic;
using SQLite;
using SQLitePCL;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CoreHardware 
{
    public class AndroidSQLiteConnectionFactory : ICoreDBInfo 
    {
        public AndroidSQLiteConnectionFactory() 
        {
        }

        public string GetPath() 
        {
            // On Android, SpecialFolder.Personal is the app's private files folder, so the
            // database stays inside the app's own data.
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string databaseName = "CORE.db3";
            string databaseNamePath = Path.Combine(folderPath, databaseName);

            return databaseNamePath;
        }

        public ISQLite3Provider GetProvider() 
        {
            ISQLite3Provider provider = new SQLite3Provider_sqlite3mc();
            // Sets the global SQLitePCL provider, which every connection opened afterwards uses.
            raw.SetProvider(provider);
            Batteries_V2.Init();

            return provider;
        }

        async Task<string> ICoreDBInfo.GetDBKey() 
        {
            await Task.Delay(0);

            return "DB_KEY_PLACEHOLDER";
        }

        public PhoneInfo GetPhoneInfo()
        {
            return new PhoneInfo();
        }

    }
}
