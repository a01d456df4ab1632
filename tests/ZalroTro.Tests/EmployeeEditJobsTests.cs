/*
 * End-to-end tests in which an employee changes or withdraws a record filed earlier. Each test
 * first seeds its own record straight on the server, through `TimeCardService` or through
 * `ApiProxy` after an API login. It then opens the matching menu item in an `AppHost` and edits,
 * swipes or deletes the record through the UI. Most tests then check both the screen and the
 * server, and a `finally` block removes anything left over. Records are found again by a
 * distinctive field, such as a note, merchant name or date, so cleanup also works when the UI part
 * failed halfway.
 */
using System;
using System.Linq;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using EmployeeAbsence = ZalroTro.Presentation.Mobile.EmployeeAbsence;
using EmployeeExpense = ZalroTro.Presentation.Mobile.EmployeeExpense;
using EmployeeRequest = ZalroTro.Presentation.Mobile.EmployeeRequest;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee changes or takes back what was filed before: a pending time off, an expense, a general request,
    /// a qualified life event. Lisa works outside supervisor Sam's team, so his lists stay as seeded;
    /// each test files its own record and leaves none behind.
    /// </summary>
    [Collection("Server")]
    public class EmployeeEditJobsTests
    {
        /// <summary>
        /// `User` is the service login. The app signs in with the bare name "lisa" and the same
        /// password.
        /// </summary>
        private const string User = "lisa@demo", Password = "Lisa#2026";
        private readonly string _server;

        public EmployeeEditJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void PendingTimeOffIsChangedThenDeleted()
        {
            // 45 days ahead, so the time off is still pending and unique to this test's date.
            var day = DateTime.Today.AddDays(45);
            ApiLoginTask.DoApiLogin(User, Password, "Employee").GetAwaiter().GetResult();
            // `ApiProxy` is used right after the employee API login, as everywhere these tests use
            // it.
            new ApiProxy().EmployeePTOAccrual_PostAsync(new[] { new AbsenceRequestEntity { EmployeeID = 2001, AbsencePolicyID = 51, Date = day, Hours = 8, Note = "Dentist" } }).GetAwaiter().GetResult();
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "lisa", Password, "TIME OFF");
                    // `btnViewOverDue` shows the request list, where the row is picked by the long
                    // date text, and the edit button opens the form.
                    Run(host, "tap btnViewOverDue", "wait", "item AbsenceListBody_Main_DeletableListView " + day.ToLongDateString(), "wait", "tap frmClocksEditButton", "wait");
                    Assert.Contains("aformTxtHours EditText \"8\"", host.Ask("screen"));
                    // Halves the hours to 4 and moves the start date one day later through the
                    // date picker.
                    Run(host, "type aformTxtHours 4", "tap aformTxtStartDate", "wait", "type datePicker " + day.AddDays(1).ToString("yyyy-MM-dd"), "tap btnDone", "wait",
                        "tap frmAbsenceRequestSubmit", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully updated your Time Off request.\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                    // The changed request must be listed on the new date with "4:00 Hours".
                    Assert.Contains("] Vacation | " + day.AddDays(1).ToLongDateString() + " | 4:00 Hours", host.Ask("screen"));

                    Run(host, "item AbsenceListBody_Main_DeletableListView " + day.AddDays(1).ToLongDateString(), "wait", "tap deleteButton", "wait", "dialog Yes", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully deleted your request.\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                    Assert.DoesNotContain(day.AddDays(1).ToLongDateString(), host.Ask("screen"));
                }
            }
            finally
            {
                var service = new TimeCardService();
                // Finds leftover requests by the seeded note, which the list returns as `Reason`,
                // and deletes each one.
                foreach (var absence in Helper.DeSerializeGenericList<EmployeeAbsence>(service.GetEmployeeAbsenceList(User, Password, "Employee", null, null)).Where(a => a.Reason == "Dentist"))
                    service.DeleteAbsenceRequest(User, Password, "Employee", absence.EmployeeAbsenceId);
            }
        }

        [Fact]
        public void PendingExpenseIsChanged()
        {
            var service = new TimeCardService();
            // Seeds a pending expense; its merchant name is the key used for the cleanup below.
            service.UpdateEmployeeExpense(User, Password, "Employee", new EmployeeExpense { Date = DateTime.Today, ExpenseTypeId = 92, Amount = 17.25m, MerchantName = "Bus depot" }.Serialize());
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "lisa", Password, "EXPENSES");
                    // The pending row is picked by its amount text, 17.25.
                    Run(host, "item rlyExpensesPending 17.25", "wait");
                    Assert.Contains("txtMerchant EditText \"Bus depot\"", host.Ask("screen"));
                    Run(host, "type txtAmount 19.80", "tap btnSave", "wait");
                    // After saving, the list must show the new amount of 19.80 under Meals.
                    Assert.Matches(@"\] .+ \| Meals \| \D?19\.80\n", host.Ask("screen"));
                }
            }
            finally
            {
                foreach (var expense in Helper.DeSerializeGenericList<EmployeeExpense>(service.GetEmployeeExpenseListWithoutAttachments(User, Password, "Employee", null)).Where(e => e.MerchantName == "Bus depot"))
                    service.DeleteEmployeeExpense(User, Password, "Employee", expense.EmployeeExpenseId);
            }
        }

        [Fact]
        public void PendingExpenseIsDeletedBySwipe()
        {
            var service = new TimeCardService();
            service.UpdateEmployeeExpense(User, Password, "Employee", new EmployeeExpense { Date = DateTime.Today, ExpenseTypeId = 92, Amount = 8.40m, MerchantName = "Car park" }.Serialize());
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", Password, "EXPENSES");
                // A swipe on the row with the amount 8.40 reveals one image button. "dialog 1"
                // presses that button, and "Yes" confirms.
                Run(host, "swipe rlyExpensesPending 8.40", "wait");
                Assert.Contains("swiped row of rlyExpensesPending   buttons: [1] ImageView", host.Ask("screen"));
                Run(host, "dialog 1", "wait", "dialog Yes", "wait");
                Assert.DoesNotContain("8.40", host.Ask("screen"));
            }
            // Checked after the host is closed, on the server, so the swipe delete must have
            // reached it. The test has no cleanup of its own.
            Assert.DoesNotContain(Helper.DeSerializeGenericList<EmployeeExpense>(service.GetEmployeeExpenseListWithoutAttachments(User, Password, "Employee", null)), e => e.MerchantName == "Car park");
        }

        [Fact]
        public void ProfilePhotoIsRemoved()
        {
            var service = new TimeCardService();
            // Gives the account a photo first, so "Remove Photo" has something to remove.
            service.UploadUserImage(User, Password, "Employee", "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
            try
            {
                using (var host = new AppHost(_server))
                {
                    // Only signs in; the profile is then reached from the toggle menu.
                    HostLoginTests.SignIn(host, "lisa", Password, "login_button");
                    Run(host, "tap btnToggle", "wait", "tap relativeLayout", "wait", "tap profileButton", "wait", "tap ibProfileImage", "wait", "tap btnChangePhoto", "wait");
                    Assert.Contains("textViewTitle TextView \"Add Photo\"", host.Ask("screen"));
                    Run(host, "item listView Remove Photo", "wait");
                    // A null result from the service counts the same as an empty image.
                    Assert.Empty(service.GetUserImage(User, Password, "Employee") ?? new byte[0]);
                }
            }
            finally
            {
                service.DeleteUserImage(User, Password, "Employee");
            }
        }

        [Fact]
        public void PendingGeneralRequestIsDeleted()
        {
            var day = DateTime.Today.AddDays(20);
            // Seeds a general request 20 days ahead. The UI deletion is the cleanup, so there is
            // no `finally` block.
            new TimeCardService().UpdateEmployeeRequest(User, Password, "Employee", new EmployeeRequest { RequestTypeId = 61, Date = day, Reason = "Late start" }.Serialize());
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", Password, "REQUESTS");
                Run(host, "item del_list_view " + day.ToLongDateString(), "wait");
                Assert.Contains("txtNote TextView \"Late start\"", host.Ask("screen"));
                Run(host, "tap deleteButton", "wait", "dialog Yes", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Successfully deleted your request.\"", host.Ask("screen"));
                Run(host, "dialog OK", "wait");
                Assert.DoesNotContain(day.ToLongDateString(), host.Ask("screen"));
            }
        }

        [Fact]
        public void GeneralRequestApprovedMeanwhileIsNotDeleted()
        {
            // 21 days ahead, so the row picked by date cannot be the request of the delete test,
            // which uses 20 days.
            var day = DateTime.Today.AddDays(21);
            var service = new TimeCardService();
            // The saved request is read back from the service's reply, so the later approval and
            // the cleanup use its server id.
            var request = EmployeeRequest.GetInstance(service.UpdateEmployeeRequest(User, Password, "Employee", new EmployeeRequest { RequestTypeId = 61, Date = day, Reason = "Early finish" }.Serialize()));
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "lisa", Password, "REQUESTS");
                    Run(host, "item del_list_view " + day.ToLongDateString(), "wait");
                    // Approved on the server while the app still shows it pending: the server keeps it.
                    request.Status = (int)Enums.EmployeeRequestStatus.Approved;
                    service.SupervisorUpdateEmployeeRequest("alice@demo", "Admin#2026", "Administrator", request.Serialize());
                    Run(host, "tap deleteButton", "wait", "dialog Yes", "wait");
                    // The delete must fail with the server communication error message, and only
                    // the start of that message is matched.
                    Assert.Contains("custMsgBox_Message TextView \"Unfortunately there was a server communication error while deleting your request", host.Ask("screen"));
                }
            }
            finally
            {
                // An administrator deletes the request, since it is approved by now.
                service.DeleteGeneralRequest("alice@demo", "Admin#2026", "Administrator", request.EmployeeRequestId);
            }
        }

        [Fact]
        public void LifeEventIsChangedThenDeleted()
        {
            ApiLoginTask.DoApiLogin(User, Password, "Employee").GetAwaiter().GetResult();
            // Seeds one qualified life event with benefit types {0} and one small attached file.
            new ApiProxy().Benefits_UpdateBenefitQualifiedLifeEventsAsync(new BenefitQualifiedLifeEventRequest
            {
                QualifiedLifeEvent = new BenefitQualifiedLifeEventPOCO { QleType = 1, ChangeType = 1, QleDate = DateTime.Today, BenefitTypes = new System.Collections.Generic.List<int> { 0 }, Comments = "Got married" },
                Files = new System.Collections.Generic.List<QualifiedLifeEventFileRequest> { new QualifiedLifeEventFileRequest { FileName = "certificate.pdf", File = new byte[] { 37, 80, 68, 70 } } }
            }).GetAwaiter().GetResult();
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "lisa", Password, "BENEFITS");
                    // The edit button opens the seeded event, and tapping its type opens the enum
                    // choice activity.
                    Run(host, "tap ZalroTro_Fragment_Em_Benefits_LifeEventsButton", "wait", "tap EditIB", "wait", "tap type_of_life_event_value", "wait");
                    Assert.Contains("activity EnumWithDescriptionActivity", host.Ask("screen"));
                    Run(host, "item listView Birth or adoption", "wait", "tap submit_new_life_event_request_button_ib", "wait", "dialog Ok", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Your life event was successfully submitted\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                    Assert.Contains("[1] Birth or adoption |", host.Ask("screen"));
                    ApiLoginTask.DoApiLogin(User, Password, "Employee").GetAwaiter().GetResult();
                    // After the type changes to "Birth or adoption", the single event on the
                    // server must still carry benefit types {0}.
                    Assert.Equal(new[] { 0 }, new ApiProxy().Benefits_GetQualifiedLifeEventsAsync().GetAwaiter().GetResult().Single().BenefitTypes);

                    Run(host, "tap DeleteIB", "wait", "dialog Yes", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Your life event was successfully deleted\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                    // With the only event deleted, the life-event list view itself is no longer on
                    // the screen.
                    Assert.DoesNotContain("ZalroTro_Fragment_Em_Benefits_LifeEventsLV", host.Ask("screen"));
                }
            }
            finally
            {
                // Deletes every qualified life event of the account, whether or not the test
                // reached its UI delete.
                ApiLoginTask.DoApiLogin(User, Password, "Employee").GetAwaiter().GetResult();
                foreach (var qle in new ApiProxy().Benefits_GetQualifiedLifeEventsAsync().GetAwaiter().GetResult())
                    new ApiProxy().Benefits_DeleteBenefitQualifiedLifeEventAsync(qle.Id).GetAwaiter().GetResult();
            }
        }
    }
}
