/*
 * Shows caller-supplied HTML in an embedded browser beneath a one-button toolbar and prints it
 * through the browser's print dialog. A caller creates the form, passes the page to SetFax and
 * shows it; Print acts on the page last set.
 */
using System;
using System.Windows.Forms;

namespace RalsaRen.Common.Forms
{
    /// <summary>
    /// Shows a car's detail page, given as HTML, with a Print button that opens the browser's
    /// print dialog for it.
    /// </summary>
    public class FaxFrm : System.Windows.Forms.Form
    {
        #region "Windows designer"
        private System.Windows.Forms.ToolStrip tsFax;
        private System.Windows.Forms.ToolStripButton tsbPrint;
        private System.Windows.Forms.WebBrowser wbFax;
        #endregion

        public FaxFrm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because tsbPrint exists only once that has run; the
            // window title and the button share the same localized text.
            this.Text = tsbPrint.Text = CultureUtil.GetResourceString("Print");
        }

        /// <summary>
        /// Loads the page to show and print.
        /// </summary>
        public void SetFax(string html)
        {
            wbFax.DocumentText = html;
        }

        private void tsbPrint_Click(object sender, EventArgs e)
        {
            wbFax.ShowPrintDialog();
        }

        #region "Windows designer"
        /// <summary>
        /// The browser is added before the toolbar, so the toolbar docks first along its edge and
        /// the filling browser takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            this.tsFax = new System.Windows.Forms.ToolStrip();
            this.tsbPrint = new System.Windows.Forms.ToolStripButton();
            this.wbFax = new System.Windows.Forms.WebBrowser();
            this.tsFax.SuspendLayout();
            this.SuspendLayout();
            this.tsFax.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsbPrint });
            this.tsFax.Name = "tsFax";
            this.tsbPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbPrint.Name = "tsbPrint";
            this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);
            this.wbFax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbFax.Name = "wbFax";
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.wbFax);
            this.Controls.Add(this.tsFax);
            this.Name = "FaxFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.tsFax.ResumeLayout(false);
            this.tsFax.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
