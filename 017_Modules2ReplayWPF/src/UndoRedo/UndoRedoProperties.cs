/*
 * Records one edit to one named property of one row in a ClipsModel or PlaylistModel, and
 * reapplies it through reflection. The constructor keeps only the old value. Undo and Redo each
 * read the property's current value into the opposite slot before writing their own, so the record
 * toggles and the new value becomes known only at the first Undo. Properties whose name contains
 * "Aliases" are treated as indexed lists addressed by the stored angle. After each write the item
 * signals the property, playlists also call UpdateEndsAt(0), and the grid reselects the cells
 * listed by the main window.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Modules2.Replay.WPF.UndoRedo
{
    public class UndoRedoProperties<T> : IUndoRedo
    {
        #region Fields
        private ReplayDataGrid _datagrid;
        private int _rowIndex;
        private string _propertyName;
        /// <summary>
        /// The value to restore on Undo. Each Redo refreshes it from the item's current value.
        /// </summary>
        private Object _oldValue;
        /// <summary>
        /// Empty until the first Undo reads the value it is about to replace. Redo writes it back.
        /// </summary>
        private Object _newValue;
        /// <summary>
        /// Used only as the index into an "Aliases" list property.
        /// </summary>
        private int _changedAngle;
        private T _model;
        #endregion //Fields

        #region Constructor
        public UndoRedoProperties(ReplayDataGrid dg, int rowIndex
                                , string propertyName, Object value
                                , int changedAngle, T model)
        {
            _datagrid = dg;
            _rowIndex = rowIndex;
            _propertyName = propertyName;
            _oldValue = value;
            _changedAngle = changedAngle;
            _model = model;
        }
        #endregion //Constructor

        #region Methods
        public void Undo()
        {
            // This is an exact type match, so only an instance of ClipsModel itself takes the
            // clips branch. Any other model is cast to PlaylistModel.
            bool? isClipsData = _model.GetType() == typeof(ClipsModel) ? true : false ;
            if (isClipsData.Value)
            {
                ClipsModel clipsModel = _model as ClipsModel;
                // A row outside the model's current count, or a null item, ends Undo silently and
                // skips reselection.
                if (_rowIndex < 0 || _rowIndex >= clipsModel.Count)
                {
                    return;
                }
                Clip clip = clipsModel[_rowIndex];
                if (clip == null)
                {
                    return;
                }
                UndoProperty(clip);
                Object value = clip[_propertyName];
                clip.SignalParamSetEvent(_propertyName);
            }
            else
            {
                PlaylistModel playlistModel = _model as PlaylistModel;
                if (_rowIndex < 0 || _rowIndex >= playlistModel.Count)
                {
                    return;
                }
                PlayListItem playlistItem = playlistModel[_rowIndex];
                if (playlistItem == null)
                {
                    return;
                }
                UndoProperty(playlistItem);
                Object value = playlistItem[_propertyName];
                // UpdateEndsAt(0) runs before the item signals the change, so listeners see the
                // model already updated.
                playlistModel.UpdateEndsAt(0);
                playlistItem.SignalParamSetEvent(_propertyName);
            }
            SelectAndFocusCells(isClipsData);
        }

        public void Redo()
        {
            bool? isClipsData = _model.GetType() == typeof(ClipsModel) ? true : false;
            // Performs the same row checks and notifications as Undo. Only the value written and
            // the slot refreshed differ.
            if (isClipsData.Value)
            {
                ClipsModel clipsModel = _model as ClipsModel;
                if (_rowIndex < 0 || _rowIndex >= clipsModel.Count)
                {
                    return;
                }
                Clip clip = clipsModel[_rowIndex];
                if (clip == null)
                {
                    return;
                }
                RedoProperty(clip);
                Object value = clip[_propertyName];
                clip.SignalParamSetEvent(_propertyName);
            }
            else
            {
                PlaylistModel playlistModel = _model as PlaylistModel;
                if (_rowIndex < 0 || _rowIndex >= playlistModel.Count)
                {
                    return;
                }
                PlayListItem playlistItem = playlistModel[_rowIndex];
                if (playlistItem == null)
                {
                    return;
                }
                RedoProperty(playlistItem);
                Object value = playlistItem[_propertyName];
                playlistModel.UpdateEndsAt(0);
                playlistItem.SignalParamSetEvent(_propertyName);
            }
            SelectAndFocusCells(isClipsData);
        }


        private void UndoProperty(Object item)
        {
            object[] angleIndexArray = null;
            // Names containing "Aliases" switch to indexed access. For example, with _changedAngle
            // 2, the list's Item[2] is read and written instead of the property itself.
            if (_propertyName.Contains("Aliases"))
            {
                angleIndexArray = new object[] { _changedAngle };
            }

            PropertyInfo propertyInfo = item.GetType().GetProperty(_propertyName);
            // For an indexed list the target type is the list's first generic argument, for
            // example string for a List<string>. Otherwise it is the property's own type.
            Type type = angleIndexArray != null ? propertyInfo.PropertyType.GetGenericArguments()[0]
                                                : propertyInfo.PropertyType;
            if(propertyInfo != null)
            {
                 // Convert.ChangeType coerces the stored object to the exact target type that
                 // PropertyInfo.SetValue expects. This lets a boxed value of another convertible
                 // type still be assigned.
                 Object typedValue = Convert.ChangeType(_oldValue, type);
                 if(angleIndexArray == null)
                 {
                     // The current value is saved as the redo value before it is overwritten.
                     // Swapping these two lines would lose it.
                     _newValue = item.GetType().GetProperty(_propertyName).GetValue(item, null);
                     item.GetType().GetProperty(_propertyName).SetValue(item, typedValue, null);
                }
                 else
                 {
                     PropertyInfo indexerInfo = propertyInfo.PropertyType.GetProperties()
                                              .Single(p => p.GetIndexParameters().Length != 0);
                     Object list = propertyInfo.GetValue(item, null);
                     // The indexer is reached by its default name "Item". The current element
                     // becomes the redo value before the old one is written.
                     _newValue = list.GetType().GetProperty("Item").GetValue(list, angleIndexArray);
                     list.GetType().GetProperty("Item").SetValue(list, typedValue, angleIndexArray);
                 }
            }
        }

        private void RedoProperty(Object item)
        {
            object[] angleIndexArray = null;
            if (_propertyName.Contains("Aliases"))
            {
                angleIndexArray = new object[] { _changedAngle };
            }

            PropertyInfo propertyInfo = item.GetType().GetProperty(_propertyName);
            Type type = angleIndexArray != null ? propertyInfo.PropertyType.GetGenericArguments()[0]
                                                : propertyInfo.PropertyType;
            if (propertyInfo != null)
            {
                 Object typedValue = Convert.ChangeType(_newValue, type);
                 if(angleIndexArray == null)
                 {
                    // Mirrors Undo: the value being replaced becomes the next Undo's target. For
                    // example, if 5 was edited to 7, Undo stores 7 and writes 5, then Redo stores
                    // 5 and writes 7, and so on.
                    _oldValue = item.GetType().GetProperty(_propertyName).GetValue(item, null);
                    item.GetType().GetProperty(_propertyName).SetValue(item, typedValue, null);
                 }
                 else
                 {
                     PropertyInfo indexerInfo = propertyInfo.PropertyType.GetProperties()
                                                .Single(p => p.GetIndexParameters().Length != 0);
                     Object list = propertyInfo.GetValue(item, null);
                     _oldValue = list.GetType().GetProperty("Item").GetValue(list, angleIndexArray);
                     list.GetType().GetProperty("Item").SetValue(list, typedValue, angleIndexArray);
                 }
            }
        }
        /// <summary>
        /// Selects and focues the cell(s)
        /// </summary>
        /// <param name="isClipsData">isClipsData indicates if the grid data is for clips or for playlist</param>
        private void SelectAndFocusCells(bool? isClipsData)
        {
            // Reaches the shared selection list through Application.Current.MainWindow rather than
            // App.Window.
            var mainWindow = Application.Current.MainWindow as MainWindow;
            if (mainWindow == null)
            {
                return;
            }
            var dataGrid = _datagrid as ReplayDataGrid;
            if (dataGrid == null)
            {
                return;
            }
            List<ClipSelectionInfo> selectionInfoList = mainWindow.SelectionInfoList;
            // An empty selection list leaves the grid's selection untouched.
            if (selectionInfoList.Count == 0)
            {
                return;
            }
            else
            {
                // Selection is restored on the grid given at construction, against whichever model
                // the window reports as current.
                if (isClipsData.Value)
                {
                    ClipsModel clipsModel = mainWindow.GetCurrentClipsModel();
                    dataGrid.SelectAndFocusCells<ClipsModel, Clip>(clipsModel, selectionInfoList);
                }
                else
                {
                    PlaylistModel playlistModel = mainWindow.GetCurrentPlaylistModel();
                    dataGrid.SelectAndFocusCells<PlaylistModel, PlayListItem>(playlistModel, selectionInfoList);
                }
            }
        }
        #endregion //Methods
    }
}
