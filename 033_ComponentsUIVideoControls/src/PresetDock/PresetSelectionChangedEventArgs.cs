/*
 * Event arguments pairing the index a selection leaves with the index it moves to; both stay
 * publicly settable.
 */
using System;

namespace Components.UI.VideoControls.PresetDock
{
	public class PresetSelectionChangedEventArgs : EventArgs
    {
		public int OldIndex { get; set; }
		public int NewIndex { get; set; }

    	public PresetSelectionChangedEventArgs(int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
	}
}
