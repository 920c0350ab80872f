using System.Drawing;
using System.Windows.Forms;
using RalsaRen.CustomObjects;

namespace RalsaRen
{
    /// <summary>
    /// A small borderless window in the theme's header colour, shown in the middle of the screen
    /// while the main window loads. It is shown and painted on the loading thread, which is busy
    /// until CloseForm, so it takes no input.
    /// </summary>
    class Splash : Form
    {
        private static Splash _splash;

        #region "Windows designer"
        private System.Windows.Forms.Label lblWait;
        #endregion

        public Splash()
        {
            InitializeComponent();
            this.BackColor = UIUtil.GetHeaderBackColor();
            lblWait.Text = CultureUtil.GetResourceString("PleaseWait");
        }

        /// <summary>
        /// Shows the splash and lets it paint once, since no message loop runs until CloseForm.
        /// </summary>
        public static void ShowForm()
        {
            _splash = new Splash();
            _splash.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Closes (and so disposes) the splash that ShowForm opened.
        /// </summary>
        public static void CloseForm()
        {
            _splash.Close();
            _splash = null;
        }

        #region "Windows designer"
        private void InitializeComponent()
        {
            this.lblWait = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lblWait.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWait.ForeColor = System.Drawing.Color.White;
            this.lblWait.Name = "lblWait";
            this.lblWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ClientSize = new System.Drawing.Size(360, 120);
            this.Controls.Add(this.lblWait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
