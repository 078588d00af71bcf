/*
 * Runs a tray-resident Windows Forms downloader. The constructor loads settings, checks for
 * updates, initializes the network SDK, logs into the NVR, checks the SVM API and builds the
 * download and upload workers. A timer then starts the request worker each RequestInterval
 * seconds; that worker retries whichever service is offline, loads request JSON files into
 * GlobalVariables.Requestlist, gives queued uploads to idle upload workers and requests to idle
 * download workers. Login state, the user ID and the channel-number array are fields shared
 * between the window thread and the request worker. Closing the window only hides it unless the
 * tray Exit item set closeFlag.
 */
#region

using System.Drawing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ApplicationUpdater;
using Newtonsoft.Json;
using SVM.API;
using SVM.BackgroundWorkers;
using SVM.Classes;
using SVM.Entities;
using SVM.Helpers;
using File = System.IO.File;

#endregion

namespace SVM
{
    /// <summary>
    ///     Main form of the application
    /// </summary>
    public class MainForm : Form
    {
        #region Constructors

        public MainForm()
        {
            // InitializeComponent must run first because later steps write to the status labels,
            // and LoadSettings must precede CheckForUpdates and LoginToNVR, which read Settings
            // and CredentialSettings.
            InitializeComponent();
            LoadSettings();
            // The update check shows a modal loading form, so construction waits here until that
            // check finishes.
            CheckForUpdates();
            RegistryHelper.AddToRegistry();

            m_bInitSDK = CHCNetSDK.NET_DVR_Init();

            // On init failure the constructor returns early: no login, no workers and no timer
            // start, so the shown form never processes requests.
            if (!m_bInitSDK)
            {
                MessageBox.Show("NET_DVR_Init error!");
                return;
            }

            CHCNetSDK.NET_DVR_SetLogToFile(3, "C:\\SdkLog\\", true);

            // InfoIPChannel writes the analog count plus up to 64 IP entries, so that sum has to
            // fit in these 96 slots or the write throws IndexOutOfRangeException.
            this.iChannelNum = new int[96]; //support max 96 channels

            LoginToNVR();
            CheckSVMApi();
            // Workers are built after login because each DownloadBackgroundWorker is given
            // m_lUserID and iChannelNum. A failed login hands them -1 until a later login succeeds.
            LoadThreads();

            ActionLogger.Instance.Write("Opening SVM-Video Downloader App Version " + Application.ProductVersion);
            lblVersion.Text = "VERSION: " + Application.ProductVersion;
        }

        #endregion

        #region "Variables"

        private bool m_bInitSDK;
        private uint iLastErr = 0;
        private string str = null;
        private string str1 = null;
        private string str2 = null;
        private string str3 = null;
        private string sPlayBackFileName;
        int i = 0; 
        int m_lTree = 0;
        /// <summary>
        /// Starts at 1 and grows by one per dispatched request, so each request sent to a download
        /// worker in this run gets a distinct, increasing number.
        /// </summary>
        int index = 1;
        /// <summary>
        /// Set by LoginToNVR; while false the request worker retries the login each cycle and
        /// dispatches no downloads.
        /// </summary>
        private bool isNvrOnline = false;
        private bool isSvmOnline = false;
        bool m_bPause = false;
        bool m_bReverse = false;
        bool m_bSound = false;
        /// <summary>
        /// -1 until NET_DVR_Login_V30 succeeds; the handle is then used for NET_DVR_GetDVRConfig
        /// and pushed into the download workers.
        /// </summary>
        Int32 m_lUserID = -1;
        Int32 m_lFindHandle = -1;
        Int32 m_lPlayHandle = -1;
        Int32 m_lDownHandle = -1;
        private Int64 iSelIndex = 0;
        private uint dwAChanTotalNum = 0;
        private uint dwDChanTotalNum = 0;
        public CHCNetSDK.NET_DVR_DEVICEINFO_V30 DeviceInfo;
        public CHCNetSDK.NET_DVR_IPPARACFG_V40 m_struIpParaCfgV40;
        public CHCNetSDK.NET_DVR_GET_STREAM_UNION m_unionGetStream;
        public CHCNetSDK.NET_DVR_IPCHANINFO m_struChanInfo;

