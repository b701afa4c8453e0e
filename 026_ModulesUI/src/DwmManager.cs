/*
 * Saves the desktop window composition state when it is constructed, lets callers switch
 * composition on or off, and can switch it back to the saved state. Errors from the native calls
 * are swallowed, except in RestoreDwm, which posts a notification when the restore fails.
 */
using System;
using System.Runtime.InteropServices;
using FrameWork.Win32Utilities;
using Components.UI.Config;

namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    public class DwmManager
    {
        [DllImport("dwmapi.dll", PreserveSig = false)]
        static extern void DwmEnableComposition(bool fEnable);

        [DllImport("dwmapi.dll")]
        static extern IntPtr DwmIsCompositionEnabled(out bool pfEnabled);

        /// <summary>
        /// Stays false if the query in the constructor throws, so a later RestoreDwm would then
        /// switch composition off.
        /// </summary>
        bool m_OriginalSetting = false;
        public DwmManager()
        {
            Utilities.FrameworkDebugOutput("Testing DWM", "DWM");

            try
            {
                DwmIsCompositionEnabled(out m_OriginalSetting);
            }
            catch (Exception)
            {
            }
        }

        public void SetDwm(bool dwmEnable)
        {
            Utilities.FrameworkDebugOutput("Setting DWM to " + dwmEnable.ToString(), "DWM");
            try
            {
                // With PreserveSig set to false, a failing result from this call surfaces as an
                // exception, which is caught here and ignored.
                DwmEnableComposition(dwmEnable);
            }
            catch (Exception)
            {
            }
        }

        public void RestoreDwm()
        {
            Utilities.FrameworkDebugOutput("Setting DWM to " + m_OriginalSetting.ToString(), "DWM");
            try
            {
                DwmEnableComposition(m_OriginalSetting);
            }
            catch (Exception)
            {
                // The failure is reported to the user instead of being discarded as it is in
                // SetDwm.
                NotificationSystem.Instance.AddMessage("DWM not restored.");
            }
        }
    }
}
