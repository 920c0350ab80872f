/*
 * Runs the logon flow from the constructor and then hands control to the main form. While the
 * logon dialog is shown modally, each OK click starts a background worker that calls the web
 * service Login and reports progress messages back to the dialog. On completion, a null result or
 * a rejection response shows a localized message and resets the dialog. Otherwise the account
 * details go into AppSettings and the dialog result is set to OK. The constructor then opens
 * MainFrm with the shared license field, and the message loop ends when that form closes.
 */
using System;
using System.Windows.Forms;
using RalsaRen.RalsaRenWS;
using RalsaRen.Common;
using System.Threading;
using System.ComponentModel;
using System.Globalization;

namespace RalsaRen {
    internal class MainApplicationContext:ApplicationContext {

        /// <summary>
        /// False after the dialog is cancelled or the logon flow throws.
        /// </summary>
        public bool ShouldRun {
            get {
                return _shouldRun;
            }
        }
        private bool _shouldRun = true;

        /// <summary>
        /// Written by the completion handler and read by the constructor once the dialog returns
        /// OK.
        /// </summary>
        private LicenseData license;

        private BackgroundWorker _backgroundWorkerLogon;
        private LogonDialog _logonDialog;


        public MainApplicationContext() {
            // The worker is wired before the dialog is shown because OK clicks start it while
            // ShowDialog is blocking.
            _backgroundWorkerLogon = new BackgroundWorker();
            _backgroundWorkerLogon.WorkerReportsProgress = true;
            _backgroundWorkerLogon.DoWork += new DoWorkEventHandler(backgroundWorkerLogon_DoWork);
            _backgroundWorkerLogon.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerLogon_RunWorkerCompleted);
            _backgroundWorkerLogon.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorkerLogon_ProgressChanged);

            _logonDialog = new LogonDialog();
            // Disposes the dialog after its UserProfile has been copied to the main form.
            using (_logonDialog) {
                _logonDialog.OkClicked += new EventHandler(logonDialog_OkClicked);
                try {
                    _logonDialog.Text = "Mobile-Hunt";
                    // The completion handler sets DialogResult to OK on success, which returns
                    // control here.
                    if (_logonDialog.ShowDialog() == DialogResult.OK) {
                        MainFrm frmMain = new MainFrm(license);
                        frmMain.FormClosed += new FormClosedEventHandler(formMain_FormClosed);
                        frmMain.UserProfile = _logonDialog.UserProfile;
                        frmMain.Show();
                    } else {
                        _shouldRun = false;
                        // Cancelling ends the context's thread, so no main form is ever shown.
                        ExitThread();
                    }
                } catch {
                    // The flag is cleared before rethrowing, so any failure also marks the context
                    // as not to be run.
                    _shouldRun = false;
                    throw;
                } finally {
                    _logonDialog.OkClicked -= new EventHandler(logonDialog_OkClicked);
                }
            }
               
        }

        /// <summary>
        /// The worker was created on the UI thread, so this handler can update the dialog directly.
        /// </summary>
        private void _backgroundWorkerLogon_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            _logonDialog.SetProgress((string)e.UserState);
        }

        private void backgroundWorkerLogon_DoWork(object sender, DoWorkEventArgs e) {
            // Order is user, password, UID, culture name, as packed in logonDialog_OkClicked.
            object[] param = (object[])e.Argument;
            // The worker thread takes the UI thread's culture by name so its resource strings
            // match the dialog's language.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture((string)param[3]);
            _backgroundWorkerLogon.ReportProgress(0, CultureUtil.GetResourceString("LogingIn"));
            try {
                Service ws = new Service();
                LicenseData d = ws.Login((string)param[0], (string)param[1], (string)param[2]);
                e.Result = d;
            } catch {
                // Any service exception becomes a null result, which the completion handler
                // reports as a failed login.
                e.Result = null;
            }
        }

        private void backgroundWorkerLogon_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Result == null) {
                _logonDialog.SetProgress(CultureUtil.GetResourceString("LoginFailed"));
                _logonDialog.Reset();
                return;
            }
            license = (LicenseData)e.Result;
            // Each listed rejection shows its message and resets the dialog for another try. Any
            // other response is treated as success.
            switch (license.Response) {
                case ResponseType.BadUserPassword:
                    _logonDialog.SetProgress(CultureUtil.GetResourceString("BadUserNameOrPassword"));
                    _logonDialog.Reset();
                    break;
                case ResponseType.AccountExpired:
                    _logonDialog.SetProgress(CultureUtil.GetResourceString("AccountHasExpired"));
                    _logonDialog.Reset();
                    break;
                case ResponseType.Banned:
                    _logonDialog.SetProgress(CultureUtil.GetResourceString("AccountWasBanned"));
                    _logonDialog.Reset();
                    break;
                case ResponseType.AnotherUserLoggedIn:
                    _logonDialog.SetProgress(CultureUtil.GetResourceString("AnotherUserUsingAccount"));
                    _logonDialog.Reset();
                    break;
                case ResponseType.TrialExpired:
                    _logonDialog.SetProgress(CultureUtil.GetResourceString("TrialExpired"));
                    _logonDialog.Reset();
                    break;
                default:
                    _logonDialog.SetProgress(
                        string.Format("{0}: {1}\r\n{2}: {3}\r\n{4} : {5}\n",
                            CultureUtil.GetResourceString("LoggedAs"), license.User.Name,
                            CultureUtil.GetResourceString("AccountType"), license.User.AccountTypeName,
                            CultureUtil.GetResourceString("AccountExpiresOn"), license.User.AccountExpirationDate.ToShortDateString()));
                    AppSettings.LicenseExpiresDate = license.User.AccountExpirationDate;
                    AppSettings.AccountTypeName = license.User.AccountTypeName;
                    _logonDialog.UserProfile = license.User;
                    // Lets the dialog paint the account summary before it closes.
                    Application.DoEvents();
                    // Setting DialogResult on a modal form closes it.
                    _logonDialog.DialogResult = DialogResult.OK;
                    break;
            }
        }

        private void logonDialog_OkClicked(object sender, EventArgs e) {
            try {
                Application.DoEvents();
                // RunWorkerAsync throws if the worker is still busy, for example after a second OK
                // click. That case is shown as a failed login.
                _backgroundWorkerLogon.RunWorkerAsync(
                    new object[] { ((LogonDialog)sender).User, ((LogonDialog)sender).Password, ((LogonDialog)sender).UID, Thread.CurrentThread.CurrentCulture.Name });
            } catch {
                ((LogonDialog)sender).SetProgress(CultureUtil.GetResourceString("LoginFailed"));
            }
        }

        /// <summary>
        /// Closing the main form ends the application's message loop.
        /// </summary>
        private void formMain_FormClosed(object sender, EventArgs e) {
            ExitThread();
          
        }
    }
}
