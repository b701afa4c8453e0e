/*
 * Changes a display's resolution and refresh rate through FrameWork.Win32Utilities, falling back
 * through a fixed sequence of mode requests when the exact one fails. SetResBySessionFramerate
 * derives the refresh rate from SwitcherProperties, and the four-argument overload passes -1 for
 * bpp. Both end in the five-argument method, which holds the fallback sequence.
 */
using Framework.UI.Graphics;
using FrameWork.Display.CLR;
using Components.UI.Config;

namespace Components.UI.Controls
{
    public class ScreenUtilities
    {
        public static bool SetResBySessionFramerate(Display display, int xResRequested, int yResRequested)
        {
            if (SwitcherProperties.PropertiesSet == false)
                return false;

            // A framerate denominator of 1001 selects 59 Hz and any other value selects 75 Hz;
            // nothing is attempted until SwitcherProperties reports being set.
            int freq = SwitcherProperties.FramerateDenominator == 1001 ? 59 : 75;

            return SetMonitorFrequencyAndResolution(display, xResRequested, yResRequested, -1, freq);
        }


        public static bool SetMonitorFrequencyAndResolution(Display display, int xResRequested, int yResRequested, int freqRequested)
        {
            return SetMonitorFrequencyAndResolution(display, xResRequested, yResRequested, -1/*bpp*/, freqRequested);
        }

        /// <summary>
        /// Resolution and refresh rate are read before any attempt, so the last steps can return to
        /// the mode in effect on entry. The loop runs one step per pass and stops at the first
        /// success or after step 6.
        /// </summary>
        public static bool SetMonitorFrequencyAndResolution(Display display, int xResRequested, int yResRequested, int bpp, int freqRequested)
        {
            string DeviceName = display.DisplayName;

            int xResCurrent = display.CurrentDisplayMode.Bounds.Width;
            int yResCurrent = display.CurrentDisplayMode.Bounds.Height;
            int freqCurrent = FrameWork.Win32Utilities.Utilities.GetMonitorFrequency(DeviceName);

            bool millislowpleaseworkRanSetMonitorResolution = false;
            bool worked = false;
            bool doneTesting = false;

            // Steps 0 to 3 keep the requested resolution and try, in turn, the requested rate, 60
            // when 59 was asked for, the current rate, then -1. Steps 4 to 6 repeat these rate
            // choices at the current resolution. With freqRequested 75, steps 1 and 5 do nothing
            // and the loop moves on.
            for (int loop = 0; worked == false && doneTesting == false; loop++)
            {
                switch (loop)
                {
                    case 0:
                        worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResRequested, yResRequested, bpp, freqRequested);
                        millislowpleaseworkRanSetMonitorResolution = worked;
                        break;
                    case 1:
                        if (freqRequested == 59)
                        {
                            worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResRequested, yResRequested, bpp, 60);
                            millislowpleaseworkRanSetMonitorResolution = worked;
                        }
                        break;
                    case 2:
                        worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResRequested, yResRequested, bpp, freqCurrent);
                        millislowpleaseworkRanSetMonitorResolution = worked;
                        break;
                    case 3:
                        worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResRequested, yResRequested, bpp, -1);
                        millislowpleaseworkRanSetMonitorResolution = worked;
                        break;
                    case 4:
                        // Success from here on ends the loop but leaves the returned flag false,
                        // so callers get false whenever the requested resolution could not be set,
                        // even when the display was restored.
                        worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResCurrent, yResCurrent, bpp, freqRequested);
                        break;
                    case 5:
                        if (freqRequested == 59)
                        {
                            worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResCurrent, yResCurrent, bpp, 60);
                        }
                        break;
                    case 6:
                        worked = FrameWork.Win32Utilities.Utilities.SetMonitorResolution(display.DisplayName, xResCurrent, yResCurrent, bpp, freqCurrent);
                        doneTesting = true;
                        break;
                }
            }

            return millislowpleaseworkRanSetMonitorResolution;
        }

        /// <summary>
        /// Tries the requested rate, then 60 if 59 was asked for, leaving resolution and bpp at -1.
        /// When both fail it tries to restore the rate read on entry and returns that result, so
        /// true can also mean only that the old rate was put back.
        /// </summary>
        private static bool SetMonitorFrequency(Display display, int freq)
        {
            string deviceName = display.DisplayName;

            int freqCur = FrameWork.Win32Utilities.Utilities.GetMonitorFrequency(deviceName);

            if (FrameWork.Win32Utilities.Utilities.SetMonitorResolution(deviceName, -1,-1, -1, freq) == false)
            {
                if(freq != 59 || FrameWork.Win32Utilities.Utilities.SetMonitorResolution(deviceName, -1, -1, -1, 60) == false)
                    return FrameWork.Win32Utilities.Utilities.SetMonitorResolution(deviceName, -1, -1, -1, freqCur);
            }

            return true;
        }

    }
}
