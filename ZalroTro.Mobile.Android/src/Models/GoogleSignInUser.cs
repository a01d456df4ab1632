namespace ZalroTro.Mobile.Android.Models
{
    /// <summary>
    /// One login linked to a Google e-mail; every value is kept exactly as passed to the constructor.
    /// The list of them is saved as JSON in the settings, so the names must stay as they are.
    /// </summary>
    public class GoogleSignInUser
    {
        public GoogleSignInUser(string username, string company, string password, string userType, string googleLinkedEmail, bool enabled)
        {
            this.Username = username;
            this.Company = company;
            this.Password = password;
            this.UserType = userType;
            this.GoogleLinkedEmail = googleLinkedEmail;
            this.Enabled = enabled;
        }
        public string Company { get; set; }
        public bool Enabled { get; set; }
        public string GoogleLinkedEmail { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
        public string UserType { get; set; }
    }
}
