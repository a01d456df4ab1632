// Stand-in for the SMTP submission server (port 587, STARTTLS, AUTH) that BriteLio.TimeAttendance.Shared's EmailHelper sends through, on
// 127.0.0.1: it takes what System.Net.Mail.SmtpClient sends and writes each message whole to a mailbox folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZalroTro.Smtp
{
    /// <summary>
    /// Main listens on loopback only and gives each accepted connection to Serve on its own task,
    /// so sessions run in parallel and share only the folder, the certificate and the _count
    /// sequence. Serve keeps a fixed order: EHLO, then STARTTLS, then a fresh EHLO over TLS, then
    /// AUTH, then MAIL, RCPT and DATA for each message. A step taken out of turn gets a 5xx reply,
    /// and the session goes on. Each DATA body has its leading dots removed and is saved as one
    /// .eml file named by UTC time and counter, after which the next message starts again at MAIL.
    /// </summary>
    public static class Program
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);   // one byte a char: messages are kept as sent
        static int _count;

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: mono Smtp.exe <port> [mailbox folder]");
                return 2;
            }
            var folder = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), $"britelio-mailbox-{port}"));
            Directory.CreateDirectory(folder);
            var cert = MakeCertificate();
            // SmtpClient with EnableSsl rejects a certificate it does not trust, so this
            // self-signed one is accepted only once smtp.cer is trusted on the client machine or a
            // validation callback lets it through.
            File.WriteAllBytes(Path.Combine(folder, "smtp.cer"), cert.RawData);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SMTP stand-in listening on 127.0.0.1:{port}; messages are written to {folder} (its certificate: smtp.cer there)");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client, cert, folder));
            }
        }

        // A self-signed certificate for CN=localhost, made at start with Mono.Security and loaded through PKCS#12 so
        // that it carries its private key.
        static X509Certificate2 MakeCertificate()
        {
            var key = new RSACryptoServiceProvider(2048);
            var builder = new Mono.Security.X509.X509CertificateBuilder(3)
            {
                SerialNumber = Guid.NewGuid().ToByteArray(),
                IssuerName = "CN=localhost",
                SubjectName = "CN=localhost",
                NotBefore = DateTime.UtcNow.AddDays(-1),
                NotAfter = DateTime.UtcNow.AddYears(1),
                SubjectPublicKey = key,
                Hash = "SHA256",
            };
            var p12 = new Mono.Security.X509.PKCS12 { Password = "smtp" };
            p12.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(key)));
            p12.AddPkcs8ShroudedKeyBag(key);
            return new X509Certificate2(p12.GetBytes(), "smtp");
        }

        static void Serve(TcpClient client, X509Certificate2 cert, string folder)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                var reader = new StreamReader(stream, Latin1);
                var writer = new StreamWriter(stream, Latin1) { NewLine = "\r\n", AutoFlush = true };
                bool hello = false, tls = false;
                string user = null, from = null;
                var rcpts = new List<string>();
                writer.WriteLine("220 localhost ESMTP stand-in ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var space = line.IndexOf(' ');
                    var verb = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                    var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                    if (verb == "EHLO" || verb == "HELO")
                    {
                        if (arg == "") { writer.WriteLine("501 5.5.4 Syntax: " + verb + " hostname"); continue; }
                        hello = true;
                        from = null;
                        rcpts.Clear();
                        if (verb == "HELO") { writer.WriteLine("250 localhost"); continue; }
                        writer.WriteLine("250-localhost Hello " + arg);
                        writer.WriteLine(tls ? "250-AUTH LOGIN PLAIN" : "250-STARTTLS");
                        writer.WriteLine("250 8BITMIME");
                    }
                    else if (verb == "QUIT") { writer.WriteLine("221 2.0.0 Bye"); return; }
                    else if (verb != "STARTTLS" && verb != "AUTH" && verb != "MAIL" && verb != "RCPT" && verb != "DATA")
                        writer.WriteLine("500 5.5.2 Command not recognized");
                    else if (!hello) writer.WriteLine("503 5.5.1 Send EHLO first");
                    else if (verb == "STARTTLS")
                    {
                        if (tls) { writer.WriteLine("503 5.5.1 TLS already active"); continue; }
                        writer.WriteLine("220 2.0.0 Ready to start TLS");
                        var ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(cert, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                        stream = ssl;
                        reader = new StreamReader(stream, Latin1);
                        writer = new StreamWriter(stream, Latin1) { NewLine = "\r\n", AutoFlush = true };
                        tls = true;
                        hello = false;
                    }
                    else if (!tls) writer.WriteLine("530 5.7.0 Must issue a STARTTLS command first");
                    else if (verb == "AUTH")
                    {
                        if (user != null) { writer.WriteLine("503 5.5.1 Already authenticated"); continue; }
                        var mechanism = arg.Split(' ')[0].ToUpperInvariant();
                        if (mechanism != "LOGIN" && mechanism != "PLAIN") { writer.WriteLine("504 5.5.4 Unrecognized authentication type"); continue; }
                        user = Authenticate(arg, reader, writer);
                        writer.WriteLine(user == null ? "501 5.5.2 Authentication failed" : "235 2.7.0 Authentication successful");
                    }
                    else if (user == null) writer.WriteLine("530 5.7.0 Authentication required");
                    else if (verb == "MAIL")
                    {
                        if (from != null) writer.WriteLine("503 5.5.1 Nested MAIL command");
                        else if ((from = Address(arg, "FROM:")) == null) writer.WriteLine("501 5.5.4 Syntax: MAIL FROM:<address>");
                        else writer.WriteLine("250 2.1.0 Sender OK");
                    }
                    else if (from == null) writer.WriteLine("503 5.5.1 Need MAIL command");
                    else if (verb == "RCPT")
                    {
                        var to = Address(arg, "TO:");
                        if (to == null) { writer.WriteLine("501 5.5.4 Syntax: RCPT TO:<address>"); continue; }
                        rcpts.Add(to);
                        writer.WriteLine("250 2.1.5 Recipient OK");
                    }
                    else if (rcpts.Count == 0) writer.WriteLine("503 5.5.1 Need RCPT command");
                    else
                    {
                        writer.WriteLine("354 Start mail input; end with <CRLF>.<CRLF>");
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        if (line == null) return;
                        var file = Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref _count)}.eml");
                        File.WriteAllText(file, data.ToString(), Latin1);
                        Console.WriteLine($"{file}: from {from} (user {user}) to {string.Join(", ", rcpts)}");
                        writer.WriteLine("250 2.0.0 OK queued as " + Path.GetFileName(file));
                        from = null;
                        rcpts.Clear();
                    }
                }
            }
        }

        // AUTH LOGIN or PLAIN, with or without an initial response; returns the user name, or null when the answers
        // are not base64 or PLAIN's lacks its fields. Any password is taken: the stand-in cannot check the real one.
        static string Authenticate(string arg, StreamReader reader, StreamWriter writer)
        {
            var parts = arg.Split(new[] { ' ' }, 2);
            var initial = parts.Length > 1 ? parts[1] : null;
            try
            {
                if (parts[0].ToUpperInvariant() == "LOGIN")
                {
                    if (initial == null) { writer.WriteLine("334 VXNlcm5hbWU6"); initial = reader.ReadLine(); }
                    var name = Encoding.UTF8.GetString(Convert.FromBase64String(initial));
                    writer.WriteLine("334 UGFzc3dvcmQ6");
                    Convert.FromBase64String(reader.ReadLine());
                    return name;
                }
                if (initial == null) { writer.WriteLine("334 "); initial = reader.ReadLine(); }
                var fields = Encoding.UTF8.GetString(Convert.FromBase64String(initial)).Split('\0');
                return fields.Length == 3 ? fields[1] : null;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException) { }
            return null;
        }

        // The address in "FROM:<a@b>" or "TO:<a@b>" (parameters after it are ignored).
        static string Address(string arg, string prefix)
        {
            if (!arg.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) return null;
            var rest = arg.Substring(prefix.Length).Trim();
            var end = rest.IndexOf('>');
            return rest.StartsWith("<") && end > 0 ? rest.Substring(1, end - 1) : null;
        }
    }
}
