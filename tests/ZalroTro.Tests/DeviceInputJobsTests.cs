/*
 * These are end-to-end tests that drive the app host through jobs needing device input, and then
 * check the result on the host's screen dump or on the server. The input is a file handed to a
 * picker, a long press, a position fix or a date typed into a picker. Each test opens an `AppHost`
 * against the server address taken from the environment, signs in and opens a menu item through
 * the shared `HostLoginTests` helpers. It then sends host commands, each followed by "wait", and
 * asserts on the text that "screen" returns. Some tests also read back through `TimeCardService`
 * or `ApiProxy`, so they check what reached the server and not just what the app shows.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The jobs that wait for what a device gives: a file or a photo (the host's <c>file</c>), a long press (<c>hold</c>)
    /// and the device's position (<c>location</c>), plus the effective-date picker. Tom (seeded with job-site tracking on)
    /// is the employee; he works outside supervisor Sam's team, so Sam's lists stay as seeded.
    /// </summary>
    [Collection("Server")]
    public class DeviceInputJobsTests
    {
        private const string Tom = "tom", TomPassword = "Tom#2026";
        private readonly string _server;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own uniquely named
        /// temporary PNG path.
        /// </summary>
        private readonly string _png = Path.Combine(Path.GetTempPath(), "zalrotro-photo-" + Guid.NewGuid().ToString("N") + ".png");

        public DeviceInputJobsTests(ServerFixture server)
        {
            // The injected fixture is not read; the server address comes from the
            // `ZALROTRO_SERVER` environment variable.
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
            // Writes the bytes decoded from the inline base64 literal to the `.png` path, so the
            // picker tests have an image file to hand over.
            File.WriteAllBytes(_png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR4nGP4zwAE/wEHAAH/4iOeWQAAAABJRU5ErkJggg=="));
        }

        [Fact]
        public void LifeEventWithADocumentIsAddedAndListed()
        {
            // A fixed name in the temp folder, because the screen check below looks for this exact
            // file name. Its text is only a PDF header line and an end marker.
            var pdf = Path.Combine(Path.GetTempPath(), "certificate.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, Tom, TomPassword, "BENEFITS");
                // Picks "Marriage" and "Add coverage" from the lists and sets the event date
                // through the dialog's Set button. It turns the plan switch on, then answers the
                // upload picker with the "file" command and the PDF path.
                Run(host, "tap ZalroTro_Fragment_Em_Benefits_LifeEventsButton", "wait", "tap ZalroTro_Generic_Layout_Header_AddIB", "wait",
                    "tap type_of_life_event_value", "wait", "item listView Marriage", "wait", "tap changes_to_make_value", "wait",
                    "item listView Add coverage", "wait", "tap life_event_date_value", "wait", "tap btnDialogSet", "wait", "check plan_switch",
                    "tap upload_file_intent_rl", "wait", "file " + pdf, "wait");
                // Screen lines have the form of a view id, a view type and the quoted text, so
                // this shows the attached document by its file name.
                Assert.Contains("name_tv TextView \"certificate.pdf\"", host.Ask("screen"));

                Run(host, "tap submit_new_life_event_request_button_ib", "wait", "dialog Ok", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Your life event was successfully submitted\"", host.Ask("screen"));
                Run(host, "dialog OK", "wait");
                // "[1] Marriage |" means the new event is the first row of the life-event list
                // after the confirmation is dismissed.
                Assert.Contains("[1] Marriage |", host.Ask("screen"));
            }
        }

        [Fact]
        public void ProfilePhotoFromTheLibraryIsUploadedAndShown()
        {
            // Created outside the `using` block so that the `finally` block can remove the
            // uploaded photo even when the host steps throw.
            var service = new TimeCardService();
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, Tom, TomPassword, "HOME");
                    // A long press on the profile image opens the photo menu. "Choose from
                    // Library" brings up a picker, which the "file" command answers with the test
                    // PNG.
                    Run(host, "tap btnToggle", "wait", "tap relativeLayout", "wait", "tap profileButton", "wait", "hold ibProfileImage", "wait",
                        "item listView Choose from Library", "wait", "file " + _png, "wait");
                    // The server must hold exactly the bytes of the picked file. The service login
                    // is the UI user name with "@demo" appended.
                    Assert.Equal(File.ReadAllBytes(_png), service.GetUserImage(Tom + "@demo", TomPassword, "Employee"));

                    // With a photo set, a tap shows it.
                    Run(host, "tap ibProfileImage", "wait");
                    Assert.Contains("EmployeeImageView ImageView", host.Ask("screen"));
                }
            }
            finally
            {
                // Removing the photo resets the account, so a later run starts with no image set.
                service.DeleteUserImage(Tom + "@demo", TomPassword, "Employee");
            }
        }

        [Fact]
        public void TwoTaxNoticesAreListedAndTheOneWithAnImageOpensItsPreview()
        {
            var pdf = Path.Combine(Path.GetTempPath(), "notice.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            using (var host = new AppHost(_server))
            {
                // For each quarter, every field of the form is filled in and a contact e-mail is
                // typed before the second submit. The Q4 pass picks the PNG and the Q3 pass picks
                // the PDF, so the two notices can be told apart by their file.
                OpenSupervisorJob(host, "NOTICES");
                // A new notice goes as id -1: both are kept. The Q4 one carries the picked image, the Q3 one a document.
                foreach (var quarter in new[] { "Q3", "Q4" })
                    Run(host, "tap uploadButton", "wait", "tap noticeTypeValueLL", "wait", "item listView Balance due", "wait",
                        "tap quarterValueLL", "wait", "item listView " + quarter, "wait", "tap yearValueLL", "wait", "item listView 2", "wait",
                        "tap uploadFileRL", "wait", "file " + (quarter == "Q4" ? _png : pdf), "wait", "tap continueButton", "wait",
                        "tap agencyTypeValueET", "wait", "item listView FIT", "wait", "tap taxCodeValueET", "wait", "item listView FED", "wait",
                        "tap continueAndSubmitButton", "wait", "type contactEmailValueET payroll@demo.test", "tap continueAndSubmitButton", "wait", "dialog OK", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("| Q3 | Balance due |", screen);
                Assert.Contains("| Q4 | Balance due |", screen);
                // The `ApiProxy` calls below run after this supervisor API login; the other tests
                // also sign in this way before using the proxy.
                ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
                // Takes the last notice listed for 1. The assertion below expects it to be the Q4
                // one, which was filed second and carries the PNG.
                var q4 = new ApiProxy().TaxNotices_GetAsync(1).GetAwaiter().GetResult().Last();
                // `Item1` of the form result is compared byte for byte with the PNG. This proves
                // the image reached the server unchanged under the notice's file id.
                Assert.Equal(File.ReadAllBytes(_png), new ApiProxy().TaxNoticesForm_GetFormAsync(Guid.Parse(q4.FileID), 1).GetAwaiter().GetResult().Item1);

                // Only the notice with an image is expected to open the image preview activity
                // when its download button is tapped.
                Run(host, "item payrollNoticeELV Q4 | Balance due", "wait", "tap downloadButton", "wait");
                Assert.Contains("activity SvPayrollNoticeImagePreviewActivity", host.Ask("screen"));
            }
        }

        [Fact]
        public void PayEntryDeletedByALongPressLeavesThePreviewTotal()
        {
            using (var host = new AppHost(_server))
            {
                // The third pay period: the other payroll tests take the first, the second and the last.
                OpenSupervisorJob(host, "RUN PAYROLL");
                // Opens the third pay period and goes through to the payroll preview; the first
                // save shows the per-employee lines.
                Run(host, "item saccruallistView 3", "wait", "tap RL4", "wait", "tap btnStart", "wait", "tap btnSave", "wait");
                // Captures the amount after the ¤ sign on the admin's line. For example,
                // "¤1,234.50" becomes 1234.50 through `Amount`.
                var amount = Amount(Regex.Match(host.Ask("screen"), @"Admin, Alice \| .* \| ¤([\d,.]+)").Groups[1].Value);
                Run(host, "tap btnSave", "wait");
                // The second save shows the preview total, read from `txtGrossPay` in the same ¤
                // format.
                var gross = Amount(Regex.Match(host.Ask("screen"), "txtGrossPay TextView \"¤([\\d,.]+)\"").Groups[1].Value);

                // Two back steps return to the pay-entry list, where a long press on the admin's
                // row should offer "Delete Check".
                Run(host, "back", "wait", "back", "wait", "hold payEntryList Alice", "wait");
                Assert.Contains("\"Delete Check\"", host.Ask("screen"));
                Run(host, "dialog Continue", "wait");
                Assert.DoesNotContain("Admin, Alice", host.Ask("screen"));
                Run(host, "tap btnSave", "wait");
                // The new total must equal the old one minus the deleted check. For example,
                // 5,000.00 − 1,234.50 gives 3,765.50.
                Assert.Equal(gross - amount, Amount(Regex.Match(host.Ask("screen"), "txtGrossPay TextView \"¤([\\d,.]+)\"").Groups[1].Value));
            }
        }

        // S1 from the app: a punch-in at the tracked job's site starts job-site tracking; a fix off the site is sent to
        // the server, which tells the still clocked-in employee that he left.
        [Fact]
        public void PunchInAtTheSiteStartsTrackingAndLeavingIsReported()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, Tom, TomPassword, "HOME");
                // A punch carries the position the app's location loop last took: HOME shows a temperature once the loop has one.
                Run(host, "location 40.7306 -73.9866", "wait");
                // `ScreenHolding` is given the text to wait for (a temperature ending in a degree
                // sign), plus commands that reopen HOME from the drawer. The punch happens only
                // after the location loop has a fix.
                Assert.Contains("°\"", ScreenHolding(host, "°\"", "tap btnToggle", "item left_drawer HOME"));
                // Picks row 3 of the first list and job J200, then submits the punch.
                Run(host, "tap EmPunchButton", "wait", "item listView 3", "wait",
                    "item listdailyCCs J200", "wait", "tap btnSubmit", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("In punch recorded", screen);
                // A screen listing the tracking service shows that the punch at the site started
                // it.
                Assert.Contains("service JobLocationTrackingService", screen);

                // Los Angeles: far outside J200's perimeter. Location requests come every few seconds.
                Run(host, "dialog Ok", "location 34.05 -118.24");
                // Polls up to 30 times. It appends every screen dump to the text it searches, so a
                // notification seen in any single dump still counts even if it is gone later.
                for (var i = 0; i < 30 && !screen.Contains("notification \"Out of Job Site\""); i++)
                {
                    Run(host, "wait");
                    screen += host.Ask("screen");
                }
                Assert.Contains("notification \"Out of Job Site\"", screen);
                // After the leave is reported, the tracking service is no longer listed on the
                // current screen.
                Assert.DoesNotContain("service JobLocationTrackingService", host.Ask("screen"));
            }
        }

        [Fact]
        public void AvailabilityEffectiveDateOtherThanTodayIsKept()
        {
            // Ten days ahead, so the chosen date cannot match the picker's default of today.
            var day = DateTime.Today.AddDays(10);
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, Tom, TomPassword, "SCHEDULE");
                Run(host, "tap EmSchedule_ivAvailability", "wait", "tap setavailability_button", "wait", "tap add_ib", "wait",
                    "tap effectiveDateLL", "wait");
                Assert.Contains("datePicker DatePicker", host.Ask("screen"));
                // The date picker is filled through "type" with an ISO date. The two `saveIB` taps
                // move through the availability screens to the final save.
                Run(host, "type datePicker " + day.ToString("yyyy-MM-dd"), "tap currentSubmitButton", "wait",
                    "tap mondayAddBT", "wait", "tap saveIB", "wait", "tap saveIB", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Your availability has been successfully added\"", host.Ask("screen"));
                Run(host, "dialog OK", "wait");
                // The list shows the effective date with no leading zeros in the month or day
                // (`M/d/yyyy`, invariant culture). So it must match the typed date, not today.
                Assert.Contains("] Availability as of " + day.ToString("M/d/yyyy", CultureInfo.InvariantCulture), host.Ask("screen"));
            }
        }

        /// <summary>
        /// Reads screen amounts with commas as thousands separators and a dot as the decimal point:
        /// "12,345.67" becomes 12345.67m.
        /// </summary>
        private static decimal Amount(string text) => decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
    }
}
