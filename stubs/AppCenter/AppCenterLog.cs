// Stand-in for the Microsoft.AppCenter SDK (Crashes, Analytics): what is reported is appended to a local log file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Appends one line per report to appcenter.log in the user profile folder, or to the file
    /// the APPCENTER_LOG environment variable names.
    /// </summary>
    internal static class AppCenterLog
    {
        static readonly object locker = new object();

        internal static string LogPath =>
            Environment.GetEnvironmentVariable("APPCENTER_LOG")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "appcenter.log");

        internal static void Write(string kind, string name, IDictionary<string, string> properties)
        {
            var props = properties == null ? "" : string.Join("; ", properties.Select(p => p.Key + "=" + p.Value));
            var line = DateTimeOffset.Now.ToString("o") + "\t" + kind + "\t" + name + "\t" + props.Replace("\r", " ").Replace("\n", " ");
            try
            {
                lock (locker)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            AppCenterLog.Write("error", exception?.GetType().FullName + ": " + exception?.Message, properties);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            AppCenterLog.Write("event", name, properties);
        }
    }
}
