/*
 * Moves one employee request between the local database and an IEmployeeRequestView, in the same
 * load, bind, post and validate order as the absence presenter. OnInitilizePreseneter loads or
 * creates the record and fills the view. PostView copies the view's type, date, note and status
 * back into it, and ValidateView then checks that record, so it must follow PostView.
 * GetRequestForSaving serializes the current record for the caller.
 */
using System;
using System.Linq;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.Presenters
{
    public class EmployeeRequestPresenter
    {
        public const string ID = "RequestID";
        EmployeeRequest _request;
        private IEmployeeRequestView _view;

        public EmployeeRequestPresenter(IEmployeeRequestView view)
        {
            _view = view;
        }



        void BindView()
        {
            _view.RequestType = GetRequestTypeDisplay(_request.RequestTypeId);
            _view.Date = _request.Date;
            _view.Note = _request.Reason;
            _view.Status = (Enums.EmployeeRequestStatus)_request.Status;
        }

        void EditLoad()
        {
            using (var repository = new DataContext().GetDataContextConnection())
            {
                // Looks up the stored request by the view's id. With no match, it makes a blank
                // record, preset to Approved only for a supervisor who passes the
                // employee-requests authorization check.
                _request = repository.Table<EmployeeRequest>().Where(a => a.EmployeeRequestId == _view.EmployeeRequestID).FirstOrDefault();
                if (_request == null)
                {
                    _request = new EmployeeRequest();
                    if (Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeRequestsAddress, "", Constants.EmployeeRequestsControl, GlobalContext.PresentationManager.RoleRights) && GlobalContext.IsSupervisor)
                    {
                        _request.Status = (int)Enums.EmployeeRequestStatus.Approved;
                    }
                }
            }
        }

        /// <summary>
        /// Serializes whatever _request holds at that moment, so PostView has to run first for the
        /// view's edits to be included.
        /// </summary>
        public string GetRequestForSaving()
        {
            return _request.Serialize();
        }

        /// <summary>
        /// Maps the view status to server codes: Pending 0, Expired 2, Approved 1, Decline 3,
        /// anything else 0. The absence mapping differs (Pending 1, Approved 0).
        /// </summary>
        int GetServerStatus(Enums.EmployeeRequestStatus status)
        {
            switch (status)
            {
                case Enums.EmployeeRequestStatus.Pending: return 0;
                case Enums.EmployeeRequestStatus.Expired: return 2;
                case Enums.EmployeeRequestStatus.Decline: return 3;
                case Enums.EmployeeRequestStatus.Approved: return 1;
                default: return 0;
            }
        }

        public void OnInitilizePreseneter()
        {
            _request = new EmployeeRequest();
            EditLoad();
            BindView();
            _view.LoadView();
        }

        public void PostView()
        {
            _request.RequestTypeId = GetRequestTypeID(_view.RequestType);

            if (_view.Date != null)
            {
                _request.Date = (DateTime)_view.Date;
            }
            _request.Reason = _view.Note;
            _request.Status = GetServerStatus(_view.Status);

            // Only a supervisor sets the employee from the current selection; otherwise EmployeeId
            // keeps the value loaded with the stored request, or the default on a new one.
            if(GlobalContext.IsSupervisor)
            {
                _request.EmployeeId = GlobalContext.PresentationManager.SelectedEmployeeID;
            }
        }

        /// <summary>
        /// Messages accumulate with leading newlines, as in the absence rules, but only the request
        /// type and the date are checked.
        /// </summary>
        public bool ValidateView(out string error)
        {
            var valid = true;
            error = "";

            if (_request.RequestTypeId == 0)
            {
                valid = false;
                error = error + "\n Select a Request Type";
            }

            // A year before 2000 catches a date that was never set, since a default DateTime has
            // year 1.
            if (_request.Date.Year < 2000)
            {
                valid = false;
                error = error + "\n Enter a Valid Date";
            }

            return valid;
        }

        string GetRequestTypeDisplay(int polcyID)
        {
            using (var repository = new DataContext().GetDataContextConnection())
            {
                // Shows the type as "Code - Description", or as "Select Type" when nothing
                // matches, as for a new request whose type id is 0.
                var policy = repository.Table<LookupEntity>().Where(a => a.LookupType == (int)Enums.LookupType.RequestTypes && a.Id == polcyID).FirstOrDefault();
                if (policy != null)
                {
                    return policy.Code + " - " + policy.Description;

                }

                return "Select Type";
            }
        }

        int GetRequestTypeID(String display)
        {
            // The code is the text before the first hyphen with only trailing spaces removed, so
            // "ABC - Details" gives "ABC", while leading spaces would remain. With no match it
            // returns 0, which ValidateView rejects.
            var code = display.Split('-')[0];
            code = code.TrimEnd(' ');

            using (var repository = new DataContext().GetDataContextConnection())
            {
                var policy = repository.Table<LookupEntity>().Where(a => a.LookupType == (int)Enums.LookupType.RequestTypes && a.Code == code).FirstOrDefault();
                if (policy != null)
                {
                    return policy.Id;
                }

                return 0;
            }
        }
    }
}
