/*
 * Lets a component request a refresh of the supervisor requests menu item.
 */
namespace ZalroTro.Mobile.Android
{
    public interface IPendingRequestNotifier
    {
        void UpdateSupervisorRequestsMenuItem();
    }
}
