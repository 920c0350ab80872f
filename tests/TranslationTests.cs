/*
 * Builds a database holding one car with a German detail section, then opens the main window and
 * runs its private TranslateVehicleDetail on a worker thread. It then reads the translated page
 * back from the window's private data set. StartServer routes every WebRequest through the local
 * server process, so that process answers the translation request. The previous default proxy is
 * saved first and restored in the finally block. Private members are reached by reflection: the
 * static module list, the translation method and the ds field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalsaRen.Common;
using RalsaRen.RalsaRenWS;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// The translation of a car's stored detail in the main window, with the stand-in web
    /// server's word table as the translation service.
    /// </summary>
    public class TranslationTests
    {
        [Fact]
        public void GermanDetailTranslatedIntoEnglishShowsTheTablesWords()
        {
            ResourcesTests.RunFromProgramFolder();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            Process server = WebUpdateTests.StartServer(string.Empty);
            // The module list is static and lives for the whole test process. The Find check keeps
            // a second run from adding a duplicate entry to it.
            List<AssemblyModule> modules = (List<AssemblyModule>)typeof(MainFrm).GetField("_modules", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (modules.Find(delegate(AssemblyModule m) { return m.Name == "fakesite_example"; }) == null)
            {
                AssemblyModule fake = new AssemblyModule();
                fake.Name = "fakesite_example";
                fake.Module = new MainWindowTests.FakeSite();
                modules.Add(fake);
            }
            // The previous connection is disposed before Data.mdb is deleted, so the file is not
            // held open when it is removed.
            if (AppSettings.AppConnection != null)
                AppSettings.AppConnection.Dispose();
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Data.mdb"));
            DataUtil.OpenAppConnection();

            // Each insert returns the new row's ID, which is stored back and used as the parent
            // key of the next row. The chain runs group, query, vehicle, detail, section, then the
            // section's lines.
            QueryGroup qg = new QueryGroup();
            qg.SearchCriteria = "Golf";
            qg.Category = "Car";
            qg.QueryGroupID = DataUtil.InsertQueryGroup(qg);
            Query q = new Query("http://www.fakesite.example/list", null);
            q.QueryGroupID = qg.QueryGroupID;
            q.SiteID = 1;
            q.Category = "Car";
            q.QueryID = DataUtil.InsertQuery(q);
            CarListItem cli = new CarListItem();
            cli.OriginalID = "g1";
            cli.Make = "VW Golf";
            cli.Price = "4.500";
            cli.DetailLink = "http://www.fakesite.example/detail/g1";
            cli.QueryID = q.QueryID;
            int vehicleID = DataUtil.InsertVehicle(cli, 1);
            // The ID returned by InsertVehicleDetail feeds straight into
            // InsertVehicleDetailSection, which returns the section ID used by the two lines
            // below.
            int section = DataUtil.InsertVehicleDetailSection(DataUtil.InsertVehicleDetail(vehicleID, "Autohaus Meier"), "Technische Daten");
            DataUtil.InsertVehicleDetailSectionDetail(section, 1, "Kilometerstand", "120000 km");
            DataUtil.InsertVehicleDetailSectionDetail(section, 1, "Unfallfrei", "Ja");

            LicenseData license = new LicenseData();
            license.User = new UserData();
            MainFrm frm = new MainFrm(license);
            try
            {
                frm.Show();
                // As TranslateDetails does for the selected car once the page's language list
                // says "en": the first stored detail, translated on a worker thread.
                CarDetail cd = DataUtil.GetVehicleDetailsByVehicleID(vehicleID)[0];
                // The thread's single parameter is the whole object array, and Invoke passes it as
                // one argument. TranslateVehicleDetail therefore receives all three values packed
                // in one object.
                Thread translate = new Thread(new ParameterizedThreadStart(delegate(object param)
                {
                    typeof(MainFrm).GetMethod("TranslateVehicleDetail", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { param });
                }));
                translate.Start(new object[] { cd, vehicleID, "en" });
                // Join would block the window's thread. This loop instead pumps messages every 10
                // ms until the thread ends, so any work handed back to the form can still run.
                // After 20 seconds it stops waiting, and the asserts check whatever state exists.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (translate.IsAlive && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                DataSet ds = (DataSet)typeof(MainFrm).GetField("ds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                // The filter quotes the ID, and the first matching Cars row's FullDescription
                // holds the page text.
                string page = ds.Tables["Cars"].Select(string.Format("CarID = '{0}'", vehicleID))[0]["FullDescription"].ToString();
                Assert.Contains("Technical data", page);
                Assert.Contains("Mileage", page);
                Assert.Contains("120000 km", page);
                Assert.Contains("Accident-free", page);
                // The German label must be gone, which shows the text was replaced rather than
                // appended to.
                Assert.DoesNotContain("Kilometerstand", page);
            }
            finally
            {
                frm.Dispose();
                server.Kill();
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
