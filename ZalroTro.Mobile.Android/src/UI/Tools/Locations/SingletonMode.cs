/*
 * Two modes, background and foreground, used in the location tools namespace.
 */
namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
        public enum SingletonMode
        {
                Background,
                Foreground
        }
}
