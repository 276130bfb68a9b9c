using SQLite;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public class ISQLiteConnectionFactory
    {

        /// <summary>
        /// Static, so every caller shares one connection for the life of the process; nothing here
        /// closes or replaces it.
        /// </summary>
        private static SQLiteAsyncConnection privateConn;

        private ISQLiteConnectionFactory(SQLiteAsyncConnection p_conn)
        {

            privateConn = p_conn;
        }

        /// <summary>
        /// One slot, so concurrent first calls cannot open two connections.
        /// </summary>
        static SemaphoreSlim getConnectionSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Returns a single connection shared by every caller. The semaphore makes sure only one
        /// caller opens it.
        /// </summary>
        public static async Task<SQLiteAsyncConnection> GetAsyncConnection(ICoreDBInfo connFactory)
        {
            await getConnectionSemaphore.WaitAsync();

            try
            {
                if (privateConn == null)
                {
                    // Key, path and provider are fetched only on the first successful call.
                    var key = await connFactory.GetDBKey();
                    var path = connFactory.GetPath();
                    var iProvider = connFactory.GetProvider();
                    // SQLite-net's static constructor sets its own provider, so it runs first and
                    // the platform's provider is put in force after it.
                    RuntimeHelpers.RunClassConstructor(typeof(SQLiteConnection).TypeHandle);
                    SQLitePCL.raw.SetProvider(iProvider);
                    // The key goes in the connection string, so the database is opened with the
                    // key from GetDBKey.
                    privateConn = new SQLiteAsyncConnection(new SQLiteConnectionString(path, true, key: key));
                }

            }
            catch (Exception ex)
            {
                // The error is written out and rethrown, so the caller sees why no connection was
                // opened; the next call tries again.
                Console.Write(ex);
                throw;
            }
            finally
            {
                getConnectionSemaphore.Release();
            }

            // Read after the release; this works because the field is set once and never cleared.
            return privateConn;

        }
    }
}
