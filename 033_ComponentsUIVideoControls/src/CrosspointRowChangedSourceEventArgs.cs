using System;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Raised by a crosspoint row (IHasCrosspointRows.CrosspointSourceChanged) when its selected
    /// source changes: the row's index, the source it had and the one it has now.
    /// </summary>
    public class CrosspointRowChangedSourceEventArgs : EventArgs
    {
        public CrosspointRowChangedSourceEventArgs(int rowIndex, string oldSource, string newSource)
        {
            RowIndex = rowIndex;
            OldSource = oldSource;
            NewSource = newSource;
        }

        public int RowIndex { get; private set; }
        public string OldSource { get; private set; }
        public string NewSource { get; private set; }
    }
}
