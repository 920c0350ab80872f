/*
 * Runs WebUpdateDlg's private Update method directly against files in the program folder. The
 * update list and the files it names are written to a temporary folder that the local server
 * script serves. Each test's constructor starts the server and clears leftovers; Dispose kills the
 * server, restores the proxy, deletes the temporary folder and clears again. Every program-folder
 * file these tests create starts with wu_, which is how Clean and Snapshot find them. RunUpdate
 * gives the dialog its own BackgroundWorker by reflection and returns the Result the work stores.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using RalsaRen.WebUpdate;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// WebUpdateDlg's update work on the program's folder (the test's folder), with the update
    /// files served from a folder by the stand-in web server.
    /// </summary>
    public class WebUpdateTests : IDisposable
    {
        /// <summary>
        /// This host is never reached directly. StartServer sets the default proxy, so requests for
        /// it go to the local server.
        /// </summary>
        private const string UpdateUrl = "http://www.vehicle-search.example/";
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named folder.
        /// </summary>
        private string _updateDir = Path.Combine(Path.GetTempPath(), "wu_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The proxy is captured when the field is initialised, before the constructor's
        /// StartServer replaces it.
        /// </summary>
        private IWebProxy _proxy = WebRequest.DefaultWebProxy;
        private Process _server;

        public WebUpdateTests()
        {
            ResourcesTests.RunFromProgramFolder();
            Directory.CreateDirectory(_updateDir);
            _server = StartServer(string.Format("--update-dir \"{0}\"", _updateDir));
            Clean();
        }

        public void Dispose()
        {
            _server.Kill();
            WebRequest.DefaultWebProxy = _proxy;
            Directory.Delete(_updateDir, true);
            Clean();
        }

        /// <summary>
        /// Starts stubs/standin/server.py on a free port with the arguments given, and routes web
        /// requests through it.
        /// </summary>
        internal static Process StartServer(string arguments, [CallerFilePath] string testFile = "")
        {
            // Port 0 lets the OS choose a free port. The listener is stopped again before the
            // script is started so the script can bind to that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // testFile is the caller's source path. Two GetDirectoryName steps go from tests/X.cs
            // up to the folder that holds stubs.
            string script = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(testFile)), "stubs/standin/server.py");
            ProcessStartInfo psi = new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} {2}", script, port, arguments));
            psi.UseShellExecute = false;
            Process server = Process.Start(psi);
            // Polls up to 100 times, 100 ms apart, until a connection succeeds. If none does, it
            // carries on anyway.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("localhost", port).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            WebRequest.DefaultWebProxy = new WebProxy(string.Format("http://localhost:{0}/", port));
            return server;
        }

        private static string App(string name)
        {
            return Path.Combine(Application.StartupPath, name);
        }

        private static void Clean()
        {
            // These patterns catch files the tests created and any *.ToDelete files left in the
            // folder.
            foreach (string pattern in new string[] { "wu_*", "*.ToDelete" })
                foreach (string file in Directory.GetFiles(Application.StartupPath, pattern))
                    File.Delete(file);
        }

        private string Serve(string name, string content)
        {
            File.WriteAllText(Path.Combine(_updateDir, name), content);
            // Returns the hash of the served copy, computed with the same GetMD5Hash the dialog
            // uses.
            return WebUpdateDlg.GetMD5Hash(Path.Combine(_updateDir, name));
        }

        /// <summary>
        /// Serves update.txt (a setup line whose version is not newer than the program's, then the
        /// file lines) and runs the dialog's update work as its worker does.
        /// </summary>
        private object RunUpdate(params string[] fileLines)
        {
            Serve("update.txt", "' setup files;version;message\r\nwu_setup.exe;0.0.0.0;A new version\r\n" + string.Join("\r\n", fileLines));
            using (WebUpdateDlg dlg = new WebUpdateDlg(UpdateUrl))
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                // The field and the argument passed below are then the same worker, and it has
                // WorkerReportsProgress set to true. A BackgroundWorker without that setting
                // throws InvalidOperationException from ReportProgress.
                typeof(WebUpdateDlg).GetField("_backgroundWorker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dlg, worker);
                DoWorkEventArgs e = new DoWorkEventArgs(UpdateUrl);
                // The update runs synchronously on the test thread, and Update stores its outcome
                // in e.Result.
                typeof(WebUpdateDlg).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { worker, e });
                return e.Result;
            }
        }

        /// <summary>
        /// The folder before an update: a module, a data file, a current data file and a file to
        /// delete. Answers the update lines for them: a newer module, changed data, delete.
        /// </summary>
        private string[] OldFolder()
        {
            File.Copy(typeof(WebUpdateDlg).Assembly.Location, App("wu_module.dll"));
            File.WriteAllText(App("wu_data.txt"), "old data");
            File.WriteAllText(App("wu_same.txt"), "same data");
            File.WriteAllText(App("wu_old.txt"), "old file");
            Serve("wu_module.dll", "module 2");
            Version version = new Version(FileVersionInfo.GetVersionInfo(App("wu_module.dll")).FileVersion);
            return new string[] { string.Format("wu_module.dll;{0}.0.0.0", version.Major + 1), "wu_data.txt;" + Serve("wu_data.txt", "new data"), "wu_old.txt;delete" };
        }

        private static string Snapshot()
        {
            string snapshot = string.Empty;
            string[] files = Directory.GetFiles(Application.StartupPath);
            Array.Sort(files);
            foreach (string file in files)
                snapshot += file + (Path.GetFileName(file).StartsWith("wu_") ? WebUpdateDlg.GetMD5Hash(file) : "") + "\n";
            return snapshot;
        }

        [Fact]
        public void UpdateUpgradesChangedFilesDeletesAndAddsMissing()
        {
            string[] lines = OldFolder();
            Serve("wu_added.txt", "added");
            string same = "wu_same.txt;" + WebUpdateDlg.GetMD5Hash(App("wu_same.txt")) + " ' current";
            Serve("wu_same.txt", "server copy");

            // wu_added.txt is absent locally, and after the update it holds the served content.
            Assert.Equal(true, RunUpdate(lines[0], lines[1], lines[2], same, "wu_added.txt;?"));
            Assert.Equal("module 2", File.ReadAllText(App("wu_module.dll")));
            Assert.Equal("new data", File.ReadAllText(App("wu_data.txt")));
            Assert.Equal("same data", File.ReadAllText(App("wu_same.txt")));
            Assert.Equal("added", File.ReadAllText(App("wu_added.txt")));
            Assert.False(File.Exists(App("wu_old.txt")));
        }

        [Fact]
        public void FailingDownloadRollsTheFolderBack()
        {
            string[] lines = OldFolder();
            string before = Snapshot();

            // wu_absent.txt is never served, so its download fails and the result is false. The
            // matching snapshot shows the earlier upgrades and the delete were undone, and that
            // nothing new was left behind.
            Assert.Equal(false, RunUpdate(lines[0], lines[1], lines[2], "wu_absent.txt"));
            Assert.Equal(before, Snapshot());
        }
    }
}
