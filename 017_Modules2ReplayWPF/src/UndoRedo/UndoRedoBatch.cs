/*
 * Holds a list of UndoRedoProperties records for one model type and replays them as a unit through
 * IUndoRedo.
 */
using System.Collections.Generic;
using System.Windows;

namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>
    /// Groups several property edits into one undo step. Redo applies them in insertion
    /// order and Undo in reverse order.
    /// </summary>
    public class UndoRedoBatch<T> : IUndoRedo
    {
        #region Fields
        private List<UndoRedoProperties<T>> _batchUndoRedo;
        #endregion //Fields

        #region Constructor
        public UndoRedoBatch()
        {
            _batchUndoRedo = new List<UndoRedoProperties<T>>();
        }
        #endregion //Constructor

        #region Methods
        public void Undo()
        {
            // Walking backwards matters when several edits touch the same cell. For example, with
            // edits 1 to 2 and then 2 to 3, undoing the second first gives 2, and undoing the
            // first then gives 1.
            for (int i = _batchUndoRedo.Count - 1; i >= 0; i--)
            {
                _batchUndoRedo[i].Undo();
            }
        }

        public void Redo()
        {
            foreach (UndoRedoProperties<T> undoProperty in _batchUndoRedo)
            {
                undoProperty.Redo();
            }
        }

        public void Add(UndoRedoProperties<T> undo)
        {
            // Null records are dropped, so neither loop ever sees one.
            if (undo != null)
            {
                _batchUndoRedo.Add(undo);
            }
        }
        #endregion //Methods
    }
}
