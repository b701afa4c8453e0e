using System;
using System.Collections.Concurrent;
using System.IO;

namespace Framework.UI
{
    public static partial class IoPathUtilities
    {
        /// <summary>
        /// Compares two paths as Windows does: case and the kind of separator do not matter, nor
        /// does a trailing separator. Returns 0 when they name the same path.
        /// </summary>
        public static int ComparePaths(this string path, string otherPath)
        {
            return string.Compare(Normalize(path), Normalize(otherPath), StringComparison.OrdinalIgnoreCase);
        }

        private static readonly ConcurrentDictionary<string, bool> m_NtfsDrives = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// True when the path lies on an NTFS volume (one that holds alternate data streams). With
        /// useCache, the answer for a drive root is read once and kept. A path with no root, or a
        /// drive that can't be read (a UNC share, a missing drive), gives false.
        /// </summary>
        public static bool DriveIsNTFS(string path, bool useCache)
        {
            string root;
            try { root = Path.GetPathRoot(path); }
            catch (ArgumentException) { return false; }
            if (string.IsNullOrEmpty(root))
                return false;
            bool isNtfs;
            if (useCache && m_NtfsDrives.TryGetValue(root, out isNtfs))
                return isNtfs;
            try { isNtfs = string.Equals(new DriveInfo(root).DriveFormat, "NTFS", StringComparison.OrdinalIgnoreCase); }
            catch (Exception ex) when (ex is ArgumentException || ex is IOException || ex is UnauthorizedAccessException) { isNtfs = false; }
            m_NtfsDrives[root] = isNtfs;
            return isNtfs;
        }

        private static string Normalize(string path)
        {
            return path == null ? null : path.Replace('/', '\\').TrimEnd('\\');
        }
    }
}
