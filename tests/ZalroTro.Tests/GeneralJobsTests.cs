/*
 * Covers the jobs every login shares: switching profile and logging out, forgot password,
 * preferences, about, the home dashboard's announcements, weather, tasks and notifications, the
 * directory, the web portal pages and partial days off. Each test opens its own AppHost, signs in
 * through SignIn or OpenMenuItem, drives the screens with commands and checks the screen text.
 * OpenHeaderDropdown is the shared way to the side menu's header buttons. The portal tests match
 * the web view's URL against the server address from the environment, with the address's dots
 * escaped.
 */
using System;
using System.Linq;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The jobs every user has: the side menu's header (log out, switch profile, preferences), forgot password,
    /// about, the home dashboard's announcements / tasks / notifications / weather, my team, the web portal pages, and a partial
    /// day off whose times are set with the time picker.
    /// </summary>
    [Collection("Server")]
    public class GeneralJobsTests
    {
        private readonly string _server;

        public GeneralJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void SwitchProfileThenLogoutReturnsToLogin()
        {
            using (var host = new AppHost(_server))
            {
                // btnSupervisor signs in on the supervisor side, which opens SvMainActivity.
                SignIn(host, "sam", "Super#2026", "btnSupervisor");
                Assert.Contains("activity SvMainActivity", host.Ask("screen"));

                OpenHeaderDropdown(host);
                // Switching asks for confirmation, and Yes reopens the app as an employee that
                // still shows the same person's name.
                Run(host, "tap switchUserButton", "dialog Yes", "wait");
                var employee = host.Ask("screen");
                // The stack must show the employee main activity directly over Login, with no
                // supervisor activity left below it.
                Assert.Contains("activity EmMainActivity   (stack: SplashActivity > Login > EmMainActivity)", employee);
                Assert.Contains("Sam\"", employee);

                DismissPushQuestion(host);
                OpenHeaderDropdown(host);
                Run(host, "tap logoutButton");
                // Logout asks for confirmation, and only Yes returns to Login, whose stack then
                // has only SplashActivity under it.
                Assert.Contains("custMsgBox_Message TextView \"Are you sure you want to logout?\"", host.Ask("screen"));
                Run(host, "dialog Yes", "wait");
                var login = host.Ask("screen");
                Assert.Contains("activity Login   (stack: SplashActivity > Login)", login);
                Assert.Contains("editUserName EditText", login);
            }
        }

        [Fact]
        public void ForgotPasswordSendsTheResetRequest()
        {
            using (var host = new AppHost(_server))
            {
                // Starts from the login screen without signing in; the reset takes only a user
                // name and a company code.
                Run(host, "wait", "tap forgotPassword", "wait", "type txtUserName emma", "type txtCompanyCode demo", "tap btnConfirm", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("timeCardEditHeader TextView \"Reset Password\"", screen);
                Assert.Contains("custMsgBox_Message TextView \"Reset Password request received.", screen);
                // The user name field must be gone, which shows the form was left for the
                // confirmation message.
                Assert.DoesNotContain("txtUserName EditText", screen);
            }
        }

        [Fact]
        public void HourFormatChosenInPreferencesIsKept()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "emma", "Emma#2026", "login_button");
                OpenHeaderDropdown(host);
                Run(host, "tap preferencesButton", "wait");
                var before = host.Ask("screen");
                Assert.Contains("fragment EmSettingsFragment", before);
                // The seeded preferences are 12 Hour and Minutes, and the test changes only the
                // hour format.
                Assert.Contains("radio24 RadioButton \"24 Hour\" [off]", before);
                Assert.Contains("radio12 RadioButton \"12 Hour\" [on]", before);
                Assert.Contains("radioMinutes RadioButton \"Minutes\" [on]", before);

                // Leaving with back and reopening preferences from the side menu checks that the
                // choice outlasts the settings screen.
                Run(host, "tap radio24", "wait", "back", "wait");
                Assert.Contains("fragment EmHomeFragment", host.Ask("screen"));
                Run(host, "tap btnToggle", "wait", "tap preferencesButton", "wait");

                var after = host.Ask("screen");
                Assert.Contains("fragment EmSettingsFragment", after);
                Assert.Contains("radio12 RadioButton \"12 Hour\" [off]", after);
                Assert.Contains("radio24 RadioButton \"24 Hour\" [on]", after);
            }
        }

        [Fact]
        public void AboutShowsTheVersionAndSendsTheDatabase()
        {
            using (var host = new AppHost(_server))
            {
                var about = OpenMenuItem(host, "emma", "Emma#2026", "ABOUT");
                Assert.Contains("fragment AboutFragment", about);
                Assert.Contains($"txtCopyRight TextView \"{DateTime.Now.Year} Zalrotro © V3.32.326\"", about);

                // Seven taps on the logo open the version details, whose "Send DB" uploads the local database.
                Run(host, Enumerable.Repeat("tap zalrotroLogoIV", 7).Concat(new[] { "wait" }).ToArray());
                var details = host.Ask("screen");
                Assert.Contains("timeCardEditHeader TextView \"Version Details\"", details);
                Assert.Contains("Active Branch: release/android_3.32.326", details);
                Run(host, "dialog Send DB", "wait");
                var sent = host.Ask("screen");
                // After Send DB, neither the details dialog nor a Sending DB text may remain, and
                // the About screen must be back.
                Assert.DoesNotContain("Version Details", sent);
                Assert.DoesNotContain("Sending DB", sent);
                Assert.Contains("fragment AboutFragment", sent);
            }
        }

        [Fact]
        public void AnnouncementsFromTheHomeDashboard()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "emma", "Emma#2026", "login_button");
                // The announcement badge reads 1, matching the single row the list then shows.
                Assert.Contains("EmAnnouncementBtnIcon Button \"1\"", host.Ask("screen"));

                Run(host, "tap EmAnnouncementsIB", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity AnnouncementsActivity", screen);
                Assert.Contains("announcementsLV ListView  1 rows", screen);
                Assert.Contains("Holiday schedule | 12/01/2026 | The plant is closed on December 25 and January 1.", screen);

                // backButton returns to the employee main activity over Login, not to the sign-in
                // screen.
                Run(host, "tap backButton", "wait");
                Assert.Contains("activity EmMainActivity   (stack: SplashActivity > Login > EmMainActivity)", host.Ask("screen"));
            }
        }

        [Fact]
        public void HomeShowsTheWeatherOfItsPointAndItsWeek()
        {
            // The weather stand-in's New York week starts with a Sunny 75° day and a Mostly Clear 61° night.
            using (var host = new AppHost(_server))
            {
                SignIn(host, "emma", "Emma#2026", "login_button");
                // HOME reads the position the app's location loop last took, which follows the device's within its cycle: open HOME again until it has.
                Do(host, "location 40.7306 -73.9866");
                // Day and night follow the local clock: from 6:00 up to but not including 18:00
                // the day's 75° is expected, otherwise the night's 61°.
                var day = DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 18;
                var temperature = "temperatureValTV TextView \"" + (day ? "75°" : "61°") + "\"";
                Assert.Contains(temperature, ScreenHolding(host, temperature, "tap btnToggle", "item left_drawer HOME"));

                Do(host, "tap EmHomeWeatherTempIconRippleRL");
                var week = host.Ask("screen");
                // Each row is two periods; the second row starts on the next day (today before 6:00, when the first is last night).
                var next = DateTime.Now.AddHours(-6).Date.AddDays(1);
                Assert.Contains("weatherForecastList ListView  7 rows", week);
                // Row 2 carries next and row 7 carries next plus five days, each as a short month,
                // a two-digit day and the full weekday name.
                Assert.Contains($"[2] {next:MMM dd} | {next:dddd}", week);
                Assert.Contains($"[7] {next.AddDays(5):MMM dd} | {next.AddDays(5):dddd}", week);

                // host.Errors must not contain "app exception", so a crash that leaves the screens
                // looking right still fails the test.
                Assert.DoesNotContain("app exception", host.Errors);
            }
        }

        [Fact]
        public void TaskAddedFromTheTaskListIsListedAndOpens()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "john", "John#2026", "login_button");
                // Adds the task from the task list and saves it with saveIB; the success message
                // is dismissed before the list is read.
                Run(host, "tap EmTasksIB", "wait", "tap tasksAddButton", "wait", "type titleTaskET Order safety gloves",
                    "type descriptionET Size M", "tap saveIB", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Successfully updated the task.\"", host.Ask("screen"));
                Run(host, "dialog OK", "wait");

                var list = host.Ask("screen");
                Assert.Contains("activity TasksActivity", list);
                // A new task lists unchecked, shown as [off], with its title and description.
                Assert.Contains("[off] | Order safety gloves | Size M", list);

                Run(host, "item aldDefaultReportListView Order safety gloves", "wait");
                var task = host.Ask("screen");
                Assert.Contains("activity AddTaskActivity", task);
                // Opened from the list, the task shows both fields disabled, so here an existing
                // task is only read.
                Assert.Contains("titleTaskET EditText \"Order safety gloves\" (disabled)", task);
                Assert.Contains("descriptionET EditText \"Size M\" (disabled)", task);
            }
        }

        [Fact]
        public void NotificationsInboxShowsItsEmptyState()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "emma", "Emma#2026", "login_button");
                Run(host, "tap EmNotificationShadowIB", "wait");
                var inbox = host.Ask("screen");
                Assert.Contains("activity NotificationsActivity", inbox);
                Assert.Contains("notificationsEmpty TextView \"You have no notifications.\"", inbox);
                // The empty text and a zero-row list have to agree.
                Assert.Contains("SwipeListView RadListView  0 rows", inbox);

                Run(host, "tap clearNotifications", "wait");
                // Clearing an empty inbox still asks for confirmation; Ok closes it, and
                // empBackToPunch returns to the main activity.
                Assert.Contains("Are you sure you want to clear all notifications?", host.Ask("screen"));
                Run(host, "dialog Ok", "wait", "tap empBackToPunch", "wait");
                Assert.Contains("activity EmMainActivity   (stack: SplashActivity > Login > EmMainActivity)", host.Ask("screen"));
            }
        }

        [Fact]
        public void MyTeamListsTheCompanyDirectory()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenMenuItem(host, "emma", "Emma#2026", "MY TEAM");

                Assert.Contains("fragment EmployeeDirectory \"MY TEAM\"", screen);
                // There are four directory rows, each reading last name , first name | department
                // | employee code.
                Assert.Contains("employeelistView ListView  4 rows", screen);
                Assert.Contains("Worker , Emma | Production | E1003", screen);
                Assert.Contains("Smith , John | Production | E1004", screen);
            }
        }

        [Fact]
        public void PayOnDemandOpensThePortalWithTheJwt()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenMenuItem(host, "emma", "Emma#2026", "PAY ON-DEMAND");

                Assert.Contains("fragment EmPayOnDemandFragment", screen);
                Assert.Contains("textView2 TextView \"Pay On-Demand\"", screen);
                // The web view's URL must be the server address, then Login.aspx with a jwt value
                // that runs up to the next & or quote, then a percent-encoded ReturnURL with
                // FromMobileApp=1; the dots of the address are escaped so they match only
                // themselves.
                Assert.Matches("webView1 WebView url \"" + _server.Replace(".", "\\.") + "Login\\.aspx\\?jwt=[^&\"]+&ReturnURL=%7E%2FSelfService%2FPayOnDemand%2FPayOnDemand\\.aspx%3FFromMobileApp%3D1\"", screen);
            }
        }

        [Fact]
        public void NewEmployeeFromMyTeamOpensTheOnboardingPage()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "sam", "Super#2026", "btnSupervisor");
                // From MY TEAM, btn_Plus opens the new-employee page inside the app.
                Run(host, "tap btnToggle", "wait", "item list_drawer MY TEAM", "wait", "tap btn_Plus", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("fragment NewEmployeeFragment \"New Employee\"", screen);
                // The toggle button reads Back while the page is open.
                Assert.Contains("btnToggle Button \"Back\"", screen);
                // Same URL form as the pay-on-demand page, with a ReturnURL for the onboarding
                // page instead.
                Assert.Matches("webView1 WebView url \"" + _server.Replace(".", "\\.") + "Login\\.aspx\\?jwt=[^&\"]+&ReturnURL=%2FZalroTro%2FMVC%2FOnboarding%2FNewEmployee%3FFromMobileApp%3D1\"", screen);
            }
        }

        [Fact]
        public void PartialDayOffTakesTheHoursBetweenThePickedTimes()
        {
            // Day 40 here and day 41 in the next test keep the partial days apart from each other
            // and from the days 30, 31 and 37 the other time-off test picks.
            var day = DateTime.Today.AddDays(40);
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", "Lisa#2026", "TIME OFF");
                // Turning on hoursSwitch makes the day a partial one, and the start and end are
                // then set through the time picker.
                Run(host, "tap btnAdd", "wait", "tap btnPolicyType", "wait", "item listdailyCCs Vacation", "wait", "tap continue_buttonTA", "wait",
                    "item formCalendar " + day.ToString("yyyy-MM-dd"), "tap continueButton", "wait", "check hoursSwitch", "wait",
                    "tap startTimeRL", "wait", "type timePicker 09:00", "tap doneBtn", "wait",
                    "tap endTimeRl", "wait", "type timePicker 13:30", "tap doneBtn", "wait");
                // 09:00 to 13:30 is 270 minutes, shown as 4:30 Hours.
                Assert.Contains("totalHours TextView \"4:30 Hours\"", host.Ask("screen"));

                Run(host, "tap continueButton", "wait", "tap timeOffStep4and5_continueButton", "wait", "tap timeOffStep4and5_continueButton", "wait",
                    "dialog OK", "wait", "tap btnViewOverDue", "wait");
                // The partial day is listed with its own hours, not the 8:00 a full day shows.
                Assert.Contains("] Vacation | " + day.ToLongDateString() + " | 4:30 Hours", host.Ask("screen"));
            }
        }

        [Fact]
        public void PartialDayOffInDecimalHoursTotalsTheHoursBetweenThePickedTimes()
        {
            var day = DateTime.Today.AddDays(41);
            using (var host = new AppHost(_server))
            {
                SignIn(host, "lisa", "Lisa#2026", "login_button");
                OpenHeaderDropdown(host);
                // radioDecimal is chosen in preferences before the request is started, so the
                // total is shown in decimal hours.
                Run(host, "tap preferencesButton", "wait", "tap radioDecimal", "wait", "back", "wait", "tap btnToggle", "wait", "item left_drawer TIME OFF", "wait",
                    "tap btnAdd", "wait", "tap btnPolicyType", "wait", "item listdailyCCs Vacation", "wait", "tap continue_buttonTA", "wait",
                    "item formCalendar " + day.ToString("yyyy-MM-dd"), "tap continueButton", "wait", "check hoursSwitch", "wait",
                    "tap startTimeRL", "wait", "type timePicker 09:00", "tap doneBtn", "wait",
                    "tap endTimeRl", "wait", "type timePicker 13:20", "tap doneBtn", "wait");
                // 09:00 to 13:20 is 260 minutes, 4.333 hours, shown with two decimals as 4.33.
                Assert.Contains("totalHours TextView \"4.33 Hours\"", host.Ask("screen"));
            }
        }

        /// <summary>Opens the side menu and taps its header, which drops down profile, preferences, switch and logout.</summary>
        private static void OpenHeaderDropdown(AppHost host)
        {
            Run(host, "tap btnToggle", "wait", "tap relativeLayout", "wait");
        }
    }
}
