using System;
using System.IO;

namespace Framework.UI
{
    public static partial class IoPathUtilities
    {
        /// <summary>True for a network path such as \\server\share\file.</summary>
        public static bool PathIsUNC(string path)
        {
            return !string.IsNullOrEmpty(path) && (path.StartsWith(@"\\") || path.StartsWith("//"));
        }

        /// <summary>Copies the folder with everything under it into destination, which is made when missing.</summary>
        public static void CopyDirectory(string source, string destination, bool overwrite)
        {
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
            foreach (string folder in Directory.GetDirectories(source))
                CopyDirectory(folder, Path.Combine(destination, Path.GetFileName(folder)), overwrite);
        }
    }
}
