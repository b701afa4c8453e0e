using System;

namespace Framework.UI
{
    public static class IoPathUtilities
    {
        /// <summary>
        /// Compares two paths as Windows does: case and the kind of separator do not matter, nor
        /// does a trailing separator. Returns 0 when they name the same path.
        /// </summary>
        public static int ComparePaths(this string path, string otherPath)
        {
            return string.Compare(Normalize(path), Normalize(otherPath), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string path)
        {
            return path == null ? null : path.Replace('/', '\\').TrimEnd('\\');
        }
    }
}
