/*
 * General options and their defaults, stored as Settings.json beside the program through
 * SettingsFile: client and branch IDs, how many days local clips are kept, worker thread counts,
 * how often requests are polled, and the updater's address and credentials.
 */
namespace SVM.Entities
{
    public class Settings : SettingsFile<Settings>
    {
        public string ClientID { get; set; } = "1";
        public string BranchID { get; set; } = "1";
        public int DaysBeforeDeletionOfLocalCopy { get; set; } = 7;
        public int DownloadThreadsCount { get; set; } = 2;
        public int UploadThreadsCount { get; set; } = 2;
        /// <summary>Seconds between two looks into the Requests folder.</summary>
        public int RequestInterval { get; set; } = 5;
        public string UpdaterUrl { get; set; } = "http://127.0.0.1:8642/update/version.txt";
        public string UpdaterClientId { get; set; } = "";
        public string UpdaterClientSecret { get; set; } = "";
    }
}
