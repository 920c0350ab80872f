using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using RalsaRen.CustomObjects;
using RalsaRen.Common;

namespace RalsaRen
{
    /// <summary>
    /// Reads saved searches and found vehicles over the shared AppSettings.AppConnection. Each
    /// method closes only its own reader and leaves the connection open for the next call.
    /// </summary>
    static partial class DataUtil
    {
        public static List<QueryGroup> GetQueryGroups()
        {
            List<QueryGroup> queryGroups = new List<QueryGroup>();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = "SELECT [QueryGroupID], [SearchCriteria], [QueryString], [Sites], [Priority], [Category] FROM QueryGroup";

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                QueryGroup qg = new QueryGroup();
                // int.Parse throws on a null or non-numeric ID, unlike the text columns below,
                // which fall back to empty.
                qg.QueryGroupID = int.Parse(oleReader["QueryGroupID"].ToString());
                qg.SearchCriteria = (oleReader.IsDBNull(1)) ? String.Empty : oleReader["SearchCriteria"].ToString();
                qg.QueryString = (oleReader.IsDBNull(2)) ? String.Empty : oleReader["QueryString"].ToString();
                qg.Sites = (oleReader.IsDBNull(3)) ? String.Empty : oleReader["Sites"].ToString();
                // A null or "-1" Priority means Normal. Any other value goes to Enum.Parse, which
                // accepts a member name or a number; an unknown name throws.
                qg.Priority = (oleReader.IsDBNull(4) || oleReader["Priority"].ToString().Equals("-1")) ? QueryPriority.Medium : (QueryPriority)Enum.Parse(typeof(QueryPriority), oleReader["Priority"].ToString());
                // No null check is needed here: a DBNull value's ToString() is an empty string.
                qg.Category = oleReader["Category"].ToString();
                queryGroups.Add(qg);
            }

            oleReader.Close();

            return queryGroups;
        }

        public static List<Query> GetQueriesByQueryGroupID(int queryGroupID)
        {
            List<Query> queries = new List<Query>();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = string.Format("SELECT [QueryID], [Url], [Priority], [SearchCriteria], [Interval], [MaxResults], [QueryGroupID], [SiteID], [Category] FROM Query WHERE QueryGroupID = {0}", queryGroupID);

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                string url = (oleReader.IsDBNull(1)) ? String.Empty : oleReader["Url"].ToString();
                // Rows whose Url no module accepts are dropped, so the list can be shorter than
                // the row count.
                object module = MainFrm.GetModule(url);
                if (module != null)
                {
                    Query q = new Query(url, (IProcessor)module);
                    q.QueryID = int.Parse(oleReader["QueryID"].ToString());
                    q.SearchCriteria = (oleReader.IsDBNull(3)) ? String.Empty : oleReader["SearchCriteria"].ToString();
                    // Interval, MaxResults, QueryGroupID and SiteID must be non-null numbers or
                    // the whole load throws.
                    q.Interval = int.Parse(oleReader["Interval"].ToString());
                    q.MaxResults = int.Parse(oleReader["MaxResults"].ToString());
                    q.QueryGroupID = int.Parse(oleReader["QueryGroupID"].ToString());
                    q.SiteID = int.Parse(oleReader["SiteID"].ToString());
                    q.Priority = (oleReader.IsDBNull(2) || oleReader["Priority"].ToString().Equals("-1")) ? QueryPriority.Medium : (QueryPriority)Enum.Parse(typeof(QueryPriority), oleReader["Priority"].ToString());
                    q.Category = oleReader["Category"].ToString();
                    queries.Add(q);
                }
            }

            oleReader.Close();

