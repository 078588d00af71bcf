/*
 * End-to-end xUnit tests of the SVM program against a local HTTP server run from server.py.
 * ServerFixture starts that server with python3 on a free loopback port and gives it a temporary
 * data folder; before each test, the test class constructor writes settings files pointing at the
 * server and clears the shared queues. Tests either build MainForm directly or run Program.Main on
 * the test thread through RunProgram, drive the message loop with Pump, and read results from the
 * log, the registry, GlobalVariables and private members reached by reflection. Parallel runs are
 * turned off because every test shares static state, the settings files, the log and the named
 * mutex.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using SVM;
using SVM.Entities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The stand-in server of stubs/, on a free port of 127.0.0.1, with its own data folder.</summary>
public class ServerFixture : IDisposable
{
    /// <summary>
    /// A new folder under the temp path for each fixture, so uploads and version files from
    /// separate runs never mix.
    /// </summary>
    public readonly string Data = Path.Combine(Path.GetTempPath(), "svm-tests-" + Guid.NewGuid().ToString("N"));
    public readonly int Port;
    readonly Process server;

    public ServerFixture()
    {
        // Binding to port 0 makes the OS pick a free port, which is read and then handed to the
        // server once the listener stops.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Directory.CreateDirectory(Path.Combine(Data, "update"));
        // Standard error is redirected and read asynchronously so the server's output cannot fill
        // the pipe.
        server = Process.Start(new ProcessStartInfo("python3", $"server.py {Port} {Data}") { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
        server.BeginErrorReadLine();
        // Waits at most 100 × 100 ms, that is 10 seconds, for the port to accept connections; if
        // it never does, the fixture goes on and the tests fail later.
        for (var i = 0; i < 100 && !Answers(); i++) Thread.Sleep(100);
    }

    bool Answers()
    {
        // A successful TCP connect counts as ready; no HTTP request is sent.
        try { using (new TcpClient("127.0.0.1", Port)) return true; }
        catch (SocketException) { return false; }
    }

    public string File(string path) => Path.Combine(Data, path);

    public void Dispose()
    {
        // The server is ended before its data folder is deleted.
        server.Kill();
        Directory.Delete(Data, true);
    }
}

public class SvmTests : IClassFixture<ServerFixture>
{
    static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
    readonly ServerFixture server;

    /// <summary>Before each test: settings that point at the stand-in server, and empty queues.</summary>
    public SvmTests(ServerFixture server)
    {
        this.server = server;
        // The svm folder plays the bucket named by the default S3BucketName; one test deletes it
        // to make uploads fail.
        Directory.CreateDirectory(server.File("svm"));
        System.IO.File.WriteAllText(server.File("update/version.txt"), "0.0.0.1");
        System.IO.File.Copy(Path.Combine(Base, "branches"), server.File("branches"), true);
        // Makes sure the Run key exists so tests can open it for writing.
        Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
        // TerminalSettings.json is not rewritten below, so deleting it makes the program write its
        // two default terminals.
        foreach (var file in new[] { Settings.FilePath, CredentialSettings.FilePath, TerminalSettings.FilePath })
            System.IO.File.Delete(file);
        // An interval of 1 makes the program check the Requests folder every second, which keeps
        // Pump waits short.
        Save(new Settings { RequestInterval = 1, UpdaterUrl = $"http://127.0.0.1:{server.Port}/update/version.txt" }, Settings.FilePath);
        Save(new CredentialSettings { S3HostName = $"http://127.0.0.1:{server.Port}", SVMAPIHostName = $"127.0.0.1:{server.Port}/branches" }, CredentialSettings.FilePath);
        // These collections are static, so rows and uploads left by an earlier test would
        // otherwise shift the queue indexes.
        GlobalVariables.QueueList.Clear();
        GlobalVariables.Requestlist.Clear();
        GlobalVariables.UploadQueue.Clear();
    }

    static void Save(object settings, string path) => System.IO.File.WriteAllText(path, JsonConvert.SerializeObject(settings));

    /// <summary>
    /// Tests record the log's length first and then read, through LogSince, only what was appended
    /// after it.
    /// </summary>
    static long LogLength() => System.IO.File.Exists(ActionLogger.Instance.FilePath) ? new FileInfo(ActionLogger.Instance.FilePath).Length : 0;

    static string LogSince(long length)
    {
        // FileShare.ReadWrite lets the log be read even while the program is appending to it.
        using (var stream = new FileStream(ActionLogger.Instance.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            stream.Position = length;
            return new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>
    /// Reads a private instance field by name; a wrong name yields a null FieldInfo and throws.
    /// </summary>
    static T Get<T>(object form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    static void Call(object form, string name, params object[] args) =>
        form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(form, args);

    /// <summary>Runs the window's message loop until the condition holds, at most 30 seconds.</summary>
    static void Pump(Func<bool> done)
    {
        var watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < 30)
        {
            // DoEvents handles queued window messages, including work the program sends to the
            // window thread and the workers' completion callbacks.
            Application.DoEvents();
            Thread.Sleep(50);
        }
        // Checks once more after the loop, so a 30-second timeout fails the test instead of
        // returning quietly.
        Assert.True(done());
    }

    static string[] Statuses() => GlobalVariables.QueueList.Select(row => row.SubItems[4].Text).ToArray();

    /// <summary>
    /// Program and its Main are not public, so Main is found by reflection in SVM's assembly.
    /// </summary>
    static readonly MethodInfo Main = typeof(MainForm).Assembly.GetType("SVM.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>
    /// Runs Program.Main on this thread; once its main window shows, does what the test asks
    /// there, then leaves through the tray's Exit.
    /// </summary>
    static MainForm RunProgram(Action<MainForm> whileOpen)
    {
        MainForm form = null;
        EventHandler idle = null;
        // Idle fires once Main's message loop runs; the handler waits for a visible MainForm,
        // unhooks itself so it acts only once, then calls the tray's Exit handler even when the
        // test's action throws, which lets Main return.
        idle = (sender, e) =>
        {
            form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible && !f.IsDisposed);
            if (form == null) return;
            Application.Idle -= idle;
            try { whileOpen(form); }
            finally { Call(form, "exitToolStripMenuItem_Click", null, EventArgs.Empty); }
        };
        Application.Idle += idle;
        // Blocks until Main's message loop ends after Exit.
        Main.Invoke(null, null);
        // Main never releases the product's mutex (the process ends after it); this thread still
        // owns it, so it is released here for the next start in this process.
        using (var mutex = new Mutex(false, "SVM"))
            mutex.ReleaseMutex();
        // The form returned is already closed, so callers can check its state after exit.
        return form;
    }

    [Fact]
    public void StartWritesTheRunValueAndOpensTheMainWindow()
    {
        // The Run value is removed first, so the later assertion shows that this start wrote it.
        using (var run = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
            run.DeleteValue("SVM", false);
        var log = LogLength();
        string version = null, nvr = null;
        RunProgram(form =>
        {
            version = form.Controls["lblVersion"].Text;
            nvr = form.Controls["lblNVRStatus"].Text;
        });

        using (var run = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
            Assert.Equal(Path.Combine(Base, "SVM.exe"), run.GetValue("SVM"));
        using (var svm = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SVM"))
            Assert.Equal(new object[] { "SVM", "1.0.10.0" }, new[] { svm.GetValue("Name"), svm.GetValue("Version") });
        Assert.Equal("VERSION: 1.0.10.0", version);
        Assert.Equal("NVR: 127.0.0.1", nvr);
        Assert.Contains("No Updates Available", LogSince(log));
    }

    [Fact]
    public void ASecondInstanceIsRefused()
    {
        var log = LogLength();
        using (var held = new ManualResetEvent(false))
        using (var release = new ManualResetEvent(false))
        {
            // The mutex is held on another thread because a Windows mutex can be taken again by
            // the thread that owns it, and Main would then not be refused.
            var holder = new Thread(() =>
            {
                using (var mutex = new Mutex(false, "SVM"))
                {
                    mutex.WaitOne();
                    held.Set();
                    release.WaitOne();
                    mutex.ReleaseMutex();
                }
            });
            holder.Start();
            held.WaitOne();
            // Returns without opening a window because the mutex is held elsewhere.
            Main.Invoke(null, null);
            release.Set();
            holder.Join();
        }
        Assert.Contains("SVM is already open.", LogSince(log));
        Assert.Empty(Application.OpenForms.OfType<MainForm>());
    }

    [Fact]
    public void FirstStartWritesTheSettingsAndSweepsOldLocalCopies()
    {
        foreach (var file in new[] { Settings.FilePath, CredentialSettings.FilePath, TerminalSettings.FilePath })
            System.IO.File.Delete(file);
        foreach (var folder in new[] { GlobalVariables.RequestFolderPath, GlobalVariables.ProcessedFolderPath })
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        // The default video folder with client 1 and branch 1 below it, where downloads for those
        // IDs are written.
        var videos = Path.Combine(new CredentialSettings().NVRVideoDirectoryPath, "1", "1");
        Directory.CreateDirectory(videos);
        var old = Path.Combine(videos, "old.mp4");
        var recent = Path.Combine(videos, "recent.mp4");
        System.IO.File.WriteAllText(old, "");
        System.IO.File.WriteAllText(recent, "");
        // Eight days is past the default seven-day retention and six days is not, so constructing
        // MainForm should delete only old.mp4.
        System.IO.File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
        System.IO.File.SetLastWriteTime(recent, DateTime.Now.AddDays(-6));

        // Only the constructor runs here, with no message loop, and it alone must do the
        // first-start work.
        using (new MainForm())
        {
            Assert.True(System.IO.File.Exists(Settings.FilePath) && System.IO.File.Exists(CredentialSettings.FilePath) && System.IO.File.Exists(TerminalSettings.FilePath));
            Assert.True(Directory.Exists(GlobalVariables.RequestFolderPath) && Directory.Exists(GlobalVariables.ProcessedFolderPath));
            Assert.Equal(7, Settings.Instance.DaysBeforeDeletionOfLocalCopy);
            Assert.Equal(new[] { 1, 2 }, GlobalVariables.TerminalList.Select(t => t.TerminalNo));
            Assert.False(System.IO.File.Exists(old));
            Assert.True(System.IO.File.Exists(recent));
        }
    }

    [Fact]
    public void UpdateCheckTellsWhetherTheServerHasANewerVersion()
    {
        using (var form = new MainForm())
        {
            var log = LogLength();
            System.IO.File.WriteAllText(server.File("update/version.txt"), "999.0.0.0");
            form.CheckForUpdates();
            Assert.Contains("Updates available. Updating SVM", LogSince(log));

            log = LogLength();
            // Port 9 on loopback has no listener here, so the request fails and the failure is
            // logged rather than thrown.
            Settings.Instance.UpdaterUrl = "http://127.0.0.1:9/version.txt";
            form.CheckForUpdates();
            Assert.Contains("Checking for Update failed.", LogSince(log));
            // A failed check must not also log that no updates are available.
            Assert.DoesNotContain("No Updates Available", LogSince(log));
        }
    }

    [Fact]
    public void NvrLoginFillsTheChannelsOrShowsTheRefusal()
    {
        using (var form = new MainForm())
        {
            Assert.Equal(System.Drawing.Color.Green, form.Controls["lblNVRStatus"].ForeColor);
            // Analog channels 1 and 2 come first, then IP channels 33 and 34 as CHCNetSDK reports
            // them, and the fifth slot stays 0.
            Assert.Equal(new[] { 1, 2, 33, 34, 0 }, Get<int[]>(form, "iChannelNum").Take(5));
        }

        // An empty password makes CHCNetSDK refuse the login with error code 1.
        Save(new CredentialSettings { NVRPassword = "", S3HostName = $"http://127.0.0.1:{server.Port}" }, CredentialSettings.FilePath);
        var log = LogLength();
        using (var form = new MainForm())
        {
            Assert.Equal(System.Drawing.Color.Red, form.Controls["lblNVRStatus"].ForeColor);
            Assert.Contains("NET_DVR_Login_V30 failed, error code= 1", LogSince(log));
        }

        // Refused at the start, the login succeeds on a later tick: the label turns green on the
        // window's thread and the download workers use the new login.
        var offThread = true;
        RunProgram(form =>
        {
            var label = form.Controls["lblNVRStatus"];
            // Records whether the colour changed off the window's thread; the last change decides
            // the result.
            label.ForeColorChanged += (sender, e) => offThread = label.InvokeRequired;
            CredentialSettings.Instance.NVRPassword = "admin";
            // This request can only reach Done if its download uses a working login.
            System.IO.File.WriteAllText(Path.Combine(GlobalVariables.RequestFolderPath, "late.json"),
                @"[{""event_id"": 1001, ""or_number"": ""OR-9"", ""start_time"": ""2026-12-14T09:00:00"", ""end_time"": ""2026-12-14T09:01:00"", ""branch_id"": ""1"", ""terminal_number"": ""1""}]");
            Pump(() => Statuses().SequenceEqual(new[] { "Done" }));
            Assert.Equal(System.Drawing.Color.Green, label.ForeColor);
        });
        Assert.False(offThread);
    }

    [Fact]
    public void RequestsAreDownloadedAndUploadedAndRetriedWhenTheBucketIsMissing()
    {
        // Terminal 1 has Camera 1, the first channel (1); terminal 2 has Camera 3, the third
        // channel (33).
        const string requests = @"[
            {""event_id"": 1001, ""or_number"": ""OR-1"", ""start_time"": ""2026-12-14T09:00:00"", ""end_time"": ""2026-12-14T09:01:00"", ""branch_id"": ""1"", ""terminal_number"": ""1""},
            {""event_id"": 1004, ""or_number"": ""OR-2"", ""start_time"": ""2026-12-14T10:00:00"", ""end_time"": ""2026-12-14T10:02:00"", ""branch_id"": ""1"", ""terminal_number"": ""2""}]";
        using (var form = new MainForm())
        {
            // A processed file of the same name, from an earlier request, is replaced.
            System.IO.File.WriteAllText(Path.Combine(GlobalVariables.ProcessedFolderPath, "two.json"), "[]");
            System.IO.File.WriteAllText(Path.Combine(GlobalVariables.RequestFolderPath, "two.json"), requests);
            Pump(() => Statuses().Length == 2 && Statuses().All(s => s == "Done"));
            // The processed copy keeps the request file's text unchanged and overwrites the older
            // "[]".
            Assert.Equal(requests, System.IO.File.ReadAllText(Path.Combine(GlobalVariables.ProcessedFolderPath, "two.json")));
            Assert.False(System.IO.File.Exists(Path.Combine(GlobalVariables.RequestFolderPath, "two.json")));
            // The dates are expected as month/day/year with a 24-hour clock.
            Assert.Equal(new[] { "1", "Camera 1", "12/14/2026 09:00:00", "12/14/2026 09:01:00" },
                GlobalVariables.QueueList[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text));
            Assert.Equal("IPCamera 1", GlobalVariables.QueueList[1].SubItems[1].Text);
            // Camera 3 resolves to channel 33, and CHCNetSDK writes that channel and the time
            // range into the file that gets uploaded.
            var uploaded = server.File("svm/demo/1/1/2_OR-2_RefundTransaction_20261214100000.mp4");
            Assert.Equal("Placeholder clip of channel 33 from 2026-12-14 10:00:00 to 2026-12-14 10:02:00\n", System.IO.File.ReadAllText(uploaded));

            // With the bucket folder gone, the next upload fails and the third row turns Failed.
            Directory.Delete(server.File("svm"), true);
            // Cutting at the first "}," keeps only the first request, and the added "]" closes the
            // array.
            System.IO.File.WriteAllText(Path.Combine(GlobalVariables.RequestFolderPath, "one.json"), requests.Substring(0, requests.IndexOf("},") + 1) + "]");
            Pump(() => Statuses().Length == 3 && Statuses()[2] == "Failed");
            // Once the folder exists again, a later retry can succeed and turn the row from Failed
            // to Done.
            Directory.CreateDirectory(server.File("svm"));
            Pump(() => Statuses()[2] == "Done");
            Assert.True(System.IO.File.Exists(server.File("svm/demo/1/1/1_OR-1_CreateTransaction_20261214090000.mp4")));
        }
    }

    [Fact]
    public void ADownloadFromAChannelTheNvrLacksFails()
    {
        // Camera 5 picks the fifth channel slot, which holds 0, so NET_DVR_GetFileByTime_V40
        // refuses it with error 4.
        System.IO.File.WriteAllText(TerminalSettings.FilePath, @"[{""TerminalNo"": 7, ""CameraName"": ""None"", ""Camera"": 5}]");
        var log = LogLength();
        using (var form = new MainForm())
        {
            System.IO.File.WriteAllText(Path.Combine(GlobalVariables.RequestFolderPath, "seven.json"),
                @"[{""event_id"": 3001, ""or_number"": ""OR-7"", ""start_time"": ""2026-12-14T09:00:00"", ""end_time"": ""2026-12-14T09:01:00"", ""branch_id"": ""1"", ""terminal_number"": ""7""}]");
            Pump(() => Statuses().SequenceEqual(new[] { "Failed" }));
            Assert.Contains("NET_DVR_GetFileByTime_V40 failed, error code= 4", LogSince(log));
        }
    }

    [Fact]
    public void ClosingHidesToTheTrayAndExitEndsTheProgram()
    {
        var log = LogLength();
        bool hidden = false, disposedWhenHidden = true, shownAgain = false;
        var closed = RunProgram(form =>
        {
            // Close should only hide the form to the tray, not dispose it.
            form.Close();
            hidden = !form.Visible;
            disposedWhenHidden = form.IsDisposed;
            // The tray icon's double-click handler is called directly to show the window again.
            Call(form, "notifyIcon_MouseDoubleClick", null, null);
            shownAgain = form.Visible;
        });
        Assert.True(hidden && !disposedWhenHidden && shownAgain);
        // Only the tray's Exit, which RunProgram calls, disposes the form.
        Assert.True(closed.IsDisposed);
        Assert.Contains("Exiting SVM", LogSince(log));
    }

    [Fact]
    public void SvmApiAnsweringItsBranchListIsOnlineAndNotCheckedAgain()
    {
        var log = LogLength();
        using (var form = new MainForm())
        {
            Assert.Equal(System.Drawing.Color.Green, form.Controls["lblSVMStatus"].ForeColor);
            Assert.True(Get<bool>(form, "isSvmOnline"));
            // An empty object is not a branch list, so any new check would fail; the label staying
            // green and the log having no Branch line show that no check was made.
            System.IO.File.WriteAllText(server.File("branches"), "{}");
            System.IO.File.WriteAllText(Path.Combine(GlobalVariables.RequestFolderPath, "tick.json"), "[]");
            // The request file being moved away shows that a timer tick has run.
            Pump(() => !System.IO.File.Exists(Path.Combine(GlobalVariables.RequestFolderPath, "tick.json")));
            Assert.Equal(System.Drawing.Color.Green, form.Controls["lblSVMStatus"].ForeColor);
        }
        Assert.DoesNotContain("Branch", LogSince(log));
    }

    [Fact]
    public void SvmApiIsOfflineWithoutABranchList()
    {
        using (var form = new MainForm())
        {
            // A JSON object, not a list, cannot be read as the branch list.
            const string answer = @"{""branch_id"": 1}";
            System.IO.File.WriteAllText(server.File("branches"), answer);
            var log = LogLength();
            form.CheckSVMApi();
            Assert.Contains("Unable to Deserialize Branch list", LogSince(log));
            Assert.Contains(answer, LogSince(log));
            Assert.Equal(System.Drawing.Color.Red, form.Controls["lblSVMStatus"].ForeColor);
            Assert.False(Get<bool>(form, "isSvmOnline"));

            // Nothing listens on port 9, so the HTTP request itself fails.
            CredentialSettings.Instance.SVMAPIHostName = "127.0.0.1:9/branches";
            var before = LogLength();
            form.CheckSVMApi();
            Assert.Contains("Failed to get Branch And Terminal Info", LogSince(before));
            Assert.Equal(System.Drawing.Color.Red, form.Controls["lblSVMStatus"].ForeColor);
        }

        // Offline at the start, online on a later tick: the label turns green on the window's thread.
        var offThread = true;
        RunProgram(form =>
        {
            var label = form.Controls["lblSVMStatus"];
            label.ForeColorChanged += (sender, e) => offThread = label.InvokeRequired;
            System.IO.File.Copy(Path.Combine(Base, "branches"), server.File("branches"), true);
            // Once the branch file is restored, a timer tick can bring the API online.
            Pump(() => label.ForeColor == System.Drawing.Color.Green);
        });
        Assert.False(offThread);
    }

    [Fact]
    public void TheLibrariesAreEmbeddedInSvmExeAndLoadThroughTheLoader()
    {
        // The program's build output, four folders up from the test output.
        var output = Path.Combine(Base, "../../../../src/SVM/bin/Debug/net48");
        // None of the libraries may sit beside SVM.exe, so they can only be loaded from what the
        // exe carries.
        Assert.All(LoaderDomain.Libraries, name => Assert.False(System.IO.File.Exists(Path.Combine(output, name + ".dll"))));
        var folder = Path.Combine(Path.GetTempPath(), "svm-loader-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        System.IO.File.Copy(Path.Combine(output, "SVM.exe"), Path.Combine(folder, "SVM.exe"));
        System.IO.File.Copy(typeof(LoaderDomain).Assembly.Location, Path.Combine(folder, "Tests.dll"));
        // A separate AppDomain based in the temp folder can find only SVM.exe and the test
        // assembly.
        var domain = AppDomain.CreateDomain("loader", null, new AppDomainSetup { ApplicationBase = folder });
        try
        {
            domain.DoCallBack(LoaderDomain.LoadLibraries);
            // The loaded names travel back as domain data, because the callback cannot return a
            // value.
            Assert.Equal(string.Join(",", LoaderDomain.Libraries), domain.GetData("loaded"));
        }
        finally
        {
            AppDomain.Unload(domain);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void PingHostAnswersForLoopback()
    {
        // Loopback should answer with no outside network needed.
        Assert.True(MainForm.PingHost("127.0.0.1"));
    }
}

/// <summary>Runs in a domain that holds SVM.exe and none of the libraries it embeds.</summary>
static class LoaderDomain
{
    public static readonly string[] Libraries = { "Newtonsoft.Json", "RestSharp", "ApplicationUpdater", "esdk_obs_.net_standard" };

    public static void LoadLibraries()
    {
        // The Costura loader is attached by reflection; after that, each Assembly.Load call for a
        // library is resolved from resources embedded in SVM.exe.
        Assembly.Load("SVM").GetType("Costura.AssemblyLoader").GetMethod("Attach").Invoke(null, null);
        AppDomain.CurrentDomain.SetData("loaded", string.Join(",", Libraries.Select(name => Assembly.Load(name).GetName().Name)));
    }
}
