/*
 * Sends mail over SMTP and records failures in a text log. All three send methods build a
 * MailMessage and read the host and port from SmtpServer and the credentials from the environment
 * on each call. They send synchronously with SSL and catch every exception, passing it to WriteLog
 * instead of rethrowing, so a caller cannot tell whether a message went out. The contact method
 * sends to one fixed inbox with the caller's address as sender. The SendEmail overloads use a
 * fixed no-reply sender with optional CC, display name and reply-to, and one of them also adds
 * attachments. DefaultSMTPSettings only pairs a display name with a reply-to value.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Reflection;


namespace BriteLio.TimeAttendance.Shared.Email
{
    public static class EmailHelper
    {
        /// <summary>
        /// These connection settings are shared by all three send methods. The login is the settings
        /// BRITELIO_SMTP_USER and BRITELIO_SMTP_PASSWORD (environment variables).
        /// </summary>
        private const string smtpHost = "smtp.office365.com";
        private static string smtpUseName => Environment.GetEnvironmentVariable("BRITELIO_SMTP_USER");
        private static string smtpPassword => Environment.GetEnvironmentVariable("BRITELIO_SMTP_PASSWORD");

        /// <summary>
        /// The SMTP server setting: the environment variable BRITELIO_SMTP, "host:port". Unset or blank
        /// means smtpHost on port 587.
        /// </summary>
        private static string[] SmtpServer
        {
            get
            {
                var server = Environment.GetEnvironmentVariable("BRITELIO_SMTP");
                // Example: "mailhost:2525" yields ["mailhost", "2525"]. The getter runs again on
                // each access, so every send reads the variable twice. A value without a colon
                // gives a one-element array, and reading index 1 then throws inside the send,
                // where the error is caught and logged.
                return (string.IsNullOrWhiteSpace(server) ? smtpHost + ":587" : server.Trim()).Split(':');
            }
        }

        /// <summary>
        /// The caller's address is used as From, and the name and address are also appended to the
        /// body. An address that MailAddress cannot parse throws and is logged like a send failure.
        /// </summary>
        public static void SendContactEmail(string mailFrom, string name, string subject, string body)
        {
            SmtpClient client;
            try
            {
                MailMessage message = new MailMessage();
                message.To.Add("info@contact.example");
                message.Subject = subject;

                message.From = new MailAddress(mailFrom, name);

                message.Body = body+ "\n"+ name+ "\n"+ mailFrom;
                client = new SmtpClient();
                
                client.Host = SmtpServer[0];
                client.Port = int.Parse(SmtpServer[1]);
                client.EnableSsl = true;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.UseDefaultCredentials = false;
                // Timeout is in milliseconds, so 500000 allows about 8 minutes 20 seconds.
                client.Timeout = 500000;
                client.Credentials = new NetworkCredential(smtpUseName, smtpPassword);
                client.Send(message);

            }
            catch (Exception e)
            {
                // Only the time and the error message are logged here; the other send methods also
                // log the recipient.
                WriteLog(DateTime.Now.ToString() + "\n" + e.Message);
            }

        }

        /// <summary>
        /// MailAddressCollection.Add accepts a comma-separated list, so mailTo and cc may each hold
        /// several addresses. An empty displayName is replaced by the default, and that same name
        /// is shown on the reply-to address.
        /// </summary>
        public static void SendEmail(string mailTo, string cc, string subject, string body,bool isHtml =false, string displayName = "", string replyTo = "")
        {
            SmtpClient client;
            try
            {
                MailMessage message = new MailMessage();
                message.IsBodyHtml = isHtml;
                message.To.Add(mailTo);
                if (!string.IsNullOrEmpty(cc))
                {
                    message.CC.Add(cc);
                }
                message.Subject = subject;
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = "Example Workforce Management";
                }

                message.From = new MailAddress("noreply@workforce.example", displayName);
                if (!string.IsNullOrEmpty(replyTo))
                {
                    message.ReplyTo = new MailAddress(replyTo, displayName);
                }

                message.Body = body;
                client = new SmtpClient();
                client.Host = SmtpServer[0];
                client.Port = int.Parse(SmtpServer[1]);
                client.EnableSsl = true;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.UseDefaultCredentials = false;
                client.Timeout = 500000;
                client.Credentials = new NetworkCredential(smtpUseName, smtpPassword);
                client.Send(message);

            }
            catch (Exception e)
            {
                WriteLog(DateTime.Now.ToString() + "\n" + mailTo + "\n" + e.Message);
            }

        }

        /// <summary>
        /// Attachments are added after the body, and a null list throws and is logged. The message
        /// is not disposed here, so any streams behind the attachments remain the caller's to
        /// close.
        /// </summary>
        public static void SendEmail(string mailTo, string cc, string subject, string body,  List<Attachment> attachments, bool isHtml = false, string displayName = "", string replyTo = "")
        {
            SmtpClient client;
            try
            {
                MailMessage message = new MailMessage();
                message.IsBodyHtml = isHtml;
                message.To.Add(mailTo);
                if (!string.IsNullOrEmpty(cc))
                {
                    message.CC.Add(cc);
                }
                message.Subject = subject;
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = "Example Workforce Management";
                }

                message.From = new MailAddress("noreply@workforce.example", displayName);
                if (!string.IsNullOrEmpty(replyTo)) 
                {
                    message.ReplyTo = new MailAddress(replyTo, displayName);
                }

                message.Body = body; 
                foreach (Attachment attachment in attachments)  
                {
                    message.Attachments.Add(attachment);  
                }

                client = new SmtpClient();
                client.Host = SmtpServer[0];
                client.Port = int.Parse(SmtpServer[1]);
                client.EnableSsl = true;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.UseDefaultCredentials = false;
                client.Timeout = 500000;
                client.Credentials = new NetworkCredential(smtpUseName, smtpPassword);
                client.Send(message);

            }
            catch (Exception e)
            {
                WriteLog(DateTime.Now.ToString() + "\n" + mailTo + "\n" + e.Message);
            }

        }

        /// <summary>
        /// Appends to a file beside the executing assembly. The file is named after the assembly's
        /// full display name, which includes its version, culture and key token, plus ".txt". The
        /// call sits outside any try, so an I/O failure here escapes from a send method's catch
        /// block.
        /// </summary>
        public static void WriteLog(string message)
        {
            //log file
            File.AppendAllText(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\"+Assembly.GetExecutingAssembly().FullName + ".txt", message + Environment.NewLine);
        }

    }

    [global::System.Serializable]
    public class DefaultSMTPSettings
    {
        private string _smtpDiplayName;
        private string _smtpReplyTo;

        

        public DefaultSMTPSettings()
        {
            
        }

        public DefaultSMTPSettings(string displayName, string replyTo)
        {
            _smtpDiplayName = displayName;
            _smtpReplyTo = replyTo;
        }

        public string SmtpDiplayName
        {
            get { return _smtpDiplayName;  }
            set { _smtpDiplayName = value;}
        }

        public string SmtpReplyTo
        {
            get { return _smtpReplyTo; }
            set { _smtpReplyTo = value; }
        }
      
    }
}
