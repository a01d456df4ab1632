using Android.App;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Base of Login and the plain detail screens. It adds nothing to Activity; the screens
    /// override the lifecycle calls they need.
    /// </summary>
    public class MainActivity : Activity
    {
    }
}
