using System;
using System.IO;
using System.Windows.Forms;

namespace RalsaRen
{
    /// <summary>
    /// Tells whether another process with the same identifier already runs, by locking a file named
    /// after it in the temp folder: the first process holds the lock until it is disposed or ends.
    /// A later process asks the first to show its main window by creating a second file, which the
    /// first looks for on its UI thread.
    /// </summary>
    public class SingleProgramInstance : IDisposable
    {
        private FileStream _lockStream;
        private string _raisePath;
        private bool _isSingleInstance;
        private Timer _raiseTimer;

        public SingleProgramInstance(string identifier)
        {
            string lockPath = Path.Combine(Path.GetTempPath(), identifier + ".lock");
            _raisePath = lockPath + ".raise";
            _lockStream = new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                _lockStream.Lock(0, 1);
                _isSingleInstance = true;
            }
            catch (IOException)
            {
                // Locked by the running process.
                _isSingleInstance = false;
            }

            if (_isSingleInstance)
            {
                // A request left by a process that ran before this one is not for this one.
                File.Delete(_raisePath);
                _raiseTimer = new Timer();
                _raiseTimer.Interval = 500;
                _raiseTimer.Tick += new EventHandler(raiseTimer_Tick);
                _raiseTimer.Start();
            }
        }

        public bool IsSingleInstance
        {
            get
            {
                return _isSingleInstance;
            }
        }

        /// <summary>
        /// Asks the process that holds the lock to bring its main window to the front.
        /// </summary>
        public void RaiseOtherProcess()
        {
            File.Create(_raisePath).Close();
        }

        /// <summary>
        /// On a request, shows the first open window of this thread, the main window, restores it
        /// when minimised and activates it.
        /// </summary>
        private void raiseTimer_Tick(object sender, EventArgs e)
        {
            if (!File.Exists(_raisePath))
                return;
            File.Delete(_raisePath);
            foreach (Form form in Application.OpenForms)
            {
                if (!form.InvokeRequired)
                {
                    form.Show();
                    if (form.WindowState == FormWindowState.Minimized)
                        form.WindowState = FormWindowState.Normal;
                    form.Activate();
                    break;
                }
            }
        }

        /// <summary>
        /// Closing the file releases the lock, so another process can become the single instance.
        /// </summary>
        public void Dispose()
        {
            if (_raiseTimer != null)
                _raiseTimer.Dispose();
            _lockStream.Close();
        }
    }
}
