/*
 * Looks up attached or active displays by index and reduces each display's supported modes to one
 * per resolution. Each mode is labelled as width x height with a known aspect ratio name. These
 * labels fill a HierarchicalCombo, where the entry matching the display's current mode is checked
 * and selected, and an empty result leaves a single No monitor entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Framework.UI.Graphics;
using Framework.UI;
using Components.UI.Controls;

namespace Modules.UI
{
    /**************************************************************************/
    /*! 
    @class     DisplayHelper
    @brief     helper class to map displays with a combo box list
    @internal
      @history     2016-11-25  Created
    */
    /**************************************************************************/
    public class DisplayHelper
    {
        /// <summary>
        /// Maps the reduced ratio reported by a mode to its common label; 8:5 is shown as 16:10,
        /// and ratios not listed here get no label.
        /// </summary>
        private static Dictionary<string, string> DefinedAspectRatios = new Dictionary<string, string>
                                    { { "4:3", "4:3" }, { "8:5", "16:10" }, { "16:9", "16:9" } };

        public static Display GetDisplay(int displayIndex)
        {
            // Out-of-range indexes, including negative ones, give null, which the mode and combo
            // methods below accept as no display.
            if( displayIndex < 0 || displayIndex >= DisplayManager.AttachedDisplayCount)
                return null;

            return DisplayManager.AttachedDisplays[displayIndex];
        }

        public static Display GetActiveDisplay(int displayIndex)
        {
            if (displayIndex < 0 || displayIndex >= DisplayManager.ActiveDisplayCount)
                return null;

            return DisplayManager.ActiveDisplays[displayIndex];
        }

        public static DisplayMode[] GetDisplayModes(int displayIndex)
        {
            return GetDisplayModes(GetDisplay(displayIndex));
        }

        public static DisplayMode[] GetDisplayModes(Display display)
        {
            if (display == null || display.SupportedDisplayModes == null)
                return new DisplayMode[0];

            // Groups modes by a WxH key and keeps the first mode of each group, so 1920x1080 at
            // two refresh rates yields one entry; groups keep the order in which each resolution
            // first appears.
            return display.SupportedDisplayModes.GroupBy(x =>
            {
                return string.Format("{0}x{1}", x.Width, x.Height);
            }).Where(x => x.Count() > 0).Select(x => x.FirstOrDefault()).ToArray();
        }

        public static string GetDisplayName(DisplayMode displayMode)
        {
            if (displayMode == null)
                return string.Empty;

            string aspect = string.Format("{0}:{1}", displayMode.AspectRatioX, displayMode.AspectRatioY);
            // For example 1920x1200 with ratio 8:5 becomes "1920x1200, 16:10", while 1280x1024
            // with ratio 5:4 becomes just "1280x1024".
            return string.Format("{0}x{1}{2}", displayMode.Width, displayMode.Height,
                DefinedAspectRatios.ContainsKey(aspect) ? ", " + DefinedAspectRatios[aspect] : string.Empty);
        }

        public static void FillHierarchicalComboWithDisplayMode(HierarchicalCombo combo, int displayIndex)
        {
            FillHierarchicalComboWithDisplayMode(combo, GetDisplay(displayIndex));
        }

        public static void FillHierarchicalComboWithDisplayMode(HierarchicalCombo combo, Display display)
        {
            if (combo == null)
                return;

            // The combo is emptied before the try so the finally block sees only this call's
            // items; returning early on a null display still runs it.
            combo.Clear();
            try
            {
                if (display == null)
                    return;

                foreach (DisplayMode mode in GetDisplayModes(display))
                {
                    MenuItem item = combo.AddMenuItem(GetDisplayName(mode), mode);

                    // Only one mode per resolution remains, so at most one item is checked and
                    // selected here.
                    if (mode.Width == display.CurrentDisplayMode.Width && mode.Height == display.CurrentDisplayMode.Height && mode.AspectRatio == display.CurrentDisplayMode.AspectRatio)
                    {
                        item.IsChecked = true;
                        combo.SelectedItem = item;
                    }
                }
                combo.IsEnabled = combo.Items.Length != 0;
            }
            finally
            {
                // Reached on every exit from the try, so a missing display, a display with no
                // modes, or an exception while adding leaves a No monitor placeholder selected.
                if (combo.Items.Length < 1)
                {
                    MenuItem item = combo.AddMenuItem("No monitor");
                    combo.SelectedItem = item;
                }
            }
        }
    }
}
