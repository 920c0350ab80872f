/*
 * Fills the options dialog from settings.xml and writes the user's edits back to that file and to
 * AppSettings. OptionsFrm_Load sets the localized control texts, loads the XML into dom and copies
 * each setting element's Value attribute, found by its Key attribute, into a control. SaveSettings
 * runs the other way: control values go into the same nodes and into AppSettings, and then dom is
 * saved. Load must run before Apply or OK, because SaveSettings only edits nodes that already
 * exist in dom and never creates any. Switching tabs shows or hides Apply and OK.
 */
namespace RalsaRen {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Xml;
    using RalsaRen.Common;

    /// <summary>
    /// Options dialog. It reads and writes settings.xml and also pushes the saved values into
    /// AppSettings.
    /// </summary>
    public class OptionsFrm : System.Windows.Forms.Form {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Label lblPause;
        private System.Windows.Forms.Label lblVeryHigh;
        /// <summary>
        /// Holds designer components and is released in Dispose. It stays null if the designer
        /// added none, which is why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLow;
        private System.Windows.Forms.Label lblMedium;
        private System.Windows.Forms.Label lblHigh;
        /// <summary>
        /// These four spin boxes hold the pause in seconds for each priority. They map to the keys
        /// very_high_priority through low_priority. InitializeComponent sets each to the range
        /// 30–100000 with a start value of 30.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudLow;
        private System.Windows.Forms.NumericUpDown nudMedium;
        private System.Windows.Forms.NumericUpDown nudHigh;
        private System.Windows.Forms.NumericUpDown nudVeryHigh;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtSound;
        private System.Windows.Forms.Button btnChooseSound;
        private System.Windows.Forms.Label lblSound;
        /// <summary>
        /// Its filter allows only *.wav files. btnChooseSound_Click reads its FileName whether or
        /// not the user confirmed.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ofdSound;
        private System.Windows.Forms.CheckBox chkShowHints;
        private System.Windows.Forms.TabPage tpAboutUs;
        private System.Windows.Forms.Label lblExpiresOn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblCopy;
        private System.Windows.Forms.LinkLabel lnkClickToGetPro;
        private System.Windows.Forms.LinkLabel lnkJaltaria;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox chkBringToFront;
        private System.Windows.Forms.CheckBox chkDeleteCars;

        /// <summary>
        /// This document is loaded once in OptionsFrm_Load and edited in place by SaveSettings, so
        /// nodes this form does not touch are written back unchanged.
        /// </summary>
        private XmlDocument dom = new XmlDocument();

