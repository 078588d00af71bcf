/*
 * Runs one clip download per request on a worker thread. DoWork takes an NVRRequestInfo, looks up
 * the request's terminal to choose the NVR channel, asks the NVR to save that time range to a
 * local file under client and branch folders, and polls progress until it reaches 100.
 * RunWorkerCompleted then either marks the request's queue row Failed or adds the local path and
 * the object path to UploadQueue under that row. The info field carries the request from DoWork to
 * the completion handler.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using SVM.Entities;

namespace SVM.BackgroundWorkers
{
    /// <summary>
    /// Downloads one request's clip by time from the NVR and hands it to the upload queue; a failed
    /// download marks its queue row "Failed".
    /// </summary>
    public class DownloadBackgroundWorker : BackgroundWorker
    {
        /// <summary>
        /// The NVR login handle passed to every SDK call; being a public field, it can be changed
        /// on an existing worker.
        /// </summary>
        public int userId;
        /// <summary>
        /// Channel numbers in the NVR's order; a terminal's 1-based Camera picks from this array,
        /// so Camera 1 reads index 0.
        /// </summary>
        private readonly int[] channelNumbers;
        private NVRRequestInfo info;

        public DownloadBackgroundWorker(int userId, int[] channelNumbers)
        {
            this.userId = userId;
            this.channelNumbers = channelNumbers;
            DoWork += DownloadBackgroundWorker_DoWork;
            RunWorkerCompleted += DownloadBackgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Copies year through second only; any fraction of a second is dropped.
        /// </summary>
        private static CHCNetSDK.NET_DVR_TIME ToNvrTime(DateTime time) => new CHCNetSDK.NET_DVR_TIME
        {
            dwYear = (uint)time.Year, dwMonth = (uint)time.Month, dwDay = (uint)time.Day,
            dwHour = (uint)time.Hour, dwMinute = (uint)time.Minute, dwSecond = (uint)time.Second
        };

        /// <summary>
        /// Turns a failed SDK call into an exception carrying the SDK's last error code; the
        /// BackgroundWorker passes that exception to RunWorkerCompleted as e.Error.
        /// </summary>
        private static void Check(bool success, string call)
        {
            if (!success)
                throw new Exception(call + " failed, error code= " + CHCNetSDK.NET_DVR_GetLastError());
        }

        private void DownloadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Kept in a field because RunWorkerCompleted gets only the result or the error, yet it
            // needs the request's index.
            info = (NVRRequestInfo)e.Argument;
            // MainForm starts the worker before it adds the request's queue row: wait for that row.
            SpinWait.SpinUntil(() => GlobalVariables.QueueList.Count >= info.index, 5000);

            // Convert.ToInt32 throws on a non-numeric terminal number, and that also ends with a
            // Failed row.
            var terminal = GlobalVariables.TerminalList.Find(x => x.TerminalNo == Convert.ToInt32(info.terminal_number));
            if (terminal == null)
                throw new Exception("No terminal " + info.terminal_number + " in the terminal settings");

            var folder = CredentialSettings.Instance.NVRVideoDirectoryPath + @"\" + info.ClientID + @"\" + info.BranchID;
            Directory.CreateDirectory(folder);
            // For terminal 2, OR-2, event RefundTransaction and a start of 2026-12-14 10:00:00,
            // this gives 2_OR-2_RefundTransaction_20261214100000.mp4; event_id is an enum, so its
            // name is written, not its number.
            var fileName = $"{info.terminal_number}_{info.or_number}_{info.event_id}_{info.start_time:yyyyMMddHHmmss}.mp4";
            var localFile = folder + @"\" + fileName;

            var condition = new CHCNetSDK.NET_DVR_PLAYCOND
            {
                dwChannel = (uint)channelNumbers[terminal.Camera - 1],
                struStartTime = ToNvrTime(info.start_time),
                struStopTime = ToNvrTime(info.end_time)
            };
            var handle = CHCNetSDK.NET_DVR_GetFileByTime_V40(userId, localFile, ref condition);
            // A negative handle means the NVR refused the request, for example for a channel it
            // lacks; nothing has started, so nothing needs stopping.
            Check(handle >= 0, "NET_DVR_GetFileByTime_V40");
            try
            {
                uint outLength = 0;
                // Without PLAYSTART the download never begins, and the position read below has
                // nothing to report.
                Check(CHCNetSDK.NET_DVR_PlayBackControl_V40(handle, CHCNetSDK.NET_DVR_PLAYSTART, IntPtr.Zero, 0, IntPtr.Zero, ref outLength), "NET_DVR_PLAYSTART");
                int position;
                // Polls every half second until the position reaches 100; a negative position is
                // an SDK error and ends the download through Check.
                while ((position = CHCNetSDK.NET_DVR_GetDownloadPos(handle)) < 100)
                {
                    Check(position >= 0, "NET_DVR_GetDownloadPos");
                    Thread.Sleep(500);
                }
            }
            finally
            {
                // Runs even when the start or a progress read throws, so the download handle is
                // released on every path past the start.
                CHCNetSDK.NET_DVR_StopGetFile(handle);
            }

            // Holds the local path and then the object path; the object path uses forward slashes,
            // for example 1/1/2_OR-2_….mp4.
            e.Result = new[] { localFile, info.ClientID + "/" + info.BranchID + "/" + fileName };
        }

        private void DownloadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The queue row is the request's place in QueueList, which counts from 1.
            var row = info.index - 1;
            // Any exception from DoWork arrives here, including Check failures and a missing
            // terminal.
            if (e.Error != null)
            {
                ActionLogger.Instance.Write("Download failed. ERROR => " + e.Error.Message);
                GlobalVariables.QueueList[row].SubItems[4].Text = "Failed";
                return;
            }
            // UploadQueue is keyed by row, so Dictionary.Add throws if that row is already waiting
            // there.
            var files = (string[])e.Result;
            ActionLogger.Instance.Write("Downloaded " + files[0]);
            // Downloads that end together complete on several threads at once.
            lock (GlobalVariables.UploadQueue)
                GlobalVariables.UploadQueue.Add(row, files);
        }
    }
}
