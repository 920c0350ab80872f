using System.Windows.Forms;
using System.IO;

namespace RalsaRen
{
    class PathUtil
    {
        /// <summary>
        /// Resolves against the executable's folder, not the working directory: "img\a.png" becomes
        /// "&lt;exe folder&gt;\img\a.png", with the platform's separator throughout.
        /// </summary>
        public static string GetRealPath(string path)
        {
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
