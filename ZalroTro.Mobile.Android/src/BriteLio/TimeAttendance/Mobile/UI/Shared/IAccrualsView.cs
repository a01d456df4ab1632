/*
 * View contract with operations to load the view and refresh accruals.
 */
namespace BriteLio.TimeAttendance.Mobile.UI.Shared {
    public interface IAccrualsView {
           void LoadView();
           void RefreshAccruals();
    }
}
