using System;
using System.IO;
using Mono.Data.Sqlite;
using RalsaRen.Common;

namespace RalsaRen
{
    /// <summary>
    /// Writes saved searches and found vehicles over the shared AppSettings.AppConnection, which
    /// DataUtil.Read.cs reads. Worker threads write too, so every call holds the connection's lock.
    /// </summary>
    static partial class DataUtil
    {
        #region Connection

        /// <summary>
        /// Opens Data\Data.mdb in the program's folder. A missing file is created and given the
        /// tables of Data\schema.sql.
        /// </summary>
        public static void OpenAppConnection()
        {
            string dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            string dataFile = Path.Combine(dataFolder, "Data.mdb");
            bool create = !File.Exists(dataFile);

            AppSettings.AppConnection = new SqliteConnection("Data Source=" + dataFile);
            AppSettings.AppConnection.Open();
            if (create)
            {
                Execute(File.ReadAllText(Path.Combine(dataFolder, "schema.sql")));
            }
            // Deleting a vehicle, query or group takes the rows that belong to it along.
            Execute("PRAGMA foreign_keys = ON");
        }

        /// <summary>
        /// Runs sql with values bound to @p0, @p1, ... and answers the first column of the first
        /// row, if any.
        /// </summary>
        private static object Execute(string sql, params object[] values)
        {
            lock (AppSettings.AppConnection)
            {
                SqliteCommand command = new SqliteCommand(sql, AppSettings.AppConnection);
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Runs an INSERT and answers the id the database assigned to the new row.
        /// </summary>
        private static int Insert(string sql, params object[] values)
        {
            return Convert.ToInt32(Execute(sql + "; SELECT last_insert_rowid()", values));
        }

        #endregion

        #region Query groups and queries

        public static int InsertQueryGroup(QueryGroup qg)
        {
            return Insert("INSERT INTO QueryGroup (SearchCriteria, QueryString, Sites, Priority, Category) VALUES (@p0, @p1, @p2, @p3, @p4)",
                qg.SearchCriteria, qg.QueryString, qg.Sites, (int)qg.Priority, qg.Category);
        }

        /// <summary>
        /// The query's QueryGroupID must already be set.
        /// </summary>
        public static int InsertQuery(Query q)
        {
            return Insert("INSERT INTO Query (Url, Priority, SearchCriteria, Interval, MaxResults, QueryGroupID, SiteID, Category) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                q.Url, (int)q.Priority, q.SearchCriteria, q.Interval, q.MaxResults, q.QueryGroupID, q.SiteID, q.Category);
        }

        public static void UpdateQuery(int queryID, string searchCriteria, string url)
        {
            Execute("UPDATE Query SET SearchCriteria = @p0, Url = @p1 WHERE QueryID = @p2", searchCriteria, url, queryID);
        }

        /// <summary>
        /// An empty string leaves its column as it is, so callers change only the values they pass.
        /// </summary>
        public static void UpdateQueryGroup(int queryGroupID, string searchCriteria, string queryString, string sites)
        {
            Execute("UPDATE QueryGroup SET SearchCriteria = CASE WHEN @p0 = '' THEN SearchCriteria ELSE @p0 END, " +
                "QueryString = CASE WHEN @p1 = '' THEN QueryString ELSE @p1 END, " +
                "Sites = CASE WHEN @p2 = '' THEN Sites ELSE @p2 END WHERE QueryGroupID = @p3",
                searchCriteria, queryString, sites, queryGroupID);
        }

        public static void UpdateQueryPriority(int queryID, QueryPriority priority)
        {
            Execute("UPDATE Query SET Priority = @p0 WHERE QueryID = @p1", (int)priority, queryID);
        }

        public static void UpdateQueryGroupPriority(int queryGroupID, QueryPriority priority)
        {
            Execute("UPDATE QueryGroup SET Priority = @p0 WHERE QueryGroupID = @p1", (int)priority, queryGroupID);
        }

        /// <summary>
        /// Deletes the query with its vehicles.
        /// </summary>
        public static void DeleteQueryByQueryID(int queryID)
        {
            Execute("DELETE FROM Query WHERE QueryID = @p0", queryID);
        }

        public static void DeleteQueryGroupByQueryGroupID(int queryGroupID)
        {
            Execute("DELETE FROM QueryGroup WHERE QueryGroupID = @p0", queryGroupID);
        }

        #endregion

        #region Vehicles

        public static int InsertVehicle(CarListItem cli, int vehicleTypeID)
        {
            return Insert("INSERT INTO Vehicle (VehicleOriginalID, Make, Price, Description, DetailLink, PictureLink, DateAdded, VehicleTypeID, QueryID, Hidden) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                cli.OriginalID, cli.Make, cli.Price, cli.Description, cli.DetailLink, cli.PictureLink, cli.DateAdded, vehicleTypeID, cli.QueryID, cli.Hidden);
        }

        /// <summary>
        /// Answers the id of the vehicle stored for the query under its original id, or -1.
        /// </summary>
        public static int GetVehicleID(int queryID, string originalID)
        {
            object vehicleID = Execute("SELECT VehicleID FROM Vehicle WHERE QueryID = @p0 AND VehicleOriginalID = @p1", queryID, originalID);
            return vehicleID == null ? -1 : Convert.ToInt32(vehicleID);
        }

        public static void UpdateVehiclePicture(int vehicleID, string picturePath)
        {
            Execute("UPDATE Vehicle SET PictureLink = @p0 WHERE VehicleID = @p1", picturePath, vehicleID);
        }

        public static void DeleteVehiclesByQueryID(int queryID)
        {
            Execute("DELETE FROM Vehicle WHERE QueryID = @p0", queryID);
        }

        public static void HideVehiclesByQueryID(int queryID)
        {
            Execute("UPDATE Vehicle SET Hidden = 1 WHERE QueryID = @p0", queryID);
        }

        public static void HideVehicleByVehicleID(int vehicleID)
        {
            Execute("UPDATE Vehicle SET Hidden = 1 WHERE VehicleID = @p0", vehicleID);
        }

        /// <summary>
        /// Hides every stored vehicle.
        /// </summary>
        public static void HideVehicles()
        {
            Execute("UPDATE Vehicle SET Hidden = 1");
        }

        #endregion

        #region Vehicle details

        public static int InsertVehicleDetail(int vehicleID, string contact)
        {
            return Insert("INSERT INTO VehicleDetail (VehicleID, Contact) VALUES (@p0, @p1)", vehicleID, contact);
        }

        public static int InsertVehicleDetailSection(int vehicleDetailID, string name)
        {
            return Insert("INSERT INTO VehicleDetailSection (VehicleDetailID, Name) VALUES (@p0, @p1)", vehicleDetailID, name);
        }

        public static void InsertVehicleDetailSectionDetail(int vehicleDetailSectionID, int languageID, string name, string value)
        {
            Execute("INSERT INTO VehicleDetailSectionDetail (VehicleDetailSectionID, LanguageID, Name, Value) VALUES (@p0, @p1, @p2, @p3)",
                vehicleDetailSectionID, languageID, name, value);
        }

        public static void InsertVehicleDetailPicture(int vehicleDetailID, string url)
        {
            Execute("INSERT INTO VehicleDetailPicture (VehicleDetailID, Url) VALUES (@p0, @p1)", vehicleDetailID, url);
        }

        #endregion
    }
}
