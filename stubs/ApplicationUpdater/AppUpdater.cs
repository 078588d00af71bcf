// Stand-in for the ApplicationUpdater library, which can't be had here. CheckForUpdates really
// asks Url over HTTP for the newest version; Start stands in for the installer, which is not
// rebuilt, so it installs nothing and says so.
using System;
using System.Net;
using System.Reflection;

namespace ApplicationUpdater
{
    public class AppUpdater : IDisposable
    {
        public bool ForceUpdate { get; set; }
        public bool ManualUpdate { get; set; }
        public string Url { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public Version DbVersion { get; set; }

        /// <summary>
        /// Reads the newest version as the text that Url answers, and tells whether it is newer
        /// than the running program. Throws when the server can't be reached.
        /// </summary>
        public bool CheckForUpdates()
        {
            using (var client = new WebClient())
            {
                var newest = new Version(client.DownloadString(Url).Trim());
                var running = (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version;
                return newest > running;
            }
        }

        public bool Start()
        {
            Console.WriteLine("AppUpdater stand-in: the installer is not part of this build, nothing is installed.");
            return false;
        }

        public void Dispose()
        {
        }
    }
}
