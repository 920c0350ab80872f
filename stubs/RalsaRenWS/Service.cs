// Stand-in for the sign-in, licence and crash-report web service (RalsaRenWS), which cannot be
// reached here. It is the licence server, so it refuses every sign-in; crash reports go to a file.
using System;
using System.IO;
using System.Windows.Forms;

namespace RalsaRen.RalsaRenWS
{
    /// <summary>
    /// The web service the program signs in to and reports crashes to.
    /// </summary>
    public class Service
    {
        /// <summary>
        /// Signs a user in on a machine. The stand-in holds no accounts, so every sign-in is
        /// refused as a bad user name or password.
        /// </summary>
        public LicenseData Login(string user, string password, string uid)
        {
            LicenseData license = new LicenseData();
            license.Response = ResponseType.BadUserPassword;
            return license;
        }

        /// <summary>
        /// Records a crash report in errors.log in the program's folder.
        /// </summary>
        public void LogError(string error)
        {
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "errors.log"),
                string.Format("{0}\r\n{1}\r\n\r\n", DateTime.Now, error));
        }
    }
}
