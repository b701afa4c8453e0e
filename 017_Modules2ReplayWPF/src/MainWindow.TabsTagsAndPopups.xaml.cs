/*
 * Event handlers for the main window's tab strips, universal text entry, tags pane, video
 * configuration popups and playlist transition speed menu. Each handler checks the sender's type
 * and returns early when it or a visual or logical parent it needs is missing. Changes made in the
 * UI are often mirrored to the macro engine by building a ShortcutEventArgs with a shortcut name
 * and values and passing it to Shortcuts.GetShortcuts(). The per-output spreadsheets are indexed
 * by m_main_model.ActiveOutput. The universal text box commits through the m_Bound* fields that
 * describe the bound cell, item and column. The m_CancelTag flag lets a click on the tags splitter
 * stop the next tag activation in the tags view.
 */
using Components.UI.Controls;
using Components.UI.Controls.ActionMenus;
using Components.UI.Controls.ScrubControl;
using Components.UI.Controls.VideoViewer;
using Components.UI.FileBrowsers;
using Components.UI.MediaViewer;
using Components.UI.Publishing;
using Components.UI.Shortcuts;
using Framework.Display.CLR.x64;
using Framework.MediaLibInterop;
using Framework.PlayList;
using Framework.UI.Localization;
using Framework.UI.Video;
using FrameWork.Communication;
using FrameWork.Communication.CLR.x64;
using FrameWork.Current.Context;
using FrameWork.CurrentContext;
using FrameWork.Data;
using FrameWork.Data.CLR;
using FrameWork.Display.CLR.x64;
using FrameWork.Win32Utilities;
using Framework.Versions;
using Framework.Versions.CLR.x64;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Framework.Publishing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Input;
using Components.UI.Styles;
using Modules2.Replay.Browser.Panels.ClipList;
using Modules2.Replay.Browser.Panels.PlayList;
using Components.UI.Config;
using Components.UI.Macros;
using Framework.PlayList.PlayListEventHandling;
using Modules2.Replay.Browser.Panels;
using Components.UI.VideoControls;
using Microsoft.VisualBasic;
using Components.UI.WindowedControls;
using Framework.UI;
using Components.UI.Controls.Clips;
using Components.UI.Controls.Summary;
using Framework.Publishing.CLR.x64;
using Components.UI.Publishing.CLR.x64;
using FrameWork.Win32Utilities.CLR.x64;
using Framework.Data.CLR;
using Components.UI.Controls.DataGridBehaviors;

namespace Modules2.Replay.WPF
{
    public partial class MainWindow
    {
        private void OnClipsTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is passed both to GotoTab (false marks a clips tab) and to the
            // macro engine under "goto_clip_tab", so a recorded macro can replay the same tab
            // change.
            TabControl tabControl = sender as TabControl;
            if (tabControl != null)
            {
                GotoTab(tabControl.SelectedIndex, false);
                ShortcutEventArgs evnt = new ShortcutEventArgs();
                evnt.ShortcutName = "goto_clip_tab";
                evnt.SetValue(tabControl.SelectedIndex);

                Shortcuts.GetShortcuts().SendShortcutToMacro(evnt.ShortcutName, evnt);
            }
        }

