/*
 * Event data pairing a LAP value with a list of source numbers on preview.
 */
using System;
using System.Collections.Generic;
using Components.UI.Switcher.Interfaces.Models;

namespace Components.UI.Switcher
{
    public class LookAheadPreviewEventArgs : EventArgs
    {
        public LAP LAP;
        public List<int> SourcesOnPreview;

        public LookAheadPreviewEventArgs(LAP lap, List<int> SOP)
        {
            this.LAP = lap;
            // Stores the caller's list reference, not a copy.
            SourcesOnPreview = SOP;
        }
    }
}
