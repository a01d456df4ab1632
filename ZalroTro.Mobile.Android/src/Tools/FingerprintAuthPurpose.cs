/*
 * Whether fingerprint authentication is being used to log in or to set up.
 */
namespace ZalroTro.Mobile.Android.Tools
{
    public enum FingerprintAuthPurpose
    {
        Login,
        Setup
    }
}
