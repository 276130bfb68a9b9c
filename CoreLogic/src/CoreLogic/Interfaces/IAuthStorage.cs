/*
 * Abstracts saving, reading and deleting a stored user name and password; three members take an
 * optional inMemoryOnly flag that defaults to false.
 */
namespace CoreLogic.Interfaces
{
    public interface IAuthStorage
    {
        void SaveLogin(string userName, string password, bool inMemoryOnly = false);
        void DeleteLogin(string userName, bool inMemoryOnly = false);
        string GetUserName();
        string GetPassword(string userName, bool inMemoryOnly = false);
        bool LoginExists();
    }
}
