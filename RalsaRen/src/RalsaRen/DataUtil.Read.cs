/*
 * Reads saved searches and vehicle data back from the SQLite database into the program's objects.
 * Every method builds a command on the shared AppSettings.AppConnection, which none of them opens.
 * Each runs one SELECT, walks the reader row by row and closes it before returning the filled
 * list. Query groups lead to queries through the group ID, and queries lead to vehicles through
 * the query ID. A vehicle's details come from nested reads: each detail row pulls its sections,
 * each section pulls its name and value pairs, and each detail row also pulls its picture URLs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using RalsaRen.CustomObjects;
using RalsaRen.Common;

namespace RalsaRen
{
    static partial class DataUtil
    {
        public static List<QueryGroup> GetQueryGroups()
        {
            List<QueryGroup> queryGroups = new List<QueryGroup>();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            // The IsDBNull ordinals below follow the column order of this SELECT, so reordering
            // the columns would make them test the wrong fields.
            command.CommandText = "SELECT [QueryGroupID], [SearchCriteria], [QueryString], [Sites], [Priority], [Category] FROM QueryGroup";

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                QueryGroup qg = new QueryGroup();
                // QueryGroupID has no null check, so a null or non-numeric value makes int.Parse
                // throw.
                qg.QueryGroupID = int.Parse(reader["QueryGroupID"].ToString());
                qg.SearchCriteria = (reader.IsDBNull(1)) ? String.Empty : reader["SearchCriteria"].ToString();
                qg.QueryString = (reader.IsDBNull(2)) ? String.Empty : reader["QueryString"].ToString();
                qg.Sites = (reader.IsDBNull(3)) ? String.Empty : reader["Sites"].ToString();
                // A null or -1 priority becomes Medium. Any other text goes through Enum.Parse,
                // which takes a member name or a number, so a stored 2 yields the member whose
                // value is 2.
                qg.Priority = (reader.IsDBNull(4) || reader["Priority"].ToString().Equals("-1")) ? QueryPriority.Medium : (QueryPriority)Enum.Parse(typeof(QueryPriority), reader["Priority"].ToString());
                // Category is not null-checked, but DBNull.ToString gives an empty string, so a
                // null category also ends up empty.
                qg.Category = reader["Category"].ToString();
                queryGroups.Add(qg);
            }

            reader.Close();

            return queryGroups;
        }

        public static List<Query> GetQueriesByQueryGroupID(int queryGroupID)
        {
            List<Query> queries = new List<Query>();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            // The integer ID is formatted straight into the SQL text rather than bound as a
            // parameter.
            command.CommandText = string.Format("SELECT [QueryID], [Url], [Priority], [SearchCriteria], [Interval], [MaxResults], [QueryGroupID], [SiteID], [Category] FROM Query WHERE QueryGroupID = {0}", queryGroupID);

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                string url = (reader.IsDBNull(1)) ? String.Empty : reader["Url"].ToString();
                // MainFrm.GetModule picks the processor for this URL. When it returns null the row
                // is skipped, so the list can be shorter than the number of stored queries.
                object module = MainFrm.GetModule(url);
                if (module != null)
                {
                    // The module object is cast to IProcessor, so a non-null module of another
                    // type throws here.
                    Query q = new Query(url, (IProcessor)module);
                    q.QueryID = int.Parse(reader["QueryID"].ToString());
                    q.SearchCriteria = (reader.IsDBNull(3)) ? String.Empty : reader["SearchCriteria"].ToString();
                    q.Interval = int.Parse(reader["Interval"].ToString());
                    q.MaxResults = int.Parse(reader["MaxResults"].ToString());
                    q.QueryGroupID = int.Parse(reader["QueryGroupID"].ToString());
                    q.SiteID = int.Parse(reader["SiteID"].ToString());
                    // Here ordinal 2 is Priority, matching this SELECT, and null or -1 again maps
                    // to Medium.
                    q.Priority = (reader.IsDBNull(2) || reader["Priority"].ToString().Equals("-1")) ? QueryPriority.Medium : (QueryPriority)Enum.Parse(typeof(QueryPriority), reader["Priority"].ToString());
                    q.Category = reader["Category"].ToString();
                    queries.Add(q);
                }
            }

            reader.Close();

            return queries;
        }

        public static CarList GetVehiclesByQueryID(int queryID, string color)
        {
            CarList cars = new CarList();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            command.CommandText = string.Format("SELECT VehicleID, VehicleOriginalID, Make, Price, Description, DetailLink, PictureLink, DateAdded, VehicleTypeID, QueryID, Hidden FROM Vehicle WHERE QueryID = {0}", queryID);

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                CarListItem clItem = new CarListItem();
                clItem.CarListItemID = reader["VehicleID"].ToString();
                clItem.OriginalID = (reader.IsDBNull(1)) ? String.Empty : reader["VehicleOriginalID"].ToString();
                clItem.Make = (reader.IsDBNull(2)) ? String.Empty : reader["Make"].ToString();
                // Price is read with ToString only, so a null price becomes an empty string rather
                // than failing.
                clItem.Price = reader["Price"].ToString();
                clItem.Description = (reader.IsDBNull(4)) ? String.Empty : reader["Description"].ToString();
                clItem.DetailLink = (reader.IsDBNull(5)) ? String.Empty : reader["DetailLink"].ToString();
                clItem.PictureLink = (reader.IsDBNull(6)) ? String.Empty : reader["PictureLink"].ToString();
                // DateAdded must be stored as text or a number that long.Parse accepts, and
                // anything else throws.
                clItem.DateAdded = long.Parse(reader["DateAdded"].ToString());
                clItem.QueryID = int.Parse(reader["QueryID"].ToString());
                // Items loaded from storage are marked as not new.
                clItem.IsNew = false;
                // The color argument is not read from the database; it is stamped on every
                // returned item.
                clItem.Color = color;
                // bool.Parse accepts only the words True or False, ignoring case and surrounding
                // spaces, so Hidden must be stored in that form.
                clItem.Hidden = bool.Parse(reader["Hidden"].ToString());

                cars.Add(clItem);
            }

            reader.Close();

            return cars;
        }

        public static List<CarDetail> GetVehicleDetailsByVehicleID(int vehicleID)
        {
            List<CarDetail> details = new List<CarDetail>();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            command.CommandText = string.Format("SELECT VehicleDetailID, VehicleID, Contact FROM VehicleDetail WHERE VehicleID = {0}", vehicleID);

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                CarDetail cd = new CarDetail();
                cd.Contact = (reader.IsDBNull(2)) ? String.Empty : reader["Contact"].ToString();
                cd.IsNew = false;
                // Each detail row triggers two more queries on the same connection while this
                // reader is still open: one for its sections and one for its pictures.
                cd.Sections = GetVehicleDetailSectionsByVehicleDetailID(int.Parse(reader["VehicleDetailID"].ToString()));
                cd.PictureLinks = GetVehicleDetailPicturesByVehicleDetailID(int.Parse(reader["VehicleDetailID"].ToString()));
                details.Add(cd);
            }

            reader.Close();

            return details;
        }

        public static List<DetailSection> GetVehicleDetailSectionsByVehicleDetailID(int vehicleDetailID)
        {
            List<DetailSection> sections = new List<DetailSection>();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            command.CommandText = string.Format("SELECT VehicleDetailSectionID, VehicleDetailID, Name FROM VehicleDetailSection WHERE VehicleDetailID = {0}", vehicleDetailID);

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                DetailSection ds = new DetailSection();
                ds.DetailSectionName = (reader.IsDBNull(2)) ? String.Empty : reader["Name"].ToString();
                // Section details are always fetched for language ID 1, so rows in other languages
                // are never loaded here.
                ds.Details = GetVehicleDetailSectionDetailsByVehicleDetailSectionID(int.Parse(reader["VehicleDetailSectionID"].ToString()), 1);
                sections.Add(ds);
            }

            reader.Close();

            return sections;
        }

        public static List<string> GetVehicleDetailPicturesByVehicleDetailID(int vehicleDetailID)
        {
            List<string> pictureLinks = new List<string>();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            command.CommandText = string.Format("SELECT VehicleDetailPictureID, VehicleDetailID, Url FROM VehicleDetailPicture WHERE VehicleDetailID = {0}", vehicleDetailID);

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                // A null URL is kept as an empty string, so the list keeps one entry per picture
                // row.
                pictureLinks.Add((reader.IsDBNull(2)) ? String.Empty : reader["Url"].ToString());
            }

            reader.Close();

            return pictureLinks;
        }

        public static List<Detail> GetVehicleDetailSectionDetailsByVehicleDetailSectionID(int vehicleDetailSectionID, int languageID)
        {
            List<Detail> details = new List<Detail>();

            SqliteCommand command = new SqliteCommand();

            command.Connection = AppSettings.AppConnection;

            // Both IDs go into the WHERE clause, so a row must match both the section and the
            // language.
            command.CommandText = string.Format("SELECT VehicleDetailSectionDetailID, VehicleDetailSectionID, LanguageID, Name, Value FROM VehicleDetailSectionDetail WHERE VehicleDetailSectionID = {0} AND LanguageID = {1}", vehicleDetailSectionID, languageID);

            SqliteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                Detail d = new Detail(
                    (reader.IsDBNull(2)) ? String.Empty : reader["Name"].ToString(),
                    (reader.IsDBNull(2)) ? String.Empty : reader["Value"].ToString()
                );
                details.Add(d);
            }

            reader.Close();

            return details;
        }
    }
}
