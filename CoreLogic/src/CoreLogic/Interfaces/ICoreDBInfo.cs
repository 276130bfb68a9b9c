using CoreAngular.Models;
using SQLitePCL;
using System.Threading.Tasks;

namespace CoreLogic
{
    /// <summary>
    /// The platform's database details: the file path, the key, the native SQLite provider in
    /// force for the keyed store, and the phone info used when no row is stored yet.
    /// </summary>
    public interface ICoreDBInfo
    {
        /// <summary>
        /// Path of the file that GetAsyncConnection opens with the key from GetDBKey.
        /// </summary>
        string GetPath();
        ISQLite3Provider GetProvider();
        /// <summary>
        /// Async, unlike the others; the connection factory awaits it before opening the database.
        /// </summary>
        Task<string> GetDBKey();
        PhoneInfo GetPhoneInfo();
    }
}
