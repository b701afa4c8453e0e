using System;
using System.IO;

namespace Framework.UI
{
    /// <summary>
    /// Path helpers on strings that, unlike System.IO.Path, never throw on a malformed path.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>The extension with its dot (".mov"), or "" when there is none.</summary>
        public static string GetFileExtension(this string path)
        {
            if (String.IsNullOrEmpty(path))
                return string.Empty;
            int dot = path.LastIndexOf('.');
            return dot < 0 || dot < path.LastIndexOfAny(new[] { '\\', '/' }) ? string.Empty : path.Substring(dot);
        }

        /// <summary>The file name without folder and extension.</summary>
        public static string GetFileNameWithoutExtension(this string path)
        {
            if (String.IsNullOrEmpty(path))
                return string.Empty;
            string name = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            return name.Substring(0, name.Length - name.GetFileExtension().Length);
        }

        /// <summary>Whether the path is non-empty and holds no character that paths can't hold.</summary>
        public static bool IsFilePathValid(this string path)
        {
            return !String.IsNullOrEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }
    }
}
