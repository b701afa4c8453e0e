using System;
using System.IO;
using System.Linq;

namespace Framework.UI
{
    public static partial class IoPathUtilities
    {
        /// <summary>
        /// Finds a file that may have moved to another drive letter: the path itself when the file
        /// is there, else the same path under the root of each ready drive, else null.
        /// </summary>
        public static string FindFilePathAmongDrives(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            if (File.Exists(path))
                return path;
            string rest;
            try { rest = path.Substring(Path.GetPathRoot(path).Length); }
            catch (ArgumentException) { return null; }
            return DriveInfo.GetDrives().Where(d => d.IsReady)
                .Select(d => Path.Combine(d.RootDirectory.FullName, rest))
                .FirstOrDefault(File.Exists);
        }
    }
}
