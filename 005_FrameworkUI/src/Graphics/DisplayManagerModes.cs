using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

namespace Framework.UI.Graphics
{
    public partial class DisplayMode
    {
        public DisplayMode(Drawing.Rectangle bounds, int frequency)
            : this(bounds)
        {
            Frequency = frequency;
        }

        /// <summary>Refresh rate in hertz; 0 when not known.</summary>
        public int Frequency { get; private set; }
    }

    public partial class Display
    {
        /// <summary>Built from the screens Windows lists, so every display made here is attached.</summary>
        public bool IsAttached { get { return Forms.Screen.AllScreens.Any(s => s.DeviceName == _screen.DeviceName); } }

        /// <summary>Position among the attached screens, or -1.</summary>
        public int IndexOnDevice { get { return Array.FindIndex(Forms.Screen.AllScreens, s => s.DeviceName == _screen.DeviceName); } }

        public bool IsPrimaryDisplay { get { return _screen.Primary; } }

        /// <summary>
        /// The small display built into the product's chassis. A PC has none, so no screen is one.
        /// </summary>
        public bool IsCaseDisplay()
        {
            return false;
        }

        /// <summary>Every mode the display's driver lists, with its refresh rate.</summary>
        public IList<DisplayMode> SupportedDisplayModes
        {
            get
            {
                List<DisplayMode> modes = new List<DisplayMode>();
                DEVMODE mode = new DEVMODE();
                mode.dmSize = (short)Marshal.SizeOf(mode);
                for (int i = 0; EnumDisplaySettings(_screen.DeviceName, i, ref mode); i++)
                {
                    modes.Add(new DisplayMode(new Drawing.Rectangle(_screen.Bounds.Left, _screen.Bounds.Top, mode.dmPelsWidth, mode.dmPelsHeight), mode.dmDisplayFrequency));
                }
                return modes;
            }
        }

        // Two Display objects for the same screen are the same display.
        public override bool Equals(object obj)
        {
            Display other = obj as Display;
            return other != null && other._screen.DeviceName == _screen.DeviceName;
        }

        public override int GetHashCode()
        {
            return _screen.DeviceName.GetHashCode();
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmDeviceName;
            public short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
            public int dmFields, dmPositionX, dmPositionY, dmDisplayOrientation, dmDisplayFixedOutput;
            public short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
            public int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);
    }

    public static partial class DisplayManager
    {
        /// <summary>Raised when a display is added, removed or changes mode.</summary>
        public static event EventHandler DisplaySettingChanged;

        static DisplayManager()
        {
            SystemEvents.DisplaySettingsChanged += (s, e) => DisplaySettingChanged?.Invoke(null, e);
        }

        public static List<Display> AttachedDisplays
        {
            get { return Forms.Screen.AllScreens.Select(s => new Display(s)).ToList(); }
        }

        /// <summary>The attached displays other than the primary (interface) one and the case display.</summary>
        public static List<Display> MultiviewDisplays
        {
            get { return AttachedDisplays.Where(d => !d.IsPrimaryDisplay && !d.IsCaseDisplay()).ToList(); }
        }
    }
}
