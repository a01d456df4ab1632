namespace ZalroTro.Presentation.Mobile
{
    /// <summary>
    /// Reports whether a login succeeded and the user type. A subclass adds an error type.
    /// </summary>
    public class LoginResult
    {
        public bool Success { get; set; }

        public int UserType { get; set; }

    }

    public class LoginResultWithError:LoginResult
    {
        public int ErrorType { get; set; }
    }
}
