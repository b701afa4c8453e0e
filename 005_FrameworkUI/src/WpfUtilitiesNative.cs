using System;
using System.Runtime.InteropServices;

namespace Framework.UI
{
    public static partial class WpfUtilities
    {
        /// <summary>The parent or owner window of a window handle; zero for a top-level window without owner.</summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);
    }
}
