/*
 * Drives the main window's searches end to end against a local server that
 * WebUpdateTests.StartServer runs on a copied data file. Tests rewrite that file to change what
 * the site lists. The constructor clears the database, opens the window and only then starts the
 * server. Dispose stops every query, closes the window, kills the server, restores the proxy and
 * deletes the data file. Helpers reach MainFrm's private fields and handlers through reflection
 * and pump messages while they wait.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// One car as JSON. Tests replace "{0}" to name its picture and replace "1006" to give it
        /// another ID.
        /// </summary>
        private const string NewCar = "{\"id\": \"1006\", \"seller\": \"private\", \"category\": \"Car\", \"make\": \"VW\", \"model\": \"Polo\", \"price\": 3900, \"fuel\": \"petrol\", "
            + "\"year\": 2008, \"km\": 99000, \"accident_free\": true, \"description\": \"VW Polo\", \"contact\": \"Ute Kern\", \"equipment\": [], \"pictures\": [\"{0}_1.jpg\"]}";

        private Process _server;
        private string _data = Path.GetTempFileName();
        /// <summary>
        /// Kept so Dispose can put back the proxy the searches replace.
        /// </summary>
        private IWebProxy _proxy = WebRequest.DefaultWebProxy;
        private MainFrm _frm;

        public SiteModuleTests()
        {
            // The window first, so a window that fails to open leaves no stand-in running.
            ResourcesTests.RunFromProgramFolder();
            if (AppSettings.AppConnection != null)
            {
                // Disposes the shared connection so the database file can be deleted.
                AppSettings.AppConnection.Dispose();
            }
            // Deleting the database lets the window start on a fresh one.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Data.mdb"));
            // Details are fetched when a car is clicked, not by the queries.
            AppSettings.ProcessDetails = false;
            LicenseData license = new LicenseData();
            license.User = new UserData();
            license.User.AccountTypeName = "Pro";
            _frm = new MainFrm(license);
            _frm.Show();
            Application.DoEvents();

            // Overwrites the empty temp file GetTempFileName created.
            File.Copy(Path.Combine(StandIn(), "cars.json"), _data, true);
            _server = WebUpdateTests.StartServer(string.Format("--data \"{0}\"", _data));
        }

        private static string StandIn([CallerFilePath] string testFile = "")
        {
            // CallerFilePath gives this source file's compile-time path. Two folders up from it,
            // then stubs/standin.
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(testFile)), "stubs/standin");
        }

        public void Dispose()
        {
            // Stops every query before the window is disposed so no worker reports into a closed
            // window.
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
            // A 30 s deadline. DoEvents lets the window's pending updates run on this thread
            // between checks.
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
            // The expected row count is what marks the run as over.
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
                // Matched by Value. If nothing matches, the selection is left unchanged.
                if (item.Value == make)
                {
                    cbMake.SelectedItem = item;
                }
            }
            // site_2 adds the second site to the search.
            Find<CheckBox>(form, "site_2").Checked = bothSites;
        }

        private void Search(string make, bool bothSites)
        {
            SelectMake(make, bothSites);
            Call("btnSearchAll_Click", null, EventArgs.Empty);
        }

        private void WriteData(string text)
        {
            File.WriteAllText(_data, text);
        }

        #endregion

        [Fact]
        public void SimpleSearchSavesAGroupOfTwoQueriesWhoseCarsAndThumbnailsFillTheGrid()
        {
            Search("vw", true);

            // Two private and two dealer offers of VW, their pictures downloaded.
            WaitFor(() => Cars.Select("PhotoLink NOT LIKE 'http%'").Length == 4);
            QueryGroup qg = Assert.Single(DataUtil.GetQueryGroups());
            Assert.Equal(2, DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID).Count);
            TreeGridView tgvSearch = Find<TreeGridView>(_frm, "tgvSearch");
            Assert.Equal(2, tgvSearch.Nodes[0].Nodes.Count);
            // The group row's third cell reads new/total. The first run marks none of its four
            // cars as new.
            WaitFor(() => "0/4".Equals(tgvSearch.Nodes[0].Cells[2].Value));

            Call("lnkQueryShowAll_LinkClicked", null, null);
            DataGridView grid = Find<DataGridView>(_frm, "dataGridView1");
            Assert.Equal(4, grid.Rows.Count);
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Every thumbnail is shown at 65 by 53.
                Assert.Equal(new Size(65, 53), ((Image)row.Cells["Photo"].FormattedValue).Size);
            }
        }

        [Fact]
        public void CarAddedToTheSiteIsNewOnTheNextRunAndRaisesTheAlert()
        {
            AppSettings.BringToFront = true;
            Search("vw", false);
            Query q = RunQuery(2);
            // Inserts the new car before the JSON array's closing bracket.
            WriteData(File.ReadAllText(_data).Replace("\n]", ",\n" + NewCar.Replace("{0}", "1006") + "\n]"));
            // Minimising to the tray hides the window.
            Call("pbMinimizeTray_Click", null, EventArgs.Empty);
            Assert.False(_frm.Visible);

            // Stop then Start makes the query run again at once instead of waiting for its period.
            q.Stop();
            q.Start();
            RunQuery(3);

            Assert.True((bool)Cars.Select("OriginalCarID = '1006'")[0]["IsNew"]);
            // Only the inserted car carries the IsNew flag.
            Assert.Single(Cars.Select("IsNew = true"));
            Assert.Equal("1/3", Find<TreeGridView>(_frm, "tgvSearch").Nodes[0].Nodes[0].Cells[2].Value);
            Assert.Equal("1 new items found", Find<Label>(_frm, "lblStatus").Text);
            // The alert brings the window back from the tray.
            Assert.True(_frm.Visible);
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

            // pbTest.Tag holds the label that shows the count: two private VW offers.
            Assert.Equal(string.Format(CultureUtil.GetResourceString("ResultsFound"), 2), ((Label)pbTest.Tag).Text);
        }

        [Fact]
        public void CarsDetailIsShownFromTheTemplateAndStoredUnlessTheSiteDroppedIt()
        {
            Search("vw", false);
            RunQuery(2);
            // The run ends on its query's newest car, whose detail is fetched as a click does.
            WaitFor(() => Field("detailThread") == null && Cars.Select("FullDescription IS NOT NULL").Length == 1);
            DataRow shown = Cars.Select("FullDescription IS NOT NULL")[0];
            DataRow dropped = Cars.Select("FullDescription IS NULL")[0];
            Assert.Contains("<td class=\"name\">Kilometerstand</td><td>", shown["FullDescription"].ToString());
            Assert.Contains("{make}", shown["FullDescription"].ToString());
            CarDetail stored = Assert.Single(DataUtil.GetVehicleDetailsByVehicleID(int.Parse(shown["CarID"].ToString())));
            Assert.Equal(shown["Contact"], stored.Contact);
            Assert.Contains("Telefon", stored.Contact);
            Assert.Equal(new string[] { "Technische Daten", "Ausstattung" }, stored.Sections.ConvertAll(s => s.DetailSectionName).ToArray());
            Assert.Equal(2, stored.PictureLinks.Count);

            // The other car is no longer listed when its row is clicked.
            WriteData(File.ReadAllText(_data).Replace("\"id\": \"" + dropped["OriginalCarID"] + "\"", "\"id\": \"gone\""));
            DataGridView grid = Find<DataGridView>(_frm, "dataGridView1");
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Cells["CarID"].Value.Equals(dropped["CarID"]))
                {
                    // Clicking the dropped car's row starts a detail fetch for it.
                    Call("dataGridView1_CellClick", grid, new DataGridViewCellEventArgs(0, row.Index));
                }
            }
            WaitFor(() => Field("detailThread") == null);
            // Nothing is stored: the description stays DBNull and no detail row exists.
            Assert.Equal(DBNull.Value, dropped["FullDescription"]);
            Assert.Empty(DataUtil.GetVehicleDetailsByVehicleID(int.Parse(dropped["CarID"].ToString())));
        }

        [Fact]
        public void SearchesWithTooManyOrNoResultsOrNoSiteReachTheStatus()
        {
            StringBuilder data = new StringBuilder("[");
            // 21 cars, each with ID "9" + i and its own picture name, which the status reports as
            // too many.
            for (int i = 0; i < 21; i++)
            {
                // The first car takes no leading comma.
                data.Append(i == 0 ? "\n" : ",\n").Append(NewCar.Replace("{0}", i.ToString()).Replace("1006", "9" + i));
            }
            WriteData(data.Append("\n]").ToString());
            Label lblStatus = Find<Label>(_frm, "lblStatus");

            Search("vw", false);
            WaitFor(() => lblStatus.Text == CultureUtil.GetResourceString("TooManyResults"));
            // No car of this make is in the data.
            Search("audi", false);
            WaitFor(() => lblStatus.Text == CultureUtil.GetResourceString("NoResultsFound"));
            // With the server gone, the next search cannot reach the site.
            _server.Kill();
            _server.WaitForExit();
            Search("bmw", false);
            WaitFor(() => lblStatus.Text == CultureUtil.GetResourceString("ErrorOnServer"));
            // None of the three searches added rows.
            Assert.Equal(0, Cars.Rows.Count);
        }
    }
}
