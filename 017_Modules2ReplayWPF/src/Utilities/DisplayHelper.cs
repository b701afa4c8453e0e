/*
 * Wraps the static DisplayManager lists with bounds-checked lookups and builds the mode lists and
 * labels a resolution picker needs. Index lookups return null for out-of-range indices instead of
 * throwing, and null displays or modes give an empty array or empty string. Labels combine a
 * mode's size with a friendly aspect name from DefinedAspectRatios when one matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Framework.UI.Graphics;

namespace Modules2.Replay.WPF.Utilities
{
    public class DisplayHelper
    {
        public Display GetAttachedDisplay(int displayIndex)
        {
            // The attached and active lists are separate, so the same index can name different
            // displays in the two lookups.
            if (displayIndex < 0 || displayIndex >= DisplayManager.AttachedDisplayCount)
            {
                return null;
            }
            return DisplayManager.AttachedDisplays[displayIndex];
        }

        public string GetResolutionDisplayName(DisplayMode displayMode)
        {
            if (displayMode == null)
            {
                return string.Empty;
            }

            // Builds the key "X:Y" from the mode's ratio; for example 1280x800 with 8:5 gives
            // "1280x800, 16:10", while an unlisted ratio such as 5:4 gives just "1280x1024".
            string aspect = string.Format("{0}:{1}", displayMode.AspectRatioX, displayMode.AspectRatioY);
            return string.Format("{0}x{1}{2}",
                displayMode.Width,
                displayMode.Height,
                DefinedAspectRatios.ContainsKey(aspect) ? ", " + DefinedAspectRatios[aspect] : string.Empty
                );
        }

        public DisplayMode[] GetDisplayModes(Display display)
        {
            if (display == null || display.SupportedDisplayModes == null)
            {
                return new DisplayMode[] { };
            }

            // Grouping by "WidthxHeight" keeps only the first mode listed for each size, so modes
            // differing in anything else collapse into one entry.
            return display.SupportedDisplayModes
                .GroupBy(x => string.Format("{0}x{1}", x.Width, x.Height))
                .Where(x => x.Count() > 0)
                .Select(x => x.FirstOrDefault())
                .ToArray();
        }

        public Display GetActiveDisplay(int displayIndex)
        {
            if (displayIndex < 0 || displayIndex >= DisplayManager.ActiveDisplayCount)
            {
                return null;
            }
            return DisplayManager.ActiveDisplays[displayIndex];
        }

        /// <summary>
        /// Fills a two-slot array indexed by each matching display's IndexOnDevice with its
        /// attached-list position; slots with no match stay null, and a later match with the same
        /// IndexOnDevice overwrites an earlier one.
        /// </summary>
        public int?[] GetResolutionDisplaysIndecies()
        {
            int?[] result = new int?[2];
            for (int i = 0; i < DisplayManager.AttachedDisplayCount; i++)
            {
                Display d = DisplayManager.AttachedDisplays[i];
                if (d.AdapterName.ToLower().Contains("intel") && d.IndexOnDevice >= 0 && d.IndexOnDevice < 2)
                {
                    result[d.IndexOnDevice] = i;
                }
            }
            return result;
        }

        /// <summary>
        /// Keys are raw "X:Y" strings as built above; 8:5 is shown under its usual 16:10 label.
        /// </summary>
        private Dictionary<string, string> DefinedAspectRatios = new Dictionary<string, string>()
        {
            { "4:3", "4:3" },
            { "8:5", "16:10" },
            { "16:9", "16:9" },
        };
    }
}