            return queries;
        }

        /// <summary>
        /// Colour is not stored per row; the caller's colour is stamped on every vehicle of this
        /// query.
        /// </summary>
        public static CarList GetVehiclesByQueryID(int queryID, string color)
        {
            CarList cars = new CarList();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = string.Format("SELECT VehicleID, VehicleOriginalID, Make, Price, Description, DetailLink, PictureLink, DateAdded, VehicleTypeID, QueryID, Hidden FROM Vehicle WHERE QueryID = {0}", queryID);

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                CarListItem clItem = new CarListItem();
                clItem.CarListItemID = oleReader["VehicleID"].ToString();
                clItem.OriginalID = (oleReader.IsDBNull(1)) ? String.Empty : oleReader["VehicleOriginalID"].ToString();
                clItem.Make = (oleReader.IsDBNull(2)) ? String.Empty : oleReader["Make"].ToString();
                // Price stays text, so a null price becomes an empty string rather than zero.
                clItem.Price = oleReader["Price"].ToString();
                clItem.Description = (oleReader.IsDBNull(4)) ? String.Empty : oleReader["Description"].ToString();
                clItem.DetailLink = (oleReader.IsDBNull(5)) ? String.Empty : oleReader["DetailLink"].ToString();
                clItem.PictureLink = (oleReader.IsDBNull(6)) ? String.Empty : oleReader["PictureLink"].ToString();
                // DateAdded is parsed as a long, so null or non-numeric values throw.
                clItem.DateAdded = long.Parse(oleReader["DateAdded"].ToString());
                clItem.QueryID = int.Parse(oleReader["QueryID"].ToString());
                clItem.IsNew = false;
                clItem.Color = color;
                // bool.Parse accepts only "True" or "False" text; a null Hidden throws.
                clItem.Hidden = bool.Parse(oleReader["Hidden"].ToString());

                cars.Add(clItem);
            }

            oleReader.Close();

            return cars;
        }

        public static List<CarDetail> GetVehicleDetailsByVehicleID(int vehicleID)
        {
            List<CarDetail> details = new List<CarDetail>();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = string.Format("SELECT VehicleDetailID, VehicleID, Contact FROM VehicleDetail WHERE VehicleID = {0}", vehicleID);

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                CarDetail cd = new CarDetail();
                cd.Contact = (oleReader.IsDBNull(2)) ? String.Empty : oleReader["Contact"].ToString();
                cd.IsNew = false;
                // Each detail row fires two more queries, and each section one more. For example,
                // 2 details with 3 sections each take 1 + 4 + 6 = 11 queries.
                cd.Sections = GetVehicleDetailSectionsByVehicleDetailID(int.Parse(oleReader["VehicleDetailID"].ToString()));
                cd.PictureLinks = GetVehicleDetailPicturesByVehicleDetailID(int.Parse(oleReader["VehicleDetailID"].ToString()));
                details.Add(cd);
            }

            oleReader.Close();

            return details;
        }

        public static List<DetailSection> GetVehicleDetailSectionsByVehicleDetailID(int vehicleDetailID)
        {
            List<DetailSection> sections = new List<DetailSection>();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = string.Format("SELECT VehicleDetailSectionID, VehicleDetailID, Name FROM VehicleDetailSection WHERE VehicleDetailID = {0}", vehicleDetailID);

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                DetailSection ds = new DetailSection();
                ds.DetailSectionName = (oleReader.IsDBNull(2)) ? String.Empty : oleReader["Name"].ToString();
                // Language 1 is hard-wired, so only detail rows with LanguageID 1 are loaded.
                ds.Details = GetVehicleDetailSectionDetailsByVehicleDetailSectionID(int.Parse(oleReader["VehicleDetailSectionID"].ToString()), 1);
                sections.Add(ds);
            }

            oleReader.Close();

            return sections;
        }

        public static List<string> GetVehicleDetailPicturesByVehicleDetailID(int vehicleDetailID)
        {
            List<string> pictureLinks = new List<string>();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = string.Format("SELECT VehicleDetailPictureID, VehicleDetailID, Url FROM VehicleDetailPicture WHERE VehicleDetailID = {0}", vehicleDetailID);

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                // A null Url is kept as an empty entry, so the list holds one entry per picture
                // row.
                pictureLinks.Add((oleReader.IsDBNull(2)) ? String.Empty : oleReader["Url"].ToString());
            }

            oleReader.Close();

            return pictureLinks;
        }

        public static List<Detail> GetVehicleDetailSectionDetailsByVehicleDetailSectionID(int vehicleDetailSectionID, int languageID)
        {
            List<Detail> details = new List<Detail>();

            SqliteCommand oleCommand = new SqliteCommand();

            oleCommand.Connection = AppSettings.AppConnection;

            oleCommand.CommandText = string.Format("SELECT VehicleDetailSectionDetailID, VehicleDetailSectionID, LanguageID, Name, Value FROM VehicleDetailSectionDetail WHERE VehicleDetailSectionID = {0} AND LanguageID = {1}", vehicleDetailSectionID, languageID);

            SqliteDataReader oleReader = oleCommand.ExecuteReader();

            while (oleReader.Read())
            {
                Detail d = new Detail(
                    (oleReader.IsDBNull(2)) ? String.Empty : oleReader["Name"].ToString(),
                    (oleReader.IsDBNull(2)) ? String.Empty : oleReader["Value"].ToString()
                );
                details.Add(d);
            }

            oleReader.Close();

            return details;
        }
    }
}
