/*
 * Records one undoable row operation (insert, delete or move) on the clips or playlist model and
 * replays it in either direction. Undo and Redo first read the single snapshot kept by
 * UndoState<T> as "states", then store this step's _values in its place, and finally apply the
 * action between the current models from MainWindow, the snapshot and _values. Each instance takes
 * an ID from a static counter, and only the most recently created instance of a given T acts when
 * Undo or Redo is called. After each change, selection is moved in the grid: either to the
 * restored items or to one item near the first affected row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Controls;
using System.Windows;

namespace Modules2.Replay.WPF.UndoRedo
{
	[Serializable]
    public class UndoRedoCollection<T> : IUndoRedo
    {
        /// <summary>
        /// Elements are used as models: each is cast to IList or ClipsModel, with _values[0] as the
        /// earlier list and the last element as the later one.
        /// </summary>
        private List<T> _values;
        /// <summary>
        /// Rows for insert and delete; for moves, the rows the items came from.
        /// </summary>
        private List<int> _startIndexes;
        /// <summary>
        /// Set only by the move constructor; it stays null for the other two.
        /// </summary>
        private List<int> _endIndexes;
        private bool _isClipsModel;
        private ActionType _actionType;
        /// <summary>
        /// _syncPos is 0 unless the second constructor supplies it. For clips moves, _changedColumn
        /// 0 selects the event-ID rearrangement.
        /// </summary>
        private int _syncPos = 0, _changedColumn;
        private ReplayDataGrid _datagrid;
        /// <summary>
        /// Static in a generic class, so each closed type UndoRedoCollection&lt;X&gt; has its own
        /// counter.
        /// </summary>
        private static int _counter = 0;

        public int ID { get; set; }

        public UndoRedoCollection(ReplayDataGrid dg, List<T> values, List<int> rows, bool isClipsData, ActionType actionType)
        {
            // Interlocked.Increment gives a unique ID and makes this instance the newest, which is
            // the one Undo and Redo accept.
            ID = System.Threading.Interlocked.Increment(ref _counter);
            _datagrid = dg;
            _values = values;
            _startIndexes = rows;
            _isClipsModel = isClipsData;
            _actionType = actionType;
			
        }
		public UndoRedoCollection(ReplayDataGrid dg, List<T> values, List<int> rows, int syncPos, bool isClipsData, ActionType actionType)
        {
            ID = System.Threading.Interlocked.Increment(ref _counter);
            _datagrid = dg;
            _values = values;
            _startIndexes = rows;
            _syncPos = syncPos;
            _isClipsModel = isClipsData;
            _actionType = actionType;

        }

        /// <summary>
        /// constructor for move range
        /// </summary>
        public UndoRedoCollection(ReplayDataGrid dg, List<T> values, List<int> oldRows, List<int> newRows, bool isClipsData, int changedColumn, ActionType actionType)
        {
            ID = System.Threading.Interlocked.Increment(ref _counter);
            _datagrid = dg;
            _values = values;
            _startIndexes = oldRows;
            _endIndexes = newRows;
            _isClipsModel = isClipsData;
            _actionType = actionType;
            _changedColumn = changedColumn;
        }

        public void Undo()
        {
            // Only the newest instance for this T acts; older instances return without doing
            // anything.
            if (_counter != ID)
                return;

            // The previous snapshot is read before it is overwritten with this step's values, so
            // the next call finds these values as its states.
            List<T> states = UndoState<T>.Deserialize();
            UndoState<T>.Serialize(_values);

            switch (_actionType)
            {
                case ActionType.InsertRange:
                    InsertRange<T>(states, _startIndexes, _syncPos, true, _isClipsModel);
                    break;
                case ActionType.DeleteRange:
                    DeleteRange<T>(states, _startIndexes, true, _isClipsModel);
                    break;
                case ActionType.MoveRange:
                    MoveRange<T>(states, _startIndexes, _endIndexes, true, _isClipsModel);
                    break;
                default:
                    break;
            }
        }

        public void Redo()
        {
            if (_counter != ID)
                return;

            // Same swap of snapshots as Undo, followed by the actions with isUndo false.
            List<T> states = UndoState<T>.Deserialize();
            UndoState<T>.Serialize(_values);

            switch (_actionType)
            {
                case ActionType.InsertRange:
                    InsertRange<T>(states, _startIndexes, _syncPos, false, _isClipsModel);
                    break;
                case ActionType.DeleteRange:
                    DeleteRange<T>(states, _startIndexes, false, _isClipsModel);
                    break;
                case ActionType.MoveRange:
                    MoveRange<T>(states, _startIndexes, _endIndexes, false, _isClipsModel);
                    break;
                default:
                    break;
            }
        }

        #region Private Methods

        #region Undo/Redo rows

        /// <summary>
        /// move rows 
        /// </summary>
        private void MoveRange<T1>(List<T> states, List<int> oldRows, List<int> newRows, bool isUndo, bool isClipsData)
        {
            // The first new row doubles as the sync position for clip IDs. With more than one
            // state, clips moved in column 0 use the event-ID path and everything else uses the
            // multi-state path.
            if (isUndo)
            {
                if (states.Count > 1)
                {
                    if (isClipsData && _changedColumn == 0)
                    {
                        RearrangeClipItemsOnEventIDChanged(states, oldRows, newRows, isUndo, newRows[0]);
                    }
                    else
                    {
                        RearrangeItemsOnMutipleStates(states, oldRows, newRows, newRows[0], isUndo, isClipsData);
                    }
                }
                else
                {
                    RearrangeItemsOnSingleStates(states, oldRows, newRows, newRows[0], isClipsData);
                }
            }
            else
            {
                if (states.Count > 1)
                {
                    if (isClipsData && _changedColumn == 0)
                    {
                        RearrangeClipItemsOnEventIDChanged(states, oldRows, newRows, isUndo, newRows[0]);
                    }
                    else
                    {
                        RearrangeItemsOnMutipleStates(states, oldRows, newRows, newRows[0], isUndo, isClipsData);
                    }
                }
                else
                {
                    // Row lists are swapped for redo because the single-state helper removes at
                    // its second list and reinserts at its first. Undo therefore removes at the
                    // new rows and restores at the old ones, and redo does the opposite.
                    RearrangeItemsOnSingleStates(states, newRows, oldRows, newRows[0], isClipsData);
                }
            }
        }

        /// <summary>
        /// delete row functionality
        /// </summary>
        private void DeleteRange<T1>(List<T> states, List<int> rows, bool isUndo, bool isClipsData)
        {
            // Without a MainWindow nothing is changed.
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            if (mainWindow == null)
                return;
            List<object> selectClips = new List<object>();
            if (isClipsData)
            {
                ClipsModel clipsModel = mainWindow.GetCurrentClipsModel();
                // Items to restore are read by position from the snapshot list, not from _values.
                ClipsModel oldValues = states[0] as ClipsModel;
                if (isUndo)
                {
                    // Reinserts in ascending row order, so each item lands at its recorded index
                    // once the smaller indexes are filled. Rows outside the snapshot, or beyond
                    // the end of the current model, are skipped.
                    for (int index = 0; index < rows.Count; index++)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < oldValues.Count)
                        {
                            Clip clip = oldValues[changedIndex];
                            // An index equal to Count is allowed, which appends the item.
                            if (clip != null && changedIndex <= clipsModel.Count)
                            {
                                clipsModel.Insert(changedIndex, clip);
                                selectClips.Add(clip);
                            }
                        }
                    }
                }
                else
                {
                    // Removes in descending order so earlier removals don't shift later indexes.
                    // With rows [2,5], removing 5 and then 2 hits the original items, whereas
                    // removing 2 first would move the old row 5 to 4.
                    for (int index = rows.Count - 1; index >= 0; index--)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < clipsModel.Count)
                        {
                            clipsModel.RemoveAt(changedIndex);
                        }
                    }
                }
            }
            else
            {
                PlaylistModel playslistModel = mainWindow.GetCurrentPlaylistModel();
                PlaylistModel oldValues = states[0] as PlaylistModel;
                if (isUndo)
                {
                    for (int index = 0; index < rows.Count; index++)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < oldValues.Count)
                        {
                            PlayListItem li = oldValues[changedIndex];
                            if (li != null && changedIndex <= playslistModel.Count)
                            {
                                playslistModel.Insert(changedIndex, li);
                                selectClips.Add(li);
                            }
                        }
                    }
                }
                else
                {
                    for (int index = rows.Count - 1; index >= 0; index--)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < playslistModel.Count)
                        {
                            playslistModel.RemoveAt(changedIndex);
                        }
                    }
                }
            }
            // After undo the restored items are selected; after redo one item near the first
            // removed row is selected.
            if (isUndo)
                SelectAndFocusRows(selectClips);
            else
                GetItemsForSelection(rows, isClipsData);
        }


        /// <summary>
        /// insert rows
        /// </summary>
        private void InsertRange<T1>(List<T> states, List<int> rows,int syncPos, bool isUndo, bool isClipsData)
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            if (mainWindow == null)
                return;
            List<object> selectClips = new List<object>();
            if (isClipsData)
            {
                ClipsModel clipsModel = mainWindow.GetCurrentClipsModel();
                ClipsModel oldValues = states[0] as ClipsModel;
                if (isUndo)
                {
                    // Undoing an insert removes the rows from the highest index down, for the same
                    // reason as in DeleteRange.
                    for (int index = rows.Count - 1; index >= 0; index--)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < clipsModel.Count)
                        {
                            clipsModel.RemoveAt(changedIndex);
                        }
                    }
                }
                else
                {
                    // Redoing an insert restores snapshot items in ascending order at their
                    // recorded rows.
                    for (int index = 0; index < rows.Count; index++)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < oldValues.Count)
                        {
                            Clip clip = oldValues[changedIndex];
                            if (clip != null && changedIndex <= clipsModel.Count)
                            {
                                clipsModel.Insert(changedIndex, clip);
                                selectClips.Add(clip);
                            }
                        }
                    }
                }
                // Clip IDs are resynced from syncPos after both undo and redo, unless syncPos is
                // negative.
                if (syncPos >= 0)
                    ReSyncClipID(syncPos, clipsModel);
            }
            else
            {
                PlaylistModel playslistModel = mainWindow.GetCurrentPlaylistModel();
                PlaylistModel oldValues = states[0] as PlaylistModel;
                if (isUndo)
                {
                    for (int index = rows.Count - 1; index >= 0; index--)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < playslistModel.Count)
                        {
                            playslistModel.RemoveAt(changedIndex);
                        }
                    }
                }
                else
                {
                    for (int index = 0; index < rows.Count; index++)
                    {
                        int changedIndex = rows[index];
                        if (changedIndex >= 0 && changedIndex < oldValues.Count)
                        {
                            PlayListItem li = oldValues[changedIndex];
                            if (li != null && changedIndex <= playslistModel.Count)
                            {
                                playslistModel.Insert(changedIndex, li);
                                selectClips.Add(li);
                            }
                        }
                    }
                }
            }
            if (isUndo)
                GetItemsForSelection(rows, isClipsData);
            else
                SelectAndFocusRows(selectClips);
        }

        /// <summary>
        /// rearrange the items in given model based on oldRow and newRows list of integers
        /// </summary>
        private void RearrangeItemsOnMutipleStates(List<T> states, List<int> oldRows, List<int> newRows, int syncPos, bool isUndo, bool isClipsData)
        {
            // Changes the latest list in _values in place and reads moved items from the snapshot
            // list states[0].
            if (states.Count < 1 || _values.Count < 1)
                return;
            IList newValues;
            IList oldValues;
            List<object> changedClips = new List<object>();
            newValues = _values[_values.Count - 1] as IList;
            oldValues = states[0] as IList;
            if (newValues == null || oldValues == null)
                return;
            if (isUndo)
            {
                // Undo removes the items at the new rows, from the highest index down.
                for (int i = newRows.Count - 1; i >= 0; i--)
                {
                    int index = newRows[i];
                    if (newValues.GetType().GetProperty("Item").GetValue(newValues, new object[] { index }) != null)
                    {
                        if (index < newValues.Count)
                            newValues.RemoveAt(index);
                    }
                }
            }
            else
            {
                foreach (int oldRow in oldRows)
                {
                    // The indexer is read through reflection on the "Item" property, so any list
                    // type with an int indexer works.
                    Object temp = oldValues.GetType().GetProperty("Item").GetValue(oldValues, new object[] { oldRow });
                    if (temp != null)
                    {
                        changedClips.Add(temp);
                    }
                }
                // Redo inserts the i-th collected item at newRows[i], in ascending order; a row
                // past Count is skipped.
                for (int index = 0; index < newRows.Count; index++)
                {
                    int newRow = newRows[index];
                    object item = changedClips[index];
                    if (item != null)
                    {
                        if (newRow <= newValues.Count)
                        {
                            newValues.Insert(newRow, item);
                        }
                    }
                }
            }
            // For clips, IDs are resynced from syncPos, which MoveRange passes as the first new
            // row.
            if (isClipsData)
                ReSyncClipID(syncPos, newValues as ClipsModel);
            if (isUndo)
                GetItemsForSelection(newRows, isClipsData);
            else
                SelectandFocusCells(changedClips);
        }
        /// <summary>
        /// rearrange the items in given model based on oldRow and newRows list of integers
        /// </summary>
        private void RearrangeItemsOnSingleStates(List<T> states, List<int> oldRows, List<int> newRows, int syncPos, bool isClipsData)
        {
            if (states.Count == 0 || _values.Count == 0)
                return;

            IList newValues;
            IList oldValues;
            // Uses the first list in _values, unlike the multi-state helper, which uses the last.
            newValues = _values[0] as IList;
            oldValues = states[0] as IList;

            if (newValues == null || oldValues == null)
                return;

            // Clears the destination positions first, from the highest index down, and then
            // restores the snapshot items at the oldRows positions. For example, oldRows [1] and
            // newRows [4] remove the item at 4 and insert the snapshot item at 1.
            for (int i = newRows.Count - 1; i >= 0; i--)
            {
                int index = newRows[i];
                if (newValues.GetType().GetProperty("Item").GetValue(newValues, new object[] { index }) != null)
                {
                    if (index < newValues.Count)
                        newValues.RemoveAt(index);
                }
            }
            List<object> changedClips = new List<object>();
            foreach (int oldRow in oldRows)
            {
                Object temp = oldValues.GetType().GetProperty("Item").GetValue(oldValues, new object[] { oldRow });
                if (temp != null)
                {
                    changedClips.Add(temp);
                }
            }
            for (int i = 0; i < oldRows.Count; i++)
            {
                int newRow = oldRows[i];
                object item = changedClips[i];
                if (item != null)
                {
                    if (newRow <= newValues.Count)
                    {
                        newValues.Insert(newRow, item);
                    }
                }
            }

            // Clip IDs are copied back from the snapshot position by position, and only when both
            // lists have the same count.
            if (isClipsData)
                ReAssignClipIDs(newValues as ClipsModel, oldValues as ClipsModel);

            SelectandFocusCells(changedClips);
        }

        /// <summary>
        /// rearrange the items in given model based on oldRow and newRows list of integers
        /// </summary>
        private void RearrangeClipItemsOnEventIDChanged(List<T> states, List<int> oldRows, List<int> newRows, bool isUndo, int syncPos)
        {
            // Reads from both ends of _values: the first list as the old order and the last as the
            // new order. When _values has a single element, both are the same list.
            if (states.Count < 1 || _values.Count < 1)
                return;
            IList newValues;
            IList oldValues;
            IList removedValues;
            newValues = _values[_values.Count - 1] as IList;
            oldValues = _values[0] as IList;

            if (newValues == null || oldValues == null)
                return;

            List<object> changedClips = new List<object>();
            if (isUndo)
            {
                // Undo takes items from states[0] at the old rows, removes the new rows from the
                // new list, and inserts the items into the old list at their old rows.
                removedValues = states[0] as IList;
                foreach (int oldRow in oldRows)
                {
                    Object temp = removedValues.GetType().GetProperty("Item").GetValue(removedValues, new object[] { oldRow });
                    if (temp != null)
                    {
                        changedClips.Add(temp);
                    }
                }
                for (int i = newRows.Count - 1; i >= 0; i--)
                {
                    int index = newRows[i];
                    if (newValues.GetType().GetProperty("Item").GetValue(newValues, new object[] { index }) != null)
                    {
                        if (index < newValues.Count)
                            newValues.RemoveAt(index);
                    }
                }
                for (int i = 0; i < oldRows.Count; i++)
                {
                    int value = oldRows[i];
                    object item = changedClips[i];
                    if (item != null)
                    {
                        if (value <= oldValues.Count)
                        {
                            oldValues.Insert(value, item);
                        }
                    }
                }
            }
            else
            {
                // Redo reads states[1], so at least two states are expected here. It takes the
                // items at the new rows, removes the old rows from the old list, and inserts into
                // the new list at the new rows.
                removedValues = states[1] as IList;
                foreach (int newRow in newRows)
                {
                    Object temp = removedValues.GetType().GetProperty("Item").GetValue(removedValues, new object[] { newRow });
                    if (temp != null)
                    {
                        changedClips.Add(temp);
                    }
                }
                for (int i = oldRows.Count - 1; i >= 0; i--)
                {
                    int index = oldRows[i];
                    if (oldValues.GetType().GetProperty("Item").GetValue(oldValues, new object[] { index }) != null)
                    {
                        if (index < oldValues.Count)
                            oldValues.RemoveAt(index);
                    }
                }
                for (int i = 0; i < newRows.Count; i++)
                {
                    int value = newRows[i];
                    object item = changedClips[i];
                    if (item != null)
                    {
                        if (value <= newValues.Count)
                        {
                            newValues.Insert(value, item);
                        }
                    }
                }
            }
            //reorder the items based on events ID				
            if (isUndo)
            {
                // Undo resyncs IDs from syncPos, while redo copies IDs by position from the
                // states[1] list.
                ReSyncClipID(syncPos, newValues as ClipsModel);
                GetItemsForSelection(newRows, _isClipsModel);
            }
            else
            {
                ReAssignClipIDs(newValues as ClipsModel, removedValues as ClipsModel);
                SelectandFocusCells(changedClips);
            }
        }

        private void GetItemsForSelection(List<int> rows, bool isClipslist)
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            if (mainWindow == null)
                return;
            ClipsModel clipsModel = null;
            PlaylistModel playlistModel = null;
            List<object> changedClips = new List<object>();
            if (isClipslist)
            {
                clipsModel = mainWindow.GetCurrentClipsModel();
                // An empty model leaves the selection unchanged.
                if (clipsModel.Count == 0)
                    return;
            }
            else
            {
                playlistModel = mainWindow.GetCurrentPlaylistModel();
                if (playlistModel.Count == 0)
                    return;
            }
            int index = rows[0];
            object changedItem = null;
            if (isClipslist)
            {
                // Picks the item at rows[0] when it lies before the last index, and otherwise the
                // last item. With 5 items, rows[0] = 2 selects item 2, while 4 or 7 both select
                // item 4.
                if (index < clipsModel.Count - 1)
                {
                    changedItem = clipsModel[index];
                    changedClips.Add(changedItem);
                }
                else
                {
                    changedItem = clipsModel[clipsModel.Count - 1];
                    changedClips.Add(changedItem);
                }
            }
            else if (index < playlistModel.Count - 1)
            {
                changedItem = playlistModel[index];
                changedClips.Add(changedItem);
            }
            else
            {
                changedItem = playlistModel[playlistModel.Count - 1];
                changedClips.Add(changedItem);
            }
            SelectandFocusCells(changedClips);
        }

        #endregion

        #region datagrid support

        /// <summary>
        /// select and focus the cells in given clips
        /// </summary>
        /// <param name="changedClips"></param>
        private void SelectandFocusCells(List<object> changedClips)
        {
            if (!(Application.Current.MainWindow is MainWindow))
                return;
            if (changedClips.Count == 0)
                return;
            ReplayDataGrid dg = _datagrid;

            // Acts only when the grid has a valid current cell, whose column is reused for the new
            // current cell.
            if (dg == null || !dg.CurrentCell.IsValid)
                return;
            // The old selection is cleared so that only the changed items end up selected.
            dg.UnselectAllCells();
            //set the current cell to the first cell in the clips list
            DataGridCellInfo currentCell = new DataGridCellInfo(changedClips[0], dg.CurrentColumn);
            dg.CurrentCell = currentCell;
            //select the cells in the clips list and bring into focus
            dg.SelectAndFocusCells(changedClips, true, 0);
        }

        /// <summary>
        /// select and focus rows in given clips
        /// </summary>
        /// <param name="selectClips"></param>
        private void SelectAndFocusRows(List<object> selectClips)
        {
            if (!(Application.Current.MainWindow is MainWindow))
                return;
            if (selectClips.Count == 0)
                return;
            ReplayDataGrid dg = _datagrid;

            // Same preconditions as SelectandFocusCells, but the grid selects whole rows.
            if (dg == null || !dg.CurrentCell.IsValid)
                return;
            dg.UnselectAllCells();
            //set the current cell to the first cell in the clips list
            DataGridCellInfo currentCell = new DataGridCellInfo(selectClips[0], dg.CurrentColumn);
            dg.CurrentCell = currentCell;
            //select the rows in the clips list and bring into focus
            dg.SelectAndFocusRows(selectClips, true, 0);
        }

        #endregion

        #region Clips support

        /// <summary>
        /// reassign the IDs of the source clips from the destination clips
        /// </summary>
        private void ReAssignClipIDs(ClipsModel srcList, ClipsModel dstList)
        {
            // Lists of different lengths are left unchanged.
            if (srcList.Count != dstList.Count)
                return;

            for (int i = 0; i < srcList.Count; i++)
            {
                Clip clip = srcList[i];
                // Copies IDs by position: if the source clip at i has ID 7 and the destination has
                // ID 3, the source clip becomes 3.
                int index = srcList[i].ID, id = dstList[i].ID;
                if (index != id)
                    clip.ID = id;
            }
        }
        /// <summary>
        /// resync the IDs from the sync position to the last one
        /// </summary>
        private void ReSyncClipID(int syncPos, ClipsModel srcClips)
        {
            if (srcClips.Count == 0)
                return;
            List<Clip> enumResult = new List<Clip>();
            // The list is only used for its count, Count - syncPos, or 0 when syncPos is at or
            // beyond the end. With 10 clips and syncPos 3, ReSyncID receives (3, 7).
            for (int i = syncPos; i < srcClips.Count; i++)
            {
                Clip clip = srcClips[i];
                enumResult.Add(clip);
            }
            srcClips.ReSyncID(syncPos, enumResult.Count);
        }

        #endregion

        #endregion

    }
}
