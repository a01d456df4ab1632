/*
 * Moves one employee absence between the local database and an IAbsenceRequestView.
 * OnInitilizePreseneter loads the record whose id the view supplies, or starts a new one, pushes
 * its fields into the view and then asks the view to load. PostView later copies the edited fields
 * back into the same _absence, turning display text and the status into stored values.
 * ValidateView checks that copied record rather than the view, so PostView must run before it, and
 * GetAbsence hands the record to the caller.
 */
using System;
using SQLite;
using System.Linq;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
namespace ZalroTro.Mobile.Android.Presenters
{
    public class AbsenceRequestPresenter
    {
        public const string ID = "AbsenceID";
        /// <summary>
        /// Current record; it is null until OnInitilizePreseneter runs, and every other member
        /// dereferences it.
        /// </summary>
        EmployeeAbsence _absence;

        private IAbsenceRequestView _view;

        public AbsenceRequestPresenter(IAbsenceRequestView view)
        {
            _view = view;
        }
        public EmployeeAbsence GetAbsence()
        {
            return _absence;
        }

        private void BindView()
        {
            // Shows the stored policy id as "Code - Description", or as "Select Type" when no
            // policy matches, as with a new record whose id is 0.
            _view.AbsencePolicyType = GetAbsencePolicyDisplay(_absence.AbsencePolicyId);
            _view.StartDate = _absence.Date;
            _view.EndTime = _absence.EndTime;
            _view.Hours = _absence.Hours;
            _view.Note = _absence.Reason;
            _view.StartTime = _absence.StartTime;
            _view.Status = (Enums.AbsenceRequestStatus)_absence.Status;
        }

        /// <summary>
        /// Looks up the stored absence by the view's id. With no match, as for a new request, it
        /// makes a blank record, preset to Approved when the user passes the ApproveAbsenceRequest
        /// check and is a supervisor, and otherwise left at the default status.
        /// </summary>
        void EditLoad()
        {
            using (var repository = new DataContext().GetDataContextConnection())
            {
                _absence = repository.Table<EmployeeAbsence>().Where(a => a.EmployeeAbsenceId == _view.AbsenceRequestID).FirstOrDefault();
                if (_absence == null)
                {
                    _absence = new EmployeeAbsence();
                    if (Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeAbsenceRequestsAddress, "", "ApproveAbsenceRequest", GlobalContext.PresentationManager.RoleRights) && GlobalContext.IsSupervisor)
                    {
                        _absence.Status = (int)Enums.AbsenceRequestStatus.Approved;
                    }
                }
            }
        }

        /// <summary>
        /// Absence server codes: Pending 1, Expired 2, Decline 2, Approved 0, anything else 1.
        /// These differ from the general-request mapping.
        /// </summary>
        int GetServerStatus(Enums.AbsenceRequestStatus status)
        {
            switch (status)
            {
                case Enums.AbsenceRequestStatus.Pending: return 1;
                case Enums.AbsenceRequestStatus.Expired: return 2;
                case Enums.AbsenceRequestStatus.Decline: return 2;
                case Enums.AbsenceRequestStatus.Approved: return 0;
                default: return 1;
            }
        }

        public void OnInitilizePreseneter()
        {
            _absence = new EmployeeAbsence();
            // Order matters: EditLoad replaces the blank record, BindView needs that record
            // filled, and LoadView runs only after the view's fields are set.
            EditLoad();
            BindView();
            _view.LoadView();
        }


        public void PostView()
        {
            _absence.AbsencePolicyId = GetAbsencePolicyID(_view.AbsencePolicyType);

            // A null start date or null hours leave the previous value in the record. A new
            // absence therefore keeps the default Date, which ValidateView rejects through its
            // year check.
            if (_view.StartDate != null)
            {
                _absence.Date = (DateTime)_view.StartDate;
            }
            _absence.EndTime = _view.EndTime;
            if (_view.Hours != null)
            {
                _absence.Hours = (decimal)_view.Hours;
            }
            _absence.Reason = _view.Note;
            // The chosen enum becomes the server code; for example, Approved is stored as 0.
            _absence.Status = GetServerStatus(_view.Status);
            _absence.StartTime = _view.StartTime;
            // The absence is always attributed to the employee currently selected in the
            // presentation manager.
            _absence.EmployeeId = GlobalContext.PresentationManager.SelectedEmployeeID;
        }

        /// <summary>
        /// Reports every failing rule at once by appending each message with a leading newline; one
        /// failure is enough to return false. For example, no policy and 30 hours yields "\n Select
        /// an Absence Policy\n Number of hours can't exceed 24".
        /// </summary>
        public bool ValidateView(out string error)
        {
            var valid = true;
            error = "";

            if (_absence.AbsencePolicyId == 0)
            {
                valid = false;
                error = error + "\n Select an Absence Policy";
            }

            // A year before 2000 catches a date that was never set, since a default DateTime has
            // year 1.
            if (_absence.Date.Year < 2000)
            {
                valid = false;
                error = error + "\n Enter a Valid Date";
            }

            if ((_absence.EndDate != null && _absence.Date > (DateTime)_absence.EndDate))
            {
                valid = false;
                error = error + "\n Enter a Valid End Date";
            }

            // TimeSpan.Days counts whole days, so an end date 365 days after the start passes and
            // one 366 days after fails.
            if (_absence.EndDate != null && ((DateTime)_absence.EndDate - _absence.Date).Days > 365)
            {
                valid = false;
                error = error + "\n Your date range can't succeed more than 1 year";
            }

            // Zero hours with only one of start or end time gives no length for the absence; if
            // both times are set, or hours are given, these two rules pass.
            if (_absence.Hours == 0 && _absence.StartTime != null && _absence.EndTime == null)
            {
                valid = false;
                error = error + "\n Please select an End Time or add Hours to your absence";
            }

            if (_absence.Hours == 0 && _absence.EndTime != null && _absence.StartTime == null)
            {
                valid = false;
                error = error + "\n Please select a Start Time or add Hours to your absence";
            }

            if (_absence.Hours > 24)
            {
                valid = false;
                error = error + "\n Number of hours can't exceed 24";
            }

            return valid;
        }


        string GetAbsencePolicyDisplay(int polcyID)
        {
            using (var repository = new DataContext().GetDataContextConnection())
            {
                var policy = repository.Table<LookupEntity>().Where(a => a.LookupType == (int)Enums.LookupType.AbsencePolicies && a.Id == polcyID).FirstOrDefault();
                if (policy != null)
                {
                    return policy.Code + " - " + policy.Description;

                }

                return "Select Type";
            }
        }


        int GetAbsencePolicyID(String display)
        {
            // Reverses GetAbsencePolicyDisplay by taking the trimmed text before the first hyphen,
            // so "VAC - Vacation" looks up "VAC", while "Select Type" has no hyphen and is looked
            // up whole. With no match it returns 0, which ValidateView flags.
            var code = display.Split('-')[0].Trim();
            using (var repository = new DataContext().GetDataContextConnection())
            {
                var policy = repository.Table<LookupEntity>().Where(a => a.LookupType == (int)Enums.LookupType.AbsencePolicies && a.Code == code).FirstOrDefault();
                if (policy != null)
                {
                    return policy.Id;
                }

                return 0;
            }
        }
    }
}
