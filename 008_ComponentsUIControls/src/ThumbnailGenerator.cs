using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Components.UI.Controls
{
    /// <summary>
    /// Contains utilities for generating thumbnails from highend files.
    /// </summary>
    public static class ThumbnailGenerator
    {
        #region Externals

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("shell32.dll", SetLastError = true)]
        private static extern bool SHILCreateFromPath([MarshalAs(UnmanagedType.LPWStr)] string path, out IntPtr ppidl, ref Framework.UI.IShellItem rgflnOut);

        [DllImport("shell32.dll", SetLastError = true)]
        private static extern bool SHCreateShellItem(IntPtr pidlParent, IntPtr psfParent, IntPtr ppidl, out Framework.UI.IShellItem ppsi);        
        #endregion
        /// <summary>The size of the thumbnails shown beside notifications and clips, in pixels.</summary>
        public const int ThumbWidth = 210, ThumbHeight = 118;

        #region Methods
        /// <summary>
        /// Gets the thumbnail of a media source.        
        /// </summary>
        /// <param name="filename">The path to the file from which you wish to get the thumbnail.</param>
        /// <param name="xres">The resolution at which the thumbnail is generated.</param>
        /// <param name="yres">The resolution at which the thumbnail is generated.</param>
        /// <param name="invoke">Change this to <see langword="true"/> when this action is called from a non-graphical thread.</param>
        /// <returns></returns>
        public static BitmapSource GenerateThumbnailInternal(string filename, int xres, int yres, bool invoke = false)
        {
            #region Preconditions
            // Invalid input returns null rather than throwing, and GenerateThumbnail relies on
            // this to fall through to the shell.
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename) || xres < 1 || yres < 1)
            {
                return null;
            }
            #endregion

            // Lower-casing first lets the ordinal comparisons below match extensions regardless of
            // case.
            var extension = Path.GetExtension(filename.ToLower());
            BitmapSource result = null;
            string filepath = string.Empty;

            // An embedded preview takes priority; when one exists, the sidecar PNG is never
            // consulted.
            if (Framework.UI.AlternateStreams.HasNtkThumbnail(filename))
            {
                result = Framework.UI.AlternateStreams.LoadNtkThumbnail(filename);
            }
            else
            {if (string.CompareOrdinal(extension, ".cgxml") == 0 || string.CompareOrdinal(extension, ".livegfx") == 0)
                {
                    // For ".cgxml" and ".livegfx" the preview is "bitmap.png" inside a folder
                    // named after the file. ChangeExtension with an empty string keeps the
                    // trailing dot, so "C:\a\b.cgxml" becomes "C:\a\b.\bitmap.png".
                    filepath = Path.ChangeExtension(filename, "") + "\\bitmap.png";
                }

                else if (string.CompareOrdinal(extension, ".liveset") == 0 || string.CompareOrdinal(extension, ".ofx") == 0 || string.CompareOrdinal(extension, ".effect") == 0 || string.CompareOrdinal(extension, ".lsproj") == 0 || string.CompareOrdinal(extension, ".hsproj") == 0 || string.CompareOrdinal(extension, ".aseproj") == 0 || string.CompareOrdinal(extension, ".animbuf") == 0)
                {
                    // For these project types the preview is a PNG beside the file with the same
                    // name, e.g. "scene.lsproj" becomes "scene.png".
                    filepath = Path.ChangeExtension(filename, ".png");
                }

                if (!string.IsNullOrEmpty(filepath))
                {
                    try
                    {
                        var source = new BitmapImage();
                        source.BeginInit();
                        // OnLoad decodes the whole image during EndInit, so the file is not held
                        // open afterwards and a missing or corrupt PNG throws here, inside the
                        // try.
                        source.CacheOption = BitmapCacheOption.OnLoad;
                        source.UriSource = new Uri(filepath);
                        // Only the width is set, so the decoder keeps the aspect ratio and yres
                        // has no effect on this path.
                        source.DecodePixelWidth = xres;
                        source.EndInit();
                        result = source;
                    }
                    catch
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the thumbnail of a media source.
        /// First tries to retrieve the thumbnail as a file, then using Windows 7/8 API.        
        /// </summary>
        /// <param name="filename">The path to the file from which you wish to get the thumbnail.</param>
        /// <param name="xres">The resolution at which the thumbnail is generated.</param>
        /// <param name="yres">The resolution at which the thumbnail is generated.</param>
        /// <param name="invoke">Change this to <see langword="true"/> when this action is called from a non-graphical thread.</param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static BitmapSource GenerateThumbnail(string filename, int xres, int yres, bool invoke = false, Framework.UI.SIIGBF options = Framework.UI.SIIGBF.SIIGBF_RESIZETOFIT)
        {
            #region Preconditions
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename) || xres < 1 || yres < 1)
            {
                return null;
            }
            #endregion

            // The path is made absolute because the shell parsing call and the Uri built from the
            // sidecar path both need a full path.
            var extpath = Path.GetFullPath(filename).TrimEnd('\\');
            var source = GenerateThumbnailInternal(extpath, xres, yres, invoke);

            //Windows thumbnail API
            if (source == null)
            {
                // This is the interface ID requested from SHCreateItemFromParsingName; the
                // returned item is then cast to IShellItemImageFactory.
                var guidImageFactory = new Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe");
                Framework.UI.IShellItem nativeShellItem = null;
                var hbitmap = IntPtr.Zero;
                var szIcon = new Framework.UI.SIZE(xres, yres);

                try
                {
                    Framework.UI.UnsafeNativeMethods.SHCreateItemFromParsingName(extpath, IntPtr.Zero, guidImageFactory, out nativeShellItem);

                    ((Framework.UI.IShellItemImageFactory)nativeShellItem).GetImage(szIcon, options, out hbitmap);

                    #region Invoking
                    Action work = () =>
                        {
                            source = Imaging.CreateBitmapSourceFromHBitmap(
                                bitmap: hbitmap,
                                palette: IntPtr.Zero,
                                sourceRect: Int32Rect.Empty,
                                sizeOptions: BitmapSizeOptions.FromEmptyOptions());
                            source.Freeze();
                        };

                    // The bitmap is built on the UI dispatcher only when the caller asks for it
                    // and is off that thread; otherwise it is built on the current thread.
                    if (invoke && !Application.Current.Dispatcher.CheckAccess())
                    {
                        Application.Current.Dispatcher.Invoke(work);
                    }
                    else
                    {
                        work();
                    }
                    #endregion
                }
                catch { }

                if (nativeShellItem != null)
                {
                    Marshal.ReleaseComObject(nativeShellItem);
                }

                // Runs even when no bitmap was produced, so it is called with IntPtr.Zero when
                // GetImage failed or was never reached; the return value is ignored.
                ThumbnailGenerator.DeleteObject(hbitmap);
            }

            if (source != null)
            {
                // Freezing makes the bitmap read-only and usable from any thread, including one
                // other than the dispatcher thread that created it.
                source.Freeze();
            }

            return source;

        }

        #endregion
    }
}
