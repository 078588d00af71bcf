/*
 * Carries one request's time range, client, branch, terminal, event and OR number. The values are
 * set once through the constructor and read by DownloadBackgroundWorker to build the download and
 * the clip's file name.
 */
using System;
using SVM.API;

namespace SVM.Entities
{
    /// <summary>
    /// One request handed to a DownloadBackgroundWorker; index is its 1-based row in the queue.
    /// </summary>
    public class NVRRequestInfo
    {
        public NVRRequestInfo(DateTime start_time, DateTime end_time, string ClientID, string BranchID,
            string terminal_number, ActionEvents event_id, string or_number, int index)
        {
            this.start_time = start_time;
            this.end_time = end_time;
            this.ClientID = ClientID;
            this.BranchID = BranchID;
            this.terminal_number = terminal_number;
            this.event_id = event_id;
            this.or_number = or_number;
            this.index = index;
        }

        public DateTime start_time { get; }
        public DateTime end_time { get; }
        public string ClientID { get; }
        public string BranchID { get; }
        public string terminal_number { get; }
        /// <summary>
        /// An enum; its name, not its number, ends up in the clip's file name.
        /// </summary>
        public ActionEvents event_id { get; }
        public string or_number { get; }
        public int index { get; }
    }
}
