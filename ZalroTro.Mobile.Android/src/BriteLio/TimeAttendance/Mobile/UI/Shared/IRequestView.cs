/*
 * View contract with operations to load the view and refresh requests.
 */
namespace BriteLio.TimeAttendance.Mobile.UI.Shared
{
    public interface IRequestView
    {
        void LoadView();
        void RefreshRequest();
    }
}
