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
    public class DisplayMode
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
    public class Display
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
    public static class DisplayManager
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

        public static Display GetDisplayFromWindow(Window window)
        {
            return new Display(Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle));
        }
    }
}