        /// <summary>
        /// The controls exist after InitializeComponent but still show designer texts and values.
        /// OptionsFrm_Load replaces these when the form is first shown.
        /// </summary>
        public OptionsFrm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Child components are released only on an explicit Dispose call, not from the
            // finalizer path.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsFrm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.chkBringToFront = new System.Windows.Forms.CheckBox();
            this.chkShowHints = new System.Windows.Forms.CheckBox();
            this.btnChooseSound = new System.Windows.Forms.Button();
            this.txtSound = new System.Windows.Forms.TextBox();
            this.lblSound = new System.Windows.Forms.Label();
            this.nudLow = new System.Windows.Forms.NumericUpDown();
            this.nudMedium = new System.Windows.Forms.NumericUpDown();
            this.nudHigh = new System.Windows.Forms.NumericUpDown();
            this.nudVeryHigh = new System.Windows.Forms.NumericUpDown();
            this.lblLow = new System.Windows.Forms.Label();
            this.lblMedium = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.lblVeryHigh = new System.Windows.Forms.Label();
            this.lblPause = new System.Windows.Forms.Label();
            this.tpAboutUs = new System.Windows.Forms.TabPage();
            this.lnkJaltaria = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblCopy = new System.Windows.Forms.Label();
            this.lnkClickToGetPro = new System.Windows.Forms.LinkLabel();
            this.lblExpiresOn = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ofdSound = new System.Windows.Forms.OpenFileDialog();
            this.chkDeleteCars = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMedium)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVeryHigh)).BeginInit();
            this.tpAboutUs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGeneral);
            this.tabControl1.Controls.Add(this.tpAboutUs);
            this.tabControl1.Location = new System.Drawing.Point(0, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(515, 273);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.chkDeleteCars);
            this.tpGeneral.Controls.Add(this.chkBringToFront);
            this.tpGeneral.Controls.Add(this.chkShowHints);
            this.tpGeneral.Controls.Add(this.btnChooseSound);
            this.tpGeneral.Controls.Add(this.txtSound);
            this.tpGeneral.Controls.Add(this.lblSound);
            this.tpGeneral.Controls.Add(this.nudLow);
            this.tpGeneral.Controls.Add(this.nudMedium);
            this.tpGeneral.Controls.Add(this.nudHigh);
            this.tpGeneral.Controls.Add(this.nudVeryHigh);
            this.tpGeneral.Controls.Add(this.lblLow);
            this.tpGeneral.Controls.Add(this.lblMedium);
            this.tpGeneral.Controls.Add(this.lblHigh);
            this.tpGeneral.Controls.Add(this.lblVeryHigh);
            this.tpGeneral.Controls.Add(this.lblPause);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(507, 247);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // chkBringToFront
            // 
            this.chkBringToFront.AutoSize = true;
            this.chkBringToFront.Location = new System.Drawing.Point(18, 178);
            this.chkBringToFront.Name = "chkBringToFront";
            this.chkBringToFront.Size = new System.Drawing.Size(86, 17);
            this.chkBringToFront.TabIndex = 13;
            this.chkBringToFront.Text = "Bring to front";
            this.chkBringToFront.UseVisualStyleBackColor = true;
            // 
            // chkShowHints
            // 
            this.chkShowHints.AutoSize = true;
            this.chkShowHints.Location = new System.Drawing.Point(18, 201);
            this.chkShowHints.Name = "chkShowHints";
            this.chkShowHints.Size = new System.Drawing.Size(80, 17);
            this.chkShowHints.TabIndex = 12;
            this.chkShowHints.Text = "Show Hints";
            this.chkShowHints.UseVisualStyleBackColor = true;
            // 
            // btnChooseSound
            // 
            this.btnChooseSound.Location = new System.Drawing.Point(426, 140);
            this.btnChooseSound.Name = "btnChooseSound";
            this.btnChooseSound.Size = new System.Drawing.Size(75, 23);
            this.btnChooseSound.TabIndex = 11;
            this.btnChooseSound.Text = "Choose";
            this.btnChooseSound.UseVisualStyleBackColor = true;
            this.btnChooseSound.Click += new System.EventHandler(this.btnChooseSound_Click);
            // 
            // txtSound
            // 
            this.txtSound.Location = new System.Drawing.Point(134, 142);
            this.txtSound.Name = "txtSound";
            this.txtSound.Size = new System.Drawing.Size(286, 20);
            this.txtSound.TabIndex = 10;
            // 
            // lblSound
            // 
            this.lblSound.AutoSize = true;
            this.lblSound.Location = new System.Drawing.Point(15, 145);
            this.lblSound.Name = "lblSound";
            this.lblSound.Size = new System.Drawing.Size(79, 13);
            this.lblSound.TabIndex = 9;
            this.lblSound.Text = "New car sound";
            // 
            // nudLow
            // 
            this.nudLow.Location = new System.Drawing.Point(74, 98);
            this.nudLow.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudLow.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudLow.Name = "nudLow";
            this.nudLow.Size = new System.Drawing.Size(58, 20);
            this.nudLow.TabIndex = 8;
            this.nudLow.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // nudMedium
            // 
            this.nudMedium.Location = new System.Drawing.Point(74, 76);
            this.nudMedium.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudMedium.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudMedium.Name = "nudMedium";
            this.nudMedium.Size = new System.Drawing.Size(58, 20);
            this.nudMedium.TabIndex = 7;
            this.nudMedium.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // nudHigh
            // 
            this.nudHigh.Location = new System.Drawing.Point(74, 54);
            this.nudHigh.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudHigh.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudHigh.Name = "nudHigh";
            this.nudHigh.Size = new System.Drawing.Size(58, 20);
            this.nudHigh.TabIndex = 6;
            this.nudHigh.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // nudVeryHigh
            // 
            this.nudVeryHigh.Location = new System.Drawing.Point(74, 32);
            this.nudVeryHigh.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudVeryHigh.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudVeryHigh.Name = "nudVeryHigh";
            this.nudVeryHigh.Size = new System.Drawing.Size(58, 20);
            this.nudVeryHigh.TabIndex = 5;
            this.nudVeryHigh.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // lblLow
            // 
            this.lblLow.AutoSize = true;
            this.lblLow.Location = new System.Drawing.Point(15, 98);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(27, 13);
            this.lblLow.TabIndex = 4;
            this.lblLow.Text = "Low";
            // 
            // lblMedium
            // 
            this.lblMedium.AutoSize = true;
            this.lblMedium.Location = new System.Drawing.Point(15, 76);
            this.lblMedium.Name = "lblMedium";
            this.lblMedium.Size = new System.Drawing.Size(44, 13);
            this.lblMedium.TabIndex = 3;
            this.lblMedium.Text = "Medium";
            // 
            // lblHigh
            // 
            this.lblHigh.AutoSize = true;
            this.lblHigh.Location = new System.Drawing.Point(15, 54);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(29, 13);
            this.lblHigh.TabIndex = 2;
            this.lblHigh.Text = "High";
            // 
            // lblVeryHigh
            // 
            this.lblVeryHigh.AutoSize = true;
            this.lblVeryHigh.Location = new System.Drawing.Point(15, 32);
            this.lblVeryHigh.Name = "lblVeryHigh";
            this.lblVeryHigh.Size = new System.Drawing.Size(53, 13);
            this.lblVeryHigh.TabIndex = 1;
            this.lblVeryHigh.Text = "Very High";
            // 
            // lblPause
            // 
            this.lblPause.AutoSize = true;
            this.lblPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPause.Location = new System.Drawing.Point(15, 12);
            this.lblPause.Name = "lblPause";
            this.lblPause.Size = new System.Drawing.Size(245, 13);
            this.lblPause.TabIndex = 0;
            this.lblPause.Text = "Pause between the iterations (in seconds)";
            // 
            // tpAboutUs
            // 
            this.tpAboutUs.Controls.Add(this.lnkJaltaria);
            this.tpAboutUs.Controls.Add(this.pictureBox1);
            this.tpAboutUs.Controls.Add(this.lblCopy);
            this.tpAboutUs.Controls.Add(this.lnkClickToGetPro);
            this.tpAboutUs.Controls.Add(this.lblExpiresOn);
            this.tpAboutUs.Controls.Add(this.label1);
            this.tpAboutUs.Location = new System.Drawing.Point(4, 22);
            this.tpAboutUs.Name = "tpAboutUs";
            this.tpAboutUs.Padding = new System.Windows.Forms.Padding(3);
            this.tpAboutUs.Size = new System.Drawing.Size(507, 247);
            this.tpAboutUs.TabIndex = 1;
            this.tpAboutUs.Text = "About Us";
            this.tpAboutUs.UseVisualStyleBackColor = true;
            // 
            // lnkJaltaria
            // 
            this.lnkJaltaria.AutoSize = true;
            this.lnkJaltaria.LinkColor = System.Drawing.Color.Red;
            this.lnkJaltaria.Location = new System.Drawing.Point(288, 227);
            this.lnkJaltaria.Name = "lnkJaltaria";
            this.lnkJaltaria.Size = new System.Drawing.Size(107, 13);
            this.lnkJaltaria.TabIndex = 5;
            this.lnkJaltaria.TabStop = true;
            this.lnkJaltaria.Text = "Jaltaria Development";
            this.lnkJaltaria.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkJaltaria_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(11, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(105, 71);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // lblCopy
            // 
            this.lblCopy.AutoSize = true;
            this.lblCopy.Location = new System.Drawing.Point(276, 227);
            this.lblCopy.Name = "lblCopy";
            this.lblCopy.Size = new System.Drawing.Size(233, 13);
            this.lblCopy.TabIndex = 3;
            this.lblCopy.Text = "© Jaltaria Development 2007. All right reserved.";
            // 
            // lnkClickToGetPro
            // 
            this.lnkClickToGetPro.AutoSize = true;
            this.lnkClickToGetPro.LinkColor = System.Drawing.Color.Red;
            this.lnkClickToGetPro.Location = new System.Drawing.Point(125, 74);
            this.lnkClickToGetPro.Name = "lnkClickToGetPro";
            this.lnkClickToGetPro.Size = new System.Drawing.Size(110, 13);
            this.lnkClickToGetPro.TabIndex = 2;
            this.lnkClickToGetPro.TabStop = true;
            this.lnkClickToGetPro.Text = "Click here to get PRO";
            this.lnkClickToGetPro.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClickToGetPro_LinkClicked);
            // 
            // lblExpiresOn
            // 
            this.lblExpiresOn.AutoSize = true;
            this.lblExpiresOn.Location = new System.Drawing.Point(125, 52);
            this.lblExpiresOn.Name = "lblExpiresOn";
            this.lblExpiresOn.Size = new System.Drawing.Size(119, 13);
            this.lblExpiresOn.TabIndex = 1;
            this.lblExpiresOn.Text = "Your license expires on:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(122, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 31);
            this.label1.TabIndex = 0;
            this.label1.Text = "Mobile-Hunt 1.0";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(355, 283);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(274, 283);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(436, 283);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ofdSound
            // 
            this.ofdSound.Filter = "*.wav|*.wav";
            // 
            // chkDeleteCars
            // 
            this.chkDeleteCars.AutoSize = true;
            this.chkDeleteCars.Location = new System.Drawing.Point(18, 224);
            this.chkDeleteCars.Name = "chkDeleteCars";
            this.chkDeleteCars.Size = new System.Drawing.Size(209, 17);
            this.chkDeleteCars.TabIndex = 14;
            this.chkDeleteCars.Text = "Delete cars when the application starts";
            this.chkDeleteCars.UseVisualStyleBackColor = true;
            // 
            // OptionsFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 310);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "OptionsFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OptionsFrm";
            this.Load += new System.EventHandler(this.OptionsFrm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMedium)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVeryHigh)).EndInit();
            this.tpAboutUs.ResumeLayout(false);
            this.tpAboutUs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Control texts are localized first and stored values are filled in afterwards.
        /// btnChooseSound, lblCopy, label1 and the company link keep their designer text.
        /// </summary>
        private void OptionsFrm_Load(object sender, System.EventArgs e) {
            this.Text = CultureUtil.GetResourceString("Options");
            tpGeneral.Text = CultureUtil.GetResourceString("General");
            tpAboutUs.Text = CultureUtil.GetResourceString("AboutUs");
            chkShowHints.Text = CultureUtil.GetResourceString("ShowHints");
            chkDeleteCars.Text = CultureUtil.GetResourceString("DeleteCars");
            lblPause.Text = CultureUtil.GetResourceString("PauseBetweenIterations");
            lblVeryHigh.Text = CultureUtil.GetResourceString("VeryHigh");
            lblHigh.Text = CultureUtil.GetResourceString("High");
            lblMedium.Text = CultureUtil.GetResourceString("Medium");
            lblLow.Text = CultureUtil.GetResourceString("Low");
            lblSound.Text = CultureUtil.GetResourceString("NewCarSound");
            btnApply.Text = CultureUtil.GetResourceString("Apply");
            btnOK.Text = CultureUtil.GetResourceString("OK");
            // The match is case-insensitive and on a substring, so any account type name that
            // contains "trial" gets the order text.
            if (AppSettings.AccountTypeName.ToLower().IndexOf("trial") >= 0) lnkClickToGetPro.Text = CultureUtil.GetResourceString("ClickToGetPro");
            else lnkClickToGetPro.Text = CultureUtil.GetResourceString("RenewAccount");
            btnCancel.Text = CultureUtil.GetResourceString("Cancel");
            // This builds one line of the form "<AccountType text>: <type name>, <LicenseExpires
            // text>: <date>". The date uses the current culture's short date pattern.
            lblExpiresOn.Text = string.Format("{0}: {1}, {2}: {3}", 
                CultureUtil.GetResourceString("AccountType"), AppSettings.AccountTypeName, 
                CultureUtil.GetResourceString("LicenseExpires"), AppSettings.LicenseExpiresDate.ToShortDateString()
            );
            chkBringToFront.Text = CultureUtil.GetResourceString("BringToFront");
            try {
                // If this load fails, dom keeps no document element, so SaveSettings throws on its
                // first line and neither the file nor AppSettings changes.
                dom.Load(PathUtil.GetRealPath("settings.xml"));
            }
            catch {
            }
            // Each read stands alone: a missing node, an unparsable value or a number outside the
            // 30–100000 range of the NumericUpDown leaves only its own control at the designer
            // default.
            try { nudVeryHigh.Value = decimal.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='very_high_priority']").Attributes["Value"].Value); } catch { }
            try { nudHigh.Value = decimal.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='high_priority']").Attributes["Value"].Value); } catch { }
            try { nudMedium.Value = decimal.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='medium_priority']").Attributes["Value"].Value); } catch { }
            try { nudLow.Value = decimal.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='low_priority']").Attributes["Value"].Value); } catch { }
            // The path is taken as stored, without checking that the file exists.
            // btnChooseSound_Click does check that.
            try { txtSound.Text = dom.DocumentElement.SelectSingleNode("setting[@Key='sound']").Attributes["Value"].Value; } catch { }
            // bool.Parse ignores case and surrounding white space, so "true" and " False " both
            // read. Any other text leaves the box at its designer default of unchecked.
            try { chkShowHints.Checked = bool.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='show_hints']").Attributes["Value"].Value); } catch { }
            try { chkBringToFront.Checked = bool.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='bring_to_front']").Attributes["Value"].Value); } catch { }
            try { chkDeleteCars.Checked = bool.Parse(dom.DocumentElement.SelectSingleNode("setting[@Key='delete_cars']").Attributes["Value"].Value); } catch { }
        }

        /// <summary>
        /// Returns true only after dom.Save succeeds. On any exception it shows the message and
        /// returns false. The exception can come from a missing node, a null document element or a
        /// write failure.
        /// </summary>
        private bool SaveSettings() {
            try {
                // Each node is written before its AppSettings field is set, and the file is saved
                // only at the end. A missing node part way through leaves AppSettings partly
                // updated and nothing written to disk.
                dom.DocumentElement.SelectSingleNode("setting[@Key='very_high_priority']").Attributes["Value"].Value = nudVeryHigh.Value.ToString();
                // The spin box range of 30–100000 always fits in an int.
                AppSettings.QueryVeryHighPriority = (int) nudVeryHigh.Value;
                dom.DocumentElement.SelectSingleNode("setting[@Key='high_priority']").Attributes["Value"].Value = nudHigh.Value.ToString();
                // The cast drops any fractional part. For example, 45.7 is stored in AppSettings
                // as 45, while the node gets the full decimal text "45.7".
                AppSettings.QueryHighPriority = (int) nudHigh.Value;
                dom.DocumentElement.SelectSingleNode("setting[@Key='medium_priority']").Attributes["Value"].Value = nudMedium.Value.ToString();
                AppSettings.QueryMediumPriority = (int) nudMedium.Value;
                dom.DocumentElement.SelectSingleNode("setting[@Key='low_priority']").Attributes["Value"].Value = nudLow.Value.ToString();
                AppSettings.QueryLowPriority = (int) nudLow.Value;
                // The chained assignment gives AppSettings.SoundPath and the node the same text.
                dom.DocumentElement.SelectSingleNode("setting[@Key='sound']").Attributes["Value"].Value = AppSettings.SoundPath = txtSound.Text;
                // bool.ToString writes "True" or "False", which bool.Parse in OptionsFrm_Load
                // reads back.
                dom.DocumentElement.SelectSingleNode("setting[@Key='show_hints']").Attributes["Value"].Value = chkShowHints.Checked.ToString();
                dom.DocumentElement.SelectSingleNode("setting[@Key='bring_to_front']").Attributes["Value"].Value = chkBringToFront.Checked.ToString();
                dom.DocumentElement.SelectSingleNode("setting[@Key='delete_cars']").Attributes["Value"].Value = chkDeleteCars.Checked.ToString();
                // These three flags are set only after all three boolean nodes are written. If any
                // of those lookups fails, the flags keep their old values, although the priorities
                // and SoundPath were already changed.
                AppSettings.DeleteCarsWhenApplicationStarts = chkDeleteCars.Checked;
                AppSettings.ShowHints = chkShowHints.Checked;
                AppSettings.BringToFront = chkBringToFront.Checked;
                // This resolves the same relative name as OptionsFrm_Load, so the file that was
                // read is the one that gets overwritten. If the write fails, AppSettings already
                // holds the new values but the file does not.
                dom.Save(PathUtil.GetRealPath("settings.xml"));
                return true;
            }
            catch (Exception ex) {
                // The dialog stays open, so the user knows that nothing was saved.
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The result is ignored because SaveSettings has already reported any error, and Apply
        /// keeps the dialog open in both cases.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e) {
            SaveSettings();
        }

        /// <summary>
        /// On failure the form stays open with its edits, so the user can correct them and retry.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            if (SaveSettings())
                Close();
        }

        /// <summary>
        /// Closes without writing anything. Values saved earlier through Apply stay both in the
        /// file and in AppSettings.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e) {
            Close();
        }

        private void btnChooseSound_Click(object sender, System.EventArgs e) {
            // The modal file dialog blocks here until the user picks a file or cancels.
            ofdSound.ShowDialog();
            // The dialog result is not checked. After a cancel, FileName stays empty or keeps the
            // earlier pick, and these tests leave the text box alone unless a file that exists was
            // chosen.
            if (!ofdSound.FileName.Equals(string.Empty) && System.IO.File.Exists(ofdSound.FileName)) {
                txtSound.Text = ofdSound.FileName;
            }
        }

        /// <summary>
        /// The link opens in the system's default handler for web addresses. For example, a thread
        /// culture of en-US adds lang=en-US to the query.
        /// </summary>
        private void lnkClickToGetPro_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            // The current thread's culture tag is passed as the lang query value.
            System.Diagnostics.Process.Start(string.Format("http://mobile-hunt.example/Order.aspx?lang={0}",
                System.Threading.Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
        }

        /// <summary>
        /// Opens a fixed web address through the shell, in the default browser.
        /// </summary>
        private void lnkJaltaria_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            System.Diagnostics.Process.Start("http://www.jaltaria.example/");
        }

        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Index 0 is tpGeneral, going by the order the tabs are added. On any other tab only
            // Cancel shows, so nothing can be saved from there.
            if (tabControl1.SelectedIndex == 0) {
                // Apply and OK are visible only on the General tab, where the editable settings
                // are.
                btnApply.Visible = true;
                btnOK.Visible = true;
            }
            else {
                btnApply.Visible = false;
                btnOK.Visible = false;
            }
        }
    }
}
