using System.Windows.Forms;
using System.IO;

namespace RalsaRen
{
    class PathUtil
    {
        /// <summary>
        /// Resolves against the executable's folder, not the working directory: "img\a.png" becomes
        /// "&lt;exe folder&gt;\img\a.png".
        /// </summary>
        public static string GetRealPath(string path)
        {
            return string.Format("{0}\\{1}", Path.GetDirectoryName(Application.ExecutablePath), path);
        }
    }
}
