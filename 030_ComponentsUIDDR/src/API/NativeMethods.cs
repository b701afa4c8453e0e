using System;
using System.IO;
using System.Runtime.InteropServices;

namespace API
{
    /// <summary>
    /// Windows file calls that FileStream lacks: named streams ("file:stream") and hard links.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CreateHardLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);

        public static FileStream CreateFileStream(string path, FileAccess access, FileMode mode, FileShare share)
        {
            return Components.UI.Controls.PathAndIsLoadingToImageConverter.CreateFileStream(path, access, mode, share);
        }
    }
}
