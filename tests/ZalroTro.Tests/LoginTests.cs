/*
 * Starts one server process from the built stubs/Server project for all test classes in the
 * "Server" collection. It waits until the server accepts TCP connections, then leaves its base
 * address in the ZALROTRO_SERVER environment variable. The login tests drive the SOAP service
 * client and the REST sign-in against it. Each REST call here carries no token of its own, so its
 * outcome follows from the DoApiLogin call just before it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using Xunit;

namespace ZalroTro.Tests
{
    /// <summary>
    /// Starts the back-end stand-in (stubs/Server, seeded from its seed.json) on a free port of 127.0.0.1
    /// and points the one server setting at it.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process _server;

        public ServerFixture()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder through its parents until one holds the built
            // server; at the file-system root Parent is null, the loop ends and the assertion
            // below fails with its message.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "Server", "bin", "Debug", "net48", "Server.exe")))
                dir = dir.Parent;
            Assert.True(dir != null, "stubs/Server is not built (stubs/Server/bin/Debug/net48/Server.exe)");
            var exe = Path.Combine(dir.FullName, "stubs", "Server", "bin", "Debug", "net48", "Server.exe");

            // Binding port 0 lets the OS pick a free loopback port. The listener is stopped at
            // once so the server can bind that same number, which is passed as its only argument
            // after the quoted exe path.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // The empty handlers, together with the Begin...ReadLine calls, keep the redirected
            // output and error pipes read, so a full pipe buffer cannot stall the server.
            _server.OutputDataReceived += (s, e) => { };
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            // Polls for readiness with up to 100 connection attempts 100 ms apart, about ten
            // seconds, and stops at the first connection that succeeds.
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient()) { client.Connect(IPAddress.Loopback, port); break; }
                }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // The address is published through the process environment; the UI test classes read
            // it back from there for AppHost.
            Environment.SetEnvironmentVariable("ZALROTRO_SERVER", $"http://127.0.0.1:{port}/ZalroTro/");
        }

        public void Dispose()
        {
            // Kill is called only on a process that is still running; Dispose then releases the
            // handle either way.
            if (!_server.HasExited) _server.Kill();
            _server.Dispose();
        }
    }

    /// <summary>
    /// Ties the fixture to the collection name that classes opt into with [Collection("Server")]:
    /// xUnit builds it once before the first of them and disposes it after the last, and classes in
    /// one collection do not run in parallel.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    // The login job through the app's own code against the back-end stand-in: SOAP Login and
    // LoginAdminSupervisor (MyClockService), then the REST sign-in (ApiLoginTask.DoApiLogin) and one call
    // that needs its token. Users and passwords are those of stubs/Server/seed.json.
    [Collection("Server")]
    public class LoginTests
    {
        [Fact]
        public void EmployeeLoginChecksPasswordAndUserType()
        {
            var service = new WebService.MyClockService();

            Assert.True(service.Login("emma@demo", "Emma#2026", "Employee"));
            Assert.False(service.Login("emma@demo", "Wrong#2026", "Employee"));
            // The right password with a different user type is rejected too, so Login checks both.
            Assert.False(service.Login("emma@demo", "Emma#2026", "Supervisor"));
        }

        [Fact]
        public void SupervisorLoginReportsTheRoleAndRejectsAWrongPassword()
        {
            var service = new WebService.MyClockService();

            var supervisor = service.LoginAdminSupervisor("sam@demo", "Super#2026");
            var administrator = service.LoginAdminSupervisor("alice@demo", "Admin#2026");
            var wrong = service.LoginAdminSupervisor("sam@demo", "Wrong#2026");

            Assert.True(supervisor.Success);
            Assert.Equal(1, supervisor.UserType);
            Assert.True(administrator.Success);
            Assert.Equal(0, administrator.UserType);
            Assert.False(wrong.Success);
        }

        [Fact]
        public void ApiLoginGivesATokenThatAuthorisesRestCalls()
        {
            var jwt = ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
            Assert.False(string.IsNullOrEmpty(jwt.JwtToken));
            // A wrong password is reported through the token field itself as
            // Constants.IncorrectCredentials, so a non-empty token alone does not mean success.
            Assert.NotEqual(Constants.IncorrectCredentials, jwt.JwtToken);

            var accruals = new ApiProxy().EmployeePTOAccrual_GetEmployeeAccrualListAsync().GetAwaiter().GetResult();
            Assert.Contains(accruals, a => a.DivisionPTOAccrualId == 41 && a.Allowed == 80m);
        }

        [Fact]
        public void ApiLoginWithAWrongPasswordGivesNoAccess()
        {
            var jwt = ApiLoginTask.DoApiLogin("emma@demo", "Wrong#2026", "Employee").GetAwaiter().GetResult();
            Assert.Equal(Constants.IncorrectCredentials, jwt.JwtToken);

            // GetResult rethrows the task's own exception rather than an AggregateException, so
            // ThrowsAny<SwaggerException> catches it and its status code can be read.
            var denied = Assert.ThrowsAny<SwaggerException>(() => new ApiProxy().EmployeePTOAccrual_GetEmployeeAccrualListAsync().GetAwaiter().GetResult());
            Assert.Equal(401, denied.StatusCode);
        }
    }
}
