using System;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's availability the way a user sets it: SCHEDULE, the availability screen, a day at a time (one day
    /// copied to two others; a day tapped twice in the copy dialog is left out), then the list of availabilities and the
    /// saved days read back from the server.
    /// </summary>
    [Collection("Server")]
    public class AvailabilityJobsTests
    {
        private readonly string _server;

        public AvailabilityJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void AvailabilitySetForTwoDaysIsListedAndReadBack()
        {
            using (var host = new AppHost(_server))
            {
                HostLoginTests.Login(host, "emma", "Emma#2026", "login_button");
                Run(host, "tap btnToggle", "wait", "item left_drawer SCHEDULE", "wait", "tap EmSchedule_ivAvailability", "wait",
                    "tap setavailability_button", "wait", "tap add_ib", "wait",
                    "tap mondayAddBT", "wait", "tap tenButton", "wait", "tap saveIB", "wait", "tap copyButton", "wait",
                    "tap wednesdayBoxTextview", "wait", "tap thursdayBoxTextview", "wait", "tap thursdayBoxTextview", "wait",
                    "tap fridayBoxTextview", "wait", "tap btnCopy", "wait",
                    "tap tuesAddBT", "wait", "tap unavailableButton", "wait", "tap saveIB", "wait", "tap saveIB", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Your availability has been successfully added\"", host.Ask("screen"));

                Run(host, "dialog OK", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity AvailabilityActivity", screen);
                Assert.Contains("] Availability as of " + DateTime.Today.ToString("M/d/yyyy"), screen);

                Run(host, "item availabilities_rlv Availability as of " + DateTime.Today.ToString("M/d/yyyy"), "wait");
                screen = host.Ask("screen");
                Assert.Equal(3, screen.Split(new[] { "availabilityTextView TextView \"9:00 AM - 5:00 PM\"" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("availabilityTextView TextView \"Unavailable for the day\"", screen);
            }
        }
    }
}