        private void OnPlaylistTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            if (tabControl != null)
            {
                // Same flow as the clips tab handler, but GotoTab gets true to mark a playlist
                // tab, and the macro engine receives "goto_playlist_tab".
                GotoTab(tabControl.SelectedIndex, true);
                ShortcutEventArgs evnt = new ShortcutEventArgs();
                evnt.ShortcutName = "goto_playlist_tab";
                evnt.SetValue(tabControl.SelectedIndex);

                Shortcuts.GetShortcuts().SendShortcutToMacro(evnt.ShortcutName, evnt);
            }
        }

        private void OnBrowseForMusicFileClicked(object sender, RoutedEventArgs e)
        {
            // A non-null m_MediaBrowser means a browser is already showing, so a second click does
            // nothing; the field is reset to null on both the cancel path and the success path so
            // the button works again.
            if (m_MediaBrowser != null)
                return;
            m_MediaBrowser = new MediaBrowser(this);
            m_MediaBrowser.AllowMultiple = false;
            m_MediaBrowser.Audio = true;
            m_MediaBrowser.Clips = false;
            m_MediaBrowser.Stills = false;
            // Show returns false when the user cancels, and nothing is imported in that case.
            if (!m_MediaBrowser.Show())
            {
                m_MediaBrowser = null;
                return;
            }

            // Multiple selection is off, so only the first selected entry is used; its path is
            // handed to the "import_file_music" shortcut, which performs the import.
            string path = m_MediaBrowser.SelectedClips[0] as string;
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.Value = path;
            Shortcuts.GetShortcuts().TriggerShortcut("import_file_music", args);

            m_MediaBrowser = null;
        }

        private void OnSearchResults_Tab_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button == null)
                return;

            // get the current search collection
            CompositeCollectionEx<ClipsModel, Clip> results = GetCurrentSearchCollection();
            // With no current search collection, the results fall back to a composite over all
            // clip lists in the model, so the search tab still shows every clip.
            if (results == null)
                results = new CompositeCollectionEx<ClipsModel, Clip>(m_main_model.Clips);

            // Setting -1 deselects every clips tab, so the search toggle is the only tab that
            // looks active.
            ClipsTab.SelectedIndex = -1;

            // Both the search flag and the spreadsheet are per output, so only the grid for the
            // active output switches to the search results.
            IsSearchTabChecked[m_main_model.ActiveOutput] = true;
            m_clip_spreadsheets[m_main_model.ActiveOutput].ItemsSource = results;
            RefreshFilter();

            SetDatagridZIndex(false);
        }

        private void OnAddClipsTabClicked(object sender, RoutedEventArgs e)
        {
            m_main_model.AddNewClipsList();
        }

        private void OnAddPlaylistTabClicked(object sender, EventArgs e)
        {
            m_main_model.AddNewPlaylist();
            // AddNewPlaylist is expected to append, so the last playlist is taken as the new one
            // and its name is sent to the macro engine together with the tab type.
            int clipsCount = m_main_model.Playlists.Count;
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = "add_new_tab";
            args.SetValue("type", "playlist");
            args.SetValue("tab_name", m_main_model.Playlists[clipsCount - 1].Name);
            Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
        }

        private void OnRepeatButtonClick(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the direction, "L" or "R"; any other value leaves the scroll
            // position unchanged.
            RepeatButton button = sender as RepeatButton;
            if (button == null)
            {
                return;
            }
            String name = button.Tag as String;
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            ScrollViewer scrollViewer = WpfUtilities.FindVisualParent<ScrollViewer>(button);
            if (scrollViewer == null)
            {
                return;
            }
            // The name of the enclosing ScrollViewer picks which collection the header strip
            // shows: "PLHeaderPanel" means playlists, "TagsHeaderPanel" means tags, and any other
            // name means clip lists.
            bool isPLTab = scrollViewer.Name.Equals("PLHeaderPanel") ? true : false;

            int cnt ;
            if (scrollViewer.Name.Equals("TagsHeaderPanel"))
            {
                cnt = m_main_model.TagsCollection.Count;
            }
            else
            {
                cnt = isPLTab ? m_main_model.Playlists.Count : m_main_model.Clips.Count;
            }
            // An empty collection would make the step a division by zero, so scrolling stops here.
            if (cnt < 1)
            {
                return;
            }
            // The step assumes equal-width tabs, so one click moves one tab. Example: an extent of
            // 1000 with 10 tabs gives a step of 100, and a viewport of 400 gives lastPos 600.
            double increment = scrollViewer.ExtentWidth / cnt;
            double lastPos = scrollViewer.ExtentWidth - scrollViewer.ViewportWidth;
            double currentPos = scrollViewer.HorizontalOffset;
            if (name == "L")
            {
                double nextPos = currentPos - increment;
                if (nextPos < 0)
                {
                    nextPos = 0.0;
                }
                scrollViewer.ScrollToHorizontalOffset(nextPos);
            }
            if (name == "R")
            {
                // Example: at offset 550, R gives 650, which is clamped to 600 so the last tab
                // stays aligned to the right edge; at offset 50, L gives -50, which is clamped to
                // 0.
                double nextPos = currentPos + increment;
                if (nextPos > lastPos)
                {
                    nextPos = lastPos;
                }
                scrollViewer.ScrollToHorizontalOffset(nextPos);
            }
        }

        private void OnAddTagsTabClicked(object sender, RoutedEventArgs e)
        {
            m_main_model.AddNewTagsList();
            // As with playlists, the new tags list is taken to be the last one in TagsCollection,
            // and its name is sent under "add_new_tab" with type "tagslist".
            int clipsCount = m_main_model.TagsCollection.Count;
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = "add_new_tab";
            args.SetValue("type", "tagslist");
            args.SetValue("tab_name", m_main_model.TagsCollection[clipsCount - 1].Name);
            Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);

        }

        private string GetValueForRenamingTab(Object item)
        {
            // Only tags lists, clip lists and playlists can be renamed; any other content returns
            // null, which makes OnRenameTabClicked abort before it shows the editor.
            if (item is Components.UI.Controls.Tags)
            {
                return (item as Tags).Name;
            }
            else if (item is ClipsModel)
            {
                return (item as ClipsModel).Name;
            }
            else if (item is PlaylistModel)
            {
                return (item as PlaylistModel).Name;
            }

            return null;
        }
        
        private void SetValueForRenamingTab(Object item, string value)
        {
            // Writes the edited name back to the same three types that GetValueForRenamingTab
            // reads from; other types are ignored.
            if (item is Components.UI.Controls.Tags)
            {
                (item as Tags).Name = value;
            }
            else if (item is ClipsModel)
            {
                (item as ClipsModel).Name = value;
            }
            else if (item is PlaylistModel)
            {
                (item as PlaylistModel).Name = value;
            }
        }

        private void OnTabContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // The delete item stays disabled unless one of the rules below enables it.
            bool enabled = false;

            // Get tab item and TabControl.
            ContextMenu menu = sender as ContextMenu;
            if (menu != null)
            {
                TabItem tabItem = menu.PlacementTarget as TabItem;
                if (tabItem != null && tabItem.Content != null)
                {
                    TabControl tabParent = UiUtils.GetVisualParent<TabControl>(tabItem);
                    if (tabParent != null)
                    {
                        // The index is the tab's position among its siblings and is used only by
                        // the tags rule below.
                        int index = tabParent.Items.IndexOf(tabItem.Content);
                        // keep Clips List tab unclosable
                        if (tabItem.Content is ClipsModel)
                        {
                            // Clip list tabs never show the delete entry: it is collapsed and the
                            // handler returns before the enabling code runs.
                            foreach (object o in menu.Items)
                            {
                                MenuItem eMenu = o as MenuItem;
                                if (eMenu != null && eMenu.Name == "DeleteTabMenuItem")
                                {
                                    eMenu.Visibility = System.Windows.Visibility.Collapsed;
                                    return;
                                }
                            }
                        }

                        // Playlists can be deleted when there are more than three.
                        if (tabItem.Content is PlaylistModel && m_main_model.Playlists.Count > 3)
                        {
                            enabled = true;
                        }
                        if (tabItem.Content is Tags)
                        {
                            // The first three tags tabs (indexes 0, 1 and 2) are never deletable;
                            // a tags tab at index 3 or higher is.
                            enabled = index != 0 && index != 1 && index != 2;
                        }
                    }
                }
            }

            // Show the delete tab menu and set whether it is enabled.
            foreach (object o in menu.Items)
            {
                MenuItem item = o as MenuItem;
                if (item != null && item.Name == "DeleteTabMenuItem")
                {
                    // Visibility is set back to Visible because a clip list tab collapses this
                    // item, which matters if the same menu instance later opens on another kind of
                    // tab.
                    item.Visibility = System.Windows.Visibility.Visible;
                    item.IsEnabled = enabled;
                    return;
                }
            }
        }

        /// <summary>
        /// Rename the tab.
        /// </summary>
        private void OnRenameTabClicked(object sender, RoutedEventArgs e)
        {
            // Get tab item and TabControl.
            MenuItem menu = sender as MenuItem;
            if (menu == null)
                return;

            // Get the TabItem to rename
            ContextMenu contextMenu = UiUtils.GetLogicalParent<ContextMenu>(menu);
            if (contextMenu == null || contextMenu.PlacementTarget == null)
                return;

            TabItem tabItem = contextMenu.PlacementTarget as TabItem;
            if (tabItem == null)
                return;

            string value = GetValueForRenamingTab(tabItem.Content);
            if (value == null)
                return;

            // Cache TabItem Header
            object prevHeader = tabItem.Header;
            DataTemplate prevHeaderTemplate = tabItem.HeaderTemplate;

            // Create TextBox to rename
            TextBox textBox = new TextBox();
            textBox.Text = value;
            textBox.Focusable = true;
            textBox.Style = this.TryFindResource("TabRenamingTextBoxStyle") as Style;
            // Losing focus, for example by clicking elsewhere, restores the header without writing
            // the new name, so only Return commits.
            textBox.LostFocus += (object s2, System.Windows.RoutedEventArgs e2) =>
            {
                tabItem.Header = prevHeader;
                tabItem.HeaderTemplate = prevHeaderTemplate;
            };
            // Capture Enter or Escape key events
            textBox.PreviewKeyDown += (object s2, System.Windows.Input.KeyEventArgs e2) =>
            {
                if (e2.Key == Key.Return || e2.Key == Key.Escape)
                {
                    // Apply the change
                    if (e2.Key == Key.Return)
                    {
                        // Only Return writes the text; Escape goes straight to restoring the
                        // header.
                        SetValueForRenamingTab(tabItem.Content, textBox.Text);
                    }

                    // Restore TabItem Header
                    tabItem.Header = prevHeader;
                    tabItem.HeaderTemplate = prevHeaderTemplate;

                    // Focus moves to the owning TabControl so the TextBox leaves the visual tree
                    // cleanly; this also raises LostFocus, which restores the same header a second
                    // time.
                    ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(tabItem);
                    if (parent != null && parent.Focusable)
                        parent.Focus();
                }
            };
            // The template is cleared so the TextBox itself is shown as the header instead of
            // being passed to the tab's header template as data.
            tabItem.Header = textBox;
            tabItem.HeaderTemplate = null;
            // UpdateLayout puts the new TextBox into the visual tree now; without it the Focus
            // call below could fail because the box would not be loaded yet.
            tabItem.UpdateLayout();

            textBox.Focus();
            textBox.SelectAll();
        }

        private void OnRemoveTabClicked(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            if (menu == null)
                return;

            ContextMenu contextMenu = UiUtils.GetLogicalParent<ContextMenu>(menu);
            if (contextMenu == null || contextMenu.PlacementTarget == null)
                return;

            TabItem tabItem = contextMenu.PlacementTarget as TabItem;
            if (tabItem == null || tabItem.Content == null)
                return;

            // Determine the tag name:
            string strTag = string.Empty;
            // -1 is the ID used when the content has no ID property.
            Object oTabID = -1; ;
            // The tag string tells the remove operation and the macro engine which kind of tab
            // this is; content of any other type leaves it empty.
            if (tabItem.Content is ClipsModel)
            {
                strTag = "clipslist";
            }
            else if (tabItem.Content is PlaylistModel)
            {
                strTag = "playlist";
            }
            else if (tabItem.Content is Tags)
            {
                strTag = "tagslist";
            }
            // The three tab content types share no common type here, so their ID is read by
            // reflection from a property named "ID".
            PropertyInfo oProp = tabItem.Content.GetType().GetProperty("ID");
            if (oProp != null)
            {
                oTabID = oProp.GetValue(tabItem.Content, null);
            }

            // The macro engine is told about the deletion only when the controller reports that
            // the tab was actually removed.
            if (m_controller_main.Ops.RemoveTab(oTabID, strTag, false))
            {
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = "delete_tab";
                args.SetValue("type", strTag);
                args.SetValue("tab_index", oTabID);
                Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
            }
        }

        private void OnCanExecuteAddToSocialMedia(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e == null)
                return;

            // Can execute if we have a playlist selected
            var playlist = e.Source as ReplayDataGrid;
            if (playlist == null)
                return;

            // The command is enabled only when the source grid has at least one selected cell; for
            // any other source, CanExecute keeps its default value.
            e.CanExecute = (playlist.SelectedCells.Count > 0);
        }

        private void OnExecutedAddToSocialMedia(object sender, ExecutedRoutedEventArgs e)
        {
            if (e == null)
                return;

            // Can execute if we have a playlist selected
            var playlist = e.Source as ReplayDataGrid;
            if (playlist == null)
                return;

            // The grid that raised the command is passed on, so its current selection is what gets
            // added.
            AddSelectedItemsToSocialMedia(playlist);
        }

        /// <summary>
        /// Don't allow invalid character to be entered.
        /// </summary>
        private void OnFileNameTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            // The caret position is tracked so it can be moved back by one for each character
            // removed before it.
            int sel = textBox.CaretIndex;
            string value = textBox.Text;

            // disable invalid file name chars
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            // Keep only the valid characters.
            StringBuilder builder = new StringBuilder();
            // Example: "ab?c" with the caret at 4 drops the '?' at index 2, which is before the
            // caret, so the text becomes "abc" and the caret 3.
            for (int i = 0; i < value.Length; i++)
            {
                if (invalidFileNameChars.Contains(value[i]))
                {
                    // Char is NOT Acceptable Don't Add.
                    if (i < sel)
                        sel--;
                    continue;
                }
                builder.Append(value[i]);
            }

            // The text is reassigned only when something was removed. That assignment raises
            // TextChanged again, but the second pass finds nothing to strip and ends without
            // assigning.
            if (value.Length != builder.Length)
            {
                textBox.Text = builder.ToString();
                textBox.CaretIndex = sel;
            }
        }

        private void OnDataGridCurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            
            if (dataGrid == null)
                return;

            // Each time the current cell moves, the universal text box is rebound to it, which
            // fills the m_Bound* state used when the edit is committed.
            BindUniversalTextToCurrentCell(dataGrid);
        }

        /// <summary>
        /// The grid's own in-cell editing is always cancelled; typing is redirected into
        /// UniversalTextBox, which is bound to the current cell.
        /// </summary>
        private void OnDataGridBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // WHEN I AM CALLED THE TEXT BOX SHOULD BE IN EDIT MODE!
            e.Cancel = true;

            // Only text input counts as a valid composition event; other edit triggers stop here
            // after the cancel.
            if (!ReplayDataGrid.IsValidTextCompositionEvent(e.EditingEventArgs as TextCompositionEventArgs))
                return;

            UniversalTextBox.Focus();

            // We need to transition to editing right now.
            TextBox inEditingField = UiUtils.GetVisualChild<TextBox>(UniversalTextBox);
            if (inEditingField == null)
                return;

            // Add the character pressed to the end of the textbox.
            if (e.EditingEventArgs is TextCompositionEventArgs)
            {
                // The typed character replaces the bound value, so typing on a cell starts a fresh
                // entry, as it does in a spreadsheet.
                TextCompositionEventArgs args = e.EditingEventArgs as TextCompositionEventArgs;
                UniversalTextBox.Text = args.Text;
            }
            else if (UniversalTextBox.Text.Length > 0)
            {
                // If the text box is not empty, then add a space after the last inserted object.
                if (!UniversalTextBox.Text.EndsWith(" "))
                {
                    // When the edit was not started by typing, a trailing space is added so the
                    // next text is kept apart from the existing value.
                    UniversalTextBox.Text += " ";
                }
            }

            // Put the cursor at the end.
            inEditingField.CaretIndex = inEditingField.Text.Length;
        }

        private void OnSearchButtonClicked(object sender, RoutedEventArgs e)
        {
            // The query is recorded in the text history before the search runs.
            AddToTextEntries(UniversalTextBox.Text);
            ShowSearchResults(true);
        }

        /// <summary>
        /// Go to a time code when Shift is held, otherwise go to a clip number.
        /// </summary>
        private void OnGoToButtonClicked(object sender, RoutedEventArgs e)
        {
            // The comparison is exact, so Shift combined with another modifier goes to a clip
            // number rather than a time code.
            if (Keyboard.Modifiers == ModifierKeys.Shift)
                GoToTimeCode(string.Empty);
            else
                GoToClipNumber();

            // The text is added to the history after the jump, whichever kind it was.
            AddToTextEntries(UniversalTextBox.Text);
        }

        private void OnAngleButtonClicked(object sender, RoutedEventArgs e)
        {
            SwitchAngle();
        }
        
        private void OnUniversalTextKeyDown(object sender, KeyEventArgs e)
        {
            // Hide the error when the user is trying to fix their mistake
            UniversalTextBoxErrorBorder.Visibility = System.Windows.Visibility.Collapsed;

            // Only Return (commit) and Escape (revert) are handled; every other key passes through
            // after the error border is hidden.
            if (e.Key != Key.Return && e.Key != Key.Escape)
                return;

            e.Handled = true;
            
            // Check to see if this was sent from a combobox
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
                return;

            // Verify the we are editing a cell in the datagrid.
            string toggleText = string.Empty;
            // A simple binding is tried first. If there is none and the bound cell is editable, a
            // multi-binding is tried, and when that is missing too, nothing is committed or
            // focused. With a read-only or missing cell, the handler goes on with no expression.
            BindingExpressionBase exp = comboBox.GetBindingExpression(ComboBox.TextProperty);
            if (exp == null && m_BoundDataGridCell != null && m_BoundDataGridCell.Column.IsReadOnly == false)
            {
                exp = BindingOperations.GetMultiBindingExpression(comboBox, ComboBox.TextProperty);
                if (exp == null)
                {
                    return;
                }
            }

            if (e.Key == Key.Escape)
            {
                // Set the old value
                if (exp != null)
                {
                    // UpdateTarget reloads the value from the bound source, which drops the typed
                    // text; with no binding, the text is simply cleared.
                    exp.UpdateTarget();
                }
                else
                {
                    UniversalTextBox.Text = string.Empty;
                }
            }
            else if (e.Key == Key.Return)
            {                
                // Don't allow any leading or ending whitespace since these aren't supported and may mess up search.
                comboBox.Text = comboBox.Text.Trim();

                AddToTextEntries(comboBox.Text);
                
                // Save the state of the columns
                SaveColumnInfoStates();

                // Toggle states cause a cell edit event. if we don't do something then we will jump into edit mode, 
                // which is annoying if you meant to toggle the override flag only.
                if (comboBox.Text.StartsWith("+") || comboBox.Text.StartsWith("-"))
                    toggleText = comboBox.Text;

                // Do the text update.                
                if (exp != null && exp.Status == BindingStatus.Active)
                {
                    // Don't want datagrid to step on this updating multiple items in a clip list but leaving the datagrid with additional string representations.
                    m_IgnoreSpoofedItemPropertyChanged = true;
                    // The flag is set only for the duration of UpdateSource, so property-change
                    // handlers that check it can skip the changes this write produces; it is
                    // cleared again right after, before the macro engine is notified.
                    exp.UpdateSource();
                    m_IgnoreSpoofedItemPropertyChanged = false;
                    ClearUniversalTextCellValidation();

                    // Now inform the script engine.
                    SpoofDataGridItemShortcut(m_BoundObject, m_BoundColumnIndex, string.Empty);
                }
            }
            
            // Set focus.
            if (m_BoundDataGrid == null)
                return;

            // The cached cell is preferred; otherwise the cell is looked up from the bound grid,
            // item and column.
            var cell = m_BoundDataGridCell;
            if (cell == null)
                cell = DataGridUtils.GetCell(m_BoundDataGrid, m_BoundObject, m_BoundColumnIndex);

            if (cell != null)
                cell.Focus();
                        
            if (e.Key == Key.Return)
            {
                // Fire the ValueChanged handler for this cell.
                if (m_BoundObject is Framework.Data.PlayListItem)
                {
                    // The edit-ended handler is chosen by the bound item's type: playlist items go
                    // to the active output's playlist grid, and clips go to its clip grid along
                    // with whether Shift is held.
                    ReplayDataGrid playlist = m_playlist_spreadsheets[m_main_model.ActiveOutput];
                    OnPlaylistDataGridCellEditEnded(playlist, toggleText);
                }
                else if (m_BoundObject is Framework.Data.Clip)
                {
                    ReplayDataGrid clipList = m_clip_spreadsheets[m_main_model.ActiveOutput];
                    OnCliplistDataGridCellEditEnded(clipList, false, (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift, toggleText);
                }
            }
            // With auto-advance on, the first tag in the collection becomes current after every
            // Return or Escape that reaches this point.
            if (AutoAdvanceTags && m_main_model.TagsCollection.Count > 0)
            {
                // change to the "next" tag
                CurrentTag = m_main_model.TagsCollection[0];
            }
        }

        private void OnTagsTextPreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box == null)
            {
                return;
            }
            ListViewItem item = UiUtils.GetVisualParent<ListViewItem>(box);
            if (item == null)
            {
                return;
            }
            // The row is selected first and the list laid out again, so that SelectedIndex
            // reflects the row being edited before it is read.
            item.IsSelected = true;

            EditableListView el = UiUtils.GetVisualParent<EditableListView>(item);
            if (el != null)
            {
                el.UpdateLayout();
                TagsSelectedIndex = el.SelectedIndex;
                // A negative index means the row could not be selected, so the key is left for
                // normal handling.
                if (TagsSelectedIndex < 0)
                {
                    return;
                }
            }

            if (e.Key == Key.Tab)
            {
                // Tab moves forward and Shift+Tab moves backward, and Return always moves forward;
                // each of these is marked handled so the focus stays in the tags list.
                TagsTabKeyPressed(box, !(Keyboard.Modifiers == ModifierKeys.Shift));
                e.Handled = true;
                return;
            }
            
            if (e.Key == Key.Return)
            {
                TagsTabKeyPressed(box, true);
                e.Handled = true;
                return;
            }
            
            if (e.Key == Key.Escape)
            {
                // Escape leaves display-name editing, passing false to the exit helper.
                TagsExitDisplayNameEditMode(box, false);
                e.Handled = true;
            }
        }
        private void OnTagsEditMenuClicked(object sender, RoutedEventArgs e)
        {
            MenuItem mItem = sender as MenuItem;
            if (mItem == null)
            {
                return;
            }

            // get the ListView Item that spawned the ContextMenu
            ContextMenu contextMenu = UiUtils.GetLogicalParent<ContextMenu>(mItem);
            if (contextMenu == null || contextMenu.PlacementTarget == null)
                return;

            ListViewItem lvi = contextMenu.PlacementTarget as ListViewItem;
            if (lvi == null)
                return;
            lvi.IsSelected = true;

            EditableListView el = UiUtils.GetVisualParent<EditableListView>(lvi);
            if (el == null)
                return;
            // Layout is updated so the row's template is built and the TextBox can be found inside
            // it.
            el.UpdateLayout();
            el.Focus();
            ContentPresenter cp = UiUtils.GetVisualChild<ContentPresenter>(lvi);
            if (cp != null)
            {
                DataTemplate dt = cp.ContentTemplate;
                if (dt == null)
                    return;

                // The TextBox is declared inside the row's data template, so it is looked up by
                // name with the row's ContentPresenter as the templated parent.
                TextBox box = (TextBox)dt.FindName("TagsDisplayNameText", cp);
                if (box != null)
                {
                    // The editing flag is set before focus moves so handlers that fire on focus
                    // already see edit mode.
                    IsEditingTags = true;
                    box.Focus();
                    box.SelectAll();
                }
            }
            
        }
        private void OnInputConfigPopupOpened(object sender, EventArgs e)
        {
            Popup popup = sender as Popup; 
            if (popup == null)
                return;            
            // The popup may be placed on the preview itself or on an element inside it, so the
            // visual parents are searched as a fallback.
            InputVideoPreview preview = popup.PlacementTarget as InputVideoPreview;
            if (preview == null)
                preview = UiUtils.GetVisualParent<InputVideoPreview>(popup.PlacementTarget);
            if (preview == null)
                return;

            string sender_tag = preview.Tag as string;
            if (String.IsNullOrEmpty(sender_tag))
                return;

            // The preview's Tag holds the input number as text, for example "2" for input 2; a
            // non-numeric Tag leaves the popup without a data context.
            int input_num = 0;
            if (!Int32.TryParse(sender_tag, out input_num))
                return;

            SetupInputConfigPopupDataContext(popup, input_num);
        }

        private void OnInputConfigPopupClosed(object sender, EventArgs e)
        {
            Popup popup = sender as Popup;
            if (popup == null)
                return;

            InputConfigViewModel model = popup.DataContext as InputConfigViewModel;
            // The data context is detached before Reset, so the popup's bindings are not updated
            // by the values Reset produces.
            popup.DataContext = null;

            if (model != null)
                model.Reset();
        }

        private void OnOutputConfigPopupOpened(object sender, EventArgs e)
        {
            Popup popup = sender as Popup;
            if (popup == null || popup.PlacementTarget == null)
                return;
            OutputVideoPreview preview = popup.PlacementTarget as OutputVideoPreview;
            if (preview == null)
                preview = UiUtils.GetVisualParent<OutputVideoPreview>(popup.PlacementTarget);
            if (preview == null)
                return;

            string sender_tag = preview.Tag as string;
            if (String.IsNullOrEmpty(sender_tag))
                return;

            // Setup the tab control.
            TabControl tabControl = popup.FindName("OutputConfig_TabCntrl") as TabControl;
            if (tabControl == null)
                return;

            // On HDMI-only hardware the loop keeps overwriting the index, so the last visible tab
            // wins. Example: with visibilities Collapsed, Visible, Visible, index 2 is selected.
            if (HasHdmiOnly)
            {
                for (int i = 0; i < tabControl.Items.Count; i++)
                {
                    TabItem item = tabControl.Items[i] as TabItem;
                    if (item != null && (item.Visibility == Visibility.Visible))
                    {
                        tabControl.SelectedIndex = i;
                    }
                }
                return;
            }
            // Otherwise the preview's Tag picks the tab: "A" selects 0 and "B" selects 1, while
            // any other Tag leaves the selection unchanged.
            if (sender_tag == "A")
            {
                tabControl.SelectedIndex = 0;
                return;
            }

            if (sender_tag == "B")
                tabControl.SelectedIndex = 1;
        }

        private void OnCaseDisplayComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (cmb == null)
                return;

            int index = cmb.SelectedIndex;
            // The index must fall inside the workspace list and a case screen must exist. An index
            // of -1, used when nothing is selected, passes this check but matches no case below.
            if (index >= m_CaseDisplayWorkspaces.Count || m_CaseScreen == null)
                return;

            switch (cmb.SelectedIndex)
            {
                case 0:
                    {
                        m_CaseScreen.Workspace = m_CaseDisplayWorkspaces[index];
                        break;
                    }
                case 1:
                    {
                        m_CaseScreen.Workspace = m_CaseDisplayWorkspaces[index];
                        break;
                    }
            }
        }

        /// <summary>
        /// Setup the Slider Rate Context Menu appropriately.
        /// </summary>
        private void OnTransitionSpeedContextMenuOpened(object sender, EventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            if (menu == null)
                return;

            // Get the TransitionRateButton, the TransitionSlider and the PlayListItem
            Button button = menu.PlacementTarget as Button;
            if (button == null)
                return;

            DataGridCell cell = UiUtils.GetVisualParent<DataGridCell>(button);
            if (cell == null)
                return;

            PlayListItem item = cell.DataContext as PlayListItem;
            if (item == null)
                return;

            // Get the TimeCodeSlider
            TimeCodeSlider transitionSlider = UiUtils.GetVisualChild<TimeCodeSlider>(button);
            if (transitionSlider == null)
                return;

            // Write the length in seconds to each speed menu item based on the current frame rate.
            foreach (MenuItem mItem in
                from elem 
                in menu.Items.Cast<UIElement>()
                where elem != null && elem is MenuItem
                select elem as MenuItem)
            {
                try
                {
                    // Each menu item's Tag holds its speed multiplier. Example: a default length
                    // of 2 with a Tag of 0.5 gives 1, which is shown through
                    // ConvertSecondsToString at the slider's frame rate.
                    double mult = FixedConvert.ToDouble(mItem.Tag.ToString());
                    Grid mSpeedGrid = mItem.Header as Grid;
                    if (mSpeedGrid != null)
                    {
                        (from elem 
                            in mSpeedGrid.Children.Cast<UIElement>()
                            where elem != null && elem is TextBlock
                            select elem as TextBlock)
                            .ToList()
                            .ForEach(tBlock => {
                                    // Only TextBlocks tagged "transRate" in the item's header Grid
                                    // get the computed length; the other TextBlocks keep their
                                    // text.
                                    if (tBlock.Tag != null && tBlock.Tag.ToString() == "transRate")
                                    {
                                        // Set the Text
                                        tBlock.Text = TimeCodeUtilities.ConvertSecondsToString(item.TransitionDefaultLength * mult, transitionSlider.FrameRate);
                                    }
                                });
                    }

                }
                catch
                {
                    // Any exception, for example a missing or non-numeric Tag, ends the handler,
                    // so later menu items keep their previous labels.
                    return;
                }
            }

        }

        private void OnTransitionRateButtonClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            // The menu is a shared resource, so the clicked button is made its PlacementTarget.
            // The Opened handler and the item click handler use that target to find the playlist
            // cell.
            ContextMenu speedMenu = TryFindResource("TransitionSpeedContextMenu") as ContextMenu;
            if (speedMenu != null)
            {
                speedMenu.PlacementTarget = button;
                speedMenu.IsOpen = true;
            }
        }

        private void OnTransitionRateSliderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Don't let this event bubble up to the parent.
            if (!(sender is TimeCodeSlider))
                return;

            // Marking the press handled keeps the cell or row underneath from reacting to clicks
            // on the slider.
            e.Handled = true;
        }

        private void OnTransitionSpeedMenuItemClicked(object sender, RoutedEventArgs e)
        {
            MenuItem clickedMenuItem = sender as MenuItem;
            if (clickedMenuItem == null)
                return;

            ContextMenu menu = UiUtils.GetVisualParent<ContextMenu>(clickedMenuItem);
            if (menu == null)
                return;

            // The button that opened the menu identifies the playlist item through the
            // DataGridCell that contains it.
            Button button = menu.PlacementTarget as Button;
            if (button == null)
                return;

            DataGridCell cell = UiUtils.GetVisualParent<DataGridCell>(button);
            if (cell != null)
            {
                PlayListItem item = cell.DataContext as PlayListItem;
                if (item == null)
                    return;

                // Only the three named speed items set a multiplier, taken from each item's Tag;
                // clicks on other items still go through the notifications below.
                if (clickedMenuItem.Name == "SlowItemMenu")
                {
                    double mult = FixedConvert.ToDouble(clickedMenuItem.Tag.ToString());
                    item.TransitionMultiplier = mult;
                }
                else if (clickedMenuItem.Name == "MediumItemMenu")
                {
                    double mult = FixedConvert.ToDouble(clickedMenuItem.Tag.ToString());
                    item.TransitionMultiplier = mult;
                }
                else if (clickedMenuItem.Name == "FastItemMenu")
                {
                    double mult = FixedConvert.ToDouble(clickedMenuItem.Tag.ToString());
                    item.TransitionMultiplier = mult;
                }

                // Send it up the chain.
                ReplayDataGrid spreadSheet = m_playlist_spreadsheets[m_main_model.ActiveOutput];
                if (spreadSheet == null)
                    return;

                // Selected cells are counted rather than distinct rows, so two cells in the same
                // row also take the multi-item path.
                List<PlayListItem> selectedPlaylistItems = new List<PlayListItem>();
                foreach (DataGridCellInfo info in spreadSheet.SelectedCells)
                {
                    selectedPlaylistItems.Add(info.Item as PlayListItem);
                }
                // With several cells selected, the whole selection is handled as a grid edit;
                // otherwise only this item's transition duration is treated as a time set by the
                // user.
                if (selectedPlaylistItems.Count > 1)
                    OnPlaylistDataGridCellEditEnded(spreadSheet, string.Empty);
                else
                    OnTimeSetByUser_Playlist(sender, "TransitionDuration", string.Empty, string.Empty);

                // Inform the script engine of the change.
                SpoofDataGridItemShortcut(item, -1, "TransitionMultiplier");
            }
        }
        private void OnTagsViewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click during tag editing does nothing. m_CancelTag, set when the tags splitter is
            // clicked while the row is collapsed, swallows exactly one activation and is then
            // cleared.
            if (TagsView.IsEditing || m_CancelTag)
            {
                m_CancelTag = false;
                return;
            }
            ListView box = sender as ListView;
            if (box == null)
            {
                return;
            }
            // The row is found by hit-testing the window at the mouse position, not from the
            // sender, so a release over any row of the list counts.
            ListViewItem item = UiUtils.GetVisualParentFromPoint<ListViewItem>(this, e.GetPosition(this));
            if (item == null)
                return;

            TagItem tagItem = item.Content as TagItem;
            if (tagItem == null)
                return;

            // The tag's ID is its position; values from 0 up to and including the count of
            // m_current_tag are accepted.
            int position = tagItem.ID;
            if (position < 0 || position > m_current_tag.Count)
                return;

            // Always try to enable tagging to activate a tag, always.
            if (!m_controller_main.ControlSurface.IsTagging)
            {
                m_controller_main.ControlSurface.IsTagging = true;
            }

            ActivateTag(position);
        }

        /// <summary>
        /// Edits the tags.
        /// </summary>
        private void OnTagsEditButtonClicked(object sender, RoutedEventArgs e)
        {
            // IsEditingTags is read as the state being entered: true saves the tagging state and
            // turns tagging off, and false restores the saved state.
            if (IsEditingTags)
            {
                // Remember the tagging state and stop tagging while editing.
                m_TaggingBeforeEditingTags = m_controller_main.ControlSurface.IsTagging;

                m_controller_main.ControlSurface.IsTagging = false;

                // Setup the TextBox for tagging mode.
                SetEntryForTags();
            }
            else
            {
                m_controller_main.ControlSurface.IsTagging = m_TaggingBeforeEditingTags;
            }
        }

        private void OnRestoreTagsDefaultRows(object sender, MouseButtonEventArgs e)
        {
            GridSplitter tagsSplitter = sender as GridSplitter;
            if (tagsSplitter == null)
                return;

            // A collapsed row cancels the next tag activation.
            if (TagsExpanderRow.Height.Value == TagsExpanderRow.MinHeight)
            {
                m_CancelTag = true;
            }

            // Find the expander toggle button.
            ToggleButton button = UiUtils.GetVisualChild<ToggleButton>(tagsSplitter);
            // Only a toggle whose name ends in "btn" is accepted as the expander button; otherwise
            // the row height is left as it is.
            if (button == null || !button.Name.EndsWith("btn"))
                return;

            // Make sure the toggle is checked.
            if (button.IsChecked != true)
                button.IsChecked = true;

            // The row goes back to its default height, and that height is stored as the position
            // used to restore the pane later.
            TagsExpanderRow.Height = m_TagRowHeight;
            m_TagsPaneRestorePos = TagsExpanderRow.Height;

            // Handle the event.
            e.Handled = true;
        }
    }
}
