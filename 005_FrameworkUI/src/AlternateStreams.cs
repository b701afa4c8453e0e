using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using Microsoft.Win32.SafeHandles;

namespace Framework.UI
{
    /// <summary>
    /// NTFS alternate data streams ("file:stream"), where the recorders keep a clip's thumbnail
    /// and other data beside its media.
    /// </summary>
    public static partial class AlternateStreams
    {
        private const string NtkThumbnailStream = ":NTK_Thumbnail";

        /// <summary>Whether the file carries an NTK_Thumbnail stream.</summary>
        public static bool HasNtkThumbnail(string path)
        {
            return FileStreamSearcher.GetStreams(path).Any(x => x.StartsWith(NtkThumbnailStream, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The image in the file's NTK_Thumbnail stream, frozen.</summary>
        public static BitmapSource LoadNtkThumbnail(string path)
        {
            return LoadImage(path + NtkThumbnailStream);
        }

        /// <summary>
        /// Decodes a whole image file, or a file's stream, and freezes it, so the file is closed
        /// again and the image can be used from any thread.
        /// </summary>
        public static BitmapSource LoadImage(string path)
        {
            byte[] data;
            using (FileStream stream = OpenRead(path))
            {
                data = new byte[stream.Length];
                int read = 0;
                while (read < data.Length)
                {
                    int count = stream.Read(data, read, data.Length - read);
                    if (count == 0)
                        break;
                    read += count;
                }
            }

            using (var memory = new MemoryStream(data))
            {
                BitmapFrame image = BitmapFrame.Create(memory, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                image.Freeze();
                return image;
            }
        }

        private const uint GenericRead = 0x80000000;
        private const uint OpenExisting = 3;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, FileShare dwShareMode,
            IntPtr lpSecurityAttributes, uint dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Opens through Win32 CreateFile: the .NET Framework FileStream refuses the colon of a
        /// "file:stream" name.
        /// </summary>
        private static FileStream OpenRead(string path)
        {
            SafeFileHandle handle = CreateFile(path, GenericRead, FileShare.Read, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero);
            if (handle.IsInvalid)
                throw new IOException("Could not open " + path, new Win32Exception());
            return new FileStream(handle, FileAccess.Read);
        }

        /// <summary>
        /// Lists a file's data streams.
        /// </summary>
        public static class FileStreamSearcher
        {
            private const int ErrorHandleEof = 38;

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            private struct FindStreamData
            {
                public long StreamSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 296)]
                public string StreamName;
            }

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern IntPtr FindFirstStreamW(string lpFileName, int infoLevel, out FindStreamData lpFindStreamData, uint dwFlags);

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern bool FindNextStreamW(IntPtr hFindStream, out FindStreamData lpFindStreamData);

            [DllImport("kernel32.dll")]
            private static extern bool FindClose(IntPtr hFindFile);

            /// <summary>
            /// The names of the file's streams as Windows gives them, such as "::$DATA" for the
            /// file's own data and ":NTK_Thumbnail:$DATA". A file with no stream gives none; a
            /// path that can't be read throws Win32Exception.
            /// </summary>
            public static IEnumerable<string> GetStreams(string path)
            {
                var streams = new List<string>();
                FindStreamData data;
                IntPtr find = FindFirstStreamW(path, 0, out data, 0);
                if (find == new IntPtr(-1))
                {
                    int error = Marshal.GetLastWin32Error();
                    if (error == ErrorHandleEof)
                        return streams;
                    throw new Win32Exception(error);
                }

                try
                {
                    do
                    {
                        streams.Add(data.StreamName);
                    }
                    while (FindNextStreamW(find, out data));
                }
                finally
                {
                    FindClose(find);
                }

                return streams;
            }
        }
    }
}
