namespace RalsaRen
{
    partial class MainFrm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pbHeaderLeft = new System.Windows.Forms.PictureBox();
            this.pbHeaderCenter = new System.Windows.Forms.PictureBox();
            this.pbHeaderRight = new System.Windows.Forms.PictureBox();
            this.pbClose = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbResize = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbMinimize = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbMinimizeTray = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbOptions = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbSearch = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbAdvSearch = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbResults = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbCPLink = new RalsaRen.CustomObjects.ASPictureBox();
            this.pbFooterLeft = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pbFooterRight = new System.Windows.Forms.PictureBox();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpSearch = new System.Windows.Forms.TabPage();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.cbCategory = new System.Windows.Forms.ComboBox();
            this.tlpSearch = new System.Windows.Forms.TableLayoutPanel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pbSearchAll = new RalsaRen.CustomObjects.ASPictureBox();
            this.lnkAdvSearch = new System.Windows.Forms.LinkLabel();
            this.tpAdvSearch = new System.Windows.Forms.TabPage();
            this.tcAdvSearch = new GrayIris.Utilities.UI.Controls.YaTabControl();
            this.pbSearchAdv = new RalsaRen.CustomObjects.ASPictureBox();
            this.tpResults = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbArrowRight = new System.Windows.Forms.PictureBox();
            this.pbStartQuery = new RalsaRen.CustomObjects.ASPictureBox();
            this.lnkQueryStart = new RalsaRen.CustomObjects.ASResultsLinkButton();
            this.pbStopQuery = new RalsaRen.CustomObjects.ASPictureBox();
            this.lnkQueryStop = new RalsaRen.CustomObjects.ASResultsLinkButton();
            this.pbFilterQuery = new RalsaRen.CustomObjects.ASPictureBox();
            this.lnkQueryFilter = new RalsaRen.CustomObjects.ASResultsLinkButton();
            this.pbShowAllQuery = new RalsaRen.CustomObjects.ASPictureBox();
            this.lnkQueryShowAll = new RalsaRen.CustomObjects.ASResultsLinkButton();
            this.pbDeleteQuery = new RalsaRen.CustomObjects.ASPictureBox();
            this.lnkQueryDelete = new RalsaRen.CustomObjects.ASResultsLinkButton();
            this.pbLegend = new System.Windows.Forms.PictureBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tgvSearch = new AdvancedDataGridView.TreeGridView();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Total = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.State = new System.Windows.Forms.DataGridViewImageColumn();
            this.Settings = new System.Windows.Forms.DataGridViewImageColumn();
            this.Start = new System.Windows.Forms.DataGridViewImageColumn();
            this.Stop = new System.Windows.Forms.DataGridViewImageColumn();
            this.Delete = new System.Windows.Forms.DataGridViewImageColumn();
            this.Criteria = new AdvancedDataGridView.TreeGridColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.colColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPhoto = new System.Windows.Forms.DataGridViewImageColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDealer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCarID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMake = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPhotoLink = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFullDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDetailLink = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIsNew = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colHidden = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colToolTip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.wbDescription = new System.Windows.Forms.WebBrowser();
            this.cmsQuery = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsQuery_miStart = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miStop = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miRefine = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miPriority = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miPriority_miVeryHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miPriority_miHigh = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miPriority_miMedium = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miPriority_miLow = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miClear = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery_miDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsList_tsmOpenInBrowser = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsList_tsmPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsList_tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.niMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.tmNotify = new System.Windows.Forms.Timer(this.components);
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.searchIconList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbHeaderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHeaderCenter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHeaderRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbResize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinimize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinimizeTray)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAdvSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCPLink)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFooterLeft)).BeginInit();
            this.pbFooterLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbFooterRight)).BeginInit();
            this.tcMain.SuspendLayout();
            this.tpSearch.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSearchAll)).BeginInit();
            this.tpAdvSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSearchAdv)).BeginInit();
            this.tpResults.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbArrowRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStopQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFilterQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShowAllQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDeleteQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLegend)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tgvSearch)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.cmsQuery.SuspendLayout();
            this.cmsList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbHeaderLeft
            // 
            this.pbHeaderLeft.Location = new System.Drawing.Point(1, 1);
            this.pbHeaderLeft.Name = "pbHeaderLeft";
            this.pbHeaderLeft.Size = new System.Drawing.Size(400, 96);
            this.pbHeaderLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbHeaderLeft.TabIndex = 0;
            this.pbHeaderLeft.TabStop = false;
            this.pbHeaderLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseDown);
            this.pbHeaderLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseMove);
            this.pbHeaderLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseUp);
            // 
            // pbHeaderCenter
            // 
            this.pbHeaderCenter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Tile;
            this.pbHeaderCenter.Location = new System.Drawing.Point(401, 1);
            this.pbHeaderCenter.Name = "pbHeaderCenter";
            this.pbHeaderCenter.Size = new System.Drawing.Size(300, 96);
            this.pbHeaderCenter.TabIndex = 1;
            this.pbHeaderCenter.TabStop = false;
            this.pbHeaderCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseDown);
            this.pbHeaderCenter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseMove);
            this.pbHeaderCenter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseUp);
            // 
            // pbHeaderRight
            // 
            this.pbHeaderRight.Location = new System.Drawing.Point(701, 1);
            this.pbHeaderRight.Name = "pbHeaderRight";
            this.pbHeaderRight.Size = new System.Drawing.Size(300, 96);
            this.pbHeaderRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbHeaderRight.TabIndex = 2;
            this.pbHeaderRight.TabStop = false;
            this.pbHeaderRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseDown);
            this.pbHeaderRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseMove);
            this.pbHeaderRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbHeader_MouseUp);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(980, 5);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(18, 18);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbClose.TabIndex = 3;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
            // 
            // pbResize
            // 
            this.pbResize.Location = new System.Drawing.Point(958, 5);
            this.pbResize.Name = "pbResize";
            this.pbResize.Size = new System.Drawing.Size(18, 18);
            this.pbResize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbResize.TabIndex = 4;
            this.pbResize.TabStop = false;
            this.pbResize.Click += new System.EventHandler(this.pbResize_Click);
            // 
            // pbMinimize
            // 
            this.pbMinimize.Location = new System.Drawing.Point(936, 5);
            this.pbMinimize.Name = "pbMinimize";
            this.pbMinimize.Size = new System.Drawing.Size(18, 18);
            this.pbMinimize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbMinimize.TabIndex = 5;
            this.pbMinimize.TabStop = false;
            this.pbMinimize.Click += new System.EventHandler(this.pbMinimize_Click);
            // 
            // pbMinimizeTray
            // 
            this.pbMinimizeTray.Location = new System.Drawing.Point(914, 5);
            this.pbMinimizeTray.Name = "pbMinimizeTray";
            this.pbMinimizeTray.Size = new System.Drawing.Size(18, 18);
            this.pbMinimizeTray.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbMinimizeTray.TabIndex = 6;
            this.pbMinimizeTray.TabStop = false;
            this.pbMinimizeTray.Click += new System.EventHandler(this.pbMinimizeTray_Click);
            // 
            // pbOptions
            // 
            this.pbOptions.Location = new System.Drawing.Point(905, 67);
            this.pbOptions.Name = "pbOptions";
            this.pbOptions.Size = new System.Drawing.Size(90, 24);
            this.pbOptions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOptions.TabIndex = 7;
            this.pbOptions.TabStop = false;
            this.pbOptions.Click += new System.EventHandler(this.pbOptions_Click);
            // 
            // pbSearch
            // 
            this.pbSearch.Location = new System.Drawing.Point(200, 67);
            this.pbSearch.Name = "pbSearch";
            this.pbSearch.Size = new System.Drawing.Size(120, 30);
            this.pbSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSearch.TabIndex = 8;
            this.pbSearch.TabStop = false;
            this.pbSearch.Click += new System.EventHandler(this.pbSearch_Click);
            // 
            // pbAdvSearch
            // 
            this.pbAdvSearch.Location = new System.Drawing.Point(322, 67);
            this.pbAdvSearch.Name = "pbAdvSearch";
            this.pbAdvSearch.Size = new System.Drawing.Size(120, 30);
            this.pbAdvSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbAdvSearch.TabIndex = 9;
            this.pbAdvSearch.TabStop = false;
            this.pbAdvSearch.Click += new System.EventHandler(this.pbAdvSearch_Click);
            // 
            // pbResults
            // 
            this.pbResults.Location = new System.Drawing.Point(444, 67);
            this.pbResults.Name = "pbResults";
            this.pbResults.Size = new System.Drawing.Size(120, 30);
            this.pbResults.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbResults.TabIndex = 10;
            this.pbResults.TabStop = false;
            this.pbResults.Click += new System.EventHandler(this.pbResults_Click);
            // 
            // pbCPLink
            // 
            this.pbCPLink.Location = new System.Drawing.Point(12, 10);
            this.pbCPLink.Name = "pbCPLink";
            this.pbCPLink.Size = new System.Drawing.Size(160, 40);
            this.pbCPLink.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbCPLink.TabIndex = 11;
            this.pbCPLink.TabStop = false;
            this.pbCPLink.Click += new System.EventHandler(this.lblGoToJaltaria_Click);
            // 
            // pbFooterLeft
            // 
            this.pbFooterLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Tile;
            this.pbFooterLeft.Controls.Add(this.lblStatus);
            this.pbFooterLeft.Location = new System.Drawing.Point(1, 707);
            this.pbFooterLeft.Name = "pbFooterLeft";
            this.pbFooterLeft.Size = new System.Drawing.Size(700, 24);
            this.pbFooterLeft.TabIndex = 13;
            this.pbFooterLeft.TabStop = false;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Location = new System.Drawing.Point(8, 5);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(680, 14);
            this.lblStatus.TabIndex = 0;
            // 
            // pbFooterRight
            // 
            this.pbFooterRight.Location = new System.Drawing.Point(701, 707);
            this.pbFooterRight.Name = "pbFooterRight";
            this.pbFooterRight.Size = new System.Drawing.Size(300, 24);
            this.pbFooterRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFooterRight.TabIndex = 14;
            this.pbFooterRight.TabStop = false;
            // 
            // tcMain
            // 
            // The tab strip lies behind the header pictures, which select the pages instead.
            this.tcMain.Controls.Add(this.tpSearch);
            this.tcMain.Controls.Add(this.tpAdvSearch);
            this.tcMain.Controls.Add(this.tpResults);
            this.tcMain.Location = new System.Drawing.Point(1, 73);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(1000, 636);
            this.tcMain.TabIndex = 12;
            // 
            // tpSearch
            // 
            this.tpSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(232)))), ((int)(((byte)(228)))));
            this.tpSearch.Controls.Add(this.cbCountry);
            this.tpSearch.Controls.Add(this.cbCategory);
            this.tpSearch.Controls.Add(this.tlpSearch);
            this.tpSearch.Controls.Add(this.pnlButtons);
            this.tpSearch.Location = new System.Drawing.Point(4, 22);
            this.tpSearch.Name = "tpSearch";
            this.tpSearch.Size = new System.Drawing.Size(992, 610);
            this.tpSearch.TabIndex = 0;
            this.tpSearch.Text = "Search";
            // 
            // cbCountry
            // 
            this.cbCountry.DisplayMember = "Value";
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.Location = new System.Drawing.Point(100, 12);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(180, 21);
            this.cbCountry.TabIndex = 0;
            this.cbCountry.SelectedIndexChanged += new System.EventHandler(this.cbCountry_SelectedIndexChanged);
            // 
            // cbCategory
            // 
            this.cbCategory.DisplayMember = "Text";
            this.cbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCategory.Location = new System.Drawing.Point(290, 12);
            this.cbCategory.Name = "cbCategory";
            this.cbCategory.Size = new System.Drawing.Size(180, 21);
            this.cbCategory.TabIndex = 1;
            this.cbCategory.SelectedIndexChanged += new System.EventHandler(this.cbCategory_SelectedIndexChanged);
            // 
            // tlpSearch
            // 
            this.tlpSearch.Location = new System.Drawing.Point(104, 42);
            this.tlpSearch.Name = "tlpSearch";
            this.tlpSearch.Size = new System.Drawing.Size(792, 480);
            this.tlpSearch.TabIndex = 2;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pbSearchAll);
            this.pnlButtons.Controls.Add(this.lnkAdvSearch);
            this.pnlButtons.Location = new System.Drawing.Point(390, 527);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(220, 40);
            this.pnlButtons.TabIndex = 3;
            // 
            // pbSearchAll
            // 
            this.pbSearchAll.Location = new System.Drawing.Point(0, 5);
            this.pbSearchAll.Name = "pbSearchAll";
            this.pbSearchAll.Size = new System.Drawing.Size(100, 30);
            this.pbSearchAll.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSearchAll.TabIndex = 0;
            this.pbSearchAll.TabStop = false;
            this.pbSearchAll.Click += new System.EventHandler(this.btnSearchAll_Click);
            // 
            // lnkAdvSearch
            // 
            this.lnkAdvSearch.AutoSize = true;
            this.lnkAdvSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lnkAdvSearch.Location = new System.Drawing.Point(110, 13);
            this.lnkAdvSearch.Name = "lnkAdvSearch";
            this.lnkAdvSearch.Size = new System.Drawing.Size(100, 13);
            this.lnkAdvSearch.TabIndex = 1;
            this.lnkAdvSearch.TabStop = true;
            this.lnkAdvSearch.Text = "Advanced search";
            this.lnkAdvSearch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnAdvanced_Click);
            // 
            // tpAdvSearch
            // 
            this.tpAdvSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(232)))), ((int)(((byte)(228)))));
            this.tpAdvSearch.Controls.Add(this.tcAdvSearch);
            this.tpAdvSearch.Controls.Add(this.pbSearchAdv);
            this.tpAdvSearch.Location = new System.Drawing.Point(4, 22);
            this.tpAdvSearch.Name = "tpAdvSearch";
            this.tpAdvSearch.Size = new System.Drawing.Size(992, 610);
            this.tpAdvSearch.TabIndex = 1;
            this.tpAdvSearch.Text = "Advanced search";
            // 
            // tcAdvSearch
            // 
            this.tcAdvSearch.Location = new System.Drawing.Point(3, 3);
            this.tcAdvSearch.Name = "tcAdvSearch";
            this.tcAdvSearch.Size = new System.Drawing.Size(987, 569);
            this.tcAdvSearch.TabIndex = 0;
            // 
            // pbSearchAdv
            // 
            this.pbSearchAdv.Location = new System.Drawing.Point(446, 576);
            this.pbSearchAdv.Name = "pbSearchAdv";
            this.pbSearchAdv.Size = new System.Drawing.Size(100, 30);
            this.pbSearchAdv.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSearchAdv.TabIndex = 1;
            this.pbSearchAdv.TabStop = false;
            this.pbSearchAdv.Click += new System.EventHandler(this.btnSearchAdv_Click);
            // 
            // tpResults
            // 
            this.tpResults.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(232)))), ((int)(((byte)(228)))));
            this.tpResults.Controls.Add(this.panel2);
            this.tpResults.Controls.Add(this.splitContainer2);
            this.tpResults.Location = new System.Drawing.Point(4, 22);
            this.tpResults.Name = "tpResults";
            this.tpResults.Size = new System.Drawing.Size(992, 610);
            this.tpResults.TabIndex = 2;
            this.tpResults.Text = "Results";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbArrowRight);
            this.panel2.Controls.Add(this.pbStartQuery);
            this.panel2.Controls.Add(this.lnkQueryStart);
            this.panel2.Controls.Add(this.pbStopQuery);
            this.panel2.Controls.Add(this.lnkQueryStop);
            this.panel2.Controls.Add(this.pbFilterQuery);
            this.panel2.Controls.Add(this.lnkQueryFilter);
            this.panel2.Controls.Add(this.pbShowAllQuery);
            this.panel2.Controls.Add(this.lnkQueryShowAll);
            this.panel2.Controls.Add(this.pbDeleteQuery);
            this.panel2.Controls.Add(this.lnkQueryDelete);
            this.panel2.Controls.Add(this.pbLegend);
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(986, 30);
            this.panel2.TabIndex = 0;
            // 
            // pbArrowRight
            // 
            this.pbArrowRight.Location = new System.Drawing.Point(4, 7);
            this.pbArrowRight.Name = "pbArrowRight";
            this.pbArrowRight.Size = new System.Drawing.Size(16, 16);
            this.pbArrowRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbArrowRight.TabIndex = 0;
            this.pbArrowRight.TabStop = false;
            // 
            // pbStartQuery
            // 
            this.pbStartQuery.Location = new System.Drawing.Point(30, 7);
            this.pbStartQuery.Name = "pbStartQuery";
            this.pbStartQuery.Size = new System.Drawing.Size(16, 16);
            this.pbStartQuery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStartQuery.TabIndex = 1;
            this.pbStartQuery.TabStop = false;
            this.pbStartQuery.Click += new System.EventHandler(this.btnQueryStart_Click);
            // 
            // lnkQueryStart
            // 
            this.lnkQueryStart.AutoSize = true;
            this.lnkQueryStart.Location = new System.Drawing.Point(48, 8);
            this.lnkQueryStart.Name = "lnkQueryStart";
            this.lnkQueryStart.Size = new System.Drawing.Size(36, 13);
            this.lnkQueryStart.TabIndex = 2;
            this.lnkQueryStart.TabStop = true;
            this.lnkQueryStart.Text = "Start";
            this.lnkQueryStart.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnQueryStart_Click);
            // 
            // pbStopQuery
            // 
            this.pbStopQuery.Location = new System.Drawing.Point(150, 7);
            this.pbStopQuery.Name = "pbStopQuery";
            this.pbStopQuery.Size = new System.Drawing.Size(16, 16);
            this.pbStopQuery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStopQuery.TabIndex = 3;
            this.pbStopQuery.TabStop = false;
            this.pbStopQuery.Click += new System.EventHandler(this.btnQueryStop_Click);
            // 
            // lnkQueryStop
            // 
            this.lnkQueryStop.AutoSize = true;
            this.lnkQueryStop.Location = new System.Drawing.Point(168, 8);
            this.lnkQueryStop.Name = "lnkQueryStop";
            this.lnkQueryStop.Size = new System.Drawing.Size(34, 13);
            this.lnkQueryStop.TabIndex = 4;
            this.lnkQueryStop.TabStop = true;
            this.lnkQueryStop.Text = "Stop";
            this.lnkQueryStop.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnQueryStop_Click);
            // 
            // pbFilterQuery
            // 
            this.pbFilterQuery.Location = new System.Drawing.Point(270, 7);
            this.pbFilterQuery.Name = "pbFilterQuery";
            this.pbFilterQuery.Size = new System.Drawing.Size(16, 16);
            this.pbFilterQuery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFilterQuery.TabIndex = 5;
            this.pbFilterQuery.TabStop = false;
            this.pbFilterQuery.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // lnkQueryFilter
            // 
            this.lnkQueryFilter.AutoSize = true;
            this.lnkQueryFilter.Location = new System.Drawing.Point(288, 8);
            this.lnkQueryFilter.Name = "lnkQueryFilter";
            this.lnkQueryFilter.Size = new System.Drawing.Size(36, 13);
            this.lnkQueryFilter.TabIndex = 6;
            this.lnkQueryFilter.TabStop = true;
            this.lnkQueryFilter.Text = "Filter";
            this.lnkQueryFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnFilter_Click);
            // 
            // pbShowAllQuery
            // 
            this.pbShowAllQuery.Location = new System.Drawing.Point(390, 7);
            this.pbShowAllQuery.Name = "pbShowAllQuery";
            this.pbShowAllQuery.Size = new System.Drawing.Size(16, 16);
            this.pbShowAllQuery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbShowAllQuery.TabIndex = 7;
            this.pbShowAllQuery.TabStop = false;
            // The picture does what its link does; the handler reads nothing of its arguments.
            this.pbShowAllQuery.Click += delegate(object sender, System.EventArgs e) { this.lnkQueryShowAll_LinkClicked(sender, null); };
            // 
            // lnkQueryShowAll
            // 
            this.lnkQueryShowAll.AutoSize = true;
            this.lnkQueryShowAll.Location = new System.Drawing.Point(408, 8);
            this.lnkQueryShowAll.Name = "lnkQueryShowAll";
            this.lnkQueryShowAll.Size = new System.Drawing.Size(55, 13);
            this.lnkQueryShowAll.TabIndex = 8;
            this.lnkQueryShowAll.TabStop = true;
            this.lnkQueryShowAll.Text = "Show all";
            this.lnkQueryShowAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkQueryShowAll_LinkClicked);
            // 
            // pbDeleteQuery
            // 
            this.pbDeleteQuery.Location = new System.Drawing.Point(510, 7);
            this.pbDeleteQuery.Name = "pbDeleteQuery";
            this.pbDeleteQuery.Size = new System.Drawing.Size(16, 16);
            this.pbDeleteQuery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDeleteQuery.TabIndex = 9;
            this.pbDeleteQuery.TabStop = false;
            this.pbDeleteQuery.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lnkQueryDelete
            // 
            this.lnkQueryDelete.AutoSize = true;
            this.lnkQueryDelete.Location = new System.Drawing.Point(528, 8);
            this.lnkQueryDelete.Name = "lnkQueryDelete";
            this.lnkQueryDelete.Size = new System.Drawing.Size(45, 13);
            this.lnkQueryDelete.TabIndex = 10;
            this.lnkQueryDelete.TabStop = true;
            this.lnkQueryDelete.Text = "Delete";
            this.lnkQueryDelete.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnDelete_Click);
            // 
            // pbLegend
            // 
            this.pbLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbLegend.Location = new System.Drawing.Point(682, 5);
            this.pbLegend.Name = "pbLegend";
            this.pbLegend.Size = new System.Drawing.Size(300, 20);
            this.pbLegend.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLegend.TabIndex = 11;
            this.pbLegend.TabStop = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(3, 36);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tgvSearch);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer2.Size = new System.Drawing.Size(986, 563);
            this.splitContainer2.SplitterDistance = 90;
            this.splitContainer2.TabIndex = 1;
            // 
            // tgvSearch
            // 
            this.tgvSearch.AllowUserToAddRows = false;
            this.tgvSearch.AllowUserToDeleteRows = false;
            this.tgvSearch.AllowUserToResizeRows = false;
            this.tgvSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tgvSearch.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.tgvSearch.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ID,
            this.Checked,
            this.Total,
            this.State,
            this.Settings,
            this.Start,
            this.Stop,
            this.Delete,
            this.Criteria});
            this.tgvSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tgvSearch.Location = new System.Drawing.Point(0, 0);
            this.tgvSearch.MultiSelect = false;
            this.tgvSearch.Name = "tgvSearch";
            // Read only: the cell click handler toggles the check boxes itself.
            this.tgvSearch.ReadOnly = true;
            this.tgvSearch.RowHeadersVisible = false;
            this.tgvSearch.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tgvSearch.Size = new System.Drawing.Size(986, 90);
            this.tgvSearch.TabIndex = 0;
            this.tgvSearch.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.tgvSearch_CellClick);
            this.tgvSearch.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.tgvSearch_CellMouseClick);
            this.tgvSearch.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.tgvSearch_CellMouseDoubleClick);
            this.tgvSearch.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.tgvSearch_CellMouseMove);
            // 
            // ID
            // 
            this.ID.HeaderText = "ID";
            this.ID.Name = "ID";
            this.ID.Visible = false;
            // 
            // Checked
            // 
            this.Checked.HeaderText = "";
            this.Checked.Name = "Checked";
            this.Checked.Width = 30;
            // 
            // Total
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Total.DefaultCellStyle = dataGridViewCellStyle1;
            this.Total.HeaderText = "NR";
            this.Total.Name = "Total";
            this.Total.Width = 60;
            // 
            // State
            // 
            this.State.HeaderText = "";
            this.State.Name = "State";
            this.State.Width = 30;
            // 
            // Settings
            // 
            this.Settings.HeaderText = "";
            this.Settings.Image = System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\settings.gif"));
            this.Settings.Name = "Settings";
            this.Settings.Width = 30;
            // 
            // Start
            // 
            this.Start.HeaderText = "";
            this.Start.Image = System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\download.gif"));
            this.Start.Name = "Start";
            this.Start.Width = 30;
            // 
            // Stop
            // 
            this.Stop.HeaderText = "";
            this.Stop.Image = System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\bstop.gif"));
            this.Stop.Name = "Stop";
            this.Stop.Width = 30;
            // 
            // Delete
            // 
            this.Delete.HeaderText = "";
            this.Delete.Image = System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\delete.gif"));
            this.Delete.Name = "Delete";
            this.Delete.Width = 30;
            // 
            // Criteria
            // 
            this.Criteria.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Criteria.HeaderText = "SEARCH CRITERIA";
            this.Criteria.Name = "Criteria";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.wbDescription);
            this.splitContainer1.Size = new System.Drawing.Size(986, 469);
            this.splitContainer1.SplitterDistance = 560;
            this.splitContainer1.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colColor,
            this.colPhoto,
            this.colDescription,
            this.colPrice,
            this.colDealer,
            this.colCarID,
            this.colMake,
            this.colPhotoLink,
            this.colFullDescription,
            this.colDetailLink,
            this.colIsNew,
            this.colHidden,
            this.colToolTip});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 55;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(560, 469);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseMove);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            // 
            // colColor
            // 
            this.colColor.DataPropertyName = "Color";
            this.colColor.HeaderText = "";
            this.colColor.Name = "Color";
            this.colColor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colColor.Width = 8;
            // 
            // colPhoto
            // 
            dataGridViewCellStyle2.NullValue = null;
            this.colPhoto.DefaultCellStyle = dataGridViewCellStyle2;
            this.colPhoto.HeaderText = "";
            this.colPhoto.Name = "Photo";
            this.colPhoto.Width = 70;
            // 
            // colDescription
            // 
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDescription.DataPropertyName = "Description";
            this.colDescription.DefaultCellStyle = dataGridViewCellStyle3;
            this.colDescription.HeaderText = "DESCRIPTION";
            this.colDescription.Name = "Description";
            this.colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colDescription.Width = 250;
            // 
            // colPrice
            // 
            // Sorted by the header click handler through the numeric Pr column.
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colPrice.DataPropertyName = "Price";
            this.colPrice.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPrice.HeaderText = "PRICE";
            this.colPrice.Name = "Price";
            this.colPrice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colPrice.Width = 80;
            // 
            // colDealer
            // 
            this.colDealer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDealer.DataPropertyName = "Contact";
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDealer.DefaultCellStyle = dataGridViewCellStyle5;
            this.colDealer.HeaderText = "DEALER";
            this.colDealer.Name = "Dealer";
            this.colDealer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCarID
            // 
            this.colCarID.DataPropertyName = "CarID";
            this.colCarID.Name = "CarID";
            this.colCarID.Visible = false;
            // 
            // colMake
            // 
            this.colMake.DataPropertyName = "Make";
            this.colMake.Name = "Make";
            this.colMake.Visible = false;
            // 
            // colPhotoLink
            // 
            this.colPhotoLink.DataPropertyName = "PhotoLink";
            this.colPhotoLink.Name = "PhotoLink";
            this.colPhotoLink.Visible = false;
            // 
            // colFullDescription
            // 
            this.colFullDescription.DataPropertyName = "FullDescription";
            this.colFullDescription.Name = "FullDescription";
            this.colFullDescription.Visible = false;
            // 
            // colDetailLink
            // 
            this.colDetailLink.DataPropertyName = "DetailLink";
            this.colDetailLink.Name = "DetailLink";
            this.colDetailLink.Visible = false;
            // 
            // colIsNew
            // 
            this.colIsNew.DataPropertyName = "IsNew";
            this.colIsNew.Name = "IsNew";
            this.colIsNew.Visible = false;
            // 
            // colHidden
            // 
            this.colHidden.DataPropertyName = "Hidden";
            this.colHidden.Name = "Hidden";
            this.colHidden.Visible = false;
            // 
            // colToolTip
            // 
            // Unbound: the Color cell's formatting writes the site's name here.
            this.colToolTip.Name = "ToolTip";
            this.colToolTip.Visible = false;
            // 
            // wbDescription
            // 
            this.wbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbDescription.Location = new System.Drawing.Point(0, 0);
            this.wbDescription.Name = "wbDescription";
            this.wbDescription.Size = new System.Drawing.Size(422, 469);
            this.wbDescription.TabIndex = 0;
            this.wbDescription.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbDescription_DocumentCompleted);
            // 
            // cmsQuery
            // 
            this.cmsQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsQuery_miStart,
            this.cmsQuery_miStop,
            this.cmsQuery_miRefine,
            this.cmsQuery_miPriority,
            this.cmsQuery_miClear,
            this.cmsQuery_miDelete});
            this.cmsQuery.Name = "cmsQuery";
            this.cmsQuery.Size = new System.Drawing.Size(130, 136);
            // 
            // cmsQuery_miStart
            // 
            this.cmsQuery_miStart.Name = "cmsQuery_miStart";
            this.cmsQuery_miStart.Size = new System.Drawing.Size(129, 22);
            this.cmsQuery_miStart.Text = "Start";
            this.cmsQuery_miStart.Click += new System.EventHandler(this.cmsQuery_miStart_Click);
            // 
            // cmsQuery_miStop
            // 
            this.cmsQuery_miStop.Name = "cmsQuery_miStop";
            this.cmsQuery_miStop.Size = new System.Drawing.Size(129, 22);
            this.cmsQuery_miStop.Text = "Stop";
            this.cmsQuery_miStop.Click += new System.EventHandler(this.cmsQuery_miStop_Click);
            // 
            // cmsQuery_miRefine
            // 
            this.cmsQuery_miRefine.Name = "cmsQuery_miRefine";
            this.cmsQuery_miRefine.Size = new System.Drawing.Size(129, 22);
            this.cmsQuery_miRefine.Text = "Edit";
            this.cmsQuery_miRefine.Click += new System.EventHandler(this.cmsQuery_miRefine_Click);
            // 
            // cmsQuery_miPriority
            // 
            this.cmsQuery_miPriority.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsQuery_miPriority_miVeryHigh,
            this.cmsQuery_miPriority_miHigh,
            this.cmsQuery_miPriority_miMedium,
            this.cmsQuery_miPriority_miLow});
            this.cmsQuery_miPriority.Name = "cmsQuery_miPriority";
            this.cmsQuery_miPriority.Size = new System.Drawing.Size(129, 22);
            this.cmsQuery_miPriority.Text = "Priority";
            // 
            // cmsQuery_miPriority_miVeryHigh
            // 
            this.cmsQuery_miPriority_miVeryHigh.Name = "cmsQuery_miPriority_miVeryHigh";
            this.cmsQuery_miPriority_miVeryHigh.Size = new System.Drawing.Size(130, 22);
            this.cmsQuery_miPriority_miVeryHigh.Text = "Very high";
            this.cmsQuery_miPriority_miVeryHigh.Click += new System.EventHandler(this.cmsQuery_miPriority_miVeryHigh_Click);
            // 
            // cmsQuery_miPriority_miHigh
            // 
            this.cmsQuery_miPriority_miHigh.Name = "cmsQuery_miPriority_miHigh";
            this.cmsQuery_miPriority_miHigh.Size = new System.Drawing.Size(130, 22);
            this.cmsQuery_miPriority_miHigh.Text = "High";
            this.cmsQuery_miPriority_miHigh.Click += new System.EventHandler(this.cmsQuery_miPriority_miHigh_Click);
            // 
            // cmsQuery_miPriority_miMedium
            // 
            this.cmsQuery_miPriority_miMedium.Name = "cmsQuery_miPriority_miMedium";
            this.cmsQuery_miPriority_miMedium.Size = new System.Drawing.Size(130, 22);
            this.cmsQuery_miPriority_miMedium.Text = "Medium";
            this.cmsQuery_miPriority_miMedium.Click += new System.EventHandler(this.cmsQuery_miPriority_miMedium_Click);
            // 
            // cmsQuery_miPriority_miLow
            // 
            this.cmsQuery_miPriority_miLow.Name = "cmsQuery_miPriority_miLow";
            this.cmsQuery_miPriority_miLow.Size = new System.Drawing.Size(130, 22);
            this.cmsQuery_miPriority_miLow.Text = "Low";
            this.cmsQuery_miPriority_miLow.Click += new System.EventHandler(this.cmsQuery_miPriority_miLow_Click);
            // 
            // cmsQuery_miClear
            // 
            this.cmsQuery_miClear.Name = "cmsQuery_miClear";
            this.cmsQuery_miClear.Size = new System.Drawing.Size(129, 22);
            this.cmsQuery_miClear.Text = "Clear";
            this.cmsQuery_miClear.Click += new System.EventHandler(this.cmsQuery_miClear_Click);
            // 
            // cmsQuery_miDelete
            // 
            this.cmsQuery_miDelete.Name = "cmsQuery_miDelete";
            this.cmsQuery_miDelete.Size = new System.Drawing.Size(129, 22);
            this.cmsQuery_miDelete.Text = "Delete";
            this.cmsQuery_miDelete.Click += new System.EventHandler(this.cmsQuery_miDelete_Click);
            // 
            // cmsList
            // 
            this.cmsList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsList_tsmOpenInBrowser,
            this.cmsList_tsmPrint,
            this.cmsList_tsmDelete});
            this.cmsList.Name = "cmsList";
            this.cmsList.Size = new System.Drawing.Size(160, 70);
            // 
            // cmsList_tsmOpenInBrowser
            // 
            this.cmsList_tsmOpenInBrowser.Name = "cmsList_tsmOpenInBrowser";
            this.cmsList_tsmOpenInBrowser.Size = new System.Drawing.Size(159, 22);
            this.cmsList_tsmOpenInBrowser.Text = "Open in browser";
            this.cmsList_tsmOpenInBrowser.Click += new System.EventHandler(this.cmsList_tsmOpenInBrowser_Click);
            // 
            // cmsList_tsmPrint
            // 
            this.cmsList_tsmPrint.Name = "cmsList_tsmPrint";
            this.cmsList_tsmPrint.Size = new System.Drawing.Size(159, 22);
            this.cmsList_tsmPrint.Text = "Print";
            this.cmsList_tsmPrint.Click += new System.EventHandler(this.cmsList_tsmPrint_Click);
            // 
            // cmsList_tsmDelete
            // 
            this.cmsList_tsmDelete.Name = "cmsList_tsmDelete";
            this.cmsList_tsmDelete.Size = new System.Drawing.Size(159, 22);
            this.cmsList_tsmDelete.Text = "Delete";
            this.cmsList_tsmDelete.Click += new System.EventHandler(this.cmsList_tsmDelete_Click);
            // 
            // niMain
            // 
            this.niMain.Text = "RalsaRen";
            this.niMain.Visible = true;
            this.niMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.niMain_MouseClick);
            // 
            // tmNotify
            // 
            this.tmNotify.Interval = 500;
            this.tmNotify.Tick += new System.EventHandler(this.tmNotify_Tick);
            // 
            // searchIconList
            // 
            this.searchIconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.searchIconList.ImageSize = new System.Drawing.Size(16, 16);
            this.searchIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.searchIconList.Images.Add("download.gif", System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\download.gif")));
            this.searchIconList.Images.Add("loop.gif", System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\loop.gif")));
            this.searchIconList.Images.Add("bstop.gif", System.Drawing.Image.FromFile(PathUtil.GetRealPath("Images\\icons\\bstop.gif")));
            // 
            // MainFrm
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(232)))), ((int)(((byte)(228)))));
            this.ClientSize = new System.Drawing.Size(1002, 732);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.pbResize);
            this.Controls.Add(this.pbMinimize);
            this.Controls.Add(this.pbMinimizeTray);
            this.Controls.Add(this.pbOptions);
            this.Controls.Add(this.pbSearch);
            this.Controls.Add(this.pbAdvSearch);
            this.Controls.Add(this.pbResults);
            this.Controls.Add(this.pbCPLink);
            this.Controls.Add(this.pbHeaderLeft);
            this.Controls.Add(this.pbHeaderCenter);
            this.Controls.Add(this.pbHeaderRight);
            this.Controls.Add(this.pbFooterLeft);
            this.Controls.Add(this.pbFooterRight);
            this.Controls.Add(this.tcMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RalsaRen";
            this.Activated += new System.EventHandler(this.MainFrm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrm_FormClosing);
            this.Load += new System.EventHandler(this.MainFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbHeaderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHeaderCenter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHeaderRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbResize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinimize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinimizeTray)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAdvSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCPLink)).EndInit();
            this.pbFooterLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbFooterLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFooterRight)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.tpSearch.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSearchAll)).EndInit();
            this.tpAdvSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbSearchAdv)).EndInit();
            this.tpResults.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbArrowRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStopQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFilterQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShowAllQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDeleteQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLegend)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tgvSearch)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.cmsQuery.ResumeLayout(false);
            this.cmsList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbHeaderLeft;
        private System.Windows.Forms.PictureBox pbHeaderCenter;
        private System.Windows.Forms.PictureBox pbHeaderRight;
        private RalsaRen.CustomObjects.ASPictureBox pbClose;
        private RalsaRen.CustomObjects.ASPictureBox pbResize;
        private RalsaRen.CustomObjects.ASPictureBox pbMinimize;
        private RalsaRen.CustomObjects.ASPictureBox pbMinimizeTray;
        private RalsaRen.CustomObjects.ASPictureBox pbOptions;
        private RalsaRen.CustomObjects.ASPictureBox pbSearch;
        private RalsaRen.CustomObjects.ASPictureBox pbAdvSearch;
        private RalsaRen.CustomObjects.ASPictureBox pbResults;
        private RalsaRen.CustomObjects.ASPictureBox pbCPLink;
        private System.Windows.Forms.PictureBox pbFooterLeft;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox pbFooterRight;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpSearch;
        private System.Windows.Forms.ComboBox cbCountry;
        private System.Windows.Forms.ComboBox cbCategory;
        private System.Windows.Forms.TableLayoutPanel tlpSearch;
        private System.Windows.Forms.Panel pnlButtons;
        private RalsaRen.CustomObjects.ASPictureBox pbSearchAll;
        private System.Windows.Forms.LinkLabel lnkAdvSearch;
        private System.Windows.Forms.TabPage tpAdvSearch;
        private GrayIris.Utilities.UI.Controls.YaTabControl tcAdvSearch;
        private RalsaRen.CustomObjects.ASPictureBox pbSearchAdv;
        private System.Windows.Forms.TabPage tpResults;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pbArrowRight;
        private RalsaRen.CustomObjects.ASPictureBox pbStartQuery;
        private RalsaRen.CustomObjects.ASResultsLinkButton lnkQueryStart;
        private RalsaRen.CustomObjects.ASPictureBox pbStopQuery;
        private RalsaRen.CustomObjects.ASResultsLinkButton lnkQueryStop;
        private RalsaRen.CustomObjects.ASPictureBox pbFilterQuery;
        private RalsaRen.CustomObjects.ASResultsLinkButton lnkQueryFilter;
        private RalsaRen.CustomObjects.ASPictureBox pbShowAllQuery;
        private RalsaRen.CustomObjects.ASResultsLinkButton lnkQueryShowAll;
        private RalsaRen.CustomObjects.ASPictureBox pbDeleteQuery;
        private RalsaRen.CustomObjects.ASResultsLinkButton lnkQueryDelete;
        private System.Windows.Forms.PictureBox pbLegend;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private AdvancedDataGridView.TreeGridView tgvSearch;
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Checked;
        private System.Windows.Forms.DataGridViewTextBoxColumn Total;
        private System.Windows.Forms.DataGridViewImageColumn State;
        private System.Windows.Forms.DataGridViewImageColumn Settings;
        private System.Windows.Forms.DataGridViewImageColumn Start;
        private System.Windows.Forms.DataGridViewImageColumn Stop;
        private System.Windows.Forms.DataGridViewImageColumn Delete;
        private AdvancedDataGridView.TreeGridColumn Criteria;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colColor;
        private System.Windows.Forms.DataGridViewImageColumn colPhoto;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDealer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCarID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMake;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPhotoLink;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFullDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDetailLink;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsNew;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colHidden;
        private System.Windows.Forms.DataGridViewTextBoxColumn colToolTip;
        private System.Windows.Forms.WebBrowser wbDescription;
        private System.Windows.Forms.ContextMenuStrip cmsQuery;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miStart;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miStop;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miRefine;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miPriority;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miPriority_miVeryHigh;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miPriority_miHigh;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miPriority_miMedium;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miPriority_miLow;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miClear;
        private System.Windows.Forms.ToolStripMenuItem cmsQuery_miDelete;
        private System.Windows.Forms.ContextMenuStrip cmsList;
        private System.Windows.Forms.ToolStripMenuItem cmsList_tsmOpenInBrowser;
        private System.Windows.Forms.ToolStripMenuItem cmsList_tsmPrint;
        private System.Windows.Forms.ToolStripMenuItem cmsList_tsmDelete;
        private System.Windows.Forms.NotifyIcon niMain;
        private System.Windows.Forms.Timer tmNotify;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.ImageList searchIconList;
    }
}
