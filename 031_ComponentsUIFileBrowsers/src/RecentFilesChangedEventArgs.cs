/*
 * Event data carrying two read-only counts, one for clips and one for stills, fixed at
 * construction.
 */
using System;

namespace Components.UI.FileBrowsers
{
    public class RecentFilesChangedEventArgs : EventArgs
    {
        public readonly int ClipCount;
        public readonly int StillCount;

        public RecentFilesChangedEventArgs(int cntClip, int cntStill)
        {
            this.ClipCount = cntClip;
            this.StillCount = cntStill;
        }
    }
}
