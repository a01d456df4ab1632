/*
 * Holds a user name, company, password, user type and an enabled flag, all set by the constructor
 * and each writable afterwards through its public setter.
 */
namespace ZalroTro.Mobile.Android.Models
{
    public class FingerprintUser
    {
        public FingerprintUser(string username, string company, string password, string userType, bool enabled)
        {
            this.Username = username;
            this.Company = company;
            this.Password = password;
            this.UserType = userType;
            this.Enabled = enabled;
        }
        public string Company { get; set; }
        public bool Enabled { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
        public string UserType { get; set; }
    }
}
