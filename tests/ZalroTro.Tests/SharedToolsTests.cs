/*
 * Checks the mobile shared library's static tools and singletons through their public surface,
 * plus two classes that call the server provided by the Server collection fixture. Thread culture,
 * the server environment variable and JwtHandler's statics are process-wide, so the tests that
 * change them save the old value and restore it in a finally block. ServerTimeTool is a singleton
 * whose state carries across tests, so its checks use a time window instead of exact equality.
 * Tests in the same xUnit collection run one at a time, which keeps these shared settings from
 * clashing with the other server-backed classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using Xunit;

namespace ZalroTro.Tests
{
    // ZalroTro.Mobile.Shared's Tools: the rules the jobs rest on for user names, forced updates, number and date text,
    // punch locations, merged log data, server time and the locally kept secrets.
    public class SharedToolsTests
    {
        [Fact]
        public void UserNameSplitsAtTheLastAtSign()
        {
            // The split happens at the last @, so an @ inside the user part stays there and the
            // company is only what follows the final sign.
            var split = UserHelper.GetUserAndCompany("first.last@mail@demo");
            Assert.Equal("first.last@mail", split.Item1);
            Assert.Equal("demo", split.Item2);
            // Callers must check for an @ themselves, because a plain name throws instead of
            // giving an empty company.
            Assert.Throws<ArgumentOutOfRangeException>(() => UserHelper.GetUserAndCompany("emma"));
        }

        [Fact]
        public void ForcedUpdateComparesOnlyMajorAndMinor()
        {
            // Only major and minor count: 2.3 against 2.4 forces an update, and the patch part 9
            // is ignored.
            Assert.True(SharedHelper.CompareVersionsForUpdate("2.3.9", "2.4"));
            // Major is compared first, so 1.9 against 2.0 forces an update even though 9 is
            // greater than 0.
            Assert.True(SharedHelper.CompareVersionsForUpdate("1.9", "2.0"));
            // Same major and minor (2.3), so a higher patch alone never forces an update.
            Assert.False(SharedHelper.CompareVersionsForUpdate("2.3.1", "2.3.9"));
            // An installed version newer than the required one gives false.
            Assert.False(SharedHelper.CompareVersionsForUpdate("3.0", "2.9"));
            // A required version with a single part gives false; comparing majors alone would have
            // said 0 < 5.
            Assert.False(SharedHelper.CompareVersionsForUpdate("0.1", "5"));
            // A null required version gives false instead of throwing.
            Assert.False(SharedHelper.CompareVersionsForUpdate("0.1", null));
        }

        [Fact]
        public void NumbersAndDatesAreWrittenInUsFormWhateverTheDeviceCulture()
        {
            // CurrentCulture belongs to this thread and is seen by later code on it, so the old
            // value is kept and put back in finally.
            var before = Thread.CurrentThread.CurrentCulture;
            // German culture writes a comma for decimals and a dot for thousands, the opposite of
            // what the tools must produce.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("0.5", FormatTools.FormatDouble(0.5));
                Assert.Equal("1234.5", FormatTools.FormatDecimal(1234.5m));
                // The numeric form adds thousands separators and always shows two decimals.
                Assert.Equal("1,234.50", FormatTools.FormatDecimalNumeric(1234.5m));
                // The currency form uses the dollar sign whatever the thread culture is.
                Assert.Equal("$1,234.50", FormatTools.FormatDecimalCurrency(1234.5m));
                // The expected offset is computed for that local wall time on this machine, so the
                // check holds in any time zone, including ones with daylight saving.
                var offset = new DateTime(2024, 3, 4, 13, 5, 0).ToString("zzz");
                // The input is month/day text with a 12-hour clock; the output is ISO 8601 with
                // seconds and the local offset appended.
                Assert.Equal("2024-03-04T13:05:00" + offset, FormatTools.FormatISO8601("3/4/2024 1:05:00 PM"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void PunchDetailsGiveTheAddressOnlyFromAJsonLocation()
        {
            // Surrounding whitespace is accepted, and a JSON object with an Address field gives
            // just that address.
            Assert.Equal("1 Main St", PunchTools.GetLocationStringFromPunchDetails(" {\"Latitude\":\"1\",\"Address\":\"1 Main St\"} "));
            // A JSON object without Address comes back as its raw text, not null.
            Assert.Equal("{\"Latitude\":\"1\"}", PunchTools.GetLocationStringFromPunchDetails("{\"Latitude\":\"1\"}"));
            // Text that is not JSON passes through unchanged.
            Assert.Equal("Front desk", PunchTools.GetLocationStringFromPunchDetails("Front desk"));
            Assert.Null(PunchTools.GetLocationStringFromPunchDetails(null));
        }

        [Fact]
        public void MergingCollectsTheValuesOfARepeatedKey()
        {
            // The null source is skipped, and key a appears in three sources, so its values are
            // gathered in order into one array.
            var merged = new { a = 1, b = "x" }.MergeIntoDictionary(new { a = 2 }, null, new { a = 3 });

            // Integers come back as Int64, so callers comparing merged values must expect long,
            // not int.
            Assert.Equal(new object[] { 1L, 2L, 3L }, merged["a"]);
            // A key seen in only one source keeps its single value instead of an array.
            Assert.Equal("x", merged["b"]);
        }

        [Fact]
        public void ServerTimeFollowsTheDateHeaderOfATimedSuccessfulReply()
        {
            // Instance is shared by the whole process, so earlier calls may already have set a
            // sync.
            var tool = ServerTimeTool.Instance;
            var serverDate = new DateTimeOffset(2030, 1, 1, 12, 0, 0, TimeSpan.Zero);

            var request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/");
            // ProcessRequest must run before ProcessResponse for the same request, because a reply
            // is used only when its request was timed.
            tool.ProcessRequest(request);
            var reply = new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request };
            reply.Headers.Date = serverDate;
            tool.ProcessResponse(reply);
            // Server time is the reply's Date plus the time passed since the sync; the 0 to 5
            // second window allows for the test's own run time.
            Assert.InRange((tool.GetCurrentServerTime().Value - serverDate).TotalSeconds, 0, 5);

            // A failed reply, and a reply whose request was never timed, leave the sync as it was.
            var failed = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/");
            tool.ProcessRequest(failed);
            var error = new HttpResponseMessage(HttpStatusCode.InternalServerError) { RequestMessage = failed };
            error.Headers.Date = serverDate.AddDays(1);
            tool.ProcessResponse(error);
            var untimed = new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() };
            untimed.Headers.Date = serverDate.AddDays(2);
            tool.ProcessResponse(untimed);
            // The later replies carry Dates one and two days ahead, so a result within five
            // seconds of the first Date shows neither one replaced the sync.
            Assert.InRange((tool.GetCurrentServerTimeOrFallback() - serverDate).TotalSeconds, 0, 5);
        }

        [Fact]
        public void SearchThrottleRunsTheFirstCallAfterTheDelayAndDropsTheRest()
        {
            // The delay is given in milliseconds.
            var throttle = new LeadingAndTrailingThrottle(200);
            var text = "a";
            var searched = new List<string>();

            // The action reads text when it runs, not when it is queued.
            var first = throttle.Execute(() => { searched.Add(text); return Task.CompletedTask; });
            text = "ab";
            // A call that arrives while one is pending never runs its action, but its task still
            // completes, so WaitAll returns.
            var second = throttle.Execute(() => { searched.Add("dropped"); return Task.CompletedTask; });
            Task.WaitAll(first, second);
            // Only the first action ran, and it saw the text changed after the call, which shows
            // it ran after the delay.
            Assert.Equal(new[] { "ab" }, searched);

            Thread.Sleep(100);
            // Only 100 ms have passed, less than the delay, yet this call still runs, so a new
            // cycle starts once the pending action has finished.
            throttle.Execute(() => { searched.Add(text); return Task.CompletedTask; }).Wait();
            Assert.Equal(new[] { "ab", "ab" }, searched);
        }

        [Fact]
        public void EncryptedTextDecryptsBackAndDiffersEachTime()
        {
            // The en dash and ñ check that non-ASCII text survives the byte encoding in both
            // directions.
            const string secret = "Emma#2026 – ñ";
            var first = SimpleAES.EncryptString(secret);
            var second = SimpleAES.EncryptString(secret);

            // The same text encrypts differently each time, so two ciphertexts cannot be compared
            // to tell whether their secrets match.
            Assert.NotEqual(first, second);
            Assert.Equal(secret, SimpleAES.DecryptString(first));
            Assert.Equal(secret, SimpleAES.DecryptString(second));
        }
    }

    // ZalroTro.Mobile.Shared's ApiProxy/JwtHandler and the WebService SOAP proxies against the back-end stand-in: the one
    // server setting and the end of a session the server no longer accepts.
    [Collection("Server")]
    public class ServerSettingTests
    {
        [Fact]
        public void TheServerSettingNamesEveryServiceAndTheW2Link()
        {
            // The environment variable is process-wide, so the old value is saved and restored in
            // finally.
            var before = Environment.GetEnvironmentVariable(ApiProxy.ServerSetting);
            try
            {
                Environment.SetEnvironmentVariable(ApiProxy.ServerSetting, "http://app.dev.test/Z/");
                // Each SOAP proxy reads the setting when it is constructed and appends its service
                // file name to the base address.
                Assert.Equal("http://app.dev.test/Z/ClockService.asmx", new WebService.MyClockService().Url);
                Assert.Equal("http://app.dev.test/Z/TimeCardService.asmx", new WebService.MyTimeCardService().Url);
                Assert.Equal("http://app.dev.test/Z/", new ApiProxy().BaseUrl);
                // A development server address selects the development W2 link; with no setting,
                // the production link is used.
                Assert.Equal(Constants.URLDev_W2, UserHelper.GetEnvironmentW2ConsentLink());

                Environment.SetEnvironmentVariable(ApiProxy.ServerSetting, null);
                // With the variable cleared, every service falls back to DefaultServer.
                Assert.Equal(ApiProxy.DefaultServer + "ClockService.asmx", new WebService.MyClockService().Url);
                Assert.Equal(ApiProxy.DefaultServer, new ApiProxy().BaseUrl);
                Assert.Equal(Constants.URLProd_W2, UserHelper.GetEnvironmentW2ConsentLink());
            }
            finally
            {
                Environment.SetEnvironmentVariable(ApiProxy.ServerSetting, before);
            }
        }

        [Fact]
        public void ARejectedTokenEndsTheSessionOnceButARejectedCodeDoesNot()
        {
            var logouts = 0;
            // HandleForceLogout is a static delegate, so the test swaps in a counter and restores
            // the old handler in finally.
            var handler = JwtHandler.HandleForceLogout;
            // Interlocked keeps the count right if the handler is called from another thread.
            JwtHandler.HandleForceLogout = () => { Interlocked.Increment(ref logouts); return Task.CompletedTask; };
            try
            {
                JwtHandler.JwtToken = "expired-token";
                var proxy = new ApiProxy();

                // A 401 from the multi-factor code check means a wrong code, not an ended session,
                // so the token stays and no logout runs.
                var code = Assert.ThrowsAny<SwaggerException>(() => proxy.MultiFactor_ValidateMultiFactorCodeAsync(new MFAValidation()).GetAwaiter().GetResult());
                Assert.Equal(401, code.StatusCode);
                Assert.Equal(0, logouts);
                Assert.Equal("expired-token", JwtHandler.JwtToken);

                // The first rejected call logs out and clears the token, and the second must not
                // log out again.
                for (var i = 0; i < 2; i++)
                {
                    var denied = Assert.ThrowsAny<SwaggerException>(() => proxy.EmployeePTOAccrual_GetEmployeeAccrualListAsync().GetAwaiter().GetResult());
                    Assert.Equal(401, denied.StatusCode);
                }
                Assert.Equal(1, logouts);
                Assert.Null(JwtHandler.JwtToken);
            }
            finally
            {
                JwtHandler.HandleForceLogout = handler;
                // The token is cleared so later tests start without a session.
                JwtHandler.JwtToken = null;
            }
        }
    }
}
