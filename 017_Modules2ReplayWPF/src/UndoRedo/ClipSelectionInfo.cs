using System;


namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>
    /// Holds information about  for the selection info for every model and column
    /// </summary>
    [Serializable]
    public struct ClipSelectionInfo
    {
        /// <summary>
        /// Gets or sets the row index
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// Gets or sets the column index
        /// </summary>
        public int ColumnIndex{ get; set; }
    }
}
