/*
 * View contract exposing an accrual ID, with operations to load and refresh absence data.
 */
namespace BriteLio.TimeAttendance.Mobile.UI.Shared {
    public interface IAbsenceView {
        int DivisionPTOAccrualID { get; }

        void LoadView();
        void RefreshAbsence();
    }
}
