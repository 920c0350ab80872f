using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;

namespace RalsaRen.Common
{
    /// <summary>
    /// Helpers shared by the program and the site modules.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Translation web service; the language pair and the text go in its query string.
        /// </summary>
        public static string TranslationUrl = "http://www.translate.example/translate?lp={0}&text={1}";

        private static object _logLock = new object();

        /// <summary>
        /// Folder of the running program.
        /// </summary>
        private static string AppFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// Downloads a picture into the VImages folder as "queryID_fileName".
        /// </summary>
        /// <returns>Local path, or an empty string when the download fails.</returns>
        public static string DownloadFile(string url, int queryID)
        {
            try
            {
                string folder = Path.Combine(AppFolder, "VImages");
                Directory.CreateDirectory(folder);
                string fileName = Path.GetFileName(new Uri(url).LocalPath);
                string path = Path.Combine(folder, string.Format("{0}_{1}", queryID, fileName));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                return path;
            }
            catch (Exception ex)
            {
                Log("DownloadFile {0}: {1}", url, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Module name of a site: its host without "www.", dots as underscores.
        /// </summary>
        public static string GetClassName(string url)
        {
            string host = new Uri(url).Host.ToLower();
            if (host.StartsWith("www."))
            {
                host = host.Substring(4);
            }
            return host.Replace('.', '_');
        }

        /// <summary>
        /// Translates a text through the translation web service.
        /// </summary>
        /// <param name="languagePair">Source and target language, e.g. "de_en".</param>
        public static string TranslateBabelFish(string languagePair, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(string.Format(TranslationUrl,
                    HttpUtility.UrlEncode(languagePair), HttpUtility.UrlEncode(text)));
            }
        }

        /// <summary>
        /// Appends a dated line to log.txt in the program's folder.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            lock (_logLock)
            {
                File.AppendAllText(Path.Combine(AppFolder, "log.txt"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, string.Format(format, args), Environment.NewLine));
            }
        }

        /// <summary>
        /// Lets web requests accept the malformed headers some sites send, where the runtime
        /// offers the switch.
        /// </summary>
        public static void SetAllowUnsafeHeaderParsing20()
        {
            Assembly netAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            Type settingsType = netAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            if (settingsType == null)
            {
                return;
            }
            object instance = settingsType.InvokeMember("Section",
                BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });
            FieldInfo field = settingsType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
            if (instance != null && field != null)
            {
                field.SetValue(instance, true);
            }
        }
    }
}
