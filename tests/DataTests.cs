/*
 * Round-trip tests for DataUtil against a real Access database file. xUnit creates a new instance
 * per test, so the constructor runs ResourcesTests.RunFromProgramFolder before each test. Each
 * test starts from FreshGroup, which disposes the shared AppSettings.AppConnection, deletes
 * Data\Data.mdb and lets OpenAppConnection recreate it, so no test sees another's rows. Tests
 * insert through DataUtil and read back through the same getters the window uses, checking ids,
 * defaults, partial updates, hiding and deletes that take dependent rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalsaRen.Common;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// DataUtil writes and DataUtil reads, on a Data\Data.mdb that OpenAppConnection creates.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Each query's URL is this prefix plus its site id, so query 2's URL ends in "2", which
        /// the first test checks.
        /// </summary>
        private const string SiteUrl = "http://www.autolist.example/list?make=";

        public DataTests()
        {
            ResourcesTests.RunFromProgramFolder();
        }

        /// <summary>
        /// Drops the database file, then opens a fresh one with a group of two queries.
        /// </summary>
        private static QueryGroup FreshGroup()
        {
            // The connection is shared static state. It is disposed before the delete so the file
            // is not held open while it is removed.
            if (AppSettings.AppConnection != null)
            {
                AppSettings.AppConnection.Dispose();
            }
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Data.mdb");
            // File.Delete does nothing when the file is missing, so a first run needs no special
            // case.
            File.Delete(dataFile);
            DataUtil.OpenAppConnection();
            // Shows that OpenAppConnection creates the file rather than requiring one to exist.
            Assert.True(File.Exists(dataFile));

            QueryGroup qg = new QueryGroup();
            qg.SearchCriteria = "Golf";
            qg.QueryString = "make=Golf";
            qg.Sites = "1,2";
            qg.Category = "Cars";
            // The returned id is written back so the queries below can point at the group.
            qg.QueryGroupID = DataUtil.InsertQueryGroup(qg);
            // Site ids 1 and 2 match Sites "1,2". The queries are inserted in this order, and the
            // read-back relies on GetQueriesByQueryGroupID returning them in the same order.
            for (int siteID = 1; siteID <= 2; siteID++)
            {
                Query q = new Query(SiteUrl + siteID, null);
                q.QueryGroupID = qg.QueryGroupID;
                q.SiteID = siteID;
                q.SearchCriteria = "site " + siteID;
                q.Category = "Cars";
                // QueryList is filled by hand so tests can reach each query's id without a
                // read-back.
                q.QueryID = DataUtil.InsertQuery(q);
                qg.QueryList.Add(q);
            }
            return qg;
        }

        private static int AddCar(int queryID, string originalID)
        {
            CarListItem cli = new CarListItem();
            cli.OriginalID = originalID;
            cli.Make = "VW Golf";
            cli.Price = "4.500";
            cli.DetailLink = "http://www.autolist.example/detail/" + originalID;
            cli.PictureLink = "http://www.autolist.example/pic/" + originalID + ".jpg";
            // A fixed tick count, so the read-back can compare DateAdded exactly.
            cli.DateAdded = 633000000000000000L;
            cli.QueryID = queryID;
            // Returns the new vehicle's id, which is the key for pictures and details.
            return DataUtil.InsertVehicle(cli, (int)AppSettings.VehicleType.Car);
        }

        [Fact]
        public void SavedGroupQueriesCarsAndDetailsLoadBack()
        {
            QueryGroup saved = FreshGroup();
            int carID = AddCar(saved.QueryList[0].QueryID, "A1");
            AddCar(saved.QueryList[1].QueryID, "B1");
            AddCar(saved.QueryList[1].QueryID, "B2");
            // The read-back below expects this path in place of the PictureLink set in AddCar.
            DataUtil.UpdateVehiclePicture(carID, "Images/cars/A1.jpg");
            int detailID = DataUtil.InsertVehicleDetail(carID, "Dealer, 0123");
            int sectionID = DataUtil.InsertVehicleDetailSection(detailID, "Engine");
            DataUtil.InsertVehicleDetailSectionDetail(sectionID, 1, "Power", "75 kW");
            // A second entry in the same section, stored with 2. The read-back asserts a single
            // detail, Power, so this one is not among those returned.
            DataUtil.InsertVehicleDetailSectionDetail(sectionID, 2, "Leistung", "75 kW");
            DataUtil.InsertVehicleDetailPicture(detailID, "http://www.autolist.example/pic/A1_2.jpg");

            // As MainFrm_Load reads them.
            QueryGroup qg = Assert.Single(DataUtil.GetQueryGroups());
            Assert.Equal(saved.QueryGroupID, qg.QueryGroupID);
            Assert.Equal("make=Golf", qg.QueryString);
            Assert.Equal("1,2", qg.Sites);
            // Priority was never set, so High is the value that comes back by default.
            Assert.Equal(QueryPriority.High, qg.Priority);
            List<Query> queries = DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID);
            Assert.Equal(2, queries.Count);
            Assert.Equal(SiteUrl + "2", queries[1].Url);
            Assert.Equal(2, queries[1].SiteID);
            // MaxResults was never set on the query, and it reads back as AppSettings.MaxResults.
            Assert.Equal(AppSettings.MaxResults, queries[1].MaxResults);
            Assert.Equal("site 2", queries[1].SearchCriteria);

            // The second argument is a colour string; these tests check only row content.
            CarList first = DataUtil.GetVehiclesByQueryID(queries[0].QueryID, "#ff0000");
            Assert.Single(first);
            // CarListItemID is a string, so the integer id is compared in its text form.
            Assert.Equal(carID.ToString(), first[0].CarListItemID);
            Assert.Equal("Images/cars/A1.jpg", first[0].PictureLink);
            Assert.Equal(633000000000000000L, first[0].DateAdded);
            Assert.False(first[0].Hidden);
            Assert.Equal(2, DataUtil.GetVehiclesByQueryID(queries[1].QueryID, "#00ff00").Count);

            CarDetail detail = Assert.Single(DataUtil.GetVehicleDetailsByVehicleID(carID));
            Assert.Equal("Dealer, 0123", detail.Contact);
            Detail power = Assert.Single(Assert.Single(detail.Sections).Details);
            Assert.Equal("Power", power.Name);
            Assert.Equal("75 kW", power.Value);
            Assert.Equal("http://www.autolist.example/pic/A1_2.jpg", Assert.Single(detail.PictureLinks));

            // A car already stored is found by its original id, only within its query.
            Assert.Equal(carID, DataUtil.GetVehicleID(queries[0].QueryID, "A1"));
            // -1 means not found. A1 exists only under the first query, so looking it up under the
            // second gives -1.
            Assert.Equal(-1, DataUtil.GetVehicleID(queries[1].QueryID, "A1"));
        }

        [Fact]
        public void UpdatesKeepWhatTheyDoNotChange()
        {
            QueryGroup qg = FreshGroup();
            int queryID = qg.QueryList[0].QueryID;
            int hiddenCar = AddCar(queryID, "A1");
            AddCar(queryID, "A2");
            AddCar(qg.QueryList[1].QueryID, "B1");

            // An empty string leaves the column as it is.
            DataUtil.UpdateQueryGroup(qg.QueryGroupID, "Polo", string.Empty, string.Empty);
            // This runs after the previous call, so "Polo" must survive it and "2" must replace
            // "1,2". QueryString is blank in both calls and keeps "make=Golf".
            DataUtil.UpdateQueryGroup(qg.QueryGroupID, string.Empty, string.Empty, "2");
            DataUtil.UpdateQueryGroupPriority(qg.QueryGroupID, QueryPriority.Low);
            DataUtil.UpdateQueryPriority(queryID, QueryPriority.VeryHigh);
            // The VeryHigh priority set just before must survive this update of criteria and URL.
            DataUtil.UpdateQuery(queryID, "site 1 - Polo", SiteUrl + "Polo");
            QueryGroup read = Assert.Single(DataUtil.GetQueryGroups());
            Assert.Equal("Polo", read.SearchCriteria);
            Assert.Equal("make=Golf", read.QueryString);
            Assert.Equal("2", read.Sites);
            Assert.Equal(QueryPriority.Low, read.Priority);
            Query q = DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID)[0];
            Assert.Equal(QueryPriority.VeryHigh, q.Priority);
            Assert.Equal(SiteUrl + "Polo", q.Url);

            DataUtil.HideVehicleByVehicleID(hiddenCar);
            // An empty colour string is accepted. Rows come back in insert order, so index 0 is
            // hiddenCar and index 1 is A2.
            CarList cars = DataUtil.GetVehiclesByQueryID(queryID, "");
            Assert.True(cars[0].Hidden);
            Assert.False(cars[1].Hidden);
            // Hides every car of this query only. B1 under the other query stays visible until
            // HideVehicles hides all cars.
            DataUtil.HideVehiclesByQueryID(queryID);
            Assert.True(DataUtil.GetVehiclesByQueryID(queryID, "")[1].Hidden);
            Assert.False(DataUtil.GetVehiclesByQueryID(qg.QueryList[1].QueryID, "")[0].Hidden);
            DataUtil.HideVehicles();
            Assert.True(DataUtil.GetVehiclesByQueryID(qg.QueryList[1].QueryID, "")[0].Hidden);
        }

        [Fact]
        public void DeletesTakeTheRowsThatBelongToThem()
        {
            QueryGroup qg = FreshGroup();
            int carID = AddCar(qg.QueryList[0].QueryID, "A1");
            DataUtil.InsertVehicleDetail(carID, "Dealer");
            AddCar(qg.QueryList[1].QueryID, "B1");

            // Vehicles only: the query stays, the car's detail goes with it.
            DataUtil.DeleteVehiclesByQueryID(qg.QueryList[0].QueryID);
            Assert.Empty(DataUtil.GetVehiclesByQueryID(qg.QueryList[0].QueryID, ""));
            // The detail row inserted above is gone together with its vehicle.
            Assert.Empty(DataUtil.GetVehicleDetailsByVehicleID(carID));
            Assert.Equal(2, DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID).Count);

            // Deleting a query also removes B1, which belonged to it, and leaves the group with
            // one query.
            DataUtil.DeleteQueryByQueryID(qg.QueryList[1].QueryID);
            Assert.Single(DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID));
            Assert.Empty(DataUtil.GetVehiclesByQueryID(qg.QueryList[1].QueryID, ""));

            DataUtil.DeleteQueryGroupByQueryGroupID(qg.QueryGroupID);
            Assert.Empty(DataUtil.GetQueryGroups());
        }
    }
}
