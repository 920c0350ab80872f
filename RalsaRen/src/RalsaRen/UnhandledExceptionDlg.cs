/*
 * Catches exceptions that nothing else handled and shows them in a modal dialog. The constructor
 * hooks two global handlers: Application.ThreadException for the UI message loop and
 * AppDomain.UnhandledException for any thread. Both go through ShowUnhandledExceptionDlg, which
 * stores the exception, fills the label and blocks in ShowDialog. OnSendExceptionClick is raised
 * only after the dialog closes, so subscribers see the final checkbox states, and then
 * Environment.Exit(1) ends the process. OnShowErrorReport can fire any number of times while the
 * dialog is open.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace RalsaRen
{
    /// <summary>
    /// Once created, catches the exceptions that nothing else handles, on the UI thread and on
    /// others, and shows them in this dialog with two choices: send a report and restart. The
    /// "show report" button raises OnShowErrorReport; closing the dialog raises
    /// OnSendExceptionClick, and then the program ends.
    /// </summary>
    public class UnhandledExceptionDlg : System.Windows.Forms.Form
    {
        private Exception _unhandledException;

        #region "Windows designer"
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.CheckBox chkSendReport;
        private System.Windows.Forms.CheckBox chkRestart;
        private System.Windows.Forms.Button btnShowReport;
        private System.Windows.Forms.Button btnClose;
        #endregion

        public event EventHandler<SendExceptionClickEventArgs> OnShowErrorReport;
        public event EventHandler<SendExceptionClickEventArgs> OnSendExceptionClick;

        public UnhandledExceptionDlg()
        {
            InitializeComponent();
            // The handlers stay attached for the life of this instance and are never removed, so
            // the dialog must exist before any exception it is meant to catch.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// The initial state of the restart choice.
        /// </summary>
        public bool RestartApp
        {
            get
            {
                return chkRestart.Checked;
            }
            set
            {
                chkRestart.Checked = value;
            }
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowUnhandledExceptionDlg(e.Exception);
            // The exit code is always 1, even when the user ticks restart; the dialog itself never
            // restarts anything.
            Environment.Exit(1);
        }

        /// <summary>
        /// Runs on the thread that failed; the runtime would end the process after it anyway.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so it is cast with as before being shown.
            ShowUnhandledExceptionDlg(e.ExceptionObject as Exception);
            Environment.Exit(1);
        }

        /// <summary>
        /// Shows the error modally and, once the dialog is closed, reports the choices.
        /// </summary>
        private void ShowUnhandledExceptionDlg(Exception exception)
        {
            _unhandledException = exception;
            lblError.Text = string.Format("An unexpected error occurred:\n{0}", exception.Message);
            // ShowDialog blocks until btnClose (DialogResult.OK) or the window's own close button
            // dismisses the form. btnShowReport_Click runs inside this call.
            ShowDialog();
            if (OnSendExceptionClick != null)
                OnSendExceptionClick(this, CreateEventArgs());
        }

        private SendExceptionClickEventArgs CreateEventArgs()
        {
            // Reads the checkboxes at call time. A report raised from Show report therefore
            // carries the choices as they were at that click, not the final ones.
            return new SendExceptionClickEventArgs(chkSendReport.Checked, _unhandledException, chkRestart.Checked);
        }

        private void btnShowReport_Click(object sender, EventArgs e)
        {
            if (OnShowErrorReport != null)
                OnShowErrorReport(this, CreateEventArgs());
        }

        #region "Windows designer"
        private void InitializeComponent()
        {
            this.lblError = new System.Windows.Forms.Label();
            this.chkSendReport = new System.Windows.Forms.CheckBox();
            this.chkRestart = new System.Windows.Forms.CheckBox();
            this.btnShowReport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblError.Location = new System.Drawing.Point(12, 12);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(396, 80);
            this.chkSendReport.Checked = true;
            this.chkSendReport.Location = new System.Drawing.Point(12, 96);
            this.chkSendReport.Name = "chkSendReport";
            this.chkSendReport.Size = new System.Drawing.Size(396, 24);
            this.chkSendReport.Text = "Send an error report";
            this.chkRestart.Location = new System.Drawing.Point(12, 122);
            this.chkRestart.Name = "chkRestart";
            this.chkRestart.Size = new System.Drawing.Size(396, 24);
            this.chkRestart.Text = "Restart the application";
            this.btnShowReport.Location = new System.Drawing.Point(12, 156);
            this.btnShowReport.Name = "btnShowReport";
            this.btnShowReport.Size = new System.Drawing.Size(110, 26);
            this.btnShowReport.Text = "Show report";
            this.btnShowReport.Click += new System.EventHandler(this.btnShowReport_Click);
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(318, 156);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 26);
            this.btnClose.Text = "Close";
            this.AcceptButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(420, 194);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.chkSendReport);
            this.Controls.Add(this.chkRestart);
            this.Controls.Add(this.btnShowReport);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnhandledExceptionDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
