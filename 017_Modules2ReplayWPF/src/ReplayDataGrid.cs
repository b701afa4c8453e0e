/*
 * A WPF DataGrid that shows either a clips list or a playlist, depending on IsPlaylist, and adds
 * copy, cut, paste, drag-and-drop, undo recording, a delayed single-click event and programmatic
 * selection on top of the stock grid. Copy and drag both gather the selected cells into a
 * DragDropData through GetSelectedItems and wrap it in a DataObject under DragDropData.Name. Paste
 * and drop read that payload back and hand it to TransferData, which either reorders rows inside
 * the same model or copies them into another one, then reselects the result. Paste, drop and
 * delete each take an undo snapshot before the model changes and record row indexes after it,
 * through the AddToUndoList methods into UndoRedo. The mouse handlers share drag, capture and
 * click fields across press, move and release, and a DispatcherTimer holds back the Click event
 * for the system double-click time so that a double click can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Components.UI.Controls;
using Modules2.Replay.WPF.UndoRedo;
using Shortcuts = Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Rows are expected to be Clip items from a ClipsModel or PlayListItem items from a
    /// PlaylistModel, bound either directly or through an ICollectionView; GetItemsModel unwraps
    /// both forms to reach the underlying model.
    /// </summary>
    public class ReplayDataGrid : DataGrid
    {
        // Dependency properties
        public static readonly DependencyProperty IsEditingProperty;
        /// <summary>
        /// IsDragging is true only while DoDragDrop runs in OnMouseMove, and while it is set no
        /// second drag can start.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty;
        /// <summary>
        /// IsPlaylist switches the whole class between playlist rules and clips rules: which
        /// selection is gathered, which payloads are accepted, which copy path runs and which
        /// shortcut type is reported.
        /// </summary>
        public static readonly DependencyProperty IsPlaylistProperty;
        /// <summary>
        /// The two drop styles are put on the row under the cursor when a drag enters the grid,
        /// showing where the drop will land; the row's own style is kept in
        /// m_PreviousDropTargetStyle and put back on drag leave and on drop.
        /// </summary>
        public static readonly DependencyProperty DropAboveRowStyleProperty;
        public static readonly DependencyProperty DropBelowRowStyleProperty;

        // Private data
        private Point m_DragStartPosition;
        /// <summary>
        /// Set only when a left press lands on a cell that holds no TextSlider; OnMouseMove starts
        /// a drag only while it is true, and mouse-up and the end of a drag clear it.
        /// </summary>
        private Boolean m_DragStartPositionSet;
        /// <summary>
        /// Set after DoDragDrop returns, so the mouse-up that follows a drag does not reapply cell
        /// selection to the pressed cell.
        /// </summary>
        private Boolean m_HasDragged;
        /// <summary>
        /// The already selected cell under the last left press; that press is marked handled so a
        /// multi-cell selection survives for dragging, and mouse-up reapplies selection to this
        /// cell if no drag took place.
        /// </summary>
        private DataGridCell m_MouseDownSelectedCell;
        /// <summary>
        /// Used only in Release click mode: the press sets it, and mouse-up starts the double-click
        /// wait only while it is still set; leaving the grid, a double click or mouse-up clears it.
        /// </summary>
        private Boolean m_MouseDownForClick;
        /// <summary>
        /// Press starts the double-click wait on mouse down; Release defers it to mouse up through
        /// m_MouseDownForClick.
        /// </summary>
        private ClickMode m_MouseClickMode;
        /// <summary>
        /// Set in OnCellEditEnding when the edit ends as an uncanceled commit and reset when an
        /// edit begins; OnExecutedCommitEdit raises CellEditEnded only while it is true.
        /// </summary>
        private Boolean m_CommitAccepted;
        /// <summary>
        /// Records whether the preview press captured the mouse, so the release code frees the
        /// capture only when this grid took it and still holds it.
        /// </summary>
        private Boolean m_MouseCaptured;
        /// <summary>
        /// True while selection is rebuilt in code and while a single click waits out the
        /// double-click interval; it is exposed read-only through IgnoreSelectionChanges.
        /// </summary>
        private Boolean m_IgnoreSelectionChanges;
        /// <summary>
        /// Row whose style was last replaced for drop feedback; null when none is showing.
        /// </summary>
        private DataGridRow m_RowDropTarget;
        private Style m_PreviousDropTargetStyle;
        /// <summary>
        /// Number of trailing columns that stand for camera angles; the leading columns are found
        /// as Columns.Count minus this value. With 10 columns and 8 cameras the offset is 2, so
        /// angle 0 is column 2 and angle 7 is column 9.
        /// </summary>
        private Int32 m_NumCameraColumns;
        /// <summary>
        /// Created on the first wait and reused; each new wait restarts it.
        /// </summary>
        private DispatcherTimer m_ClickTimer;
        /// <summary>
        /// Cell passed to Click when the timer fires; it may be null when the press was not over a
        /// cell.
        /// </summary>
        private DataGridCell m_ClickedCell;
        /// <summary>
        /// Last non-null cell found under the mouse in OnMouseMove; moving over space between cells
        /// keeps the previous value.
        /// </summary>
        private DataGridCell m_LastMouseOverCell;
        /// <summary>
        /// Set when a left press lands on the cells presenter itself instead of a cell while a
        /// hovered cell is known; OnMouseLeftButtonDown then raises the press again on
        /// m_LastMouseOverCell and clears the flag.
        /// </summary>
        private Boolean m_RedirectWeirdMouseDown;
        /// <summary>
        /// Cleared by OnExecutedCut before it runs Copy and set by OnExecutedCopy only after the
        /// clipboard accepts the data, so the cut deletes rows only after a copy that succeeded.
        /// </summary>
        private Boolean m_CopySucceeded;

        /// <summary>
        /// One dragged or copied row plus the indexes of its selected columns; it is serializable
        /// because it travels inside the DataObject on the clipboard and in drags.
        /// </summary>
        [Serializable]
        public struct DragDropItem<T> : IEquatable<DragDropItem<T>>
        {
            #region Public data
            public T Item;
            /// <summary>
            /// Indexes into the grid's Columns collection, taken from Columns.IndexOf, not display
            /// positions.
            /// </summary>
            public List<int> Columns;
            #endregion

            #region Construction / Destruction
            /// <summary>
            /// A null item gives null Columns; GetSelected*Items use such a value as a reusable
            /// lookup key and only set its Item.
            /// </summary>
            public DragDropItem(T item)
            {
                Item = item;
                Columns = (Item != null) ? new List<int>() : null;
            }
            #endregion

            #region IEquatable
            /// <summary>
            /// Equality compares Item by reference and ignores Columns, so List.IndexOf and
            /// Contains find the one entry for a row whatever columns it holds; the casts to object
            /// are what make the comparison compile for an unconstrained T.
            /// </summary>
            public bool Equals(DragDropItem<T> item)
            {
                return (object)Item == (object)item.Item;
            }
            #endregion
        }
        /// <summary>
        /// Payload stored under Name on both the clipboard and drag DataObjects; it carries either
        /// clips or playlist entries, and for drags the source model too, so the target can tell a
        /// move from a copy.
        /// </summary>
        [Serializable]
        public class DragDropData
        {
            #region Public data
            /// <summary>
            /// Data format key used to store and look up the payload on every DataObject and
            /// clipboard call in this class.
            /// </summary>
            public static readonly string Name = "ReplayDataGrid.DragDropData";
            #endregion

            #region Construction / Destruction
            public DragDropData()
            {
                PlaylistData = new List<DragDropItem<PlayListItem>>();
                ClipsData = new List<DragDropItem<Clip>>();
            }
            ~DragDropData()
            {
                SourcePlaylist = null;
                SourceClips = null;
            }
            #endregion

            #region General properties
            /// <summary>
            /// True for drag payloads and false for clipboard payloads; only drag payloads record a
            /// source model, and CheckDropTarget refuses any payload where it is false.
            /// </summary>
            public Boolean DragDrop { get; set; }
            /// <summary>
            /// Column count of the grid the data came from; TransferData subtracts the target's
            /// camera column count from it to find the first camera column in the source. A
            /// 10-column source with 8 cameras in the target gives an offset of 2.
            /// </summary>
            public Int32 NumColumns { get; set; }
            #endregion

            #region Playlist properties
            /// <summary>
            /// True when either a source model or at least one entry is present; clipboard payloads
            /// have no source, so for them it rests on the entries alone.
            /// </summary>
            public Boolean IsPlaylistData
            {
                get { return SourcePlaylist != null || PlaylistData.Count != 0; }
            }
            /// <summary>
            /// Compared by reference with the target's model; the same instance means a move inside
            /// one grid, anything else means a copy.
            /// </summary>
            public PlaylistModel SourcePlaylist { get; set; }
            public List<DragDropItem<PlayListItem>> PlaylistData { get; set; }
            #endregion

            #region Clips properties
            /// <summary>
            /// Same rule as IsPlaylistData, applied to the clips side of the payload.
            /// </summary>
            public Boolean IsClipsData
            {
                get { return SourceClips != null || ClipsData.Count != 0; }
            }
            public ClipsModel SourceClips { get; set; }
            public List<DragDropItem<Clip>> ClipsData { get; set; }
            #endregion
        }

        // Delegates
        public delegate void CellClickEventHandler(ReplayDataGrid dg, DataGridCell cell);

        // Events
        public event CellClickEventHandler Click;
        /// <summary>
        /// Raised after OnExecutedCommitEdit only when the cell edit ended as an accepted commit.
        /// </summary>
        public event EventHandler CellEditEnded;

        // Dependency Properties
        public Boolean IsEditing
        {
            get { return (Boolean) GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }
        public Boolean IsDragging
        {
            get { return (Boolean) GetValue(IsDraggingProperty); }
            set { SetValue(IsDraggingProperty, value); }
        }
        public Boolean IsPlaylist
        {
            get { return (Boolean) GetValue(IsPlaylistProperty); }
            set { SetValue(IsPlaylistProperty, value); }
        }
        public Style DropAboveRowStyle
        {
            get { return (Style) GetValue(DropAboveRowStyleProperty); }
            set { SetValue(DropAboveRowStyleProperty, value); }
        }
        public Style DropBelowRowStyle
        {
            get { return (Style) GetValue(DropBelowRowStyleProperty); }
            set { SetValue(DropBelowRowStyleProperty, value); }
        }

        // Public properties
        public Boolean IgnoreSelectionChanges { get { return m_IgnoreSelectionChanges; } }
        /// <summary>
        /// Returns the stock Copy command; OnExecutedCut runs it through command routing so that
        /// OnExecutedCopy, and its m_CopySucceeded flag, take part in a cut.
        /// </summary>
        public static RoutedUICommand CopyCommand { get { return ApplicationCommands.Copy; } }
        /// <summary>
        /// Defaults in the constructor to the application model's input count; it can be set later,
        /// and every column offset in this class is computed from it.
        /// </summary>
        public Int32 NumCameraColumns
        {
            get { return m_NumCameraColumns; }
            set { m_NumCameraColumns = value; }
        }

        // Protected properties
        protected DataGridCellInfo? SelectionAnchor
        {
            // DataGrid swallow the ! auto-selects last column shortcut causing a SelectCell(selectionAnchor) later on. 
            // Although, this function is indeed to insure that there's something selected before doing so I've made this internal
            // version accessible with reflection to remove this swallowed shell of a feature.

            get
            {
                Type dataGridType = typeof(DataGrid);
                // Reads the DataGrid's private anchor field by reflection; an empty anchor comes
                // back as a null nullable, which OnPreviewMouseLeftButtonDown fills from
                // CurrentCell before the anchor is used.
                FieldInfo info = dataGridType.GetField("_selectionAnchor", BindingFlags.NonPublic | BindingFlags.Instance);
                return info.GetValue(this) as DataGridCellInfo?;
            }
            set
            {
                Type dataGridType = typeof(DataGrid);
                FieldInfo info = dataGridType.GetField("_selectionAnchor", BindingFlags.NonPublic | BindingFlags.Instance);
                info.SetValue(this, value);
            }
        }

        // Undo Redo Model
        public UndoRedoModelBase UndoRedo { get { return m_UndoRedo; } }
        /// <summary>
        /// Receives the delete, paste and move entries built by the AddToUndoList methods.
        /// </summary>
        private UndoRedoModelBase m_UndoRedo = new UndoRedoModelBase();

        #region Construction / Destruction
        /// <summary>
        /// Puts all interaction state in its idle values; the camera column count falls back to 0
        /// when the running Application is not App.
        /// </summary>
        public ReplayDataGrid()
        {
            // Private data
            m_DragStartPosition = new Point();
            m_DragStartPositionSet = false;
            m_HasDragged = false;
            m_MouseDownSelectedCell = null;
            m_MouseDownForClick = false;
            m_MouseClickMode = ClickMode.Press;
            m_MouseCaptured = false;
            m_IgnoreSelectionChanges = false;
            m_RowDropTarget = null;
            m_PreviousDropTargetStyle = null;
            App app = Application.Current as App;
            m_NumCameraColumns = (app != null) ? app.Model.NumInputs : 0;
        }
        /// <summary>
        /// Stops any pending click wait when the grid is collected.
        /// </summary>
        ~ReplayDataGrid()
        {
            CancelWaitForDoubleClick();
        }

        /// <summary>
        /// Registers the dependency properties with false or null defaults and class-level command
        /// bindings for Copy, Cut and Paste, so every instance routes these commands through the
        /// static forwarders into its own virtual handlers; Delete goes through the base grid's
        /// overridable handlers.
        /// </summary>
        static ReplayDataGrid()
        {
            FrameworkPropertyMetadata isEditingMetadata = new FrameworkPropertyMetadata(false);
            IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(Boolean), typeof(ReplayDataGrid), isEditingMetadata);
            FrameworkPropertyMetadata isDraggingMetadata = new FrameworkPropertyMetadata(false);
            IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(Boolean), typeof(ReplayDataGrid), isDraggingMetadata);
            FrameworkPropertyMetadata isPlaylistMetadata = new FrameworkPropertyMetadata(false);
            IsPlaylistProperty = DependencyProperty.Register("IsPlaylist", typeof(Boolean), typeof(ReplayDataGrid), isPlaylistMetadata);
            FrameworkPropertyMetadata dropAboveRowStyleMetadata = new FrameworkPropertyMetadata(null);
            DropAboveRowStyleProperty = DependencyProperty.Register("DropAboveRowStyle", typeof(Style), typeof(ReplayDataGrid), dropAboveRowStyleMetadata);
            FrameworkPropertyMetadata dropBelowRowStyleMetadata = new FrameworkPropertyMetadata(null);
            DropBelowRowStyleProperty = DependencyProperty.Register("DropBelowRowStyle", typeof(Style), typeof(ReplayDataGrid), dropBelowRowStyleMetadata);

            // Register command bindings
            CommandBinding copyBinding = new CommandBinding(ApplicationCommands.Copy, OnExecutedCopy, OnCanExecuteCopy);
            CommandManager.RegisterClassCommandBinding(typeof(ReplayDataGrid), copyBinding);
            CommandBinding cutBinding = new CommandBinding(ApplicationCommands.Cut, OnExecutedCut, OnCanExecuteCut);
            CommandManager.RegisterClassCommandBinding(typeof(ReplayDataGrid), cutBinding);
            CommandBinding pasteBinding = new CommandBinding(ApplicationCommands.Paste, OnExecutedPaste, OnCanExecutePaste);
            CommandManager.RegisterClassCommandBinding(typeof(ReplayDataGrid), pasteBinding);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Selects whole rows for items, scrolls the first one into view and, when setFocus is
        /// true, focuses its cell in columnIndex. All but the first item are added in one batched
        /// update, and the first one is added alone afterwards; with setFocus false, every
        /// selection change in between happens while m_IgnoreSelectionChanges is true.
        /// </summary>
        public void SelectAndFocusRows<T>(List<T> items, Boolean setFocus, Int32 columnIndex = 0) where T : class
        {
            // Unselect other cells first
            UnselectAllCells();

            // An empty list leaves the grid with nothing selected and returns before the ignore
            // flag is touched.
            if (items.Count == 0) { return; }

            // Reference item is the first one
            T refItem = items.First();
            // columnIndex indexes the Columns collection and must be in range; the same cell also
            // becomes CurrentCell at the end.
            DataGridCellInfo dataGridCellInfo = new DataGridCellInfo(refItem, Columns[columnIndex]);
            // Focus flag
            if (!setFocus) { m_IgnoreSelectionChanges = true; }

            BeginUpdateSelectedItems();
            // Add everything as selected, except what will become the sneaky focused one that breaks up the seemless selection.
            foreach (T item in items)
            {
                // Reference comparison, because T is constrained to class; every item other than
                // the first goes into the batch.
                if (item != refItem) { SelectedItems.Add(item); }
            }
            EndUpdateSelectedItems();
            // The reference row is added outside the batch so it is the last selection change
            // made.
            SelectedItems.Add(refItem); // <-- This does the sneaky stuff.

            // Scroll to reference item
            UpdateLayout();
            // UpdateLayout runs first so row containers exist for the new selection; the
            // horizontal scroll here always targets the first column, whatever columnIndex is.
            ScrollIntoView(refItem, Columns[0]);

            // Focus
            if (setFocus) { SelectCell(refItem, columnIndex); }

            // Good conduct...
            CurrentCell = dataGridCellInfo;

            // Cleared unconditionally, so a call with setFocus true also ends any ignore state
            // left set before the call.
            m_IgnoreSelectionChanges = false;
        }

        /// <summary>
        /// Same sequence as SelectAndFocusRows, but each item selects only its cell in columnIndex,
        /// and the adds are not batched; the first item's cell is added last and becomes
        /// CurrentCell.
        /// </summary>
        public void SelectAndFocusCells<T>(List<T> items, Boolean setFocus, Int32 columnIndex) where T : class
        {
            // Unselect other cells first
            UnselectAllCells();

            if (items.Count == 0) { return; }

            // Reference item is the first one
            T refItem = items.First();
            DataGridCellInfo dataGridCellInfo = new DataGridCellInfo(refItem, Columns[columnIndex]);

            // Focus flag
            if (!setFocus) { m_IgnoreSelectionChanges = true; }

            // Add everything as selected, except what will become the sneaky focused one that breaks up the seemless selection.
            foreach (T item in items)
            {
                // Every item other than the first gets its cell in the same column.
                if (item != refItem) { SelectedCells.Add(new DataGridCellInfo(item, Columns[columnIndex])); }
            }
            SelectedCells.Add(dataGridCellInfo); // <-- This does the sneaky stuff.

            // Scroll to reference item
            UpdateLayout();
            // Scrolls horizontally to the chosen column as well as to the row.
            ScrollIntoView(refItem, Columns[columnIndex]);

            // Focus
            if (setFocus) { SelectCell(refItem, columnIndex); }

            // Good conduct...
            CurrentCell = dataGridCellInfo;

            m_IgnoreSelectionChanges = false;
        }
        /// <summary>
        /// Selects the camera cells listed for each SelectedClip, turning each angle into a column
        /// as angle plus the count of non-camera columns. With 10 columns and 8 cameras the offset
        /// is 2, so angles 0 and 3 select columns 2 and 5. A clip with no angles selects nothing,
        /// except the first clip, which still becomes the reference cell in the first camera
        /// column.
        /// </summary>
        public void SelectAndFocusCells(List<SelectedClip> items, Boolean setFocus)
        {
            // Unselect other cells first
            UnselectAllCells();

            if (items.Count == 0) { return; }

            // Isolate vars
            Int32 displayIndexOffset = Columns.Count - m_NumCameraColumns;

            // Reference item is the first one
            Clip refItem = items[0].Clip;
            // Reference column is the first clip's first angle, or angle 0 when it has none; in
            // the example above a first clip with angles 3 and 5 gives column 5.
            Int32 refColumnIndex = (items[0].Angles.Count > 0 ? items[0].Angles[0] : 0) + displayIndexOffset;
            DataGridCellInfo dataGridCellInfo = new DataGridCellInfo(refItem, Columns[refColumnIndex]);

            // Focus flag
            if (!setFocus) { m_IgnoreSelectionChanges = true; }

            // Add everything as selected, except what will become the sneaky focused one that breaks up the seemless selection.
            foreach (SelectedClip item in items)
            {
                foreach (Int32 angle in item.Angles)
                {
                    Int32 columnIndex = angle + displayIndexOffset;
                    // The reference cell is skipped here and added last, so that it is the final
                    // selection change.
                    if (item.Clip != refItem || columnIndex != refColumnIndex) { SelectedCells.Add(new DataGridCellInfo(item.Clip, Columns[columnIndex])); }
                }
            }
            SelectedCells.Add(dataGridCellInfo); // <-- This does the sneaky stuff.

            // Scroll to reference item
            UpdateLayout();
            ScrollIntoView(refItem, Columns[refColumnIndex]);

            // Focus
            if (setFocus) { SelectCell(refItem, refColumnIndex); }

            // Good conduct...
            CurrentCell = dataGridCellInfo;

            m_IgnoreSelectionChanges = false;
        }

        /// <summary>
        /// Restores a selection recorded as row and column indexes: rows index the model, columns
        /// index the Columns collection. The first recorded entry becomes the current, focused
        /// cell, the other entries are selected while changes are ignored, and the current cell is
        /// added last.
        /// </summary>
        public void SelectAndFocusCells<M, T>(M model, List<ClipSelectionInfo> selectionInfoList)
                                    where M : ObservableCollection<T>
                                    where T : class
        {
            // An empty model returns at once, leaving the existing selection in place.
            if (model.Count == 0) { return; }

            // Reference item is the first one
            Int32 rowIndex = selectionInfoList.First().RowIndex;
            T refItem = model[rowIndex];
            Int32 columnIndex = selectionInfoList.First().ColumnIndex;

            // Unselect other cells first
            UnselectAllCells();

            // The layout pass and the scroll make the grid create the row container that the
            // lookups below need.
            UpdateLayout();
            ScrollIntoView(refItem, Columns[columnIndex]);

            // Reselect current cell
            DataGridRow row = ItemContainerGenerator.ContainerFromItem(refItem) as DataGridRow;
            if (row != null)
            {
                DataGridCellsPresenter presenter = UiUtils.GetVisualChild<DataGridCellsPresenter>(row);
                if (presenter != null)
                {
                    // The presenter creates cells in display order, so the column's DisplayIndex
                    // is what finds its cell.
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(Columns[columnIndex].DisplayIndex) as DataGridCell;
                    if (cell != null)
                    {
                        CurrentCell = new DataGridCellInfo(cell);
                        cell.Focus();
                    }
                }
            }

            // Add everything else as selected cells 
            m_IgnoreSelectionChanges = true;
            // Every other recorded cell is selected, so each entry yields one cell.
            foreach (ClipSelectionInfo item in selectionInfoList)
            {
                T selectItem = model[item.RowIndex];
                // Skips the entry that matches the reference cell, which is already current.
                if (selectItem != refItem || item.ColumnIndex != columnIndex)
                {
                    SelectedCells.Add(new DataGridCellInfo(selectItem, Columns[item.ColumnIndex]));
                }
            }
            m_IgnoreSelectionChanges = false;

            // Finally the sneaky finalised cell... Otherwise the select becomes white and brutal.
            SelectedCells.Add(CurrentCell);

        }

        // Copy/Paste/DnD Methods
        public DragDropData GetDragDropData(Boolean dragDrop)
        {
            // dragDrop decides whether the source model is recorded, which later decides between
            // move and copy.
            DragDropData data = new DragDropData();
            data.DragDrop = dragDrop;
            GetSelectedItems(data);

            // Returns null when no cell qualified, for example a clips selection whose only clips
            // are not Completed or sit in hidden columns.
            if (data.ClipsData.Count == 0 && data.PlaylistData.Count == 0) { return null; }

            return data;
        }
        /// <summary>
        /// Used by copy and by drag alike; null means there is nothing to put on the clipboard or
        /// start a drag with.
        /// </summary>
        public DataObject GetDataObject(Boolean dragDrop)
        {
            DragDropData data = GetDragDropData(dragDrop);
            if (data == null) { return null; }

            return new DataObject(DragDropData.Name, data);
        }

        // Copy/Paste/DnD helper methods
        public void TransferData(DragDropData data, DataGridRow destRow, object destList, Boolean spoofShortcut = false)
        {
            // No transfer happens outside App, into a composite clips collection, or when playlist
            // entries would land in a clips grid.
            if (!(Application.Current is App)) { return; }
            if (UsingCompositeCollection) { return; }
            if (!IsPlaylist && data.IsPlaylistData) { return; }

            // Get model
            object dstList = (destList == null) ? GetItemsModel<object>() : destList;
            if (dstList == null) { return; }
            // Clipboard payloads carry no source model, so srcList is null for them and a paste
            // always takes the copy branch, even into the grid it came from.
            object srcList = (data.IsClipsData) ? ((object)data.SourceClips) : ((object)data.SourcePlaylist);

            // Position reported with the move shortcut; it stays -1 unless the transfer is a move
            // inside one list.
            Int32 DUShortcutIndex = -1;

            // Paste into same grid
            if (srcList == dstList)
            {
                if (IsPlaylist)
                {
                    // Index of the destination row in the source list, or the last index when the
                    // drop is below all rows.
                    DUShortcutIndex = (destRow != null)
                        ? (data.SourcePlaylist.IndexOf(destRow.Item as PlayListItem))
                        : (data.SourcePlaylist.Count - 1);
                    // Rows are reordered in place, not copied, and the same entries are then
                    // reselected at their new positions.
                    List<DragDropItem<PlayListItem>> items = RearrangeItems(data.SourcePlaylist, data.PlaylistData, destRow);
                    // Select and focus items
                    SelectAndFocusItems(items);
                }
                else
                {
                    DUShortcutIndex = (destRow != null)
                        ? (data.SourceClips.IndexOf(destRow.Item as Clip))
                        : (data.SourceClips.Count - 1);
                    List<DragDropItem<Clip>> items = RearrangeItems(data.SourceClips, data.ClipsData, destRow);
                    // Select and focus items
                    SelectAndFocusItems(items);
                }
            }
            else
            {
                // Number of leading non-camera columns in the source grid, assuming it has the
                // same camera count as this grid. A source with 10 columns and 8 cameras gives 2.
                Int32 colOffset = data.NumColumns - m_NumCameraColumns;
                // Paste from playlist
                if (data.IsPlaylistData)
                {
                    // Only reachable in a playlist grid, since playlist data into a clips grid
                    // returned earlier.
                    List<PlayListItem> copiedItems = CopyFromPlaylist(data.PlaylistData, destRow, dstList);
                    // Select and focus items
                    SelectAndFocusRows(copiedItems, true, 0);
                }
                // Paste into playlist
                else if (IsPlaylist)
                {
                    // Clips into a playlist: a drop leaves focus alone, while a paste focuses the
                    // first new row.
                    List<PlayListItem> copiedItems = CopyFromClips(data.ClipsData, colOffset, data.NumColumns, destRow, dstList);
                    // Select and focus items
                    SelectAndFocusRows(copiedItems, !data.DragDrop, 0);
                }
                // Paste into clips
                else
                {
                    // Clips into another clips list; focus goes to the first camera column of the
                    // first copied clip.
                    List<Clip> copiedItems = CopyFromClips(data.ClipsData, destRow, dstList);
                    // Select and focus items
                    SelectAndFocusRows(copiedItems, true, colOffset);
                }
            }

            // Only playlist moves inside one list report the shortcut, and only when spoofShortcut
            // is true, which OnDrop passes and OnExecutedPaste does not.
            if (spoofShortcut && srcList == dstList && IsPlaylist)
            {
                SpoofShortcut("move_item", new Dictionary<string, object> { { "pos", DUShortcutIndex } });
            }
        }
        /// <summary>
        /// Sets the drag effect for enter, over and leave: None unless the payload is a drag
        /// payload this grid can take, Move when it comes from this grid's own model and Copy
        /// otherwise. The event is always marked handled, so the base grid never sets its own
        /// effect.
        /// </summary>
        public void CheckDropTarget(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            // Get data
            if (!e.Data.GetDataPresent(DragDropData.Name)) { return; }
            DragDropData data = e.Data.GetData(DragDropData.Name) as DragDropData;
            // Clipboard payloads, which have DragDrop false, can never be dropped.
            if (data == null || !data.DragDrop) { return; }

            // Get model
            if (UsingCompositeCollection) { return; }
            if (!IsPlaylist && data.IsPlaylistData) { return; }
            object dstList = GetItemsModel<object>();
            if (dstList == null) { return; }

            // Some specific logicks...
            object srcList = (data.IsClipsData) ? ((object)data.SourceClips) : ((object)data.SourcePlaylist);
            // Reference comparison of the two model instances.
            e.Effects = (srcList == dstList) ? DragDropEffects.Move : DragDropEffects.Copy;
        }


        /// <summary>
        /// true records Clip cells and false records PlayListItem cells, both through
        /// SaveSelectedCells.
        /// </summary>
        public List<ClipSelectionInfo> SaveSelectionState(bool? isClipsData)
        {
            List<ClipSelectionInfo> list = null;
            if (isClipsData.Value)
            {
                list = SaveSelectedCells<Clip>(isClipsData);
            }
            else
            {
                list = SaveSelectedCells<PlayListItem>(isClipsData);
            }

            return list;
        }

        /// <summary>
        /// Records each selected cell whose item is a T as its row index in Items and its column's
        /// DisplayIndex; the result is null for an empty grid and an empty list when nothing
        /// matches. Items is the grid's view, so row indexes follow the sorted and filtered order.
        /// </summary>
        public List<ClipSelectionInfo> SaveSelectedCells<T>(bool? isClipsData) where T : class
        {
            if (this == null || this.Items.Count == 0) { return null; }

            ItemCollection itemsCollection = this.Items;
            var selectedCell = SelectedCells;
            List<ClipSelectionInfo> rowsCellInfos = new List<ClipSelectionInfo>();
            for (int j = 0; j < selectedCell.Count; j++)
            {
                // Cells whose item is not a T are skipped.
                T selectedItem = selectedCell[j].Item as T;
                if (selectedItem != null)
                {
                    var rowIndex = itemsCollection.IndexOf(selectedItem);
                    var columnIndex = selectedCell[j].Column.DisplayIndex;
                    var selectedInfo = new ClipSelectionInfo
                    {
                        RowIndex = rowIndex,
                        ColumnIndex = columnIndex,
                    };
                    rowsCellInfos.Add(selectedInfo);
                }
            }
            return rowsCellInfos;
        }

        /// <summary>
        /// Clears undo and redo on every clips model in the application, not only this grid's; copy
        /// and delete call it on composite collections, where no undo entry is recorded.
        /// </summary>
        public void ClearUndoRedoStacks()
        {
            App app = Application.Current as App;
            if (app == null) { return; }

            foreach (ClipsModel clips in app.Model.Clips)
            {
                clips.UndoStack.Clear();
                clips.RedoStack.Clear();
            }
        }

        /// <summary>
        /// True when the grid shows the composite of clip models; cut and paste are disabled then,
        /// transfers and drops are refused, and copying clears all undo stacks.
        /// </summary>
        public bool UsingCompositeCollection
        {
            get { return ItemsSource is CompositeCollectionEx<ClipsModel, Clip>; }
        }
        #endregion

        // Rewritten base class virtual methods - Editing
        protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
        {
            // Avoids the editing of the cell when user presses down Drag&Drop mouse button
            if (e != null && e.EditingEventArgs != null && e.EditingEventArgs is MouseEventArgs) { e.Cancel = true; }
            // Base processing, and the BeginningEdit event it raises, happens only when the mouse
            // check above did not cancel, so handlers never see edits started by a mouse press.
            if (!e.Cancel) { base.OnBeginningEdit(e); }

            // IsEditing mirrors whether editing really begins, and a new edit starts with no
            // accepted commit.
            IsEditing = !e.Cancel;
            m_CommitAccepted = false;
        }
        /// <summary>
        /// After base preparation of a template-column cell, focuses the TextBox inside the editor;
        /// typing that started the edit replaces the text with the typed characters, and any other
        /// start selects all existing text.
        /// </summary>
        protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
        {
            base.OnPreparingCellForEdit(e);

            // Select all text in text box for easy editing
            if (e == null || !(e.Column is DataGridTemplateColumn) || !(e.EditingElement is ContentPresenter)) { return; }
            TextBox editTextBox = UiUtils.GetVisualChild<TextBox>(e.EditingElement);
            if (editTextBox == null) { return; }
            editTextBox.Focus();

            if (e.EditingEventArgs is TextCompositionEventArgs)
            {
                // Start entering text
                TextCompositionEventArgs textEvent = e.EditingEventArgs as TextCompositionEventArgs;
                // Typing 5 on an idle cell opens the editor with the text 5 and the caret after
                // it, so the next key keeps adding.
                editTextBox.Text = textEvent.Text;
                editTextBox.CaretIndex = editTextBox.Text.Length;
            }
            else
            {
                // Starting editing mode
                editTextBox.SelectAll();
            }
        }
        /// <summary>
        /// Pushes or discards editor values whose binding does not update on its own, and does this
        /// before the base grid ends the edit.
        /// </summary>
        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            if (e.Column is DataGridTemplateColumn && e.EditingElement is ContentPresenter)
            {
                // Required to update source (TC) on control that have explicit set for UpdateSourceTrigger
                TimeCodeTextBox tcControl = UiUtils.GetVisualChild<TimeCodeTextBox>(e.EditingElement);
                // A TimeCodeTextBox writes its value on commit through UpdateSeconds; on cancel
                // nothing is written back.
                if (tcControl != null)
                {
                    if (e.EditAction != DataGridEditAction.Cancel) { tcControl.UpdateSeconds(); }
                }
                else
                {
                    TextBox textBox = UiUtils.GetVisualChild<TextBox>(e.EditingElement);
                    if (textBox != null)
                    {
                        // Only Explicit bindings are handled here: a commit copies the text to the
                        // source and a cancel reloads the text from the source; bindings with
                        // other triggers have already written their value.
                        BindingExpression be = textBox.GetBindingExpression(TextBox.TextProperty);
                        if (be != null && be.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.Explicit)
                        {
                            if (e.EditAction != DataGridEditAction.Cancel) { be.UpdateSource(); }
                            else { be.UpdateTarget(); }
                        }
                    }
                }
            }

            // Ends editing mode
            base.OnCellEditEnding(e);
            // Cell editing is over whatever the action, and only an uncanceled commit counts as
            // accepted; a cancel action or a canceled commit leaves m_CommitAccepted false.
            IsEditing = false;
            m_CommitAccepted = (e.EditAction == DataGridEditAction.Commit && !e.Cancel);
        }
        /// <summary>
        /// Row-level edit endings also clear IsEditing.
        /// </summary>
        protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
        {
            base.OnRowEditEnding(e);
            IsEditing = false;
        }
        /// <summary>
        /// The base commit runs first; listeners hear about the edit only when OnCellEditEnding
        /// accepted it.
        /// </summary>
        protected override void OnExecutedCommitEdit(ExecutedRoutedEventArgs e)
        {
            base.OnExecutedCommitEdit(e);

            if (!m_CommitAccepted) { return; }

            // Invoke Edit finished notification
            if (CellEditEnded != null) { CellEditEnded(this, EventArgs.Empty); }
        }
        /// <summary>
        /// Keeps the base result when rows cannot be deleted, or when single selection is on and an
        /// item is already selected; otherwise deletion is allowed whenever any item or cell is
        /// selected, which enables Delete in cell-selection mode.
        /// </summary>
        protected override void OnCanExecuteDelete(CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecuteDelete(e);

            if (!CanUserDeleteRows || (!CanSelectMultipleItems && SelectedItems.Count > 0)) { return; }

            e.CanExecute = SelectedItems.Count > 0 || SelectedCells.Count > 0;
        }
        /// <summary>
        /// Takes the undo snapshot before anything changes, turns the selected cells into selected
        /// items because the base delete acts on SelectedItems, runs the base delete, then reports
        /// the delete shortcut.
        /// </summary>
        protected override void OnExecutedDelete(ExecutedRoutedEventArgs e)
        {
            AddToUndoList_Delete();

            BeginUpdateSelectedItems();
            foreach (DataGridCellInfo cellInfo in SelectedCells)
            {
                // Refresh selected items
                SelectedItems.Add(cellInfo.Item);
                // Without multiple selection only the first cell's item is added.
                if (!CanSelectMultipleItems) { break; }
            }
            EndUpdateSelectedItems();

            base.OnExecutedDelete(e);

            SpoofShortcut("delete_item", null);
        }
        /// <summary>
        /// In a clips grid, copying needs either two cells with clips in visible columns, or one
        /// such cell whose clip is Completed; in a playlist grid any selected cell will do. The
        /// event is always marked handled, so this result is final.
        /// </summary>
        protected override void OnCanExecuteCopy(CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecuteCopy(e);

            // Can copy clip?
            if (!IsPlaylist)
            {
                Clip firstClip = null;
                Boolean hasMultipleClips = false;
                foreach (DataGridCellInfo cellInfo in SelectedCells)
                {
                    Clip clip = cellInfo.Item as Clip;
                    if (clip != null && cellInfo.Column.Visibility == Visibility.Visible)
                    {
                        // The first qualifying cell sets firstClip; the second sets
                        // hasMultipleClips and ends the loop, even when both cells belong to the
                        // same clip.
                        hasMultipleClips = (firstClip != null);
                        firstClip = clip;
                        if (hasMultipleClips) { break; }
                    }
                }

                // With several cells completion is not checked here; GetSelectedClipItems later
                // drops clips that are not Completed, so a copy can still yield no data.
                e.CanExecute = hasMultipleClips || (firstClip != null && firstClip.Completed);
            }
            // Can copy playlist item?
            else
            {
                e.CanExecute = SelectedCells.Count > 0;
            }

            e.Handled = true;
        }
        /// <summary>
        /// A composite grid clears all undo stacks first; when nothing qualifies the clipboard is
        /// left untouched and m_CopySucceeded stays false, so a cut then deletes nothing.
        /// </summary>
        protected override void OnExecutedCopy(ExecutedRoutedEventArgs e)
        {
            if (UsingCompositeCollection) { ClearUndoRedoStacks(); }

            DataObject cbData = GetDataObject(false);
            if (cbData == null || !cbData.GetDataPresent(DragDropData.Name)) { return; }

            // Clipboard calls can throw when another process holds the clipboard; a failed copy is
            // ignored rather than surfacing an error.
            // false keeps the data only while the application is running.
            try { Clipboard.Clear(); Clipboard.SetDataObject(cbData, false); m_CopySucceeded = true; }
            catch { }
        }
        /// <summary>
        /// Apart from the composite block, cutting follows exactly the copy rules.
        /// </summary>
        protected virtual void OnCanExecuteCut(CanExecuteRoutedEventArgs e)
        {
            // Can't cut to composite playlists
            if (UsingCompositeCollection)
            {
                e.Handled = true;
                e.CanExecute = false;
                return;
            }

            OnCanExecuteCopy(e);
        }
        protected virtual void OnExecutedCut(ExecutedRoutedEventArgs e)
        {
            // Cut is copy followed by delete; the delete runs only if the copy reached the
            // clipboard.
            m_CopySucceeded = false;
            // Executing the command on this grid reaches OnExecutedCopy through the class binding,
            // which sets m_CopySucceeded on success.
            CopyCommand.Execute(null, this);
            if (!m_CopySucceeded) { return; }
            // DataGrid's own DeleteCommand, routed to OnExecutedDelete, so a cut records its
            // delete for undo as well.
            DeleteCommand.Execute(null, this);
        }
        /// <summary>
        /// Only checks that the clipboard holds this format; whether the payload fits this grid is
        /// decided later by TransferData.
        /// </summary>
        protected virtual void OnCanExecutePaste(CanExecuteRoutedEventArgs e)
        {
            // Can't paste to composite playlists
            if (UsingCompositeCollection)
            {
                e.Handled = true;
                e.CanExecute = false;
                return;
            }

            e.CanExecute = Clipboard.ContainsData(DragDropData.Name);
            e.Handled = true;
        }
        /// <summary>
        /// Picks the target row from the current cell, else the last selected cell, else the first
        /// row; the copies go in after that row, or at the end when the grid is empty.
        /// </summary>
        protected virtual void OnExecutedPaste(ExecutedRoutedEventArgs e)
        {
            // Only handle our data
            if (!Clipboard.ContainsData(DragDropData.Name)) { return; }
            DragDropData data = Clipboard.GetData(DragDropData.Name) as DragDropData;
            if (data == null) { return; }

            // Get destination row
            DataGridCellInfo cell = CurrentCell;
            DataGridRow row = null;
            if (!cell.IsValid)
            {
                // The last entry of SelectedCells stands in when there is no current cell.
                if (SelectedCells.Count != 0) { cell = SelectedCells[SelectedCells.Count - 1]; }
                else if (Items.Count != 0) { cell = new DataGridCellInfo(Items[0], Columns[0]); }
            }
            if (cell.IsValid)
            {
                row = ItemContainerGenerator.ContainerFromItem(cell.Item) as DataGridRow;
                // A row scrolled out of view may have no container; scrolling to it creates one
                // for the second lookup.
                if (row == null) { ScrollIntoView(cell.Item); row = ItemContainerGenerator.ContainerFromItem(cell.Item) as DataGridRow; }
            }

            // Copy data
            AddToUndoList_Paste(false, data, row);
            TransferData(data, row, null, false);
            AddToUndoList_Paste(true, data, row);
        }

        // Rewritten base class virtual methods - Keys and mouse init
        public static Boolean IsValidTextCompositionEvent(TextCompositionEventArgs e)
        {
            // A null event counts as valid.
            if (e == null) { return true; }

            // Any of the listed control characters anywhere in the text rejects the whole event.
            for (Int32 index = 0, count = e.Text.Length; index < count; ++index)
            {
                // This cancel the weird start writing when escape/del key is pressed...
                if (e.Text[index] == '\x1b' || e.Text[index] == '\x08') { return false; }
            }

            return true;
        }

        /// <summary>
        /// Typing on a template-column cell starts an edit with that text, unless base handling
        /// already used the input.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            // Event handled?
            if (e.Handled) { return; }

            // Already editing OR is a valid, editable cell where editing should begin?
            if (!CurrentCell.IsValid || !(CurrentCell.Column is DataGridTemplateColumn)) { return; }
            // Input made only of the rejected control characters never opens an editor.
            if (!IsValidTextCompositionEvent(e)) { return; }

            // This can help automatic editing of ReplayDataGrid's text cells
            e.Handled = BeginEdit(e);
        }
        /// <summary>
        /// Return never reaches the base grid: it commits a running edit or starts a new one on the
        /// current cell.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                base.OnKeyDown(e);
                return;
            }

            e.Handled = true;
            if (IsEditing) { CommitEdit(); }
            else { BeginEdit(); }
        }

        // Rewritten base class virtual methods - Mouse
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // A double click cancels the pending single click, so only the double click is
            // handled.
            CancelWaitForDoubleClick();
            base.OnMouseDoubleClick(e);
        }
        /// <summary>
        /// Starts the single-click wait, then, unless editing or double clicking, prepares either a
        /// drag or a pass-through. Presses on buttons, check boxes or menu items inside cells go
        /// through untouched; a press on a selected cell is marked handled so a multi-cell
        /// selection can be dragged; a cell holding a TextSlider gets the press once and starts no
        /// drag.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // Is double clicking?
            Boolean isDoubleClicking = (e != null && e.ClickCount > 1);

            // Special hotfix for fucked up DataGrid
            if (e.OriginalSource is DataGridCellsPresenter) { m_RedirectWeirdMouseDown = (m_LastMouseOverCell != null); }

            // Mouse down OR press?
            if (m_MouseClickMode == ClickMode.Press)
            {
                // Only the first press of a click starts the wait; the second press of a double
                // click skips it, and OnMouseDoubleClick then stops the timer.
                if (!isDoubleClicking)
                {
                    // A redirected press reports the last hovered cell as the clicked cell.
                    if (m_RedirectWeirdMouseDown) { WaitForDoubleClick(e, m_LastMouseOverCell); }
                    else { WaitForDoubleClick(e); }
                }
            }
            else if (m_MouseClickMode == ClickMode.Release) { m_MouseDownForClick = true; }

            // Do not handle anything while editing OR double clicking
            if (IsEditing || isDoubleClicking) { return; }

            // Passthrough click event for controls?
            Point location = e.GetPosition(this);
            // Controls in cells keep their own click behaviour: no capture, no selection handling
            // and no drag start.
            if (PassOnClickEventForControl(this, location)) { return; }

            // Get cell below mouse
            DataGridCell cell = UiUtils.GetVisualParentFromPoint<DataGridCell>(this, location);
            // Presses outside any cell do nothing more.
            if (cell == null) { return; }

            // Sets/Gets mouse captured flag
            m_MouseCaptured = Mouse.Capture(this, CaptureMode.SubTree);

            // Save and focus click cell
            if (cell.IsSelected)
            {
                // A press on an already selected cell keeps the selection, moves focus to the cell
                // and makes sure an anchor exists, taken from the current cell.
                cell.Focus();
                if (CurrentCell.IsValid)
                {
                    // The ! shortcut causes a runtime exception if no previous anchor (why?) is selected.
                    if (!SelectionAnchor.HasValue) { SelectionAnchor = CurrentCell; }
                }

                // Marked handled so the base grid does not collapse the selection to this one
                // cell; mouse-up reapplies selection if no drag followed.
                e.Handled = true;
                m_HasDragged = false;
                m_MouseDownSelectedCell = cell;
            }

            // Special TextSlider hack...
            if (UiUtils.GetVisualChild<TextSlider>(cell) != null)
            {
                // A bit hackish, but ...
                //    Allow the click to "go through" one single time.
                //    Only the first time!!!! After that it will be a HUGE PROBLEM
                CancelWaitForDoubleClick();
                // Handled is set back to false so the slider gets this press, and the click wait
                // stops, so no Click is raised for it.
                e.Handled = false;
            }
            // Ready for drag'n'drop
            else
            {
                // Position of the press, in grid coordinates, against which OnMouseMove measures
                // the drag distance.
                m_DragStartPosition = location;
                m_DragStartPositionSet = true;
            }
        }
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonDown(e);

            // Taking focus on a right press or release puts keyboard focus in the grid, so routed
            // commands such as Copy and Paste find it.
            if (!IsKeyboardFocusWithin) { Focus(); }
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);

            if (!IsKeyboardFocusWithin) { Focus(); }
        }
        /// <summary>
        /// Frees the capture taken on the preview press, makes sure the grid has focus, and replays
        /// a press that landed between cells on the last hovered cell.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Clear mouse captured flag
            if (m_MouseCaptured && Mouse.Captured == this) { Mouse.Capture(null); }
            m_MouseCaptured = false;

            // Ensure keyboard focus
            if (!IsKeyboardFocusWithin) { Focus(); }

            // Fix for ridiculous DataGrid behavior
            if (m_RedirectWeirdMouseDown)
            {
                // The new event carries the same device, time and routed event but names the
                // hovered cell as its source, so that cell handles the press as if it had been
                // clicked directly.
                MouseButtonEventArgs eventCopy = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
                eventCopy.RoutedEvent = e.RoutedEvent;
                eventCopy.Source = m_LastMouseOverCell;
                m_LastMouseOverCell.RaiseEvent(eventCopy);
                m_RedirectWeirdMouseDown = false;
            }
        }
        /// <summary>
        /// Starts the click wait in Release mode, reapplies selection after a press on a selected
        /// cell that did not drag, and then resets all press, drag and capture state.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Is double clicking?
            Boolean isDoubleClicking = (e != null && e.ClickCount > 1);

            // Wait for double-click
            if (m_MouseDownForClick && !isDoubleClicking) { WaitForDoubleClick(e); }

            // Make cell selection (For control key handling)
            if (m_MouseDownSelectedCell != null && !m_HasDragged && SelectedCells.Count > 1)
            {
                // Calls the DataGrid's private MakeCellSelection by reflection with the pressed
                // cell and two true arguments to apply the selection the handled press skipped; if
                // the call throws, only the pressed cell is selected, made current and focused.
                MethodInfo mi = typeof(DataGrid).GetMethod("MakeCellSelection", BindingFlags.Instance | BindingFlags.NonPublic);
                if (mi != null)
                {
                    try { mi.Invoke(this, new object[] { new DataGridCellInfo(m_MouseDownSelectedCell), true, true }); }
                    catch
                    {
                        UnselectAllCells();
                        CurrentCell = new DataGridCellInfo(m_MouseDownSelectedCell);
                        if (!m_MouseDownSelectedCell.IsSelected) { SelectedCells.Add(CurrentCell); }
                        m_MouseDownSelectedCell.Focus();
                    }
                }
            }

            // Clear data
            m_DragStartPosition = new Point();
            // Every press ends here with no drag start, no pressed cell and no pending
            // release-mode click.
            m_DragStartPositionSet = false;
            m_MouseDownSelectedCell = null;
            m_HasDragged = false;
            m_MouseDownForClick = false;

            // Clear mouse captured flag
            if (m_MouseCaptured && Mouse.Captured == this) { Mouse.Capture(null); }
            m_MouseCaptured = false;
        }
        /// <summary>
        /// Tracks the hovered cell and starts a drag once the left button moves past the system
        /// drag distance from a recorded press; the drag runs to completion inside this call.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Save last mouse location
            DataGridCell newMouseLoc = UiUtils.GetVisualParentFromPoint<DataGridCell>(this, e.GetPosition(this));
            // Kept up to date on every move, even when no button is pressed.
            if (newMouseLoc != null) { m_LastMouseOverCell = newMouseLoc; }

            // Can't drag&drop if mouse is captured by another element OR not pressed
            if (MouseCaptureHandler.GetCapturedElement() != null || e.LeftButton != MouseButtonState.Pressed)
            {
                // No drag while another element holds capture through MouseCaptureHandler or while
                // the left button is up.
                base.OnMouseMove(e);
                return;
            }

            // This section is about supporting the slider to slide with a captured mouse, (so it doesnt jut ou outside on very quick mouse moves)...
            //... but it causes the ReplayDataGrid goes into dragging mode anyway.
            //... just for the slider to be able to capture and work, even though we're never ending up being "inside" it's area, and therefore never gets to send slider-signals...
            //... So we need to cancel that additional dragging, when we detect that it's a slider involved in all this...
            if (IsDragging || !m_DragStartPositionSet)
            {
                // While a drag runs or no press was recorded, base handling still runs, but the
                // event is marked handled, to stop the base drag selection, unless the pointer is
                // over a control that takes clicks.
                base.OnMouseMove(e);
                if (!m_DragStartPositionSet && !PassOnClickEventForControl(this, e.GetPosition(this))) { e.Handled = true; }
                return;
            }

            // Prevents sortings while dragging
            e.Handled = true;

            // Forces drag only when minimum value has passed
            Vector motion = m_DragStartPosition - e.GetPosition(this);
            // Both distances must stay within the system minimum for the move to be ignored; a
            // move of 2 across and 3 down, both within, starts nothing.
            if (Math.Abs(motion.X) <= SystemParameters.MinimumHorizontalDragDistance && Math.Abs(motion.Y) <= SystemParameters.MinimumVerticalDragDistance) { return; }

            // Cancel wait for double click
            CancelWaitForDoubleClick();

            // dragDrop true, so the payload records this grid's model as its source.
            DataObject cbData = GetDataObject(true);
            if (cbData == null || !cbData.GetDataPresent(DragDropData.Name)) { return; }

            IsDragging = true;
            MouseCaptureHandler.SetCapturedElement(this);
            // DoDragDrop returns only after the drop finishes, so OnDrop on the target, which may
            // be this grid, has already run when the flags below are reset.
            DragDrop.DoDragDrop(this, cbData, DragDropEffects.Copy | DragDropEffects.Move);
            IsDragging = false;
            m_HasDragged = true;
            MouseCaptureHandler.SetCapturedElement(null);

            // Reset drag state
            m_DragStartPosition = new Point();
            m_DragStartPositionSet = false;
            m_MouseDownSelectedCell = null;
        }
        /// <summary>
        /// Leaving the grid cancels a release-mode click, so releasing outside it raises no Click.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            m_MouseDownForClick = false;
        }

        // Rewritten base class virtual methods - Drag&Drop
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Effects are settled first; the styling below runs only for a drop this grid would
            // take.
            CheckDropTarget(this, e);

            // Allow drop
            if (e.Effects == DragDropEffects.None) { return; }

            // Get data
            if (!e.Data.GetDataPresent(DragDropData.Name)) { return; }
            DragDropData data = e.Data.GetData(DragDropData.Name) as DragDropData;
            if (data == null || !data.DragDrop) { return; }

            // Get source list
            object dstList = GetItemsModel<object>();
            if (dstList == null) { return; }
            object srcList = (data.IsClipsData) ? ((object)data.SourceClips) : ((object)data.SourcePlaylist);

            // Update drop state
            DataGridRow row = UiUtils.GetVisualParentFromPoint<DataGridRow>(this, e.GetPosition(this));
            if (row == null) { return; }
            // Keeps the row and its own style so that leave and drop can put the style back.
            m_RowDropTarget = row;
            m_PreviousDropTargetStyle = row.Style;
            // Moving inside the same list? Change style to either drop above/below depending on moving direction
            if (srcList == dstList)
            {
                // Inside one list the style shows the direction: dragging the row at index 5 over
                // row 2 gives the above style, over row 7 the below style, and over itself no
                // change.
                Int32 dragPos = 0;
                Int32 dropPos = 0;

                if (data.IsClipsData)
                {
                    // Direction is taken from the first dragged entry only.
                    dragPos = data.SourceClips.IndexOf(data.ClipsData[0].Item);
                    dropPos = data.SourceClips.IndexOf(row.Item as Clip);
                }
                else
                {
                    dragPos = data.SourcePlaylist.IndexOf(data.PlaylistData[0].Item);
                    dropPos = data.SourcePlaylist.IndexOf(row.Item as PlayListItem);
                }

                if (dragPos != dropPos) { row.Style = (dragPos > dropPos) ? DropAboveRowStyle : DropBelowRowStyle; }
            }
            // Copying to a new list? Set style to drop below (If empty there's no difference)
            else { row.Style = DropBelowRowStyle; }

            // If item being dragged over is not visible, then bring it into view now...
            ScrollIntoView(row.Item);
        }
        protected override void OnDragLeave(DragEventArgs e)
        {
            // CheckDropTarget runs first, then the drop style is removed from the row.
            base.OnDragLeave(e);
            CheckDropTarget(this, e);

            // Restore drop target original style
            if (m_RowDropTarget != null) { m_RowDropTarget.Style = m_PreviousDropTargetStyle; }
            m_RowDropTarget = null;
            m_PreviousDropTargetStyle = null;
        }
        /// <summary>
        /// Scrolls while dragging: the row under the cursor comes into view, then its neighbour
        /// above or below, depending on which half of the row the cursor is in.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            CheckDropTarget(this, e);

            // Allow drop
            if (e.Effects == DragDropEffects.None) { return; }

            // Get destination row
            DataGridRow row = UiUtils.GetVisualParentFromPoint<DataGridRow>(this, e.GetPosition(this));
            if (row == null) { return; }

            // If item being dragged over is not visible, then bring it into view now
            ScrollIntoView(row.Item);

            // Row not rendered?
            if (row.ActualHeight < 0.01) { return; }

            // Drag hotspot offset
            Point mouse = e.GetPosition(row);
            // In a 20-unit-high row, a cursor at 5 gives -1 and brings the previous row into view,
            // and a cursor at 15 gives +1; only the exact middle gives 0.
            Double middleRow = row.ActualHeight / 2.0;
            Int32 hotSpotOffset = 0;
            if (mouse.Y < middleRow) { hotSpotOffset = -1; }
            else if (row.ActualHeight - mouse.Y < middleRow) { hotSpotOffset = 1; }
            if (hotSpotOffset == 0) { return; }

            // Adjust hotspot to index
            Int32 hotSpot = ItemContainerGenerator.IndexFromContainer(row);
            // Rows without an index, or neighbours past the first or last item, stop the scroll.
            if (hotSpot < 0) { return; }
            hotSpot += hotSpotOffset;
            if (hotSpot < 0 || hotSpot >= Items.Count) { return; }

            // Scroll one item up/down
            ScrollIntoView(Items[hotSpot]);
        }
        /// <summary>
        /// Reports None to the drag source, so the source never deletes anything; moves happen here
        /// through TransferData, between the before and after undo records.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            // Get data
            if (!e.Data.GetDataPresent(DragDropData.Name)) { return; }
            DragDropData data = e.Data.GetData(DragDropData.Name) as DragDropData;
            if (data == null) { return; }

            // Get destination row
            DataGridRow row = UiUtils.GetVisualParentFromPoint<DataGridRow>(this, e.GetPosition(this));

            // Copy data
            AddToUndoList_Move(false, data, row);
            // spoofShortcut is true here, so playlist moves inside one list are reported.
            TransferData(data, row, null, true);
            AddToUndoList_Move(true, data, row);

            // Restore drop target original style
            if (m_RowDropTarget != null) { m_RowDropTarget.Style = m_PreviousDropTargetStyle; }
            // Drop feedback is cleared whatever the transfer did.
            m_RowDropTarget = null;
            m_PreviousDropTargetStyle = null;
        }

        #region Private methods
        /// <summary>
        /// Focuses the cell at columnIndex in the row's presenter, which creates cells in display
        /// order; it does nothing when the row, the presenter or the cell has no container.
        /// </summary>
        private void SelectCell<T>(T item, Int32 columnIndex)
        {
            // Reselect current cell
            DataGridRow row = ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
            if (row == null) { return; }

            DataGridCellsPresenter presenter = UiUtils.GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null) { return; }

            DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
            if (cell == null) { return; }

            cell.Focus();
        }
        /// <summary>
        /// Walks up the visual tree from the element under point until it reaches a cell, and
        /// returns true when any element on the way is a CheckBox, Button or MenuItem, including
        /// derived types.
        /// </summary>
        private Boolean PassOnClickEventForControl(UIElement reference, Point point)
        {
            Type[] typesList = new Type[]
            {
                typeof(CheckBox),
                typeof(Button),
                typeof(MenuItem),
            };

            // Nothing under the point gives false.
            DependencyObject hitDependency = reference.InputHitTest(point) as DependencyObject;
            while (hitDependency != null)
            {
                // Stop at the cell
                if (hitDependency is DataGridCell) { break; }

                Type typeObject = hitDependency.GetType();
                for (Int32 index = 0; index < typesList.Length; ++index) { if (typesList[index].IsAssignableFrom(typeObject)) { return true; } }
                hitDependency = VisualTreeHelper.GetParent(hitDependency);
            }
            return false;
        }
        /// <summary>
        /// Builds one entry per selected clip with the columns picked in it. Only Completed clips
        /// in visible columns count, and a drag also records the source model. A cell in the first
        /// displayed column stands for every visible camera column of its clip.
        /// </summary>
        private void GetSelectedClipItems(DragDropData data)
        {
            // Outside App nothing is gathered, so GetDragDropData returns null.
            if (!(Application.Current is App)) { return; }
            data.NumColumns = Columns.Count;

            // Composite collections and clipboard copies record no source; a drag whose model is
            // not a ClipsModel gathers nothing.
            if (data.DragDrop && !UsingCompositeCollection)
            {
                data.SourceClips = GetItemsModel<ClipsModel>();
                if (data.SourceClips == null) { return; }
            }

            DragDropItem<Clip> item = new DragDropItem<Clip>(null);
            foreach (DataGridCellInfo cellInfo in SelectedCells)
            {
                Clip clip = cellInfo.Item as Clip;
                if (clip != null && clip.Completed && cellInfo.Column.Visibility == Visibility.Visible)
                {
                    item.Item = clip;
                    // Reference equality in DragDropItem means repeated cells of one clip add to a
                    // single entry.
                    Int32 itemIndex = data.ClipsData.IndexOf(item);
                    if (itemIndex < 0) { data.ClipsData.Add(new DragDropItem<Clip>(clip)); itemIndex = data.ClipsData.Count - 1; }

                    // With 10 columns and 8 cameras, a cell in the first displayed column adds
                    // columns 2 to 9, skipping hidden ones and indexes already listed.
                    if (cellInfo.Column.DisplayIndex == 0)
                    {
                        for (Int32 column = data.NumColumns - m_NumCameraColumns; column < Columns.Count; ++column)
                        {
                            if (Columns[column].Visibility == Visibility.Visible && data.ClipsData[itemIndex].Columns.IndexOf(column) < 0) { data.ClipsData[itemIndex].Columns.Add(column); }
                        }
                    }
                    else if (data.ClipsData[itemIndex].Columns.IndexOf(Columns.IndexOf(cellInfo.Column)) < 0)
                    {
                        // Any other cell adds its own column index once.
                        data.ClipsData[itemIndex].Columns.Add(Columns.IndexOf(cellInfo.Column));
                    }
                }
            }
        }
        /// <summary>
        /// Builds one entry per selected playlist item with its column indexes; a drag records the
        /// source playlist and gathers nothing when the model is not a PlaylistModel. No visibility
        /// or completion filter applies here.
        /// </summary>
        private void GetSelectedPlaylistItems(DragDropData data)
        {
            if (data.DragDrop)
            {
                data.SourcePlaylist = GetItemsModel<PlaylistModel>();
                if (data.SourcePlaylist == null) { return; }
            }

            DragDropItem<PlayListItem> item = new DragDropItem<PlayListItem>(null);
            foreach (DataGridCellInfo cellInfo in SelectedCells)
            {
                PlayListItem playlistItem = cellInfo.Item as PlayListItem;
                if (playlistItem != null)
                {
                    item.Item = playlistItem;
                    Int32 itemIndex = data.PlaylistData.IndexOf(item);
                    if (itemIndex < 0) { data.PlaylistData.Add(new DragDropItem<PlayListItem>(playlistItem)); itemIndex = data.PlaylistData.Count - 1; }

                    if (data.PlaylistData[itemIndex].Columns.IndexOf(Columns.IndexOf(cellInfo.Column)) < 0) { data.PlaylistData[itemIndex].Columns.Add(Columns.IndexOf(cellInfo.Column)); }
                }
            }
        }
        private void GetSelectedItems(DragDropData data)
        {
            if (IsPlaylist) { GetSelectedPlaylistItems(data); }
            else { GetSelectedClipItems(data); }
        }
        /// <summary>
        /// Moves the dragged rows inside one model with ObservableCollection.Move, keeping them
        /// together at the destination, and returns the entries for reselection. Nothing moves when
        /// the target row is not a T or is itself one of the dragged rows; a drop below all rows
        /// targets the last index.
        /// </summary>
        private List<DragDropItem<T>> RearrangeItems<M, T>(M model, List<DragDropItem<T>> items, DataGridRow row)
                                    where M : ObservableCollection<T>
                                    where T : class
        {
            // Store items to select new items
            List<DragDropItem<T>> newItems = new List<DragDropItem<T>>();
            newItems.AddRange(items);

            // Get destination index
            Int32 destIndex = 0;
            if (row != null)
            {
                T dest = row.Item as T;
                if (dest == null) { return newItems; }

                // Ensure destination item is no dragged item
                DragDropItem<T> cellDest = new DragDropItem<T>(dest);
                if (items.Contains(cellDest)) { return newItems; }
            }
            destIndex = (row != null) ? model.IndexOf(row.Item as T) : (model.Count - 1);

            // Move items
            Boolean? hasInserted = null;
            // Rows moving up stack after one another by raising destIndex, and rows moving down
            // land on the same index. With A B C D E, dragging B and C onto E gives A D E B C;
            // dragging D and E onto A gives D E A B C.
            foreach (DragDropItem<T> item in items)
            {
                Int32 srcIndex = model.IndexOf(item.Item);

                // When a row moves in the other direction from the first one, the selection
                // straddles the target, and destIndex steps back by one toward where the selection
                // began, within the list's bounds.
                if (hasInserted != null && hasInserted.Value != (srcIndex > destIndex))
                {
                    // Should insert until we are back where we started the selection
                    if (hasInserted.Value) { if (destIndex > 0) { --destIndex; } }
                    else { if (destIndex + 1 < model.Count) { ++destIndex; } }
                }
                else { hasInserted = (srcIndex > destIndex); }
                model.Move(srcIndex, destIndex);
                // After an upward move the next row goes right after the one just placed.
                if (hasInserted.Value && destIndex + 1 < model.Count) { ++destIndex; }    // Ensure items is inserted in a continuous order
            }

            // Sync IDs of dragged items... (And everything after at the moment)
            ClipsModel clips = model as ClipsModel;
            if (clips != null)
            {
                // IDs are resynced from the new position of the first dragged row, for as many
                // rows as were dragged.
                Int32 itemIndex = model.IndexOf(items[0].Item);
                clips.ReSyncID(itemIndex, items.Count);
            }

            // Refresh list to update filtering
            ICollectionView itemsSource = ItemsSource as ICollectionView;
            // Refreshing a filtered view makes moved rows pass the filter again.
            if (itemsSource != null && itemsSource.Filter != null) { itemsSource.Refresh(); }

            return newItems;
        }
        /// <summary>
        /// Inserts a Clip copy of each entry right after the target row, or at the end when there
        /// is none, and resyncs IDs over the new range; selected columns play no part. A target row
        /// that is not a Clip, or a destination that is not a ClipsModel, copies nothing.
        /// </summary>
        private List<Clip> CopyFromClips(List<DragDropItem<Clip>> items, DataGridRow row, object dstList)
        {
            List<Clip> copiedItems = new List<Clip>();

            // Validate types
            ClipsModel clips = dstList as ClipsModel;
            if (clips == null) { return copiedItems; }
            if (row != null && !(row.Item is Clip)) { return copiedItems; }

            // Paste dragged items
            Int32 itemIndex = (row != null) ? clips.IndexOf(row.Item as Clip) + 1 : clips.Count;
            Int32 startIndex = itemIndex;
            foreach (DragDropItem<Clip> item in items)
            {
                Clip clip = new Clip(item.Item);
                clips.Insert(itemIndex++, clip);
                copiedItems.Add(clip);
            }

            // Sync IDs of dragged items... (And everything after at the moment)
            clips.ReSyncID(startIndex, copiedItems.Count);
            return copiedItems;
        }
        /// <summary>
        /// Turns each clip into playlist items, one per selected camera column, inserted in order
        /// after the target row or at the end. columnOffset is the source's first camera column and
        /// lastColumn its column count, so each column minus the offset is an angle.
        /// </summary>
        private List<PlayListItem> CopyFromClips(List<DragDropItem<Clip>> items, Int32 columnOffset, Int32 lastColumn, DataGridRow row, object dstList)
        {
            List<PlayListItem> copiedItems = new List<PlayListItem>();

            // Validate types
            PlaylistModel playlist = dstList as PlaylistModel;
            if (playlist == null) { return copiedItems; }
            if (row != null && !(row.Item is PlayListItem)) { return copiedItems; }

            // Paste dragged items
            Int32 itemIndex = (row != null) ? playlist.IndexOf(row.Item as PlayListItem) + 1 : playlist.Count;
            foreach (DragDropItem<Clip> item in items)
            {
                List<Int32> columns = new List<Int32>();

                // Avid XFAudio clips can only be added from columnIndex 0
                if (!String.IsNullOrEmpty(item.Item.FilePath)) { columns.Add(columnOffset); }
                else if (item.Columns.Contains(0))
                {
                    // If row header was selected and more columns is selected on same clip, copy from those selections...
                    if (item.Columns.Count > 1)
                    {
                        // A row-header cell together with camera cells copies only those camera
                        // columns; the header column falls below the offset and is dropped.
                        foreach (Int32 column in item.Columns) { if (column >= columnOffset) { columns.Add(column); } }
                    }
                    // Else copy them all
                    if (columns.Count == 0)
                    {
                        // A row-header cell alone copies every angle: with offset 2 and 10
                        // columns, columns 2 to 9 become angles 0 to 7.
                        for (Int32 column = columnOffset; column < lastColumn; ++column) { columns.Add(column); }
                    }
                }
                // Copy from selected columns
                else
                {
                    // Selected camera columns only; columns before the offset are dropped.
                    foreach (Int32 column in item.Columns) { if (column >= columnOffset) { columns.Add(column); } }
                }

                // Ensure clip wasn't paste from header row
                if (columns.Count == 0) { columns.Add(columnOffset); }

                // Add all the cells that should be copied
                foreach (Int32 column in columns)
                {
                    PlayListItem playlistItem = null;
                    // Angle of this entry, counted from 0.
                    Int32 columnIndex = column - columnOffset;
                    // The display name comes from the converter, given the clip ID with the
                    // one-based angle as its parameter.
                    String displayAlias = Convert_EventIDToString.Instance.Convert(item.Item.ID, typeof(String), columnIndex + 1, null) as String;

                    if (!String.IsNullOrEmpty(item.Item.FilePath))
                    {
                        // File-based clips make an item only for angle 0, which is the only column
                        // listed for them.
                        if (columnIndex == 0)
                        {
                            playlistItem = new PlayListItem
                                (
                                item.Item.FilePath, item.Item.FrameRate,
                                displayAlias, item.Item.Aliases[0],
                                item.Item.StartTC, item.Item.EndTC,
                                item.Item.InTC, item.Item.OutTC
                                );
                        }
                    }
                    else
                    {
                        // Recorded clips make an item for the track with the angle as input and
                        // the alias stored for that angle.
                        playlistItem = new PlayListItem
                            (
                            item.Item.TrackNo, columnIndex,
                            item.Item.FrameRate,
                            displayAlias, item.Item.Aliases[columnIndex],
                            item.Item.StartTC, item.Item.EndTC,
                            item.Item.InTC, item.Item.OutTC
                            );
                    }

                    // Should be created for all clips for shortcuts to play audio correctly for timecode items
                    if (playlistItem != null)
                    {
                        // Front and rear audio both take the clip's single audio switch and level.
                        playlistItem.FrontAudioEnabled = playlistItem.RearAudioEnabled = item.Item.AudioEnabled;
                        playlistItem.FrontAudioVolume = playlistItem.RearAudioVolume = item.Item.AudioLevel;
                        playlist.Insert(itemIndex++, playlistItem);
                        copiedItems.Add(playlistItem);
                    }
                }
            }
            return copiedItems;
        }
        /// <summary>
        /// Copies each playlist entry into a new item placed after the target row, or at the end
        /// when there is none: entries with a file path use the file constructor, the others use
        /// the track and input numbers. Destinations that are not a PlaylistModel, or target rows
        /// that are not playlist items, copy nothing.
        /// </summary>
        private List<PlayListItem> CopyFromPlaylist(List<DragDropItem<PlayListItem>> items, DataGridRow row, object dstList)
        {
            List<PlayListItem> copiedItems = new List<PlayListItem>();

            // Validate types
            PlaylistModel playlist = dstList as PlaylistModel;
            if (playlist == null) { return copiedItems; }
            if (row != null && !(row.Item is PlayListItem)) { return copiedItems; }

            // Paste dragged items
            Int32 itemIndex = (row != null) ? playlist.IndexOf(row.Item as PlayListItem) + 1 : playlist.Count;
            foreach (DragDropItem<PlayListItem> item in items)
            {
                PlayListItem playlistItem = null;
                if (item.Item.FilePath != null)
                {
                    playlistItem = new PlayListItem(item.Item.FilePath,
                                                    item.Item.FrameRate,
                                                    item.Item.ID,
                                                    item.Item.Name,
                                                    item.Item.StartTimecode,
                                                    item.Item.EndTimecode,
                                                    item.Item.InTimecode,
                                                    item.Item.OutTimecode);
                }
                else { playlistItem = new PlayListItem(item.Item.RecordedDesc.m_track_no,
                                                        item.Item.RecordedDesc.m_input_no,
                                                        item.Item.FrameRate,
                                                        item.Item.ID,
                                                        item.Item.Name,
                                                        item.Item.StartTimecode,
                                                        item.Item.EndTimecode,
                                                        item.Item.InTimecode,
                                                        item.Item.OutTimecode); }
                // The constructors set only identity and timecodes, so audio, speed and transition
                // settings are copied one by one.
                playlistItem.FrontAudioEnabled = item.Item.FrontAudioEnabled;
                playlistItem.FrontAudioVolume = item.Item.FrontAudioVolume;
                playlistItem.RearAudioEnabled = item.Item.RearAudioEnabled;
                playlistItem.RearAudioVolume = item.Item.RearAudioVolume;
                playlistItem.Speed = item.Item.Speed;
                playlistItem.UseTransition = item.Item.UseTransition;
                playlistItem.TransitionDuration = item.Item.TransitionDuration;
                playlistItem.TransitionName = item.Item.TransitionName;
                playlistItem.TransitionEffectPath = item.Item.TransitionEffectPath;
                playlistItem.EffectAudioFilePath = item.Item.EffectAudioFilePath;
                playlistItem.EffectReverseAudioFilePath = item.Item.EffectReverseAudioFilePath;
                playlistItem.TransitionDefaultLength = item.Item.TransitionDefaultLength;
                playlistItem.TransitionMultiplier = item.Item.TransitionMultiplier;
                playlistItem.TransitionReverse = item.Item.TransitionReverse;
                playlistItem.TransitionAudioEnabled = item.Item.TransitionAudioEnabled;
                playlistItem.TransitionAudioLevel = item.Item.TransitionAudioLevel;
                playlist.Insert(itemIndex++, playlistItem);
                copiedItems.Add(playlistItem);
            }

            return copiedItems;
        }

        /// <summary>
        /// Reselects moved entries: the first entry's first column becomes the current, focused
        /// cell, every other listed cell is selected while changes are ignored, and the current
        /// cell is added last. The list and its first entry's columns must not be empty.
        /// </summary>
        private void SelectAndFocusItems<T>(List<DragDropItem<T>> items)
        {
            // Reference item is the first one
            T refItem = items[0].Item;
            // Column indexes here index the Columns collection and are turned into DisplayIndex
            // for the cell lookup below.
            Int32 columnIndex = items[0].Columns[0];

            // Unselect other cells first
            UnselectAllCells();

            UpdateLayout();
            ScrollIntoView(refItem, Columns[columnIndex]);

            // Reselect current cell
            DataGridRow row = ItemContainerGenerator.ContainerFromItem(refItem) as DataGridRow;
            if (row != null)
            {
                DataGridCellsPresenter presenter = UiUtils.GetVisualChild<DataGridCellsPresenter>(row);
                if (presenter != null)
                {
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(Columns[columnIndex].DisplayIndex) as DataGridCell;
                    if (cell != null)
                    {
                        CurrentCell = new DataGridCellInfo(cell);
                        cell.Focus();
                    }
                }
            }

            // Add everything else as selected cells 
            m_IgnoreSelectionChanges = true;
            foreach (DragDropItem<T> item in items)
            {
                foreach (Int32 column in item.Columns)
                {
                    if ((object)item.Item != (object)refItem || column != columnIndex)
                    {
                        SelectedCells.Add(new DataGridCellInfo(item.Item, Columns[column]));
                    }
                }
            }
            m_IgnoreSelectionChanges = false;
            // If no container was found, CurrentCell still holds the previous cell, and that is
            // what gets added.
            SelectedCells.Add(CurrentCell);  // Cause DataGrid missbehaves without single selected cell
        }
        /// <summary>
        /// Unwraps a collection view to its source collection and casts it; a mismatched type gives
        /// null.
        /// </summary>
        private T GetItemsModel<T>() where T : class
        {
            ICollectionView itemsSource = ItemsSource as ICollectionView;
            return ((itemsSource != null) ? itemsSource.SourceCollection : ItemsSource) as T;
        }
        private void WaitForDoubleClick(MouseButtonEventArgs eventArgs)
        {
            // The clicked cell is the one under the press position, or null.
            WaitForDoubleClick(eventArgs, UiUtils.GetVisualParentFromPoint<DataGridCell>(this, eventArgs.GetPosition(this)));
        }
        /// <summary>
        /// Each call restarts the timer with a new target cell, so only the last press before the
        /// interval runs out raises Click. The timer is created once, with the system double-click
        /// time as interval; selection changes are flagged as ignored while it waits.
        /// </summary>
        private void WaitForDoubleClick(MouseButtonEventArgs eventArgs, DataGridCell cell)
        {
            // Create timer
            if (m_ClickTimer == null)
            {
                m_ClickTimer = new DispatcherTimer();
                m_ClickTimer.Interval = TimeSpan.FromMilliseconds(System.Windows.Forms.SystemInformation.DoubleClickTime);
                m_ClickTimer.Tick += delegate(object sender, EventArgs e)
                {
                    // Stopped on its first tick, so each wait raises Click at most once before the
                    // state is cleared.
                    m_ClickTimer.Stop();

                    // Click occurred
                    if (Click != null) { Click(this, m_ClickedCell); }
                    m_IgnoreSelectionChanges = false;
                    m_ClickedCell = null;
                };
            }

            // Wait for click
            m_IgnoreSelectionChanges = true;
            m_ClickedCell = cell;

            // Restart timer
            m_ClickTimer.Start();
        }
        /// <summary>
        /// Stops the timer without raising Click and clears the waiting and release-mode flags.
        /// </summary>
        private void CancelWaitForDoubleClick()
        {
            // Clear timer
            if (m_ClickTimer != null && m_ClickTimer.IsEnabled) { m_ClickTimer.Stop(); }
            m_IgnoreSelectionChanges = false;
            m_MouseDownForClick = false;
        }

        /// <summary>
        /// Records a delete before it happens: the model state is serialized through UndoState, the
        /// model indexes of the selected rows are kept in ascending order, and both go to
        /// m_UndoRedo. A clips grid showing the composite collection clears all stacks and records
        /// nothing.
        /// </summary>
        private void AddToUndoList_Delete()
        {
            List<int> undoRowIndexes = new List<int>();
            // Create undo states
            if (!IsPlaylist)    // Clips model
            {
                ClipsModel srcClips = GetItemsModel<ClipsModel>();
                if (srcClips == null && this.UsingCompositeCollection) // For some reason when pasting to a specific column in CompClips, my source list is null, but we really need to work with compclips.
                {
                    ClearUndoRedoStacks();
                    return; // Should not undo using the composite collection
                }

                List<ClipsModel> undoObjects = new List<ClipsModel> { srcClips };
                UndoState<ClipsModel>.Serialize(undoObjects);

                List<SelectedClip> selectedClips = DataGridUtils.GetSelectedClips(this, 0);
                if (selectedClips.Count > 0)
                {
                    foreach (var clip in selectedClips)
                    {
                        Int32 itemIndex = srcClips.IndexOf(clip.Clip);
                        undoRowIndexes.Add(itemIndex);
                        // Sorted after every add, so the list is ascending when it is handed over.
                        undoRowIndexes.Sort();
                    }
                }

                if (m_UndoRedo != null)
                {
                    m_UndoRedo.AddToUndoCollectionDelete(this, undoObjects, srcClips, undoRowIndexes, IsPlaylist);
                }
            }
            else   // Playlist model
            {
                PlaylistModel srcPlaylist = GetItemsModel<PlaylistModel>();
                // No entry is recorded when the model is not a PlaylistModel.
                if (srcPlaylist == null) { return; }

                List<PlaylistModel> undoObjects = new List<PlaylistModel> { srcPlaylist };
                UndoState<PlaylistModel>.Serialize(undoObjects);

                List<PlayListItem> selectedItems = DataGridUtils.GetSelectedPlaylistItems(this);
                if (selectedItems.Count > 0)
                {
                    foreach (var playlistItem in selectedItems)
                    {
                        Int32 itemIndex = srcPlaylist.IndexOf(playlistItem);
                        undoRowIndexes.Add(itemIndex);
                        undoRowIndexes.Sort();
                    }
                }

                if (m_UndoRedo != null)
                {
                    m_UndoRedo.AddToUndoCollectionDelete(this, undoObjects, srcPlaylist, undoRowIndexes, IsPlaylist);
                }
            }
        }
        /// <summary>
        /// Called twice around a paste: first to serialize the destination model before it changes,
        /// then to record the indexes of the selected rows, which are the rows just pasted. A
        /// composite destination is not an IList model of the cast type, so it records nothing.
        /// </summary>
        private void AddToUndoList_Paste(Boolean hasPasted, DragDropData data, DataGridRow row)
        {
            if (!IsPlaylist && data.IsPlaylistData) { return; }

            // Get model
            object dstList = GetItemsModel<object>();
            if (dstList == null) { return; }

            if (IsPlaylist)
            {
                List<PlaylistModel> undoObject = new List<PlaylistModel>();
                AddToUndoListOnPaste(undoObject, dstList as PlaylistModel, row, hasPasted);
            }
            else
            {
                List<ClipsModel> undoObject = new List<ClipsModel>();
                AddToUndoListOnPaste(undoObject, dstList as ClipsModel, row, hasPasted);
            }
        }
        /// <summary>
        /// Moves inside playlists or inside clips lists are recorded as moves; a drop of clips into
        /// a playlist is recorded as a paste into the playlist.
        /// </summary>
        private void AddToUndoList_Move(Boolean hasMoved, DragDropData data, DataGridRow row)
        {
            // Get model
            object dstList = GetItemsModel<object>();
            if (dstList == null) { return; }
            object srcList = (data.IsClipsData) ? ((object)data.SourceClips) : ((object)data.SourcePlaylist);

            if (IsPlaylist && data.IsPlaylistData)
            {
                List<PlaylistModel> undoObject = new List<PlaylistModel>();
                AddToUndoListOnMoving(undoObject, srcList as PlaylistModel, dstList as PlaylistModel, data.PlaylistData, hasMoved);
            }
            else if (!IsPlaylist && data.IsClipsData)
            {
                List<ClipsModel> undoObject = new List<ClipsModel>();
                AddToUndoListOnMoving(undoObject, srcList as ClipsModel, dstList as ClipsModel, data.ClipsData, hasMoved);
            }
            else
            {
                List<PlaylistModel> undoObject = new List<PlaylistModel>();
                AddToUndoListOnPaste(undoObject, dstList as PlaylistModel, row, hasMoved);
            }
        }
        /// <summary>
        /// Before the move it clears both index lists, serializes one model, or two when source and
        /// destination differ, and keeps the dragged rows' old indexes. After the move it keeps the
        /// new indexes of the selection, which TransferData set to the moved or copied rows, and
        /// adds the move entry.
        /// </summary>
        private void AddToUndoListOnMoving<M, T>(List<M> collection, M srcList, M dstList, List<DragDropItem<T>> items, Boolean hasMoved)
                                        where M : ObservableCollection<T>
                                        where T : class
        {
            Int32 itemIndex = -1;

            // When drag over inside the same ItemsSource we only need to store dstItemIndex source for the redo
            if (srcList == dstList)
            {
                // A move inside one list snapshots that list once.
                collection.Add(dstList);
            }
            else
            {
                collection.Add(srcList);
                collection.Add(dstList);
            }

            if (!hasMoved)
            {
                m_UndoRedo.UndoRowIndexes.Clear();
                m_UndoRedo.RedoRowIndexes.Clear();

                UndoState<M>.Serialize(collection);

                // Store row index before moving
                foreach (var item in items)
                {
                    // Old positions come from the source list; both index lists are kept in
                    // ascending order.
                    if (srcList != null && srcList.Contains(item.Item)) { itemIndex = srcList.IndexOf(item.Item); }
                    if (itemIndex >= 0)
                    {
                        m_UndoRedo.UndoRowIndexes.Add(itemIndex);
                        m_UndoRedo.UndoRowIndexes.Sort();
                    }
                }
            }
            else
            {
                if (IsPlaylist)
                {
                    // Store row index after moving
                    foreach (var item in DataGridUtils.GetSelectedPlaylistItems(this))
                    {
                        if (dstList.Contains(item as T)) { itemIndex = dstList.IndexOf(item as T); }

                        if (itemIndex >= 0)
                        {
                            m_UndoRedo.RedoRowIndexes.Add(itemIndex);
                            m_UndoRedo.RedoRowIndexes.Sort();
                        }
                    }
                }
                else
                {
                    // Store row index after moving
                    foreach (var item in DataGridUtils.GetSelectedClips(this, 0))
                    {
                        if (dstList.Contains(item.Clip as T)) { itemIndex = dstList.IndexOf(item.Clip as T); }

                        if (itemIndex >= 0)
                        {
                            m_UndoRedo.RedoRowIndexes.Add(itemIndex);
                            m_UndoRedo.RedoRowIndexes.Sort();
                        }
                    }
                }

                if (m_UndoRedo != null)
                {
                    m_UndoRedo.AddToUndoCollectionMove(this, collection, dstList, -1, IsPlaylist);
                }
            }
        }
        /// <summary>
        /// Works only when the model is an IList; the first call serializes it, and the second
        /// records the selected rows' indexes and the insertion index.
        /// </summary>
        private void AddToUndoListOnPaste<T>(List<T> collection, T model, DataGridRow row, Boolean hasPasted) where T : class
        {
            Int32 itemIndex = -1;
            List<Int32> undoRowIndexes = new List<int>();

            IList undoList = model as IList;
            if (undoList == null) { return; }
            collection.Add(model);

            if (!hasPasted)
            {
                UndoState<T>.Serialize(collection);
            }
            else
            {
                if (IsPlaylist)
                {
                    // Store row index after pasting
                    foreach (var item in DataGridUtils.GetSelectedPlaylistItems(this))
                    {
                        if (undoList.Contains(item)) { itemIndex = undoList.IndexOf(item); }
                        if (itemIndex >= 0) { undoRowIndexes.Add(itemIndex); }
                    }
                }
                else
                {
                    // Store row index after pasting
                    foreach (var item in DataGridUtils.GetSelectedClips(this, 0))
                    {
                        if (undoList.Contains(item.Clip)) { itemIndex = undoList.IndexOf(item.Clip); }
                        if (itemIndex >= 0) { undoRowIndexes.Add(itemIndex); }
                    }
                }

                // Insertion index matches the copy methods: the row after the target, or the
                // list's count when there was no target, measured after the paste.
                Int32 dropRowIndex = (row != null) ? undoList.IndexOf(row.Item) + 1 : undoList.Count;
                if (m_UndoRedo != null)
                {
                    m_UndoRedo.AddToUndoCollectionPaste(this, collection, model, undoRowIndexes, dropRowIndex, IsPlaylist);
                }
            }
        }

        /// <summary>
        /// Sends a named shortcut to the macro system, tagged with playlist or clipslist from
        /// IsPlaylist plus any extra key and value pairs; delete and playlist moves use it.
        /// </summary>
        private void SpoofShortcut(string shortcutName, Dictionary<string, object> extraArgs)
        {
            Shortcuts.ShortcutEventArgs events = new Shortcuts.ShortcutEventArgs();
            events.ShortcutName = shortcutName;
            events.SetValue("type", this.IsPlaylist ? "playlist" : "clipslist");
            if (extraArgs != null) { foreach (KeyValuePair<string, object> item in extraArgs) { events.SetValue(item.Key, item.Value); } }
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(events.ShortcutName, events);
        }
        #endregion

        #region Static handlers
        /// <summary>
        /// Forwarders for the class command bindings; they were registered for ReplayDataGrid, so
        /// each target is one and the call reaches that instance's handler.
        /// </summary>
        private static void OnCanExecuteCopy(Object target, CanExecuteRoutedEventArgs e) { ((ReplayDataGrid) target).OnCanExecuteCopy(e); }
        private static void OnExecutedCopy(Object target, ExecutedRoutedEventArgs e) { ((ReplayDataGrid) target).OnExecutedCopy(e); }
        private static void OnCanExecuteCut(Object target, CanExecuteRoutedEventArgs e) { ((ReplayDataGrid) target).OnCanExecuteCut(e); }
        private static void OnExecutedCut(Object target, ExecutedRoutedEventArgs e) { ((ReplayDataGrid) target).OnExecutedCut(e); }
        private static void OnCanExecutePaste(Object target, CanExecuteRoutedEventArgs e) { ((ReplayDataGrid) target).OnCanExecutePaste(e); }
        private static void OnExecutedPaste(Object target, ExecutedRoutedEventArgs e) { ((ReplayDataGrid) target).OnExecutedPaste(e); }
        #endregion
    }
}
