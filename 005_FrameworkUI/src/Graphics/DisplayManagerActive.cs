using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.UI.Graphics
{
    public partial class DisplayMode
    {
        /// <summary>Width over height, as a ratio.</summary>
        public double AspectRatio { get { return Height == 0 ? 0 : (double)Width / Height; } }

        /// <summary>The width side of the reduced ratio: 16 for 1920 x 1080.</summary>
        public int AspectRatioX { get { return Width / Divisor; } }

        /// <summary>The height side of the reduced ratio: 9 for 1920 x 1080.</summary>
        public int AspectRatioY { get { return Height / Divisor; } }

        private int Divisor
        {
            get
            {
                int a = Math.Abs(Width), b = Math.Abs(Height);
                while (b != 0) { int t = a % b; a = b; b = t; }
                return a == 0 ? 1 : a;
            }
        }
    }

    public partial class Display
    {
        /// <summary>The display's scaling in percent of 96 dots per inch; the program is not per-monitor aware, so it is the primary's.</summary>
        public int GetDPI()
        {
            return PrimaryDpi;
        }
    }

    public static partial class DisplayManager
    {
        private static int ms_NumDisplays;
        private static Display ms_LastSecondary;

        /// <summary>Sets how many displays the program drives; 0 drives every attached display.</summary>
        public static void Initialize(int numDisplays)
        {
            ms_NumDisplays = Math.Max(0, numDisplays);
        }

        /// <summary>The displays the program drives: the primary first, then the others in the order Windows lists them.</summary>
        public static List<Display> ActiveDisplays
        {
            get
            {
                List<Display> displays = AttachedDisplays.OrderBy(d => d.IsPrimaryDisplay ? 0 : 1).ToList();
                return ms_NumDisplays > 0 ? displays.Take(ms_NumDisplays).ToList() : displays;
            }
        }

        /// <summary>Scans the displays again: the remembered secondary is dropped unless it is still attached.</summary>
        public static void UpdateDisplays()
        {
            ms_LastSecondary = null;
            ms_LastSecondary = SecondaryDisplay;
        }

        public static int ActiveDisplayCount { get { return ActiveDisplays.Count; } }

        public static int AttachedDisplayCount { get { return AttachedDisplays.Count; } }

        /// <summary>
        /// The first driven display that is not the primary. When it is unplugged, the last one seen is answered (its
        /// IsAttached is then false); null when there never was one.
        /// </summary>
        public static Display SecondaryDisplay
        {
            get
            {
                Display secondary = ActiveDisplays.FirstOrDefault(d => !d.IsPrimaryDisplay);
                if (secondary != null)
                    ms_LastSecondary = secondary;
                return ms_LastSecondary;
            }
        }
    }
}
