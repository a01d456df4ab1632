/*
 * View contract for an absence request: a read-only ID, an editable policy type, start date, start
 * and end times, hours, note and status, plus load and submit operations.
 */
using static ZalroTro.Presentation.Mobile.Enums;
using System;

namespace ZalroTro.Mobile.Android.Presenters
{
    public interface IAbsenceRequestView
    {
        int AbsenceRequestID { get; }

        string AbsencePolicyType { get; set; }
        DateTime? EndTime { get; set; }
        decimal? Hours { get; set; }
        string Note { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? StartTime { get; set; }
        AbsenceRequestStatus Status { get; set; }

        void LoadView();
        void SubmitView();
    }


}
