/*
 * Tests two groups of app logic. AppLogicTests covers pure helpers with fixed inputs.
 * RequestPresenterTests drives the absence and general request presenters through plain view
 * objects over a fresh local database. Its constructor makes a temporary folder, points
 * APPCENTER_LOG at it, initializes the database there and seeds two lookups and one stored
 * absence. It also swaps GlobalContext's presentation manager and user type, which Dispose puts
 * back. The xUnit collection "DataContext" keeps these tests from running in parallel with others
 * in that collection, since they all touch shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.Presenters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Xunit;
using AppHelper = ZalroTro.Mobile.Android.Helper;
using Constants = ZalroTro.Mobile.Shared.Constants;

namespace ZalroTro.Tests
{
    // The app's own logic that runs without the UI: hour and time text, role rights, weather icons and the tap
    // debounce.
    public class AppLogicTests
    {
        [Fact]
        public void HoursAndTimesAreWrittenAsTheScreensShowThem()
        {
            // A negative amount keeps its sign even when the hour part is zero: -30 minutes gives
            // "-0:30", not "0:30" or "-1:30".
            Assert.Equal("-0:30", TimeTools.GetHoursFromMinutes(-30));
            Assert.Equal("-1:30", TimeTools.GetHoursFromMinutes(-90));
            // Minutes are padded to two digits: 65 minutes is 1 hour and 5 minutes, so "1:05".
            Assert.Equal("1:05", TimeTools.GetHoursFromMinutes(65));
            Assert.Equal("1:45", TimeTools.GetHoursAndMinutesFromDecimalHours(1.75m));
            // 1.9999 hours is 119.994 minutes, and the expected "2:00" shows the rounding carries
            // into the hour instead of giving "1:60".
            Assert.Equal("2:00", TimeTools.GetHoursAndMinutesFromDecimalHours(1.9999m));

            var time = new DateTime(2024, 5, 6, 13, 5, 0);
            Assert.Equal("13:05", TimeTools.GetTimeFormat(time, "24"));
            Assert.Equal("1:05 PM", TimeTools.GetTimeFormat(time, "12"));
            // A null format falls back to 12-hour text, matching GetIS24Hour(null) being false.
            Assert.Equal("1:05 PM", TimeTools.GetTimeFormat(time, null));
            Assert.True(TimeTools.GetIS24Hour("24"));
            Assert.False(TimeTools.GetIS24Hour(null));
            // 6 May 2024 is a Monday, so the date text is the weekday name followed by MM/dd/yyyy.
            Assert.Equal("Monday, 05/06/2024", TimeTools.GetDateFormat(time));
        }

        [Fact]
        public void OnlyAMatchingRoleRightCanDenyAccess()
        {
            // One deny for Requests/View, one allow for Requests/Edit on btnSave, and one
            // control-only deny for btnDelete.
            var rights = new List<RoleRight>
            {
                new RoleRight { Address = "Requests", Action = "View", Allowed = false },
                new RoleRight { Address = "Requests", Action = "Edit", ControlName = "btnSave", Allowed = true },
                new RoleRight { ControlName = "btnDelete", Allowed = false },
            };

            Assert.False(AppHelper.IsAuthorizedWithAction("Requests", "View", rights));
            // No right names Print, so a missing match leaves access allowed.
            Assert.True(AppHelper.IsAuthorizedWithAction("Requests", "Print", rights));
            Assert.True(AppHelper.IsAuthorizedWithActionAndControl("Requests", "Edit", "btnSave", rights));
            // The Requests/View deny has no control name and the btnSave right is for Edit.
            // Neither matches all three values, so access stays allowed.
            Assert.True(AppHelper.IsAuthorizedWithActionAndControl("Requests", "View", "btnSave", rights));
            Assert.False(AppHelper.IsAuthorizedWithControl("btnDelete", rights));
            Assert.True(AppHelper.IsAuthorizedWithControl("btnOther", rights));
        }

        [Fact]
        public void NightStormPhrasesShowTheNightStormIcon()
        {
            // The plain and the colour night lookups both map this storm phrase to the same
            // drawable.
            Assert.Equal(Resource.Drawable.tormenta_noche_derecha, ZalroTro.Mobile.Android.UI.Tools.WeatherIconHelper.NightIcon("Showers And Thunderstorms"));
            Assert.Equal(Resource.Drawable.tormenta_noche_derecha, ZalroTro.Mobile.Android.UI.Tools.WeatherIconHelper.NightColorIcon("Showers And Thunderstorms"));
        }

        [Fact]
        public void DebounceDropsTapsInsideTheDelayAcrossBothOverloads()
        {
            var runs = 0;
            Thread.Sleep(20);
            // Three taps in quick succession run only once, and the Task overload is dropped like
            // the Action one, so both overloads share one quiet period.
            AppHelper.Debounce(() => runs++, 10);
            AppHelper.Debounce(() => runs++, 60000);
            AppHelper.Debounce(() => { runs++; return Task.CompletedTask; }, 60000).GetAwaiter().GetResult();
            Assert.Equal(1, runs);

            // A tap whose work throws does not start a quiet period.
            Thread.Sleep(300);
            // The cast picks the Action overload, because a lambda that only throws could also
            // convert to the Task-returning one. Assert.Throws shows the work did run after the
            // 300 ms wait, so the dropped 60000 ms taps started no long quiet period.
            Assert.Throws<InvalidOperationException>(() => AppHelper.Debounce((Action)(() => throw new InvalidOperationException()), 200));
            AppHelper.Debounce(() => runs++, 200);
            Assert.Equal(2, runs);
        }

        [Fact]
        public void PendingExpenseListRefreshedWithFewerExpensesHasFewerRows()
        {
            // The null entry counts as a row, so three entries give ItemCount 3.
            var expenses = new List<EmployeeExpense> { null, new EmployeeExpense { EmployeeExpenseId = 1 }, new EmployeeExpense { EmployeeExpenseId = 2 } };
            var adapter = new DeletableExpensesDataSourceAdapter(null, new Dictionary<string, List<EmployeeExpense>> { ["Pending"] = expenses }, p => { });
            Assert.Equal(3, adapter.ItemCount);

            // Refreshing with two entries must shrink the count rather than keep the earlier
            // three.
            adapter.Refresh(new Dictionary<string, List<EmployeeExpense>> { ["Pending"] = new List<EmployeeExpense> { null, expenses[2] } });
            Assert.Equal(2, adapter.ItemCount);
        }
    }

    // The app's presenters (namespace ZalroTro.Mobile.Android.Presenters) over the local database: the
    // policy/type picked by its "Code - Description" text, the server status codes and the form rules.
    [Collection("DataContext")]
    public class RequestPresenterTests : IDisposable
    {
        /// <summary>
        /// A property bag whose LoadView and SubmitView do nothing, so the presenter is driven and
        /// read only through these properties.
        /// </summary>
        class AbsenceView : IAbsenceRequestView
        {
            public int AbsenceRequestID { get; set; }
            public string AbsencePolicyType { get; set; }
            public DateTime? EndTime { get; set; }
            public decimal? Hours { get; set; }
            public string Note { get; set; }
            public DateTime? StartDate { get; set; }
            public DateTime? StartTime { get; set; }
            public Enums.AbsenceRequestStatus Status { get; set; }
            public void LoadView() { }
            public void SubmitView() { }
        }

        class RequestView : IEmployeeRequestView
        {
            public DateTime? Date { get; set; }
            public int EmployeeRequestID { get; set; }
            public string Note { get; set; }
            public string RequestType { get; set; }
            public Enums.EmployeeRequestStatus Status { get; set; }
            public void LoadView() { }
            public void SubmitView() { }
        }

        /// <summary>
        /// The folder is unique per test instance so database files from different tests never
        /// collide.
        /// </summary>
        readonly string folder;
        /// <summary>
        /// The user type and presentation manager found at start are kept so Dispose can restore
        /// them for other tests.
        /// </summary>
        readonly string userType = GlobalContext.UserType;
        readonly object manager = GlobalContext.Context[Constants.PresentationManger];

        public RequestPresenterTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "zalrotro-presenter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // AppCenterLog reads this variable on each write, so error and event reports made
            // during these tests land in the test folder.
            Environment.SetEnvironmentVariable("APPCENTER_LOG", Path.Combine(folder, "appcenter.log"));
            DataContext.FolderPath = folder;
            DataContext.InitilizeDatabase();
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // The ids 5 and 8 are what the tests later expect for "VAC - Vacation" and "SHF -
                // Shift swap". The lookup type keeps absence policies apart from request types.
                conn.Insert(new LookupEntity(5, "VAC", "Vacation", (int)Enums.LookupType.AbsencePolicies));
                conn.Insert(new LookupEntity(8, "SHF", "Shift swap", (int)Enums.LookupType.RequestTypes));
                // Stored with Status 1 for employee 7. The stored-absence test expects it to load
                // as Approved.
                conn.Insert(new EmployeeAbsence { EmployeeAbsenceId = 3, EmployeeId = 7, AbsencePolicyId = 5, Date = new DateTime(2024, 1, 1), EndDate = new DateTime(2025, 1, 1), Hours = 8, Status = 1 });
            }
            // SelectedEmployeeID 7 matches the stored absence, and the empty rights list denies
            // nothing.
            GlobalContext.Context[Constants.PresentationManger] = new PresentationManager { SelectedEmployeeID = 7, RoleRights = new List<RoleRight>() };
            GlobalContext.UserType = Constants.Employee;
        }

        public void Dispose()
        {
            GlobalContext.UserType = userType;
            GlobalContext.Context[Constants.PresentationManger] = manager;
            // An IOException on delete is ignored so a file still held open does not fail the run.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        [Fact]
        public void AbsenceFormMapsStatusesToAbsenceCodesAndChecksHoursTimesAndRange()
        {
            var view = new AbsenceView();
            var presenter = new AbsenceRequestPresenter(view);
            presenter.OnInitilizePreseneter();
            // With no request id the policy field shows the "Select Type" placeholder.
            Assert.Equal("Select Type", view.AbsencePolicyType);

            view.AbsencePolicyType = "VAC - Vacation";
            view.StartDate = new DateTime(2024, 5, 6);
            view.Hours = 25;
            view.Status = Enums.AbsenceRequestStatus.Approved;
            // Approved is posted as absence code 0, and EmployeeId is taken from
            // SelectedEmployeeID 7.
            presenter.PostView();
            var absence = presenter.GetAbsence();
            Assert.Equal(5, absence.AbsencePolicyId);
            Assert.Equal(0, absence.Status);
            Assert.Equal(7, absence.EmployeeId);
            Assert.False(presenter.ValidateView(out var error));
            // 25 hours exceeds the 24-hour limit, and the message begins with a newline and a
            // space.
            Assert.Equal("\n Number of hours can't exceed 24", error);

            view.Hours = 0;
            view.StartTime = new DateTime(2024, 5, 6, 9, 0, 0);
            view.Status = Enums.AbsenceRequestStatus.Pending;
            presenter.PostView();
            // The absence fetched earlier now shows code 1, so PostView updates the same instance
            // GetAbsence returned.
            Assert.Equal(1, absence.Status);
            Assert.False(presenter.ValidateView(out error));
            // Hours of 0 with a start time but no end time fails validation.
            Assert.Equal("\n Please select an End Time or add Hours to your absence", error);

            // A stored absence shows its policy and status; 2024-01-01 to 2025-01-01 is 366 days.
            var stored = new AbsenceView { AbsenceRequestID = 3 };
            var storedPresenter = new AbsenceRequestPresenter(stored);
            storedPresenter.OnInitilizePreseneter();
            Assert.Equal("VAC - Vacation", stored.AbsencePolicyType);
            Assert.Equal(Enums.AbsenceRequestStatus.Approved, stored.Status);
            stored.Status = Enums.AbsenceRequestStatus.Expired;
            storedPresenter.PostView();
            // Expired is posted as code 2.
            Assert.Equal(2, storedPresenter.GetAbsence().Status);
            Assert.False(storedPresenter.ValidateView(out error));
            // The 366-day range fails the one-year check.
            Assert.Equal("\n Your date range can't succeed more than 1 year", error);
        }

        [Fact]
        public void GeneralRequestMapsStatusesToRequestCodesAndNeedsATypeAndDate()
        {
            var view = new RequestView();
            var presenter = new EmployeeRequestPresenter(view);
            presenter.OnInitilizePreseneter();

            view.RequestType = "SHF - Shift swap";
            view.Status = Enums.EmployeeRequestStatus.Approved;
            presenter.PostView();
            // The request is read back from its serialized saving form.
            var request = EmployeeRequest.GetInstance(presenter.GetRequestForSaving());
            Assert.Equal(8, request.RequestTypeId);
            // Approved is code 1 for general requests, unlike absences where it is 0. With the
            // Employee user type the EmployeeId stays 0.
            Assert.Equal(1, request.Status);
            Assert.Equal(0, request.EmployeeId);
            Assert.False(presenter.ValidateView(out var error));
            // No date was set, so the date check fails.
            Assert.Equal("\n Enter a Valid Date", error);

            // Only trailing spaces are cut from the code, so a leading space finds no type.
            GlobalContext.UserType = Constants.Supervisor;
            view.RequestType = " SHF - Shift swap";
            view.Date = new DateTime(2024, 5, 6);
            view.Status = Enums.EmployeeRequestStatus.Pending;
            presenter.PostView();
            request = EmployeeRequest.GetInstance(presenter.GetRequestForSaving());
            // Pending is code 0 here. As Supervisor the EmployeeId becomes SelectedEmployeeID 7.
            Assert.Equal(0, request.Status);
            Assert.Equal(7, request.EmployeeId);
            Assert.False(presenter.ValidateView(out error));
            Assert.Equal("\n Select a Request Type", error);
        }

        [Fact]
        public void DeclineIsSentAsDeclinedNotApproved()
        {
            var view = new RequestView();
            var presenter = new EmployeeRequestPresenter(view);
            presenter.OnInitilizePreseneter();
            view.Status = Enums.EmployeeRequestStatus.Decline;
            presenter.PostView();
            // A declined request keeps its own Decline value.
            Assert.Equal((int)Enums.EmployeeRequestStatus.Decline, EmployeeRequest.GetInstance(presenter.GetRequestForSaving()).Status);

            var absenceView = new AbsenceView();
            var absencePresenter = new AbsenceRequestPresenter(absenceView);
            absencePresenter.OnInitilizePreseneter();
            absenceView.Status = Enums.AbsenceRequestStatus.Decline;
            absencePresenter.PostView();
            // A declined absence is sent as the separate AbsenceRequestStatusTS.Declined value.
            Assert.Equal((int)ZalroTro.Mobile.Shared.Enums.AbsenceRequestStatusTS.Declined, absencePresenter.GetAbsence().Status);
        }
    }
}
