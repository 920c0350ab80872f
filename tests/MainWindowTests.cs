/*
 * Drives the real MainFrm by reflection, through its private fields and handlers, to check what
 * the window shows and stores. Open builds the fixture. It swaps a FakeSite module into MainFrm's
 * static module list, recreates the database with one group of two queries and three cars, opens
 * the window, and pumps messages until the load's detail thread is gone. Tests then call handlers
 * directly, run query callbacks on worker threads through OnWorker so the window's cross-thread
 * path is taken, and answer confirmation boxes with a timer that clicks Yes. Close disposes the
 * group and the window and deletes the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AdvancedDataGridView;
using RalsaRen.Common;
using RalsaRen.RalsaRenWS;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// The main window behind the licence check (a LicenseData of the test's own) on a fresh
    /// database: group "Golf" with query 1 (a1 with a stored detail, a2 hidden) and query 2 (b1).
    /// </summary>
    public class MainWindowTests
    {
        private const string SiteUrl = "http://www.fakesite.example/";
        /// <summary>
        /// The same file DataUtil.OpenAppConnection creates. Deleting it gives each test an empty
        /// database.
        /// </summary>
        private static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Data.mdb");
        /// <summary>
        /// Static is included so one flag set reaches both instance fields and static ones such as
        /// _modules.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static MainWindowTests()
        {
            // A static constructor runs this once for the whole class, before the first test.
            ResourcesTests.RunFromProgramFolder();
        }

        // The test's site: lists nothing, answers every detail with a contact.
        public class FakeSite : IProcessor
        {
            private string _baseURL;
            public string BaseURL { get { return _baseURL; } set { _baseURL = value; } }
            /// <summary>
            /// Never touches the network. The fixed contact "fetched" would reveal a detail that
            /// was fetched rather than read from the database.
            /// </summary>
            public CarDetail GetDetail(string url, string originalID) { CarDetail cd = new CarDetail(); cd.Contact = "fetched"; return cd; }
            /// <summary>
            /// Does nothing, so running queries never add cars on their own.
            /// </summary>
            public void GetList(object param) { }
            public int Test(string url) { return 0; }
        }

        /// <summary>
        /// Names must match MainFrm's private members exactly. A wrong name gives a null FieldInfo
        /// and then a NullReferenceException.
        /// </summary>
        private static object F(object frm, string name) { return typeof(MainFrm).GetField(name, Private).GetValue(frm); }

        private static void Set(object frm, string name, object value) { typeof(MainFrm).GetField(name, Private).SetValue(frm, value); }

        /// <summary>
        /// Handlers are invoked with a null sender, so the handlers under test must not use it.
        /// </summary>
        private static void Call(MainFrm frm, string handler, EventArgs e) { typeof(MainFrm).GetMethod(handler, Private).Invoke(frm, new object[] { null, e }); }

        /// <summary>
        /// Pumps the UI message queue until done returns true or 10 seconds pass, then asserts
        /// done. Without DoEvents, a worker's calls marshalled to the UI thread could never run,
        /// and every wait would end at the timeout.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        // Runs the job on a worker thread, as a query's threads call the window.
        private static void OnWorker(ThreadStart job)
        {
            Thread t = new Thread(job);
            t.Start();
            // Waits by pumping rather than with Join. Join would block the UI thread that the
            // worker's marshalled calls need in order to finish.
            Pump(delegate { return !t.IsAlive; });
        }

        // Runs a handler that asks for confirmation, and answers Yes.
        private static void AnswerYes(MainFrm frm, string handler)
        {
            // A WinForms timer ticks on the UI thread even while a modal message box runs its own
            // loop, so it can find the box and click Yes.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    foreach (Control c in f.Controls)
                        if (c is Button && c.Text == "Yes")
                        {
                            // Stopped before the click so a later box is not answered by the same
                            // timer.
                            timer.Stop();
                            ((Button)c).PerformClick();
                            return;
                        }
            };
            timer.Start();
            Call(frm, handler, EventArgs.Empty);
            // Reached only after the handler returns, which is after the box was answered.
            timer.Dispose();
        }

        private static CarListItem Car(Query q, string originalID, long dateAdded, bool hidden)
        {
            CarListItem cli = new CarListItem();
            // A placeholder that matches no database id, so the tests can see when the window
            // replaces it with the stored id.
            cli.CarListItemID = "t" + originalID;
            cli.OriginalID = originalID;
            cli.Price = "4.500";
            cli.DetailLink = SiteUrl + "detail/" + originalID;
            cli.DateAdded = dateAdded;
            cli.QueryID = q.QueryID;
            cli.Hidden = hidden;
            return cli;
        }

        private static MainFrm Open(out QueryGroup qg)
        {
            // _modules is static, so the fake stays in it across tests. RemoveAll first keeps
            // exactly one entry under this name.
            List<AssemblyModule> modules = (List<AssemblyModule>)typeof(MainFrm).GetField("_modules", Private).GetValue(null);
            AssemblyModule fake = new AssemblyModule();
            fake.Name = "fakesite_example";
            fake.Module = new FakeSite();
            modules.RemoveAll(delegate(AssemblyModule m) { return m.Name == fake.Name; });
            modules.Add(fake);
            if (AppSettings.AppConnection != null)
                AppSettings.AppConnection.Dispose();
            File.Delete(DataFile);
            DataUtil.OpenAppConnection();

            qg = new QueryGroup();
            qg.SearchCriteria = "Golf";
            qg.Sites = "1,2";
            qg.QueryGroupID = DataUtil.InsertQueryGroup(qg);
            Query[] q = new Query[2];
            for (int i = 0; i < 2; i++)
            {
                q[i] = new Query(SiteUrl + "list?site=" + i, null);
                q[i].QueryGroupID = qg.QueryGroupID;
                q[i].SiteID = i + 1;
                q[i].Category = "Car";
                q[i].QueryID = DataUtil.InsertQuery(q[i]);
            }
            // Distinct DateAdded values 3, 1 and 2. Only a1 gets a stored detail with one section,
            // which DetailFromDatabaseIsShownFromItsTemplate reads.
            int a1 = DataUtil.InsertVehicle(Car(q[0], "a1", 3, false), 1);
            DataUtil.InsertVehicle(Car(q[0], "a2", 1, true), 1);
            DataUtil.InsertVehicle(Car(q[1], "b1", 2, false), 1);
            int section = DataUtil.InsertVehicleDetailSection(DataUtil.InsertVehicleDetail(a1, "Dealer X"), "Engine");
            DataUtil.InsertVehicleDetailSectionDetail(section, 1, "Power", "100 kW");

            MainFrm frm = new MainFrm(new LicenseData());
            frm.Show();
            // Loading starts a detail thread. Waiting until it is gone keeps its work from
            // overlapping the test.
            Pump(delegate { return F(frm, "detailThread") == null; });
            AppSettings.SoundPath = String.Empty;
            // qg is replaced by the window's own loaded object, so tests act on the instances the
            // window listens to, not the ones inserted above.
            qg = ((List<QueryGroup>)F(frm, "qgList"))[0];
            return frm;
        }

        // The other tests find no group of the test's site.
        private static void Close(MainFrm frm, QueryGroup qg)
        {
            qg.Dispose();
            frm.Dispose();
            File.Delete(DataFile);
        }

        private static DataRow[] Cars(MainFrm frm, string filter)
        {
            // Reads the window's DataSet directly, hidden rows included, whereas VisibleRows
            // counts only the grid rows that are shown.
            return ((DataSet)F(frm, "ds")).Tables["Cars"].Select(filter);
        }

        private static int VisibleRows(MainFrm frm)
        {
            int visible = 0;
            foreach (DataGridViewRow row in ((DataGridView)F(frm, "dataGridView1")).Rows)
                if (row.Visible) visible++;
            return visible;
        }

        [Fact]
        public void GetModuleLoadsTheSiteModuleOnce()
        {
            // Two URLs on the same host resolve to one cached instance whose BaseURL is the scheme
            // plus the host. An unknown host gives null.
            IProcessor module = (IProcessor)MainFrm.GetModule("http://www.autolist.example/list?make=vw");

            Assert.Same(module, MainFrm.GetModule("http://www.autolist.example/detail/7"));
            Assert.Equal("http://www.autolist.example", module.BaseURL);
            Assert.Null(MainFrm.GetModule("http://www.nosite.example/"));
        }

        [Fact]
        public void LoadShowsSavedGroupsAndCars()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            TreeGridNode group = ((TreeGridView)F(frm, "tgvSearch")).Nodes[0];

            // Column 8 holds the group's criteria and column 2 its new/total count.
            Assert.Equal("Golf", group.Cells[8].Value);
            // Hidden cars are not counted.
            Assert.Equal("0/2", group.Cells[2].Value);
            Assert.Equal("0/1", group.Nodes[0].Cells[2].Value);
            // The DataSet still holds all three rows; only the grid hides a2.
            Assert.Equal(3, Cars(frm, "").Length);
            Assert.Equal(2, VisibleRows(frm));
            // With saved groups present, the window opens on the results tab.
            Assert.Same(F(frm, "tpResults"), ((TabControl)F(frm, "tcMain")).SelectedTab);
            // Queries start on load, so the group reports Working.
            Assert.Equal(QueryState.Working, qg.State);
            Close(frm, qg);
        }

        [Fact]
        public void AddCarFromWorkerStoresCountsAndAlerts()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            Query q2 = qg.QueryList[1];
            // With BringToFront on and the window hidden, the later Visible check shows that the
            // new car raised the alert.
            AppSettings.BringToFront = true;
            frm.Hide();
            CarList cl = new CarList();
            cl.Add(Car(q2, "b1", 2, false));
            cl.Add(Car(q2, "n1", DateTime.Now.Ticks, false));
            // Only n1 is flagged new. b1 matches the stored row by its original id.
            cl[1].IsNew = true;

            // AddCar is called off the UI thread, so the window must marshal its updates.
            OnWorker(delegate { q2.AddCar(cl); });

            // b1 is stored already: it keeps its id and is neither stored nor shown twice.
            Assert.Equal(DataUtil.GetVehicleID(q2.QueryID, "b1").ToString(), cl[0].CarListItemID);
            Assert.Equal(DataUtil.GetVehicleID(q2.QueryID, "n1").ToString(), cl[1].CarListItemID);
            Assert.Equal(2, DataUtil.GetVehiclesByQueryID(q2.QueryID, "").Count);
            Assert.Equal(new List<string> { "b1", "n1" }, frm.GetCarIDList(q2.QueryID));
            // Price "4.500" ends up as 4500 in the Pr column, so the dot is read as a thousands
            // separator.
            Assert.Equal(4500, Cars(frm, "OriginalCarID = 'n1'")[0]["Pr"]);
            // The alert brings the window back from the tray.
            Assert.True(frm.Visible);

            // Done(1) reports one new item. After the detail thread finishes, query 2 shows 1 new
            // of its 2 cars and the status line reports it.
            OnWorker(delegate { q2.Done(1); });
            Pump(delegate { return F(frm, "detailThread") == null; });
            Assert.Equal("1/2", ((TreeGridView)F(frm, "tgvSearch")).Nodes[0].Nodes[1].Cells[2].Value);
            Assert.Equal("1 new items found", ((Label)F(frm, "lblStatus")).Text);
            Close(frm, qg);
        }

        [Fact]
        public void DetailFromDatabaseIsShownFromItsTemplate()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            DataRow a1 = Cars(frm, "OriginalCarID = 'a1'")[0];
            // Cleared so the click has to rebuild the description. The "100 kW" it then contains
            // can only come from the stored section.
            a1["FullDescription"] = String.Empty;

            // Cell (0, 0). Row 0 must be a1 for the assertions below to hold.
            Call(frm, "dataGridView1_CellClick", new DataGridViewCellEventArgs(0, 0));

            Assert.Contains("100 kW", a1["FullDescription"].ToString());
            Assert.Equal("Dealer X", a1["Contact"]);
            // Nothing fetched, nothing stored again.
            Assert.Null(F(frm, "detailThread"));
            Assert.Single(DataUtil.GetVehicleDetailsByVehicleID(int.Parse(a1["CarID"].ToString())));
            Close(frm, qg);
        }

        [Fact]
        public void FilterShowAllClearAndDelete()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            Query q1 = qg.QueryList[0], q2 = qg.QueryList[1];
            TreeGridView tgv = (TreeGridView)F(frm, "tgvSearch");
            BindingSource bs = (BindingSource)F(frm, "bs");

            // Cells[1] is the tick column. Ticking query 1 alone makes the filter select that
            // QueryID only.
            tgv.Nodes[0].Nodes[0].Cells[1].Value = true;
            Call(frm, "btnFilter_Click", EventArgs.Empty);
            Assert.Equal("(QueryID = " + q1.QueryID + ")", bs.Filter);
            Assert.Equal(1, VisibleRows(frm));

            // The handler is given null event args.
            Call(frm, "lnkQueryShowAll_LinkClicked", null);
            Assert.True(String.IsNullOrEmpty(bs.Filter));
            Assert.Equal(2, VisibleRows(frm));

            // The menu handlers act on _clickedQuery, which is normally set by a right-click and
            // is set directly here.
            Set(frm, "_clickedQuery", q2);
            AnswerYes(frm, "cmsQuery_miClear_Click");
            Assert.True((bool)Cars(frm, "OriginalCarID = 'b1'")[0]["Hidden"]);
            Assert.True(DataUtil.GetVehiclesByQueryID(q2.QueryID, "")[0].Hidden);
            // Clear hides b1 in both the DataSet and the database, and resets query 2's count to
            // 0/0.
            Assert.Equal("0/0", tgv.Nodes[0].Nodes[1].Cells[2].Value);
            Assert.Equal(1, VisibleRows(frm));

            // Ticking the group deletes it with all its queries and cars, and the window falls
            // back to the search tab.
            tgv.Nodes[0].Cells[1].Value = true;
            AnswerYes(frm, "btnDelete_Click");
            Assert.Equal(0, tgv.Nodes.Count);
            Assert.Empty((List<QueryGroup>)F(frm, "qgList"));
            Assert.Empty(Cars(frm, ""));
            Assert.Same(F(frm, "tpSearch"), ((TabControl)F(frm, "tcMain")).SelectedTab);
            // The database delete can finish after the handler returns, so the test pumps until it
            // has.
            Pump(delegate { return DataUtil.GetQueryGroups().Count == 0; });
            Close(frm, qg);
        }

        [Fact]
        public void DeletingEachQueryTakesItsSiteFromTheGroup()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            TreeGridNode group = ((TreeGridView)F(frm, "tgvSearch")).Nodes[0];
            // Both queries are ticked but not the group. Each deletion takes its site id out of
            // Sites, which ends up as an empty string.
            group.Nodes[0].Cells[1].Value = true;
            group.Nodes[1].Cells[1].Value = true;

            AnswerYes(frm, "btnDelete_Click");

            Assert.Empty(qg.QueryList);
            Assert.Equal(string.Empty, qg.Sites);
            Close(frm, qg);
        }

        [Fact]
        public void DeletingTheCurrentCarHidesItsRow()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            DataGridView grid = (DataGridView)F(frm, "dataGridView1");
            DataGridViewRow b1 = null;
            foreach (DataGridViewRow row in grid.Rows)
                if ((string)((DataRowView)row.DataBoundItem)["OriginalCarID"] == "b1") b1 = row;
            // Clicked: b1 is the current and the selected row.
            grid.CurrentCell = b1.Cells["Description"];
            Assert.Same(b1, grid.CurrentRow);

            // The delete handler acts on the current row. It hides b1 in the database and makes
            // its grid row invisible, leaving only a1 shown.
            AnswerYes(frm, "cmsList_tsmDelete_Click");

            Assert.True(DataUtil.GetVehiclesByQueryID(qg.QueryList[1].QueryID, "")[0].Hidden);
            Assert.False(b1.Visible);
            Assert.Equal(1, VisibleRows(frm));
            Close(frm, qg);
        }

        [Fact]
        public void GroupMenuOffersStartWhenAllQueriesStopped()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            ToolStripMenuItem start = (ToolStripMenuItem)F(frm, "cmsQuery_miStart"), stop = (ToolStripMenuItem)F(frm, "cmsQuery_miStop");
            // A right click on column 8 of row 0, which is the group's row.
            DataGridViewCellMouseEventArgs right = new DataGridViewCellMouseEventArgs(8, 0, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));

            // With both queries stopped, only Start is enabled. A single running query is enough
            // to reverse this.
            OnWorker(delegate { qg.QueryList[0].Stop(); qg.QueryList[1].Stop(); });
            Call(frm, "tgvSearch_CellMouseClick", right);
            Assert.True(start.Enabled);
            Assert.False(stop.Enabled);

            OnWorker(delegate { qg.QueryList[1].Start(); });
            Call(frm, "tgvSearch_CellMouseClick", right);
            Assert.False(start.Enabled);
            Assert.True(stop.Enabled);
            ((ContextMenuStrip)F(frm, "cmsQuery")).Close();
            Close(frm, qg);
        }

        [Fact]
        public void PriorityFromTheMenuReachesQueryAndDatabase()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);

            // With a group clicked, the priority goes to every query in it. Low becomes an
            // interval of QueryLowPriority times 1000, which is seconds turned into milliseconds.
            Set(frm, "_clickedQueryGroup", qg);
            Call(frm, "cmsQuery_miPriority_miLow_Click", EventArgs.Empty);
            Assert.Equal(AppSettings.QueryLowPriority * 1000, qg.QueryList[1].Interval);
            Assert.Equal(QueryPriority.Low, DataUtil.GetQueryGroups()[0].Priority);

            // Clearing the group makes the handler use _clickedQuery instead. Only query 1
            // changes, and the group's stored priority stays Low.
            Set(frm, "_clickedQueryGroup", null);
            Set(frm, "_clickedQuery", qg.QueryList[0]);
            Call(frm, "cmsQuery_miPriority_miHigh_Click", EventArgs.Empty);
            List<Query> saved = DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID);
            Assert.Equal(QueryPriority.High, saved[0].Priority);
            Assert.Equal(QueryPriority.Low, saved[1].Priority);
            Assert.Equal(QueryPriority.Low, DataUtil.GetQueryGroups()[0].Priority);
            Close(frm, qg);
        }

        [Fact]
        public void StateIconsFollowTheQueries()
        {
            QueryGroup qg;
            MainFrm frm = Open(out qg);
            Query q1 = qg.QueryList[0], q2 = qg.QueryList[1];
            TreeGridNode group = ((TreeGridView)F(frm, "tgvSearch")).Nodes[0];
            // The shipped icons are blank: each state gets a colour of its own.
            ImageList icons = (ImageList)F(frm, "searchIconList");
            // Replaced under the same names with solid colours, so a cell's icon can be told apart
            // by its centre pixel.
            icons.Images.Clear();
            Color[] colours = { Color.Green, Color.Blue, Color.Red };
            string[] names = { "download.gif", "loop.gif", "bstop.gif" };
            for (int i = 0; i < 3; i++)
            {
                Bitmap bm = new Bitmap(16, 16);
                Graphics.FromImage(bm).Clear(colours[i]);
                icons.Images.Add(names[i], bm);
            }
            // Column 3 holds the state icon.
            Func<DataGridViewRow, int> icon = delegate(DataGridViewRow row) { return ((Bitmap)row.Cells[3].Value).GetPixel(8, 8).ToArgb(); };

            // The group stops only when all of its queries have stopped.
            OnWorker(delegate { q1.Stop(); });
            Assert.Equal(Color.Red.ToArgb(), icon(group.Nodes[0]));
            Assert.Equal(QueryState.Working, qg.State);
            OnWorker(delegate { q2.Stop(); });
            Assert.Equal(Color.Red.ToArgb(), icon(group));

            // A single started query turns the group blue. Done(0) then turns both the query and
            // the group green.
            OnWorker(delegate { q1.Start(); });
            Assert.Equal(Color.Blue.ToArgb(), icon(group));
            OnWorker(delegate { q1.Done(0); });
            Assert.Equal(Color.Green.ToArgb(), icon(group.Nodes[0]));
            Assert.Equal(Color.Green.ToArgb(), icon(group));
            Close(frm, qg);
        }
    }
}
