using System;
using System.Runtime.InteropServices;

namespace Framework.UI
{
    /// <summary>
    /// The shell's item interface. It is only asked for its image factory here, so none of its
    /// own methods is declared.
    /// </summary>
    [ComImport]
    [Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItem
    {
    }

    /// <summary>
    /// Gives the thumbnail (or icon) that Explorer shows for a shell item.
    /// </summary>
    [ComImport]
    [Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItemImageFactory
    {
        /// <summary>Fails with a COMException when the shell has no image for the item.</summary>
        void GetImage([In] SIZE size, [In] SIIGBF flags, out IntPtr phbm);
    }

    /// <summary>A size in pixels, as the shell takes it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SIZE
    {
        public int cx;
        public int cy;

        public SIZE(int cx, int cy)
        {
            this.cx = cx;
            this.cy = cy;
        }
    }

    /// <summary>How IShellItemImageFactory.GetImage makes its image.</summary>
    [Flags]
    public enum SIIGBF
    {
        /// <summary>Shrink the image to fit the size, keeping its aspect ratio.</summary>
        SIIGBF_RESIZETOFIT = 0x00,
        /// <summary>Only an image already in the thumbnail cache; nothing is extracted.</summary>
        SIIGBF_INCACHEONLY = 0x10,
    }

    public static class UnsafeNativeMethods
    {
        /// <summary>
        /// Makes a shell item from a full path and returns the interface <paramref name="riid"/>
        /// of it; a failure is thrown as a COMException.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void SHCreateItemFromParsingName(
            [MarshalAs(UnmanagedType.LPWStr)] string pszPath,
            IntPtr pbc,
            [MarshalAs(UnmanagedType.LPStruct)] Guid riid,
            [MarshalAs(UnmanagedType.Interface)] out IShellItem ppv);
    }
}
