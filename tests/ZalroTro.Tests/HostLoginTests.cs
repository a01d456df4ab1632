using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace ZalroTro.Tests
{
    /// <summary>
    /// Logs in the way a user does: the app runs in stubs/AndroidHost against the server stand-in, and the
    /// test types and taps through the host's commands.
    /// </summary>
    [Collection("Server")]
    public class HostLoginTests
    {
        private readonly string _server;

        public HostLoginTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void EmployeeLoginShowsTheEmployeeHome()
        {
            using (var host = new AppHost(_server))
            {
                Login(host, "emma", "Emma#2026", "login_button");

                var screen = host.Ask("screen");
                Assert.Contains("activity EmMainActivity", screen);
                Assert.Contains("\"HOME\"", screen);
                Assert.Contains("Emma", screen);
            }
        }

        [Fact]
        public void SupervisorLoginShowsTheSupervisorShell()
        {
            using (var host = new AppHost(_server))
            {
                Login(host, "sam", "Super#2026", "btnSupervisor");

                Assert.Contains("activity SvMainActivity", host.Ask("screen"));
            }
        }

        [Fact]
        public void WrongPasswordShowsTheLoginError()
        {
            using (var host = new AppHost(_server))
            {
                Login(host, "emma", "wrong-password", "login_button");

                var screen = host.Ask("screen");
                Assert.Contains("activity Login", screen);
                Assert.Contains("Credentials are not valid!", screen);
            }
        }

        [Fact]
        public void TwoFactorLoginTakesTheCodeSentToTheUser()
        {
            // Company "secure" requires two-factor sign-in; the server sends each code as a "to, code" line to its outbox file.
            var outbox = Path.Combine(Path.GetTempPath(), $"zalrotro-outbox-{new Uri(_server).Port}.txt");
            using (var host = new AppHost(_server))
            {
                Ok(host.Ask("wait"));
                Ok(host.Ask("type editUserName mia"));
                Ok(host.Ask("tap buttonNext"));
                Ok(host.Ask("wait"));
                Ok(host.Ask("type editUserPassword Mia#2026"));
                Ok(host.Ask("tap login_button"));
                // The login task holds until the code is typed, so "wait" cannot settle: look until the code dialog is done sending.
                var screen = "";
                for (var i = 0; i < 300 && !(screen.Contains("A verification code has been sent to mi*@se") && !screen.Contains("Sending Security Code")); i++, Thread.Sleep(200))
                    screen = host.Ask("screen");
                var code = File.ReadAllLines(outbox).LastOrDefault(l => l.StartsWith("mia@secure.example, "))?.Substring(20);
                Assert.NotNull(code);
                for (var i = 0; i < 6; i++) Ok(host.Ask($"type txtSecurityCode{i + 1} {code[i]}"));
                Ok(host.Ask("tap accept"));
                Ok(host.Ask("wait"));

                screen = host.Ask("screen");
                Assert.Contains("activity EmMainActivity", screen);
                Assert.Contains("\"HOME\"", screen);
                Assert.Contains("Mia", screen);
            }
        }

        internal static void Login(AppHost host, string user, string password, string button)
        {
            Ok(host.Ask("wait"));
            Assert.Contains("activity Login", host.Ask("screen"));
            Ok(host.Ask("type editUserName " + user));
            Ok(host.Ask("tap buttonNext"));
            Ok(host.Ask("wait"));
            Ok(host.Ask("type editUserPassword " + password));
            Ok(host.Ask("tap " + button));
            Ok(host.Ask("wait"));
        }

        internal static void Ok(string answer) => Assert.True(answer.EndsWith("\nok") || answer == "ok", answer);

        /// <summary>Sends each command in turn; each must answer "ok".</summary>
        internal static void Run(AppHost host, params string[] commands)
        {
            foreach (var command in commands) Ok(host.Ask(command));
        }

        /// <summary>Logs in and answers the push-notification question if it is asked.</summary>
        internal static void SignIn(AppHost host, string user, string password, string button)
        {
            Login(host, user, password, button);
            DismissPushQuestion(host);
        }

        /// <summary>Answers No to the push-notification question if the app asks it.</summary>
        internal static void DismissPushQuestion(AppHost host)
        {
            if (host.Ask("screen").Contains("\"Push Notification\""))
            {
                Ok(host.Ask("dialog No"));
                Ok(host.Ask("wait"));
            }
        }

        /// <summary>Logs in, answers the push-notification question if asked, and picks the side menu's row.</summary>
        internal static string OpenMenuItem(AppHost host, string user, string password, string item)
        {
            SignIn(host, user, password, "login_button");
            Ok(host.Ask("tap btnToggle"));
            Ok(host.Ask("wait"));
            Ok(host.Ask("item left_drawer " + item));
            Ok(host.Ask("wait"));
            return host.Ask("screen");
        }

        /// <summary>Logs in as supervisor Sam, answers the push-notification question if asked, and picks the job in the side menu.</summary>
        internal static string OpenSupervisorJob(AppHost host, string menuItem)
        {
            SignIn(host, "sam", "Super#2026", "btnSupervisor");
            Ok(host.Ask("tap btnToggle"));
            Ok(host.Ask("wait"));
            Ok(host.Ask("item list_drawer " + menuItem));
            Ok(host.Ask("wait"));
            return host.Ask("screen");
        }

        /// <summary>Runs each command and waits for the app to settle after it, as a user waits to see the screen.</summary>
        internal static void Do(AppHost host, params string[] commands)
        {
            foreach (var command in commands)
            {
                Ok(host.Ask(command));
                Ok(host.Ask("wait"));
            }
        }

        /// <summary>
        /// Asks for the screen until it holds the text, at most 10 times more; before each new ask, sends
        /// the commands (a wait after each) and waits. A throttled search or the app's location loop
        /// runs on a delay that the host's "wait" cannot see.
        /// </summary>
        internal static string ScreenHolding(AppHost host, string text, params string[] commands)
        {
            var screen = host.Ask("screen");
            for (var i = 0; i < 10 && !screen.Contains(text); i++)
            {
                Do(host, commands);
                Ok(host.Ask("wait"));
                screen = host.Ask("screen");
            }
            return screen;
        }

        /// <summary>mono stubs/AndroidHost/.../AndroidHost.exe with its own data folder, driven line by line.</summary>
        internal sealed class AppHost : IDisposable
        {
            private readonly Process _process;
            private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
            private readonly StringBuilder _errors = new StringBuilder();
            private readonly string _data = Path.Combine(Path.GetTempPath(), "zalrotro-host-" + Guid.NewGuid().ToString("N"));

            public AppHost(string server)
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                string exe = null;
                for (; dir != null && !File.Exists(exe = Path.Combine(dir.FullName, "stubs", "AndroidHost", "bin", "Debug", "net48", "AndroidHost.exe")); dir = dir.Parent) { }
                Assert.True(dir != null, "stubs/AndroidHost is not built (stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe)");

                _process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --server {server} --data \"{_data}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                });
                _process.OutputDataReceived += (s, e) => { if (e.Data != null) _lines.Add(e.Data); else _lines.CompleteAdding(); };
                _process.ErrorDataReceived += (s, e) => { lock (_errors) _errors.AppendLine(e.Data); };
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();
            }

            /// <summary>What the host wrote to standard error so far (the app's console output, "app exception: ..." lines).</summary>
            public string Errors { get { lock (_errors) return _errors.ToString(); } }

            /// <summary>Sends one command; returns its answer, whose last line is "ok" or "error: ...".</summary>
            public string Ask(string command)
            {
                _process.StandardInput.WriteLine(command);
                _process.StandardInput.Flush();
                var answer = new StringBuilder();
                while (true)
                {
                    if (!_lines.TryTake(out var line, TimeSpan.FromSeconds(120)))
                    {
                        string[] errors;
                        lock (_errors) errors = _errors.ToString().Split('\n');
                        throw new InvalidOperationException($"no answer to '{command}':\n{answer}\nhost errors:\n{string.Join("\n", errors.Skip(Math.Max(0, errors.Length - 40)))}");
                    }
                    answer.Append(line);
                    if (line == "ok" || line.StartsWith("error:")) return answer.ToString();
                    answer.Append('\n');
                }
            }

            public void Dispose()
            {
                try { _process.StandardInput.Close(); } catch (IOException) { }
                if (!_process.WaitForExit(5000)) _process.Kill();
                _process.Dispose();
                try { Directory.Delete(_data, true); } catch (Exception) { }
            }
        }
    }
}
