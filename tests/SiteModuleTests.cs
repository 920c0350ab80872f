using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AdvancedDataGridView;
using RalsaRen.Common;
using RalsaRen.RalsaRenWS;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// Searches of the main window (behind the licence check) through the site module
    /// autolist_example, against the stand-in site stubs/standin/server.py on a data file of the
    /// test's own, reached as the proxy.
    /// </summary>
    public class SiteModuleTests : IDisposable
    {
        private const string NewCar = "{\"id\": \"1006\", \"seller\": \"private\", \"category\": \"Car\", \"make\": \"VW\", \"model\": \"Polo\", \"price\": 3900, \"fuel\": \"petrol\", "
            + "\"year\": 2008, \"km\": 99000, \"accident_free\": true, \"description\": \"VW Polo\", \"contact\": \"Ute Kern\", \"equipment\": [], \"pictures\": [\"{0}_1.jpg\"]}";

        private Process _server;
        private string _data = Path.GetTempFileName();
        private IWebProxy _proxy = WebRequest.DefaultWebProxy;
        private MainFrm _frm;

        public SiteModuleTests()
        {
            ResourcesTests.RunFromProgramFolder();
            string standIn = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(standIn, "stubs/standin")))
            {
                standIn = Path.GetDirectoryName(standIn);
            }
            standIn = Path.Combine(standIn, "stubs/standin");
            File.Copy(Path.Combine(standIn, "cars.json"), _data, true);

            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            ProcessStartInfo start = new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --data \"{2}\"", Path.Combine(standIn, "server.py"), port, _data));
            start.UseShellExecute = false;
            _server = Process.Start(start);
            WaitFor(delegate
            {
                try { new TcpClient("localhost", port).Close(); return true; }
                catch (SocketException) { return false; }
            });
            WebRequest.DefaultWebProxy = new WebProxy(string.Format("http://localhost:{0}/", port));

            if (AppSettings.AppConnection != null)
            {
                AppSettings.AppConnection.Dispose();
            }
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Data.mdb"));
            LicenseData license = new LicenseData();
            license.User = new UserData();
            license.User.AccountTypeName = "Pro";
            _frm = new MainFrm(license);
            _frm.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            foreach (QueryGroup qg in (List<QueryGroup>)Field("qgList"))
            {
                foreach (Query q in qg.QueryList)
                {
                    q.Stop();
                }
            }
            _frm.Dispose();
            if (!_server.HasExited)
            {
                _server.Kill();
            }
            WebRequest.DefaultWebProxy = _proxy;
            File.Delete(_data);
        }

        #region Helpers

        private static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private object Field(string name)
        {
            return typeof(MainFrm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_frm);
        }

        private void Call(string handler, object sender, EventArgs e)
        {
            typeof(MainFrm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_frm, new object[] { sender, e });
        }

        private T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private DataTable Cars
        {
            get { return ((DataSet)Field("ds")).Tables["Cars"]; }
        }

        /// <summary>
        /// The first query of the last group once its run is over.
        /// </summary>
        private Query RunQuery(int cars)
        {
            List<QueryGroup> qgList = (List<QueryGroup>)Field("qgList");
            Query q = qgList[qgList.Count - 1].QueryList[0];
            WaitFor(() => Cars.Rows.Count == cars && q.State == QueryState.Running);
            return q;
        }

        /// <summary>
        /// The simple search for a make, on private offers alone or on both sites.
        /// </summary>
        private void SelectMake(string make, bool bothSites)
        {
            Control form = Find<Control>(_frm, "tlpSearch");
            ComboBox cbMake = Find<ComboBox>(form, "make");
            foreach (ComboBoxItem item in cbMake.Items)
            {
                if (item.Value == make)
                {
                    cbMake.SelectedItem = item;
                }
            }
            Find<CheckBox>(form, "site_2").Checked = bothSites;
        }

        private void Search(string make, bool bothSites)
        {
            SelectMake(make, bothSites);
            Call("btnSearchAll_Click", null, EventArgs.Empty);
        }

        private void WriteData(string text)
        {
            File.WriteAllText(_data, text, Encoding.UTF8);
        }

        #endregion

        [Fact]
        public void SimpleSearchSavesAGroupOfTwoQueriesWhoseCarsAndThumbnailsFillTheGrid()
        {
            Search("vw", true);

            // Two private and two dealer offers of VW, their pictures downloaded.
            WaitFor(() => Cars.Select("PhotoLink NOT LIKE 'http%'").Length == 4);
            QueryGroup qg = Assert.Single(DataUtil1.GetQueryGroups());
            Assert.Equal(2, DataUtil1.GetQueriesByQueryGroupID(qg.QueryGroupID).Count);
            TreeGridView tgvSearch = Find<TreeGridView>(_frm, "tgvSearch");
            Assert.Equal(2, tgvSearch.Nodes[0].Nodes.Count);
            WaitFor(() => "0/4".Equals(tgvSearch.Nodes[0].Cells[2].Value));

            Call("lnkQuerShowAll_LinkClicked", null, null);
            DataGridView grid = Find<DataGridView>(_frm, "dataGridView1");
            Assert.Equal(4, grid.Rows.Count);
            foreach (DataGridViewRow row in grid.Rows)
            {
                Assert.Equal(new Size(65, 53), ((Image)row.Cells["Photo"].FormattedValue).Size);
            }
        }

        [Fact]
        public void CarAddedToTheSiteIsNewOnTheNextRunAndRaisesTheAlert()
        {
            AppSettings.BringToFront = false;
            Search("vw", false);
            Query q = RunQuery(2);
            WriteData(File.ReadAllText(_data).Replace("\n]", ",\n" + NewCar.Replace("{0}", "1006") + "\n]"));
            _frm.WindowState = FormWindowState.Minimized;

            q.Stop();
            q.Start();
            RunQuery(3);

            Assert.True((bool)Cars.Select("OriginalCarID = '1006'")[0]["IsNew"]);
            Assert.Single(Cars.Select("IsNew = true"));
            Assert.Equal("1/3", Find<TreeGridView>(_frm, "tgvSearch").Nodes[0].Nodes[0].Cells[2].Value);
            Assert.Equal("1 new items found", Find<Label>(_frm, "lblStatus").Text);
            Assert.True(((System.Windows.Forms.Timer)Field("tmNotify")).Enabled);
        }

        [Fact]
        public void DetailedSearchTestButtonShowsTheCount()
        {
            SelectMake("vw", true);
            Call("btnAdvanced_Click", null, EventArgs.Empty);

            // The private offers' form took the make from the simple one through the maps.
            Control page = Find<Control>(_frm, "tcAdvSearch").Controls["1"];
            PictureBox pbTest = Find<PictureBox>(page, "pbTest");
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pbTest, new object[] { EventArgs.Empty });

            Assert.Equal(string.Format(CultureUtil.GetResourceString("ResultsFound"), 2), ((Label)pbTest.Tag).Text);
        }

        [Fact]
        public void ClickedCarsDetailIsShownFromTheTemplateAndStoredUnlessTheSiteDroppedIt()
        {
            Search("vw", false);
            RunQuery(2);
            DataGridView grid = Find<DataGridView>(_frm, "dataGridView1");
            // 1002 is no longer listed when its detail is asked for.
            WriteData(File.ReadAllText(_data).Replace("\"id\": \"1002\"", "\"id\": \"gone\""));

            foreach (DataGridViewRow row in grid.Rows)
            {
                Call("dataGridView1_CellClick", grid, new DataGridViewCellEventArgs(0, row.Index));
                WaitFor(() => Field("detailThread") == null);
            }

            DataRow shown = Cars.Select("OriginalCarID = '1001'")[0];
            Assert.Contains("<td class=\"name\">Kilometerstand</td><td>148000 km</td>", shown["FullDescription"].ToString());
            Assert.Contains("{make}", shown["FullDescription"].ToString());
            CarDetail stored = Assert.Single(DataUtil1.GetVehicleDetailsByVehicleID(int.Parse(shown["CarID"].ToString())));
            Assert.Equal("Hans Becker, Telefon 0171 5550101", stored.Contact);
            Assert.Equal(new string[] { "Technische Daten", "Ausstattung" }, stored.Sections.ConvertAll(s => s.DetailSectionName).ToArray());
            Assert.Equal(2, stored.PictureLinks.Count);

            DataRow dropped = Cars.Select("OriginalCarID = '1002'")[0];
            Assert.Equal(string.Empty, dropped["FullDescription"].ToString());
            Assert.Empty(DataUtil1.GetVehicleDetailsByVehicleID(int.Parse(dropped["CarID"].ToString())));
        }

        [Fact]
        public void SearchesWithTooManyOrNoResultsOrNoSiteReachTheStatus()
        {
            StringBuilder data = new StringBuilder("[");
            for (int i = 0; i < 21; i++)
            {
                data.Append(i == 0 ? "\n" : ",\n").Append(NewCar.Replace("{0}", i.ToString()).Replace("1006", "9" + i));
            }
            WriteData(data.Append("\n]").ToString());
            Label lblStatus = Find<Label>(_frm, "lblStatus");

            Search("vw", false);
            WaitFor(() => lblStatus.Text == CultureUtil.GetResourceString("TooManyResults"));
            Search("audi", false);
            WaitFor(() => lblStatus.Text == CultureUtil.GetResourceString("NoResultsFound"));
            _server.Kill();
            _server.WaitForExit();
            Search("bmw", false);
            WaitFor(() => lblStatus.Text == CultureUtil.GetResourceString("ErrorOnServer"));
            Assert.Equal(0, Cars.Rows.Count);
        }
    }
}
