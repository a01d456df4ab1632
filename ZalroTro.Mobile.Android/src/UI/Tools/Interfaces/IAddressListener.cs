/*
 * Listener told of a new address together with a location-disabled flag and the location, or told
 * that a mock location was detected.
 */
using Android.Content;
using Android.Views;

namespace ZalroTro.Mobile.Android.UI.Tools.Interfaces
{
    public interface IAddressListener
    {
        void OnAddressChanged(string newAddress, bool locationDisabled, ZalroTro.Mobile.Android.UI.Tools.Locations.BestLocation.Location loc);
        void MockLocationDetected();
    }
}
