#region Using directives

using System;
using Mono.Data.Sqlite;

#endregion


namespace RalsaRen.Common
{
    /// <summary>
    /// This class stores all global application settings.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Column positions in the results grid; these must change whenever the grid's column order
        /// changes.
        /// </summary>
        public enum ResultsGridColumnIndex
        {
            ID = 0,
            Criteria = 8
        }

        /// <summary>
        /// Size of query queue in milliseconds.
        /// </summary>
        public static int QueryInterval = 600000;

        /// <summary>
        /// Type of vehicle depending on language selection.
        /// </summary>
        public enum VehicleType
        {
            /// <summary>
            /// Numbered from 1, so a value of 0 matches neither type.
            /// </summary>
            Car = 1, 
            Motorcycle = 2
        }

        /// <summary>
        /// Shows how many results will be displayed for the first time.
        /// </summary>
        public static int FirstTimeMaxResults = 30;

        /// <summary>
        /// Max results per query.
        /// </summary>
        public static int MaxResults = 200;

        /// <summary>
        /// Query priorities. Put query to sleep for a number of miliseconds.
        /// </summary>
        public static int QueryVeryHighPriority = 30000;
        /// <summary>
        /// Sleep time between attempts: 30000 ms is 30 s for VeryHigh, then 60 s, 90 s and 120 s
        /// for Low.
        /// </summary>
        public static int QueryHighPriority = 60000;
        public static int QueryMediumPriority = 90000;
        public static int QueryLowPriority = 120000;

        /// <summary>
        /// Shared by the whole application and stays null until it is assigned elsewhere.
        /// </summary>
        public static SqliteConnection AppConnection;
        public static string SoundPath = string.Empty;
        public static bool DeleteCarsWhenApplicationStarts = false;
        public static bool ProcessDetails = false;

        /// <summary>
        /// Types of available themes.
        /// </summary>
        public enum Theme
        {
            Gold = 0,
            Ocean = 1
        }
        /// <summary>
        /// Currently setted application theme.
        /// </summary>
        public static Theme AppTheme = Theme.Gold;

        /// <summary>
        /// Current license expire date.
        /// </summary>
        public static DateTime LicenseExpiresDate = new DateTime(1, 1, 1);        

        /// <summary>
        /// Current account name.
        /// </summary>
        public static string AccountTypeName = string.Empty;

        /// <summary>
        /// Application languages.
        /// </summary>
        public enum Language
        {
            /// <summary>
            /// Numbered from 1, like VehicleType.
            /// </summary>
            German = 1, 
            English = 2
        }

        /// <summary>
        /// Show application on screen right after a new vehicle has been found.
        /// </summary>
        public static bool BringToFront = true;
        /// <summary>
        /// Show fax panel?
        /// </summary>
        public static bool UserCanFax = true;
        /// <summary>
        /// Show hints?
        /// </summary>
        public static bool ShowHints = true;
        /// <summary>
        /// Load database from text files in sites folders.
        /// </summary>
        public static bool LoadFromHDD = false;       
    }
}
