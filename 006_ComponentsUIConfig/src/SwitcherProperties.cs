using System;
using EventArgs = System.EventArgs;

namespace Components.UI.Config
{
    /// <summary>
    /// The switcher's video format for the whole process, set once the program has read it from
    /// its launcher configuration; like AudioProperties, PropertiesSet tells the defaults
    /// (1920x1080, 30000/1001, 16:9) from applied values.
    /// </summary>
    public class SwitcherProperties
    {
        private static bool m_PropertiesSet = false;
        private static int m_FramerateNumerator = 30000;
        private static int m_FramerateDenominator = 1001;
        private static int m_XRes = 1920;
        private static int m_YRes = 1080;
        private static bool m_Interlaced = false;
        private static int m_AspectRatioX = 16;
        private static int m_AspectRatioY = 9;
        private static bool m_PAL = false;

        public static event EventHandler OnSetProperties;

        /// <summary>
        /// The last three arguments are the program's own video options (its timecode offset and
        /// two of its switches); only the PAL flag is kept here.
        /// </summary>
        public static void SetProperties(int framerateNumerator, int framerateDenominator, int xRes, int yRes, bool interlaced,
                                         int aspectRatioX, int aspectRatioY, int timecodeOffset, bool pal, bool option1, bool option2)
        {
            m_FramerateNumerator = framerateNumerator;
            m_FramerateDenominator = framerateDenominator;
            m_XRes = xRes;
            m_YRes = yRes;
            m_Interlaced = interlaced;
            m_AspectRatioX = aspectRatioX;
            m_AspectRatioY = aspectRatioY;
            m_PAL = pal;
            m_PropertiesSet = true;

            OnSetProperties?.Invoke(null, new EventArgs());
        }

        public static int FramerateNumerator { get { return m_FramerateNumerator; } }
        public static int FramerateDenominator { get { return m_FramerateDenominator; } }
        public static double Framerate { get { return (double)m_FramerateNumerator / m_FramerateDenominator; } }
        public static int XRes { get { return m_XRes; } }
        public static int YRes { get { return m_YRes; } }
        public static bool Interlaced { get { return m_Interlaced; } }
        public static int AspectRatioX { get { return m_AspectRatioX; } }
        public static int AspectRatioY { get { return m_AspectRatioY; } }
        public static double AspectRatioDouble { get { return (double)m_AspectRatioX / m_AspectRatioY; } }
        public static bool PAL { get { return m_PAL; } }
        public static int NumberOfHardwareInputs { get; set; }
        public static bool PropertiesSet { get { return m_PropertiesSet; } }
    }
}
