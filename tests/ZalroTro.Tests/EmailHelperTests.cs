/*
 * Tests EmailHelper against a local SMTP server process that SmtpFixture starts. The fixture finds
 * the built executable and runs it under mono on a free loopback port with a new mailbox folder.
 * It waits for the process's ready line, then sets the BRITELIO_SMTP variables and a certificate
 * callback that accepts only the certificate the process wrote. Each test sends through
 * EmailHelper and reads the resulting .eml files back with Received, matching on the exact Subject
 * header. The fixture is shared by the class, so messages pile up and each test uses its own
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using BriteLio.TimeAttendance.Shared.Email;
using Xunit;

namespace ZalroTro.Tests
{
    /// <summary>
    /// Starts the SMTP stand-in (stubs/Smtp) on a free port of 127.0.0.1 with a fresh mailbox folder, points
    /// BRITELIO_SMTP at it, sets the SMTP login settings and trusts its certificate (only that one) the way a .NET caller does.
    /// </summary>
    public sealed class SmtpFixture : IDisposable
    {
        /// <summary>
        /// The server process, killed in Dispose if it is still running.
        /// </summary>
        private readonly Process _smtp;
        /// <summary>
        /// Captured when the fixture is built, so Dispose can put back whatever process-wide
        /// callback was there before.
        /// </summary>
        private readonly RemoteCertificateValidationCallback _previous = ServicePointManager.ServerCertificateValidationCallback;
        public readonly string Mailbox;

        public SmtpFixture()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder until it finds a folder holding the built
            // executable; null means none was found.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "Smtp", "bin", "Debug", "net48", "Smtp.exe")))
                dir = dir.Parent;
            Assert.True(dir != null, "stubs/Smtp is not built (stubs/Smtp/bin/Debug/net48/Smtp.exe)");
            var exe = Path.Combine(dir.FullName, "stubs", "Smtp", "bin", "Debug", "net48", "Smtp.exe");

            // Binding port 0 lets the OS pick a free port, which is released at once so the
            // process can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A fresh folder per fixture, so Received sees only mail from this run; the process
            // also writes its certificate here.
            Mailbox = Path.Combine(Path.GetTempPath(), "britelio-mailbox-" + Guid.NewGuid().ToString("N"));

            // The stand-in makes its key before it listens, which can take many seconds under load: wait for its line.
            var listening = new ManualResetEventSlim();
            _smtp = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{Mailbox}\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            _smtp.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("SMTP stand-in listening")) listening.Set(); };
            // Stderr is read and discarded so that a full pipe cannot stall the process.
            _smtp.ErrorDataReceived += (s, e) => { };
            _smtp.BeginOutputReadLine();
            _smtp.BeginErrorReadLine();
            // Nothing is sent before the process listens, and two minutes covers its slow key
            // generation.
            Assert.True(listening.Wait(TimeSpan.FromMinutes(2)), "the SMTP stand-in did not start listening");
            Environment.SetEnvironmentVariable("BRITELIO_SMTP", $"127.0.0.1:{port}");
            Environment.SetEnvironmentVariable("BRITELIO_SMTP_USER", "noreply@workforce.example");
            Environment.SetEnvironmentVariable("BRITELIO_SMTP_PASSWORD", "mailer-password");
            // The certificate file the process wrote into the mailbox folder.
            var cer = new X509Certificate(Path.Combine(Mailbox, "smtp.cer"));
            // ServicePointManager applies to every connection in the test process, so while the
            // fixture lives, any certificate with another hash is refused.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => c != null && c.GetCertHashString() == cer.GetCertHashString();
        }

        public void Dispose()
        {
            // Undoes the constructor's process-wide settings before stopping the server and
            // deleting its mailbox.
            ServicePointManager.ServerCertificateValidationCallback = _previous;
            Environment.SetEnvironmentVariable("BRITELIO_SMTP", null);
            Environment.SetEnvironmentVariable("BRITELIO_SMTP_USER", null);
            Environment.SetEnvironmentVariable("BRITELIO_SMTP_PASSWORD", null);
            if (!_smtp.HasExited) _smtp.Kill();
            _smtp.Dispose();
            Directory.Delete(Mailbox, true);
        }

        /// <summary>The .eml files of the mailbox whose Subject header is the given one.</summary>
        public string[] Received(string subject) =>
            Directory.GetFiles(Mailbox, "*.eml").Select(File.ReadAllText).Where(m => m.Contains("\r\nSubject: " + subject + "\r\n")).ToArray();
    }

    // BriteLio.TimeAttendance.Shared's e-mail job, EmailHelper, sent through the SMTP stand-in (STARTTLS and AUTH as on port 587).
    public class EmailHelperTests : IClassFixture<SmtpFixture>
    {
        private readonly SmtpFixture _smtp;

        /// <summary>
        /// The same fixture instance, and so the same mailbox, serves every test of this class.
        /// </summary>
        public EmailHelperTests(SmtpFixture smtp) => _smtp = smtp;

        [Fact]
        public void SendEmailWithCcAndAttachmentArrivesWhole()
        {
            // These 24 bytes base64-encode to 32 characters, short enough for one unbroken MIME
            // line, so the whole encoded string can be searched for.
            var csv = Encoding.ASCII.GetBytes("name,hours\r\nemma,38:15\r\n");
            var attachments = new List<Attachment> { new Attachment(new MemoryStream(csv), "hours.csv", "text/csv") };

            EmailHelper.SendEmail("emma@demo.test", "sam@demo.test", "Hours this week", "Your hours are attached.", attachments, false, "Demo Payroll", "payroll@demo.test");

            var message = Assert.Single(_smtp.Received("Hours this week"));
            Assert.Contains("\r\nTo: emma@demo.test\r\n", message);
            Assert.Contains("\r\nCc: sam@demo.test\r\n", message);
            // The sender address comes from BRITELIO_SMTP_USER with the given display name, while
            // the address passed in goes to Reply-To.
            Assert.Contains("From: \"Demo Payroll\" <noreply@workforce.example>\r\n", message);
            Assert.Contains("\r\nReply-To: \"Demo Payroll\" <payroll@demo.test>\r\n", message);
            Assert.Contains("Your hours are attached.", message);
            Assert.Contains("name=hours.csv", message);
            Assert.Contains(Convert.ToBase64String(csv), message);
        }

        [Fact]
        public void ContactEmailGoesToTheFixedInboxWithTheSenderInTheBody()
        {
            EmailHelper.SendContactEmail("emma@demo.test", "Emma Stone", "When is payday", "Is it Friday?");

            var message = Assert.Single(_smtp.Received("When is payday"));
            // The recipient is the fixed contact inbox rather than an argument, and the sender's
            // name and address are appended to the body.
            Assert.Contains("\r\nTo: info@contact.example\r\n", message);
            Assert.Contains("From: \"Emma Stone\" <emma@demo.test>\r\n", message);
            Assert.Contains("Is it Friday?\r\nEmma Stone\r\nemma@demo.test", message);
        }

        [Fact]
        public void MalformedRecipientSendsNothingAndIsLogged()
        {
            // The log file as WriteLog names it (next to the library, named after its full name).
            var library = typeof(EmailHelper).Assembly;
            var log = Path.GetDirectoryName(library.Location) + "\\" + library.FullName + ".txt";
            // The log's length before the send, so that only text added by this call is checked.
            var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;

            // The recipient is not an address; the test expects no mail to arrive and the bad
            // address to appear in the log.
            EmailHelper.SendEmail("emma at demo", "", "Malformed recipient", "Not sent.");

            Assert.Empty(_smtp.Received("Malformed recipient"));
            Assert.Contains("emma at demo", File.ReadAllText(log).Substring(before));
        }
    }
}
