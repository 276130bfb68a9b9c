/*
 * Holds a user name, password and confirmation; nothing here compares them.
 */
namespace COREShared.Models
{
    public class UserModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