        /// <summary>
        /// Keyed from 1 to the configured thread count; a worker is reused for a new request only
        /// when it is not busy.
        /// </summary>
        public Dictionary<int, BackgroundWorker> downloadThread = new Dictionary<int, BackgroundWorker>();
        public Dictionary<int, BackgroundWorker> uploadThread = new Dictionary<int, BackgroundWorker>();
        /// <summary>
        /// False makes FormClosing cancel and hide the window; only the tray Exit item sets it
        /// true.
        /// </summary>
        public bool closeFlag { get; private set; }

        /// <summary>
        /// Channel numbers by position: analog channels first, then IP channels right after them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96,
            ArraySubType = UnmanagedType.U4)]
        private int[] iChannelNum;

        #endregion

        #region Methods

        /// <summary>
        /// Load Settings Files
        /// </summary>
        public void LoadSettings()
        {
            Settings.CreateNewSettingsFile();
            Settings.Instance.Load();
            CredentialSettings.CreateNewSettingsFile();
            CredentialSettings.Instance.Load();
            TerminalSettings.LoadSettings();

            // Request files are read from the request folder and moved to the processed folder, so
            // both must exist before the first cycle.
            if (!Directory.Exists(GlobalVariables.RequestFolderPath))
                Directory.CreateDirectory(GlobalVariables.RequestFolderPath);

            if (!Directory.Exists(GlobalVariables.ProcessedFolderPath))
                Directory.CreateDirectory(GlobalVariables.ProcessedFolderPath);

            // Any exception, such as a missing video folder, ends the cleanup silently, leaving
            // the remaining files in place.
            try
            {
                // Searches every subfolder under the video path joined with ClientID and BranchID.
                var clearExpiredFiles = Directory.GetFiles(CredentialSettings.Instance.NVRVideoDirectoryPath + @"\" + Settings.Instance.ClientID + @"\" + Settings.Instance.BranchID, "*", SearchOption.AllDirectories);
                foreach (var file in clearExpiredFiles)
                {
                    var newfile = new FileInfo(file);

                    // With DaysBeforeDeletionOfLocalCopy set to 7, a file last written 8 days ago
                    // is deleted and one written 6 days ago is kept; with 0, any file written
                    // before now is deleted.
                    if (newfile.LastWriteTime < DateTime.Now.AddDays(-1 * Settings.Instance.DaysBeforeDeletionOfLocalCopy))
                    {
                        newfile.Delete();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loading of background worker threads
        /// </summary>
        public void LoadThreads()
        {
            var maxDownloadThreadCount = Settings.Instance.DownloadThreadsCount;
            var maxUploadThreadCount = Settings.Instance.UploadThreadsCount;

            // Keys start at 1; a count of 0 builds no workers, so requests stay in Requestlist
            // indefinitely.
            for (var i = 1; i <= maxDownloadThreadCount; i++)
            {
                downloadThread.Add(i, new DownloadBackgroundWorker(m_lUserID, iChannelNum));
            }

            for (var i = 1; i <= maxUploadThreadCount; i++)
            {
                uploadThread.Add(i, new UploadBackgroundWorker());
            }

            // Seconds to milliseconds, e.g. 30 gives 30000; a result below 1 makes the Timer throw
            // ArgumentOutOfRangeException.
            timerDownload.Interval = Settings.Instance.RequestInterval * 1000;
            timerDownload.Start();
        }

        /// <summary>
        /// The SVM status is online when the SVM API answers its branch list. While isSvmOnline
        /// stays false, every request cycle calls this again.
        /// </summary>
        public void CheckSVMApi()
        {
            OnUiThread(() => lblSVMStatus.Text = "SVM: " + CredentialSettings.Instance.SVMAPIHostName);
            isSvmOnline = new SVMAPI().GetBranchAndTerminalInfo();
            // Green or red reflects the answer just received, so a failed check is visible until a
            // later cycle succeeds.
            OnUiThread(() => lblSVMStatus.ForeColor = isSvmOnline ? System.Drawing.Color.Green : System.Drawing.Color.Red);
        }

        /// <summary>
        /// Runs the action on the window's thread: LoginToNVR and CheckSVMApi also run on the
        /// request worker's thread.
        /// </summary>
        private void OnUiThread(MethodInvoker action)
        {
            // Invoke blocks the calling worker until the window thread has run the action.
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        public void LoginToNVR()
        {
            OnUiThread(() => lblNVRStatus.Text = "NVR: " + CredentialSettings.Instance.NVRHostname);
            var ipAddress = CredentialSettings.Instance.NVRHostname;
            // ushort.Parse throws on a port that is empty, non-numeric or above 65535. That
            // exception escapes both the constructor and the request worker.
            var port = ushort.Parse(CredentialSettings.Instance.NVRPort);
            var userName = CredentialSettings.Instance.NVRUsername;
            var userPassword = CredentialSettings.Instance.NVRPassword;

            // Returns a user ID of 0 or more on success and fills DeviceInfo; a negative ID means
            // failure.
            m_lUserID = CHCNetSDK.NET_DVR_Login_V30(ipAddress, port, userName, userPassword, ref DeviceInfo);
            if (m_lUserID < 0)
            {
                iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                str1 = "NET_DVR_Login_V30 failed, error code= " + iLastErr;
                ActionLogger.Instance.Write(str1);
                OnUiThread(() => lblNVRStatus.ForeColor = System.Drawing.Color.Red);
                isNvrOnline = false;
                return;
            }
            ActionLogger.Instance.Write("Login Success!");
            // At startup the dictionary is still empty; on a later retry from the request worker
            // this hands the new ID to the existing workers.
            foreach (DownloadBackgroundWorker worker in downloadThread.Values)
                worker.userId = m_lUserID;
            OnUiThread(() => lblNVRStatus.ForeColor = System.Drawing.Color.Green);
            isNvrOnline = true;
            dwAChanTotalNum = DeviceInfo.byChanNum;
            // The digital channel count spans two bytes, e.g. byIPChanNum 32 and byHighDChanNum 1
            // give 32 + 256 = 288.
            dwDChanTotalNum = (uint)DeviceInfo.byIPChanNum + 256 * (uint)DeviceInfo.byHighDChanNum;
            // With IP channels the config call also reports analog enable flags; without them
            // every analog channel is listed as enabled.
            if (dwDChanTotalNum > 0)
            {
                InfoIPChannel();
            }
            else
            {
                for (i = 0; i < dwAChanTotalNum; i++)
                {
                    ListAnalogChannel(i + 1, 1);
                    // Channel number is position plus byStartChan, e.g. a start of 1 gives 1, 2, 3
                    // for three analog channels.
                    this.iChannelNum[i] = i + DeviceInfo.byStartChan;
                }
            }
        }

        public void InfoIPChannel()
        {
            uint dwSize;
            IntPtr ptrIpParaCfgV40 = new IntPtr();
            // The struct is copied into an unmanaged buffer of its own size, which the SDK
            // overwrites and which is read back on success.
            dwSize = (uint)Marshal.SizeOf(m_struIpParaCfgV40);
            ptrIpParaCfgV40 = Marshal.AllocHGlobal((Int32)dwSize);
            Marshal.StructureToPtr(m_struIpParaCfgV40, ptrIpParaCfgV40, false);
            UInt32 dwReturn = 0;
            Int32 iGroupNo = 0;    //该Demo仅获取第一组64个通道，如果设备IP通道多于64，需要按组号0~i多次调用NET_DVR_GET_IPPARACFG_V40获取

            if (!CHCNetSDK.NET_DVR_GetDVRConfig(m_lUserID, CHCNetSDK.NET_DVR_GET_IPPARACFG_V40, iGroupNo, ptrIpParaCfgV40,
                    dwSize, ref dwReturn))
            {
                // On failure iChannelNum is left unchanged and the error is shown in a message box
                // on the window thread.
                iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                str1 = "NET_DVR_GET_IPPARACFG_V40 failed, error code= " + iLastErr;
                OnUiThread(() => MessageBox.Show(str1));
            }
            else
            {
                //列出模拟通道
                m_struIpParaCfgV40 =
                    (CHCNetSDK.NET_DVR_IPPARACFG_V40)Marshal.PtrToStructure(ptrIpParaCfgV40,
                        typeof(CHCNetSDK.NET_DVR_IPPARACFG_V40));
                for (i = 0; i < dwAChanTotalNum; i++)
                {
                    // Each analog channel's enable byte from the config decides its listed status.
                    ListAnalogChannel(i + 1, m_struIpParaCfgV40.byAnalogChanEnable[i]);
                    this.iChannelNum[i] = i + DeviceInfo.byStartChan;
                }

                //列出IP通道
                uint dwChanNum = 64;
                // Caps the IP channels read at 64, e.g. 288 becomes 64 and 16 stays 16.
                if (dwDChanTotalNum < 64)
                {
                    dwChanNum = dwDChanTotalNum;
                }

                for (i = 0; i < dwChanNum; i++)
                {
                    // IP entries start after the analog ones: with 4 analog channels and
                    // dwStartDChan 33, index 4 holds 33 and index 5 holds 34.
                    this.iChannelNum[i + (int)dwAChanTotalNum] = i + (int)m_struIpParaCfgV40.dwStartDChan;
                    byte byStreamType;
                    byStreamType = m_struIpParaCfgV40.struStreamMode[i].byGetStreamType;
                    m_unionGetStream = m_struIpParaCfgV40.struStreamMode[i].uGetStream;

                    // Only stream type 0 is read as channel info; other types are not listed but
                    // their channel numbers are still stored above.
                    switch (byStreamType)
                    {
                        case 0:
                            // The union is reinterpreted by marshalling it into a buffer and
                            // reading it back as NET_DVR_IPCHANINFO.
                            dwSize = (uint)Marshal.SizeOf(m_unionGetStream);

                            IntPtr ptrChanInfo = new IntPtr();
                            ptrChanInfo = Marshal.AllocHGlobal((Int32)dwSize);
                            Marshal.StructureToPtr(m_unionGetStream, ptrChanInfo, false);
                            m_struChanInfo =
                                (CHCNetSDK.NET_DVR_IPCHANINFO)Marshal.PtrToStructure(ptrChanInfo,
                                    typeof(CHCNetSDK.NET_DVR_IPCHANINFO));
                            ListIPChannel(i + 1, m_struChanInfo.byEnable, m_struChanInfo.byIPID);

                            Marshal.FreeHGlobal(ptrChanInfo);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Freed on both the failure and the success branch.
            Marshal.FreeHGlobal(ptrIpParaCfgV40);
        }

        public void ListIPChannel(Int32 iChanNo, byte byOnline, byte byIPID)
        {
            // Results go into the shared str1 and str2 fields, overwritten on each call, while
            // m_lTree counts channels listed.
            str1 = string.Format("IPCamera {0}", iChanNo);
            m_lTree++;
            // An IP ID of 0 gives "X" before the online flag is looked at.
            if (byIPID == 0)
            {
                str2 = "X";
                return;
            }

            if (byOnline == 0)
            {
                str2 = "offline";
                return;
            }

            str2 = "online";
        }

        public void ListAnalogChannel(Int32 iChanNo, byte byEnable)
        {
            // Same pattern as ListIPChannel, with the enable byte choosing between the two labels.
            str1 = string.Format("Camera {0}", iChanNo);
            m_lTree++;
            if (byEnable == 0)
            {
                str2 = "Disabled";
                return;
            }

            str2 = "Enabled";
        }
        #endregion

        #region Event Handlers

        private void timerDownload_Tick(object sender, EventArgs e)
        {
            // The IsBusy check skips a tick while the previous cycle runs, since RunWorkerAsync on
            // a busy worker throws InvalidOperationException.
            if (!requestBackgroundWorker.IsBusy) requestBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        ///     Refreshes Queue List
        /// </summary>
        private void RefreshQueueList()
        {
            // Clears the list then rebuilds it from the shared queue, so rows reflect
            // GlobalVariables.QueueList as of this cycle.
            if (lvQueueList.InvokeRequired)
                lvQueueList.Invoke(new MethodInvoker(() => { lvQueueList.Items.Clear(); }));
            else
                lvQueueList.Items.Clear();

            // The copy gives new ListViewItem objects on each refresh, so items in the shared
            // queue are never attached to the control.
            var queueList = DeepCopy(GlobalVariables.QueueList);

            if (queueList.Count > 0)
                foreach (var item in queueList)
                    if (lvQueueList.InvokeRequired)
                        lvQueueList.Invoke(new MethodInvoker(() => { this.lvQueueList.Items.Add(item); }));
                    else
                        lvQueueList.Items.Add(item);
        }

        public static T DeepCopy<T>(T item)
        {
            // Serializing into memory and back yields an independent object graph; a type that is
            // not serializable makes Serialize throw.
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, item);
            // Serialize leaves the stream at its end, so it is rewound before Deserialize reads
            // it.
            stream.Seek(0, SeekOrigin.Begin);
            var result = (T)formatter.Deserialize(stream);
            stream.Close();
            return result;
        }

        ///<summary>
        ///Function to pings a host
        ///</summary>
        ///<param name = "nameOrAddress">The IP Address or hostname to be pinged</param>
        ///<returns></returns>
        public static bool PingHost(string nameOrAddress)
        {
            try
            {
                // True only for a Success status; a timeout returns false. Only PingException is
                // caught, so a null or empty host throws to the caller.
                using (var ping = new Ping())
                {
                    var reply = ping.Send(nameOrAddress);
                    return reply.Status == IPStatus.Success;
                }
            }
            catch (PingException)
            {
                return false;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!closeFlag)
            {
                // Cancelling keeps the process and its timer running with only the tray icon
                // visible.
                e.Cancel = true;

                this.Hide();
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Show();
            BringToFront();
            Focus();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Show();
            // The flag is set before Close so FormClosing lets the close through; disposing the
            // form then lets the Disposed handler attached at startup exit the application.
            closeFlag = true;
            Close();
        }

        private void requestBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a background thread; every control access in this cycle goes through
            // Invoke.
            RefreshQueueList();
            if (!isSvmOnline)
            {
                CheckSVMApi();
            }
            if (!isNvrOnline)
            {
                LoginToNVR();
            }

            // Only .json files directly in the request folder are read, not subfolders.
            var requestFiles = Directory.GetFiles(GlobalVariables.RequestFolderPath, "*.json").ToList();

            if (requestFiles.Count > 0)
                foreach (var file in requestFiles)
                    try
                    {
                        var jsonstring = File.ReadAllText(file);
                        // An empty list is replaced by the parsed list; otherwise the parsed
                        // requests are appended.
                        if (GlobalVariables.Requestlist.Count == 0)
                            GlobalVariables.Requestlist = JsonConvert.DeserializeObject<List<RequestDetails>>(jsonstring);
                        else
                            GlobalVariables.Requestlist.AddRange(JsonConvert.DeserializeObject<List<RequestDetails>>(jsonstring));

                        // The path is turned into the processed path by replacing every "Requests"
                        // in the full path, and a processed file of the same name is replaced. A
                        // file that fails to parse is not moved, so it is retried on every tick.
                        File.Delete(file.Replace("Requests", "Processed"));
                        File.Move(file, file.Replace("Requests", "Processed"));
                    }
                    catch (Exception exception)
                    {
                        ActionLogger.Instance.Write("Having problem when deserializing json. ERROR => " + exception.Message +
                                                    " STACKTRACE => " + exception.StackTrace);
                    }

            if (GlobalVariables.UploadQueue.Count > 0)
            {
                // The queue is cloned because entries are removed inside the loop, and removing
                // from a dictionary being enumerated throws.
                var cloneUploadQueues = new Dictionary<int, string[]>(GlobalVariables.UploadQueue);

                // Each upload goes to the first idle worker and leaves the queue; uploads with no
                // idle worker wait for the next cycle.
                foreach (var upload in cloneUploadQueues)
                    foreach (var worker in uploadThread)
                        if (!worker.Value.IsBusy)
                        {
                            worker.Value.RunWorkerAsync(upload);
                            GlobalVariables.UploadQueue.Remove(upload.Key);
                            break;
                        }
            }

            // Cloned for the same reason: dispatched requests are removed from Requestlist inside
            // the loop.
            var cloneRequestList = new List<RequestDetails>(GlobalVariables.Requestlist);

            foreach (var details in cloneRequestList)
            {
                // Dispatching stops as soon as the NVR is offline, keeping the rest for a cycle
                // after a successful login.
                if (!isNvrOnline)
                {
                    return;
                }
                // A request with no idle download worker stays in Requestlist and is retried on
                // the next tick.
                foreach (var worker in downloadThread)
                    if (!worker.Value.IsBusy)
                    {
                        var nvrRequestInfo = new NVRRequestInfo(
                            details.start_time,
                            details.end_time,
                            Settings.Instance.ClientID,
                            Settings.Instance.BranchID,
                            details.terminal_number,
                            details.event_id,
                            details.or_number,
                            index);

                        worker.Value.RunWorkerAsync(nvrRequestInfo);

                        var lv = new ListViewItem(details.terminal_number);
                        // A terminal with no match gets an empty camera name; a non-numeric
                        // terminal number makes Convert.ToInt32 throw, ending this cycle.
                        lv.SubItems.Add(GlobalVariables.TerminalList
                            .Find(x => x.TerminalNo == Convert.ToInt32(details.terminal_number))?.CameraName ?? "");
                        lv.SubItems.Add(string.Format("{0}", details.start_time));
                        lv.SubItems.Add(string.Format("{0}", details.end_time));
                        lv.SubItems.Add("Downloading");
                        // The row with status "Downloading" appears in the list at the next
                        // cycle's refresh.
                        GlobalVariables.QueueList.Add(lv);

                        // Removed only after a worker took it, so undispatched requests are kept.
                        GlobalVariables.Requestlist.Remove(details);
                        index++;
                        break;
                    }
            }
        }

        /// <summary>
        ///     Check for Updates
        /// </summary>
        public void CheckForUpdates()
        {
            var frmLoad = new frmLoad("Checking for Updates...");
            // The check runs in the DoWork handler of the loading form's BackgroundWorker, while
            // ShowDialog below blocks this thread.
            frmLoad.BackgroundWorker.DoWork += (sender1, e1) =>
            {
                using (var Updater = new AppUpdater())
                {
                    Updater.ForceUpdate = true;
                    Updater.ManualUpdate = true;
                    Updater.Url = Settings.Instance.UpdaterUrl;
                    Updater.ClientId = Settings.Instance.UpdaterClientId;
                    Updater.ClientSecret = Settings.Instance.UpdaterClientSecret;
                    Updater.DbVersion = new Version("1.0.0");

                    // Any exception from the check or update start is logged and not rethrown, so
                    // startup continues.
                    try
                    {
                        if (Updater.CheckForUpdates())
                        {
                            ActionLogger.Instance.Write("Updates available. Updating SVM");
                            if (!Updater.Start())
                                ActionLogger.Instance.Write(
                                    "Update failed. Please check your internet connection and try again.");
                        }
                        else
                        {
                            ActionLogger.Instance.Write("No Updates Available");
                        }
                    }
                    catch (Exception)
                    {
                        ActionLogger.Instance.Write(
                            "Checking for Update failed. Please check your internet connection and try again.");
                    }
                }
            };
            frmLoad.ShowDialog();
            // The dialog is disposed only after ShowDialog returns.
            frmLoad.Dispose();
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // components owns the timer, tray icon and context menu, so disposing it also stops
            // the timer and removes the tray icon.
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring: timer tick, request worker DoWork, FormClosing, tray
        /// double-click and the Exit item; the timer is started later by LoadThreads, and the
        /// version label text is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.timerDownload = new System.Windows.Forms.Timer(this.components);
            this.lvQueueList = new System.Windows.Forms.ListView();
            this.col_POS = new System.Windows.Forms.ColumnHeader();
            this.col_CAMERA = new System.Windows.Forms.ColumnHeader();
            this.col_START = new System.Windows.Forms.ColumnHeader();
            this.col_END = new System.Windows.Forms.ColumnHeader();
            this.col_STATUS = new System.Windows.Forms.ColumnHeader();
            this.lblNVRStatus = new System.Windows.Forms.Label();
            this.lblSVMStatus = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.requestBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerDownload
            // 
            this.timerDownload.Tick += new System.EventHandler(this.timerDownload_Tick);
            // 
            // lvQueueList
            // 
            this.lvQueueList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_POS,
            this.col_CAMERA,
            this.col_START,
            this.col_END,
            this.col_STATUS});
            this.lvQueueList.HideSelection = false;
            this.lvQueueList.Location = new System.Drawing.Point(12, 12);
            this.lvQueueList.Name = "lvQueueList";
            this.lvQueueList.Size = new System.Drawing.Size(567, 193);
            this.lvQueueList.TabIndex = 64;
            this.lvQueueList.UseCompatibleStateImageBehavior = false;
            this.lvQueueList.View = System.Windows.Forms.View.Details;
            // 
            // col_POS
            // 
            this.col_POS.Text = "POS";
            this.col_POS.Width = 50;
            // 
            // col_CAMERA
            // 
            this.col_CAMERA.Text = "CAMERA";
            this.col_CAMERA.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.col_CAMERA.Width = 100;
            // 
            // col_START
            // 
            this.col_START.Text = "START";
            this.col_START.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.col_START.Width = 150;
            // 
            // col_END
            // 
            this.col_END.Text = "END";
            this.col_END.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.col_END.Width = 150;
            // 
            // col_STATUS
            // 
            this.col_STATUS.Text = "STATUS";
            this.col_STATUS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.col_STATUS.Width = 100;
            // 
            // lblNVRStatus
            // 
            this.lblNVRStatus.AutoSize = true;
            this.lblNVRStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblNVRStatus.Location = new System.Drawing.Point(216, 208);
            this.lblNVRStatus.Name = "lblNVRStatus";
            this.lblNVRStatus.Size = new System.Drawing.Size(45, 17);
            this.lblNVRStatus.TabIndex = 65;
            this.lblNVRStatus.Text = "NVR: ";
            // 
            // lblSVMStatus
            // 
            this.lblSVMStatus.AutoSize = true;
            this.lblSVMStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblSVMStatus.Location = new System.Drawing.Point(12, 208);
            this.lblSVMStatus.Name = "lblSVMStatus";
            this.lblSVMStatus.Size = new System.Drawing.Size(41, 17);
            this.lblSVMStatus.TabIndex = 66;
            this.lblSVMStatus.Text = "SVM:";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblVersion.Location = new System.Drawing.Point(432, 208);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(129, 17);
            this.lblVersion.TabIndex = 67;
            this.lblVersion.Text = "VERSION: 1.0.10.0";
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this._contextMenuStrip;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "SVM - Video Downloader";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this._contextMenuStrip.Name = "contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(94, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // requestBackgroundWorker
            // 
            this.requestBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.requestBackgroundWorker_DoWork);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(591, 234);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblSVMStatus);
            this.Controls.Add(this.lblNVRStatus);
            this.Controls.Add(this.lvQueueList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SVM - Video Downloader";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Interval and start come from LoadThreads; each tick only starts the request worker.
        /// </summary>
        private Timer timerDownload;
        private ListView lvQueueList;
        private ColumnHeader col_POS;
        private ColumnHeader col_CAMERA;
        private ColumnHeader col_START;
        private ColumnHeader col_END;
        private ColumnHeader col_STATUS;
        private Label lblNVRStatus;
        private Label lblSVMStatus;
        private Label lblVersion;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem exitToolStripMenuItem;
        private BackgroundWorker requestBackgroundWorker;

        #endregion
    }
}
