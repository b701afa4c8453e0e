using System;
using System.Windows;
using System.Windows.Interop;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

namespace Framework.UI.Graphics
{
    /// <summary>
    /// A mode of a display: its bounds on the desktop, in pixels.
    /// </summary>
    public partial class DisplayMode
    {
        public DisplayMode(Drawing.Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Drawing.Rectangle Bounds { get; private set; }

        public int Left { get { return Bounds.Left; } }
        public int Top { get { return Bounds.Top; } }
        public int Width { get { return Bounds.Width; } }
        public int Height { get { return Bounds.Height; } }
        public int Right { get { return Bounds.Right; } }
        public int Bottom { get { return Bounds.Bottom; } }
    }

    /// <summary>
    /// One monitor of the desktop.
    /// </summary>
    public partial class Display
    {
        private readonly Forms.Screen _screen;

        public Display(Forms.Screen screen)
        {
            _screen = screen;
            CurrentDisplayMode = new DisplayMode(screen.Bounds);
        }

        public DisplayMode CurrentDisplayMode { get; private set; }

        /// <summary>The monitor's device name, such as "\\.\DISPLAY1".</summary>
        public string DisplayName { get { return _screen.DeviceName; } }

        /// <summary>
        /// The name of the display adapter (video card) that drives this monitor, or an empty
        /// string when Windows does not list it.
        /// </summary>
        public string AdapterName
        {
            get
            {
                DISPLAY_DEVICE device = new DISPLAY_DEVICE();
                device.cb = System.Runtime.InteropServices.Marshal.SizeOf(device);
                for (uint i = 0; EnumDisplayDevices(null, i, ref device, 0); i++)
                {
                    if (device.DeviceName == _screen.DeviceName)
                        return device.DeviceString;
                    device.cb = System.Runtime.InteropServices.Marshal.SizeOf(device);
                }
                return string.Empty;
            }
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private struct DISPLAY_DEVICE
        {
            public int cb;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)] public string DeviceName;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceString;
            public int StateFlags;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceID;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceKey;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        /// <summary>The monitor's bounds less the taskbar and docked bars, in pixels.</summary>
        public Drawing.Rectangle WorkingArea { get { return _screen.WorkingArea; } }

        /// <summary>
        /// The primary display's scaling in percent of 96 dots per inch: 100, 125, 150...
        /// </summary>
        public static int PrimaryDpi
        {
            get
            {
                using (Drawing.Graphics desktop = Drawing.Graphics.FromHwnd(IntPtr.Zero))
                    return (int)Math.Round(desktop.DpiX * 100 / 96);
            }
        }
    }

    /// <summary>
    /// Finds the monitors of the desktop.
    /// </summary>
    public static partial class DisplayManager
    {
        /// <summary>The rectangle that holds every monitor.</summary>
        public static Drawing.Rectangle DesktopRect
        {
            get { return Forms.SystemInformation.VirtualScreen; }
        }

        /// <summary>The monitor that holds the taskbar and the desktop's origin.</summary>
        public static Display PrimaryDisplay
        {
            get { return new Display(Forms.Screen.PrimaryScreen); }
        }

        public static Display GetDisplayFromPoint(Drawing.Point point)
        {
            return new Display(Forms.Screen.FromPoint(point));
        }

        /// <summary>The monitor that holds a screen point as WPF gives it (PointToScreen).</summary>
        public static Display GetDisplayFromPoint(Point point)
        {
            return GetDisplayFromPoint(new Drawing.Point((int)point.X, (int)point.Y));
        }

        public static Display GetDisplayFromWindow(Window window)
        {
            return new Display(Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle));
        }
    }
}
