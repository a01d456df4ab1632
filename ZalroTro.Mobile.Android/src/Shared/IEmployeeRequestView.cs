/*
 * View contract for an employee request: a read-only ID, an editable date, note, type and status,
 * plus load and submit operations.
 */
using static ZalroTro.Presentation.Mobile.Enums;
using System;

namespace ZalroTro.Mobile.Android.Presenters
{
    public interface IEmployeeRequestView
    {
        DateTime? Date { get; set; }
        int EmployeeRequestID { get; }
        string Note { get; set; }
        string RequestType { get; set; }
        EmployeeRequestStatus Status { get; set; }

        void LoadView();
        void SubmitView();
    }


}
