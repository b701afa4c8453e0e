/*
 * Helpers of the replay main window that tie a shared text box to the current cell of the clip and
 * playlist grids, drive tag-name editing in the tags panel, record undo values before cell edits,
 * and switch the clip list and playlist between a stacked and a dual layout.
 * BindUniversalTextToCurrentCell fills m_BoundDataGrid, m_BoundDataGridCell, m_BoundObject and
 * m_BoundColumnIndex. SaveClipslistColumnInfoStates, SavePlaylistColumnInfoStates and
 * ClearUniversalTextCellValidation read those fields later. ApplyUniversalTextBinding resets the
 * fields through ClearUniversalTextBinding, so BindUniversalTextToCurrentCell assigns them only
 * after calling it. Moves of clips by event ID are recorded in two passes of
 * AddToUndoList_EventID, one before the move and one after it.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xml.Linq;
using Model;
using Components;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Modules2.Replay.WPF;
using Modules2.Replay.WPF.UndoRedo;
using Components.UI.Ext.DataPoolExtension;
using Components.UI.Config;
using Components.UI.Publishing;
using Framework.Player;
using Model.Data;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Utilities;
using Utilities.XMLSerializer;
using Utilities.XML.XmlExtension;
using Components.UI.Ext.DialogExtension;

namespace Modules2.Replay.WPF
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Handles an event-ID edit made while search results are shown. The selected clips leave
        /// the current search collection and go to dstClips, and the grid selection and focus
        /// follow them.
        /// </summary>
        private void OnSearchClipEventIDChanged(ClipsModel dstClips, Clip changedClip, ReplayDataGrid dg, int changedColumn)
        {
            CompositeCollectionEx<ClipsModel, Clip> col = GetCurrentSearchCollection();
            // Without search results nothing is moved or refocused.
            if (col == null || col.Count == 0)
                return;
            var selectedClips  = DataGridUtils.GetSelectedClips(dg);
            // The whole selection is removed from the search collection before anything is added
            // to dstClips.
            foreach (SelectedClip item in selectedClips)
                col.Remove(item.Clip);
            // The edited clip is added only when something is selected. With an empty selection
            // nothing is added, but the method still goes on to reselect and focus.
            if (selectedClips.Count > 0)
                dstClips.Add(changedClip);
            foreach (SelectedClip item in selectedClips)
                if(item.Clip != changedClip)
                    dstClips.Add(item.Clip);
            // The selection order matches the insertion order: the edited clip comes first, then
            // the others as they were selected. For example, selection [A, B, C] with B edited
            // gives [B, A, C].
            List<Clip> list = selectedClips.Where(item => item.Clip != changedClip).Select(item=>item.Clip).ToList();
            list.Insert(0, changedClip);
            dg.SelectAndFocusCells(list, true, 0);
            // For a negative ID, IDs in dstClips are resynchronised from the edited clip's index
            // over a span equal to the selection size. Otherwise the grid is rearranged out of
            // search mode and laid out again before the cell lookup below.
            if (changedClip.ID < 0)
            {
                var index = dstClips.IndexOf(changedClip);
                dstClips.ReSyncID(index, selectedClips.Count);
            }
            else
            {
                RearrangeClipItemsFromSearchMode(dstClips, dg);
                dg.UpdateLayout();
            }
            // The found cell becomes the tracked bound cell, which later validation clearing and
            // playlist undo read. Focus is skipped when no cell is found.
            m_BoundDataGridCell = DataGridUtils.GetCell(dg, changedClip, changedColumn);
            if (m_BoundDataGridCell != null)
                m_BoundDataGridCell.Focus();

        }
        /// <summary>
        /// Points UniversalTextBox at a cell value. With no binding, a TextSlider or TextBlock
        /// becomes its own source through its Text property; any other element with no binding
        /// leaves the box unbound. DataContext is set to context, so a path-only binding resolves
        /// against that item.
        /// </summary>
        private void ApplyUniversalTextBinding(FrameworkElement element, BindingBase binding, Object context, bool isReadOnly)
        {
            Object data = null;
            String elementProperty = String.Empty;
            if (binding == null && (element as TextSlider != null || element as TextBlock != null))
            {
                data = element;
                elementProperty = "Text";
            }
            // With the Explicit trigger, edits in the box reach the source only when UpdateSource
            // is called. The binding is TwoWay only when the value is editable.
            if (data != null)
                binding = new Binding(elementProperty)
                {
                    Source = data,
                    Mode = isReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.Explicit
                };
            else if (isReadOnly && binding is Binding)
            {
                // For read-only values, a plain Binding is rebuilt from its path alone in OneWay
                // mode, so its source, converter and other settings are dropped. A MultiBinding
                // passes through unchanged.
                var copy = binding as Binding;
                binding = new Binding()
                {
                    Path = copy.Path,
                    Mode = (isReadOnly ? BindingMode.OneWay : copy.Mode)
                };
            }
            // Clearing first removes the old binding and its validation error, and it also resets
            // the m_Bound fields.
            ClearUniversalTextBinding();
            
            // A null binding leaves the box unbound, with its previous DataContext and IsReadOnly
            // kept.
            if (binding != null)
            {
                BindingOperations.SetBinding(UniversalTextBox, ComboBox.TextProperty, binding);
                UniversalTextBox.DataContext = context;
                UniversalTextBox.IsReadOnly = isReadOnly;
            }
        }

        /// <summary>
        /// Validation errors on either a single binding or a multi-binding are cleared before the
        /// binding is removed. The tracked grid, cell and item then become null, and the column
        /// index becomes -1.
        /// </summary>
        private void ClearUniversalTextBinding()
        {
            BindingExpressionBase expression = BindingOperations.GetBindingExpression(UniversalTextBox, ComboBox.TextProperty);
            if (expression == null)
                expression = BindingOperations.GetMultiBindingExpression(UniversalTextBox, ComboBox.TextProperty);
            if(expression != null)
                Validation.ClearInvalid(expression);
            BindingOperations.ClearBinding(UniversalTextBox, ComboBox.TextProperty);
            m_BoundDataGrid = null;
            m_BoundDataGridCell = null;
            m_BoundObject = null;
            m_BoundColumnIndex = -1;
        }
        
        /// <summary>
        /// Binds the universal text box to dg's current cell. When no cell is current, nothing
        /// changes and any earlier binding stays. Other column types, template cells that cannot be
        /// found, and template cells with no TextSlider or TextBlock all end in
        /// ClearUniversalTextBinding.
        /// </summary>
        private void BindUniversalTextToCurrentCell(DataGrid dg)
        {
            bool success = false;
            DataGridCell activeCell = null;
            if (!dg.CurrentCell.IsValid)
                success = true;
            else if (dg.CurrentCell.Column is DataGridBoundColumn)
            {
                // Bound columns use the column binding with the row item as context. No cell is
                // looked up, so activeCell stays null.
                DataGridBoundColumn boundCol = dg.CurrentCell.Column as DataGridBoundColumn;
                ApplyUniversalTextBinding(null, boundCol.Binding, dg.CurrentCell.Item, boundCol.IsReadOnly);
                success = true;
            }
            else if (dg.CurrentCell.Column is DataGridTemplateColumn)
            {
                // A template cell is found by display index. Its value comes from the first
                // TextSlider inside it, or else the first TextBlock.
                DataGridCell cell = DataGridUtils.GetCell(dg, dg.CurrentCell.Item as object, dg.CurrentCell.Column.DisplayIndex);
                if (cell != null)
                {
                    FrameworkElement owner = null;
                    DependencyProperty ownerProp = null;
                    if (UiUtils.GetVisualChild<TextSlider>(cell) is TextSlider slider)
                    {
                        owner = slider;
                        ownerProp = TextSlider.TextProperty;
                    }
                    else if (UiUtils.GetVisualChild<TextBlock>(cell) is TextBlock block)
                    {
                        owner = block;
                        ownerProp = TextBlock.TextProperty;
                    }
                    if (owner is TextSlider)
                    {
                        //Data binding
                        var expression = owner.GetBindingExpression(ownerProp);
                        // A bound slider lends its binding and its data item. An unbound slider is
                        // mirrored through its own Text.
                        if (expression != null)
                        {
                            ApplyUniversalTextBinding(null, expression.ParentBinding, expression.DataItem, dg.CurrentCell.Column.IsReadOnly);
                        }
                        else
                        {
                            ApplyUniversalTextBinding((TextSlider)owner, null, null, dg.CurrentCell.Column.IsReadOnly);
                        }
                        success = true;
                    }
                    else if (owner is TextBlock)
                    {
                        //Data binding
                        var expression = System.Windows.Data.BindingOperations.GetMultiBindingExpression(owner, ownerProp);
                        // Only a MultiBinding on the TextBlock is picked up, paired with the row
                        // item. A block with a single binding or none is mirrored through its own
                        // Text.
                        if (expression != null)
                        {
                            ApplyUniversalTextBinding(null, expression.ParentMultiBinding, dg.CurrentCell.Item as object, dg.CurrentCell.Column.IsReadOnly);
                        }
                        else
                        {
                            ApplyUniversalTextBinding((TextBlock)owner, null, null, dg.CurrentCell.Column.IsReadOnly);
                        }
                        success = true;
                    }
                    activeCell = cell;
                }
            }

            // The fields are written after ApplyUniversalTextBinding has cleared them. On failure
            // they are cleared again below.
            if (dg.CurrentCell.IsValid)
            {
                m_BoundDataGrid = dg;
                m_BoundDataGridCell = activeCell;
                m_BoundObject = dg.CurrentCell.Item;
                m_BoundColumnIndex = dg.CurrentCell.Column.DisplayIndex;
            }
            if (!success)
            {
                ClearUniversalTextBinding();
            }
        }
        
        /// <summary>
        /// Clears validation errors on the control inside the bound cell. For a slider its Value
        /// property is checked, not Text; for a block its Text. A missing cell, control or binding
        /// returns without doing anything.
        /// </summary>
        private void ClearUniversalTextCellValidation()
        {
            if (m_BoundDataGridCell == null)
                return;
            FrameworkElement owner = null;
            DependencyProperty ownerProp = null;
            if (UiUtils.GetVisualChild<TextSlider>(m_BoundDataGridCell) is TextSlider slider)
            {
                owner = slider;
                ownerProp = TextSlider.ValueProperty;
            }
            else if (UiUtils.GetVisualChild<TextBlock>(m_BoundDataGridCell) is TextBlock block)
            {
                owner = block;
                ownerProp = TextBlock.TextProperty;
            }
            if (owner == null)
                return;
            //Data binding
            BindingExpressionBase expression = owner.GetBindingExpression(ownerProp);
            if (expression == null)
                expression = BindingOperations.GetMultiBindingExpression(owner, ownerProp);
            if (expression == null)
                return;
            Validation.ClearInvalid(expression);
        }
        
        /// <summary>
        /// Keeps the entered text newest-first: each entry goes to index 0, and once the list holds
        /// more than ten, the last (oldest) entry is dropped. Null or empty text is ignored.
        /// </summary>
        void AddToTextEntries(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            if (m_UniversalTextEntries != null && m_UniversalTextEntries.Count >= 0)
            {
                m_UniversalTextEntries.Insert(0, text);
            }

            if (m_UniversalTextEntries.Count > 10)
                m_UniversalTextEntries.RemoveAt(m_UniversalTextEntries.Count - 1);
        }
        
        /// <summary>
        /// Restores the selected tag's stored name into a box whose name ends in "Text", which
        /// discards the typed edit. Other boxes are left alone.
        /// </summary>
        void TagsExitDisplayNameEditMode(TextBox textBox, bool IsEscPressed)
        {
            if (!textBox.Name.EndsWith("Text"))
                return;
            textBox.Text = m_current_tag[TagsSelectedIndex].Name;
        }
        
        /// <summary>
        /// While the tags view is editing, moves editing forward when IsTabPressed is true and
        /// backward otherwise. Going past either end sets the index to the last tag and returns
        /// without an edit. With five tags, stepping forward at index 4 or back at index 0 both
        /// leave index 4 with no box focused.
        /// </summary>
        void TagsTabKeyPressed(TextBox textBox, bool IsTabPressed)
        {
            if (textBox == null || !TagsView.IsEditing)
                return;
            // A box that is not inside an EditableListView is ignored.
            EditableListView listView = UiUtils.GetVisualParent<EditableListView>(textBox);
            if (listView == null)
                return;

            if (IsTabPressed)
                TagsSelectedIndex += 1;
            else
                TagsSelectedIndex -= 1;
            if (TagsSelectedIndex < 0 || TagsSelectedIndex > m_current_tag.Count - 1)
            {
                TagsSelectedIndex = m_current_tag.Count - 1;
                return;
            }
            TagsEnterDisplayNameEditMode(listView);
        }
        
        /// <summary>
        /// Starts editing the tag at TagsSelectedIndex. A container that has not been generated
        /// ends the call. The item is selected and a layout pass is forced before the
        /// ContentPresenter and the named box in its template are looked up. The box then gets
        /// focus, its text is selected and IsEditingTags is set.
        /// </summary>
        void TagsEnterDisplayNameEditMode(EditableListView listView)
        {
            if (listView != null)
            {
                TagItem tagItem = CurrentTag[TagsSelectedIndex];
                if (tagItem == null)
                    return;
                ListViewItem listViewItem = listView.ItemContainerGenerator.ContainerFromItem(tagItem) as ListViewItem;
                if (listViewItem == null)
                    return;
                listViewItem.IsSelected = true;
                listView.UpdateLayout();
                ContentPresenter myContentPresenter = UiUtils.GetVisualChild<ContentPresenter>(listViewItem);
                if (myContentPresenter == null)
                    return;
                if (listViewItem.IsSelected)
                {
                    DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                    if (myDataTemplate == null)
                        return;
                    TextBox textBox = (TextBox)myDataTemplate.FindName("TagsDisplayNameText", myContentPresenter);
                    if (textBox != null)
                    {
                        textBox.Focus();
                        textBox.SelectAll();
                        IsEditingTags = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Re-enters editing at index 1, the second tag.
        /// </summary>
        void SetEntryForTags()
        {
            TagsSelectedIndex = 1;
            TagsEnterDisplayNameEditMode(TagsView);
        }
        
        /// <summary>
        /// Returns the column-number header items, up to the panel's Columns count and never past
        /// its child count. Null means the panel is not in the visual tree. Children that are not a
        /// ListViewItem become null entries.
        /// </summary>
        List<ListViewItem> GetActiveTagsColumnNumbers()
        {
            UniformGrid gridTagColumns = UiUtils.GetVisualChild<UniformGrid>(TagsColumnNumbers);
            if (gridTagColumns == null)
                return null;
            List<ListViewItem> tagsColumns = new List<ListViewItem>();
            for (int col = 0; col < gridTagColumns.Columns; col++)
            {
                if (col < gridTagColumns.Children.Count)
                    tagsColumns.Add(gridTagColumns.Children[col] as ListViewItem);
            }
            return tagsColumns;
        }
        
        /// <summary>
        /// Same as the column version, but for the row-number strip, bounded by the panel's Rows
        /// count.
        /// </summary>
        List<ListViewItem> GetActiveTagsRowNumbers()
        {
            UniformGrid gridTagRows = UiUtils.GetVisualChild<UniformGrid>(TagsRowNumbers);
            if (gridTagRows == null)
                return null;
            List<ListViewItem> tagsRows = new List<ListViewItem>();
            for (int row = 0; row < gridTagRows.Rows; row++)
            {
                if (row < gridTagRows.Children.Count)
                    tagsRows.Add(gridTagRows.Children[row] as ListViewItem);
            }
            return tagsRows;
        }
        
        /// <summary>
        /// Both the start and the length of the slice come from the panel's Rows count: with Rows =
        /// 4, rowNumber 2 gives indices 8 to 11. Indices past the last child are skipped, so a
        /// slice can be short or empty.
        /// </summary>
        List<ListViewItem> GetTagElementsAtRow(Int32 rowNumber)
        {
            UniformGrid gridTags = UiUtils.GetVisualChild<UniformGrid>(TagsView);
            if (gridTags == null)
                return null;
            List<ListViewItem> tagChildren = new List<ListViewItem>();
            Int32 startPosition  = rowNumber * gridTags.Rows;
            Int32 stopPosition = startPosition + gridTags.Rows;
            for (int ndx = startPosition; ndx < stopPosition; ndx++)
            {
                if (ndx < gridTags.Children.Count)
                    tagChildren.Add(gridTags.Children[ndx] as ListViewItem);
            }
            return tagChildren;
        }
        
        /// <summary>
        /// While tagging, highlighting is removed, queued digits are dropped, and highlighting is
        /// then reapplied from that cleared state.
        /// </summary>
        void RefreshActiveTagsUI()
        {
            if (m_controller_main.ControlSurface.IsTagging)
            {
                ResetTagsHighlighting();
                m_controller_main.ControlSurface.ClearTagsDigitQueue();
                SetTagsHighlighting();
            }
            if (IsEditingTags)
                SetEntryForTags();
        }
        
        void RestoreToTagsDefaultRows()
        {
            TagsExpanderRow.Height = m_TagRowHeight;
        }
        
        /// <summary>
        /// Opens the media browser for clips, stills and audio with multiple selection. Chosen
        /// assets go to the current playlist when isPlaylist is true, otherwise to the current
        /// clips list.
        /// </summary>
        void ShowWindowsFileBrowser(bool isPlaylist)
        {
            MediaBrowser parameters = new MediaBrowser(this) { AllowMultiple = true, Clips = true, Stills = true, Audio = true };
            // All three options are set, so Media, Image and Audio are all requested. Masking with
            // the complement of zero keeps every bit.
            DirectoryProperties.ShortcutType shortcutTypes = 0;
            if (parameters.Clips)
                shortcutTypes |= DirectoryProperties.ShortcutType.Media;
            if (parameters.Stills)
                shortcutTypes |= DirectoryProperties.ShortcutType.Image;
            if (parameters.Audio)
                shortcutTypes |= DirectoryProperties.ShortcutType.Audio;
            if (shortcutTypes != 0)
                shortcutTypes = shortcutTypes & ~(DirectoryProperties.ShortcutType)0;
            SelectionMode selectionMode = parameters.AllowMultiple ? SelectionMode.Multiple : SelectionMode.Single;
            XDFileBrowserController controller = new XDFileBrowserController();
            // The handler is attached before the browser opens. An error is posted as a fault
            // notification, yet any returned assets are still imported.
            controller.FileBrowserFinished += (s, ee) =>
            {
                if (!string.IsNullOrEmpty(ee.Error))
                {
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Fault);
                }
                if (ee.ListOfAssets.Count() > 0)
                {
                    if (isPlaylist)
                    {
                        GetCurrentPlaylistModel().import_clips(ee.ListOfAssets, false);
                        return;
                    }
                    GetCurrentClipsModel().import_clips(ee.ListOfAssets, false);
                }
            };
            controller.OpenFileBrowser(this, selectionMode, shortcutTypes, shortcutTypes);

            if (this != null)
            {
                // Brings this window back to the front after the browser call.
                this.Activate();
            }
        }
        
        /// <summary>
        /// Rebuilds the control-surface bookmark queue from the session. A missing or unparsable
        /// BookMarkCount leaves the count at zero and the queue untouched. A count of 3 reads nodes
        /// BookMarkIndex0 to BookMarkIndex2.
        /// </summary>
        void SetUpBookMarks()
        {
            if (m_controller_main.ControlSurface != null)
            {
                Int32 count = 0;
                String nodeVal;
                string bookMarkCountStr = SessionHandler.GetSessionHandler().GetAttribute("BookMarkCount", "BookMark");
                if (!String.IsNullOrEmpty(bookMarkCountStr))
                    Int32.TryParse(bookMarkCountStr, out count);
                if (count > 0)
                {
                    m_controller_main.ControlSurface.m_BookMarkQueue = new List<Double>(count);
                    for (Int32 i = 0; i < count; i++)
                    {
                        nodeVal = SessionHandler.GetSessionHandler().GetAttribute("BookMarkTime", String.Format("BookMarkIndex{0}", i));
                        m_controller_main.ControlSurface.m_BookMarkQueue.Add(Convert.ToDouble(nodeVal));
                    }
                    // A negative index is moved to the last bookmark; three bookmarks give index
                    // 2.
                    if (m_controller_main.ControlSurface.m_BookMarkIndex < 0)
                        m_controller_main.ControlSurface.m_BookMarkIndex = m_controller_main.ControlSurface.m_BookMarkQueue.Count - 1;
                }
            }
        }
        
        /// <summary>
        /// Returns false for the arrow keys, Tab, both Shift keys, Return, Escape and Delete, and
        /// true for every other key.
        /// </summary>
        Boolean IsKeyPressValid(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down ||
                e.Key == Key.Right || e.Key == Key.Left ||
                e.Key == Key.Tab || e.Key == Key.LeftShift ||
                e.Key == Key.RightShift || e.Key == Key.Return ||
                e.Key == Key.Escape || e.Key == Key.Delete)
                return false;
            else
                return true;
        }
        
        /// <summary>
        /// Snaps the tags pane down to a whole number of default rows, using the height cut to an
        /// integer. A height of 130 with a row height of 24 leaves 10, so the pane becomes 120,
        /// which is five rows. Heights that are already a multiple return without saving a restore
        /// position.
        /// </summary>
        void SnapTagsGridSpitterToDefaultPixels()
        {
            Double DefaultTagRowHeight, mod;
            DefaultTagRowHeight = (Resources["double_DefaultHeightofTagRow"] as Double?) ?? default(Double);
            mod = ((Int32)TagsExpanderRow.Height.Value) % DefaultTagRowHeight;
            if (mod == 0)
                return;

            // Within 10 pixels of MaxHeight, the pane snaps up to MaxHeight instead.
            if (TagsExpanderRow.Height.Value > (TagsExpanderRow.MaxHeight - 10))
                TagsExpanderRow.Height = new GridLength(TagsExpanderRow.MaxHeight);
            else
                TagsExpanderRow.Height = new GridLength(TagsExpanderRow.Height.Value - mod);

            // The snapped height is kept as the pane's restore position.
            m_TagsPaneRestorePos = TagsExpanderRow.Height;
        }
        
        /// <summary>
        /// Records undo entries holding the current values of the edited clip-list cells. The
        /// column comes from m_BoundColumnIndex.
        /// </summary>
        void SaveClipslistColumnInfoStates(ReplayDataGrid dg)
        {
            String propertyName = String.Empty;
            int emptyTCIndex = -1;
            object oldVal = null;
            UndoRedoBatch<ClipsModel> undoOperations = null;
            // This flag reads the Shift modifier. When it is set, every angle is recorded and the
            // entries are always batched.
            bool isCtrlPressed = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift);
            object changedItem = m_BoundObject;
            int changedColumn = m_BoundColumnIndex;
            List<SelectedClip> selectedClips = DataGridUtils.GetSelectedClips(dg, m_clip_column_offset_media);
            if (selectedClips.Count == 0)
                return;
            // With several cells or the modifier, all entries share one UndoRedoBatch.
            if ((dg.SelectedCells.Count > 1) || isCtrlPressed)
                undoOperations = new UndoRedoBatch<ClipsModel>();

            ClipsModel srcClips = GetCurrentClipsModel();
            foreach (SelectedClip sc in selectedClips)
            {
                Clip destClip = sc.Clip;
                switch (changedColumn)
                {
                    // Event-ID edits go to the before-move pass of AddToUndoList_EventID and leave
                    // the method at once. No property entries and no selection state are saved.
                    case 0:
                        AddToUndoList_EventID(dg, false);
                        return;
                    case 1:
                        propertyName = "InTC";
                        break;
                    case 2:
                        propertyName = "OutTC";
                        break;
                    case 3:
                        propertyName = "Duration";
                        break;
                    default:
                        // Columns past 3 are angle aliases. With the modifier, indices 0 to
                        // ms_max_inputs - 1 are recorded, for example 0 to 3 when that value is 4;
                        // otherwise only the clip's selected angles are recorded.
                        propertyName = "Aliases";
                        List<int> ChangedCells = new List<int>();
                        if (isCtrlPressed)
                        {
                            ChangedCells.AddRange(Enumerable.Range(1, global::Model.Clip.ms_max_inputs).Select(x => x - 1));
                        }
                        else
                        {
                            ChangedCells.AddRange(sc.Angles);
                        }

                        foreach (int ndxChangedCell in ChangedCells)
                        {
                            oldVal = GetPropertyValue(destClip, propertyName, ndxChangedCell);
                            // A null old value ends the whole method, skipping the remaining clips
                            // and the selection save.
                            if (oldVal == null)
                                return;
                            // IndexOf gives -1 for a clip that is not in the current clips model.
                            emptyTCIndex = srcClips.IndexOf(destClip);
                            m_UndoRedo.AddToUndoProperties<ClipsModel>(dg, emptyTCIndex, propertyName, oldVal, ndxChangedCell, srcClips, undoOperations);
                        }
                        break;
                }
                // For the time columns, changedColumn is passed but not used as an index, because
                // only Aliases is indexed.
                if (propertyName != "Aliases")
                {
                    oldVal = GetPropertyValue(destClip, propertyName, changedColumn);
                    if (oldVal == null)
                        return;
                    emptyTCIndex = srcClips.IndexOf(destClip);
                    m_UndoRedo.AddToUndoProperties<ClipsModel>(dg, emptyTCIndex, propertyName, oldVal, changedColumn, srcClips, undoOperations);
                }
            }
            // The clip list saves its selection with true; the playlist below passes false.
            _selectionInfoList = dg.SaveSelectionState(true);
        }
        
        /// <summary>
        /// Playlist version: records the current value of the edited column for each selected item.
        /// The cell is the tracked one, or else it is looked up from the tracked item and column.
        /// Only editable columns are recorded, and a batch is used only when several cells are
        /// selected.
        /// </summary>
        void SavePlaylistColumnInfoStates(ReplayDataGrid dg)
        {
            String propertyName = String.Empty;
            int emptyTCIndex = -1;
            object oldVal = null;
            UndoRedoBatch<PlaylistModel> undoOperations = null;
            PlayListItem changedPlEntry = m_BoundObject as PlayListItem;
            int changedColumn = m_BoundColumnIndex;
            DataGridCell changedPlCell = m_BoundDataGridCell ?? DataGridUtils.GetCell(dg, changedPlEntry, changedColumn);
            List<PlayListItem> selectedPlaylistItems = DataGridUtils.GetSelectedPlaylistItems(dg);
            if (selectedPlaylistItems.Count == 0)
                return;

            if (dg.SelectedCells.Count > 1)
                undoOperations = new UndoRedoBatch<PlaylistModel>();
            
            PlaylistModel srcPlaylist = GetCurrentPlaylistModel();
            foreach (PlayListItem pli in selectedPlaylistItems)
            {
                PlayListItem destPL = pli;
                switch (changedColumn)
                {
                    case 1:
                        propertyName = "Name";
                        break;
                    case 2:
                        propertyName = "FrontAudioVolume";
                        break;
                    case 3:
                        propertyName = "RearAudioVolume";
                        break;
                    case 4:
                        propertyName = "InTimecode";
                        break;
                    case 5:
                        propertyName = "Duration";
                        break;
                    case 6:
                        propertyName = "Speed";
                        break;
                    // Columns 7 and 9 both map to TransitionDuration.
                    case 7:
                    case 9:
                        propertyName = "TransitionDuration";
                        break;
                    // Column 0 and unlisted columns leave the name empty. No property matches an
                    // empty name, so the lookup returns null and the method exits before saving
                    // the selection.
                    case 0:
                    default:
                        break;
                }
                if (changedPlCell.Column.IsReadOnly == false)
                {
                    oldVal = GetPropertyValue(destPL, propertyName, changedColumn);
                    if (oldVal == null)
                        return;
                    emptyTCIndex = srcPlaylist.IndexOf(destPL);
                    m_UndoRedo.AddToUndoProperties<PlaylistModel>(dg, emptyTCIndex, propertyName, oldVal, changedColumn, srcPlaylist, undoOperations);
                }
            }
            _selectionInfoList = dg.SaveSelectionState(false);
        }
        /// <summary>
        /// Reads propertyName by reflection and returns null when the type has no such property or
        /// when the value is null; callers treat both the same. Aliases is read through its
        /// collection's Item indexer with changedColumn as the index. For that, the Aliases type
        /// must be generic and expose exactly one indexer, or the lookups throw.
        /// </summary>
        object GetPropertyValue(Object item, String propertyName, int changedColumn)
        {
            object[] indexParam = null;
            object oldVal = null;
            int ndxChanged = changedColumn;
            if (propertyName.Contains("Aliases"))
            {
                indexParam = new object[] { ndxChanged };
            }
            PropertyInfo propInfo = item.GetType().GetProperty(propertyName);
            if (null == propInfo)
                return null;
            if (indexParam == null)
            {
                var myType = propInfo.PropertyType;
            }
            else
            {
                var myType = propInfo.PropertyType.GetGenericArguments()[0];
            }

            if (propInfo != null)
            {
                if (indexParam == null)
                    oldVal = item.GetType().GetProperty(propertyName).GetValue(item, null);
                else
                {
                    var indexProp = propInfo.PropertyType.GetProperties().Single(p => p.GetIndexParameters().Length != 0);
                    var coll = propInfo.GetValue(item, null);
                    oldVal = coll.GetType().GetProperty("Item").GetValue(coll, indexParam);
                }

            }
            return oldVal;
        }
        /// <summary>
        /// The target list is the digit at the start of the newest universal text entry: "3"
        /// selects Clips[3], and a leading non-digit returns at once. With hasChanged false, the
        /// current clips list is the source, both models are serialized and the source row indexes
        /// are kept for undo. With hasChanged true, the source is the list at m_LastActiveClipsTab,
        /// the target row indexes are kept for redo, and a move entry is added.
        /// </summary>
        void AddToUndoList_EventID(ReplayDataGrid dg, bool hasChanged)
        {
            List<SelectedClip> selectedClips = null;
            int destClipIndex = -1;
            IList SourceClips = null;
            List<ClipsModel> List_ClipsModel = new List<ClipsModel>();
            String newVal = UniversalTextEntries.First() as string;
            if (String.IsNullOrEmpty(newVal))
                return;
            int destTag = (int)char.GetNumericValue(newVal, 0);
            if (destTag < 0)
                return;
            if (hasChanged)
                SourceClips = m_main_model.Clips[m_LastActiveClipsTab];
            else
                SourceClips = GetCurrentClipsModel();
            ClipsModel destClips = m_main_model.Clips[destTag];
            if (SourceClips == null || destClips == null)
                return;
            // When source and target are the same model, it is listed and serialized only once.
            if (SourceClips == destClips)
            {
                List_ClipsModel.Add((ClipsModel)SourceClips);
            }
            else
            {
                List_ClipsModel.Add(SourceClips as ClipsModel);
                List_ClipsModel.Add(destClips);
            }
            selectedClips = DataGridUtils.GetSelectedClips(dg);
            if (selectedClips.Count == 0)
                return;
            if (!hasChanged)
            {
                // Both index lists are emptied at the start of the before-move pass.
                m_UndoRedo.UndoRowIndexes.Clear();
                m_UndoRedo.RedoRowIndexes.Clear();
                //serialize the clips models and use them to undo moved clips.
                UndoState<ClipsModel>.Serialize(List_ClipsModel);
                foreach (SelectedClip item in selectedClips)
                {
                    if (SourceClips.Contains(item.Clip))
                        destClipIndex = SourceClips.IndexOf(item.Clip);
                    if (destClipIndex >= 0)
                    {
                        m_UndoRedo.UndoRowIndexes.Add(destClipIndex);
                        // Sorting after each add keeps the row indexes in ascending order.
                        m_UndoRedo.UndoRowIndexes.Sort();
                    }
                }
            }
            else
            {
                // The target's ID becomes the last active clips tab, which the next after-move
                // pass uses as its source.
                m_LastActiveClipsTab = destClips.ID;
                foreach (SelectedClip item in selectedClips)
                {
                    if (destClips.Contains(item.Clip))
                        destClipIndex = destClips.IndexOf(item.Clip);
                    if (destClipIndex >= 0)
                    {
                        m_UndoRedo.RedoRowIndexes.Add(destClipIndex);
                        m_UndoRedo.RedoRowIndexes.Sort();
                    }
                }
                if (m_UndoRedo != null)
                    m_UndoRedo.AddToUndoCollectionMove<ClipsModel>(dg, List_ClipsModel, destClips);

            }
        }

        /// <summary>
        /// Switches between the dual layout, where the clip list and playlist overlap and one sits
        /// on top, and the stacked layout. In dual mode, clips output raises the clip list and
        /// shows an enabled angle preview. Playlist output raises the playlist, hides the preview
        /// and labels the splitter for the playlist.
        /// </summary>
        void SetDualDisplayMode()
        {
            TextBlock splitter = UiUtils.GetVisualChild<TextBlock>(ClipsList_GridSplitter);
            if (IsDualModeOn)
            {
                Tabs_Search_CL_config_grid.ColumnDefinitions.Clear();
                for (int i = 0; i < 3; i++)
                {
                    ColumnDefinition newCol = new ColumnDefinition();
                    Tabs_Search_CL_config_grid.ColumnDefinitions.Add(newCol);
                }
                
                OutputModel.Mode mode = GetCurrentOutputActiveMode();
                if (mode == OutputModel.Mode.eClips)
                {
                    Panel.SetZIndex(ClipList_Transport_Grid, 1); //Clips should be on top
                    Panel.SetZIndex(Playlist, 0);  //playlist should go to back
                    if (ShowAnglePreview.IsChecked == true)
                        AnglePreview_Content_grid.Visibility = Visibility.Visible;
                }
                else if(mode == OutputModel.Mode.ePlaylist)
                {
                    Panel.SetZIndex(ClipList_Transport_Grid, 0);
                    Panel.SetZIndex(Playlist, 1);
                    if (ShowAnglePreview.IsChecked == true)
                        AnglePreview_Content_grid.Visibility = Visibility.Hidden;
                    if (splitter != null)
                        splitter.Text = Resources["txt_PLDefaultDualModeGridSplitterName"] as string;
                }
                else
                {
                    //we have to figure out which one has the higher zIndex and then bring it front OR place Ciplist at higher index
                    int zPlaylist = Panel.GetZIndex(Playlist);
                    int zClipsList = Panel.GetZIndex(ClipList_Transport_Grid);
                    // Equal z-indexes give no winner, so the clip list is raised to
                    // Int32.MaxValue. The preview then shows only when the clip list is on top;
                    // otherwise it is collapsed.
                    if (zClipsList == zPlaylist)
                    {
                        Panel.SetZIndex(ClipList_Transport_Grid, Int32.MaxValue);
                        zClipsList = Panel.GetZIndex(ClipList_Transport_Grid);
                    }
                    if (ShowAnglePreview.IsChecked == true)
                        AnglePreview_Content_grid.Visibility = (zClipsList > zPlaylist) ? Visibility.Visible : Visibility.Collapsed;
                    if (zPlaylist > zClipsList && splitter != null)
                    {
                        splitter.Text = Resources["txt_PLDefaultDualModeGridSplitterName"] as string;
                    }
                }
                // The dual layout puts the playlist in row 2 across two rows and its tab in the
                // third column with a -420 left margin. The playlist splitter is collapsed.
                Grid.SetRow(Playlist, 2);
                Grid.SetColumn(PlaylistTab, 2);
                Search_CLConfig_stack.HorizontalAlignment = HorizontalAlignment.Left;
                PlaylistTab.Margin = new Thickness(-420, 0, 0, -2);
                ClipsTab.Margin = new Thickness(0, 0, 0, -1); //just to blend them nicely
                Playlist_TitleBar.Margin = new Thickness(0, 1, 0, 0); //just to push the icon title to be ok vertically
                Grid.SetRowSpan(ClipList_Transport_Grid, 2);
                Grid.SetRowSpan(Playlist, 2);
                PlayList_GridSplitter.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The stacked layout has two columns, one taking the remaining width and one 248
                // pixels wide. The playlist returns to row 3 with single-row spans and its tab to
                // the first column, and the splitter is shown and labelled for the clip list.
                Tabs_Search_CL_config_grid.ColumnDefinitions.Clear();
                for (int i = 0; i < 2; i++)
                {
                    ColumnDefinition newCol = new ColumnDefinition();
                    Tabs_Search_CL_config_grid.ColumnDefinitions.Add(newCol);
                }
                Tabs_Search_CL_config_grid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                Tabs_Search_CL_config_grid.ColumnDefinitions[1].Width = new GridLength(248, GridUnitType.Pixel);
                // The preview is shown again only when it is enabled and not currently visible.
                if (ShowAnglePreview.IsChecked == true && AnglePreview_Content_grid.IsVisible == false)
                    AnglePreview_Content_grid.Visibility = Visibility.Visible;
                Grid.SetRow(Playlist, 3);
                Grid.SetColumn(PlaylistTab, 0);
                Grid.SetRowSpan(ClipList_Transport_Grid, 1);
                Grid.SetRowSpan(Playlist, 1);
                Search_CLConfig_stack.HorizontalAlignment = HorizontalAlignment.Right;
                PlaylistTab.Margin = new Thickness(0, 0, 0, -2);
                ClipsTab.Margin = new Thickness(0, 0, 0, -1); //just to blend them nicely
                PlayList_GridSplitter.Visibility = Visibility.Visible;
                if (splitter != null)
                    splitter.Text = Resources["txt_CLDefaultDualModeGridSplitterName"] as string;
            }
        }

    }
}
