/*
 * An internal interface that yields the switcher window handle, and a public one that refreshes
 * control visibility.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using Framework.UI.Video.Switcher.DisplaySettings;

namespace Framework.UI.Video.Switcher
{
    namespace DisplaySettings
    {
        interface IHasSwitcherHwnd
        {
            IntPtr GetSwitcherHandle();
        }

        public interface IProcessGearColorChanges
        {
            void UpdateControlsVisibility();
        }
    }
}
