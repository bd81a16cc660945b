using System;
using System.IO;

namespace LanbeRio
{
    /// <summary>
    /// Folders of the tool under the user's application data: a Log folder and the
    /// ValidationResults file.
    /// </summary>
    public static class Constant
    {
        public static readonly string ApplicationDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LanbeRio");

        /// <summary>
        /// The Log folder with a trailing separator; it is created when missing, since LogHelper
        /// cannot write into a folder that is not there.
        /// </summary>
        public static string LogPath
        {
            get { return Directory.CreateDirectory(Path.Combine(ApplicationDataPath, "Log")).FullName + Path.DirectorySeparatorChar; }
        }
    }
}
