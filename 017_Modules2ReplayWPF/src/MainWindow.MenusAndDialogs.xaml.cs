/*
 * Handles the main window's menu, dialog, splitter, drag-and-drop and link events; each handler
 * checks its sender, then changes window state or calls shared services such as Shortcuts, the App
 * sharing calls and the notification system. The tags pane is driven by four handlers that share
 * m_TagsPaneRestorePos and the m_TagRowHeight threshold: drag start saves the height before the
 * drag, drag completion collapses, keeps or snaps the pane, and the expander's Checked and
 * Unchecked handlers show or fold it using the saved height. Macro state changes become UI updates
 * through a lambda that is built once and run on the dispatcher; on its first successful run it
 * finds and caches the toggle's template parts. Shortcut state changes rewrite the matching
 * element of an XML document and republish the whole document as a page. Several handlers start
 * external processes or browser pages, and the eject handler reports its result as a notification.
 */
namespace Modules2.Replay.WPF
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.ComponentModel;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Threading.Tasks;
    using ZennoNia;
    using System.Windows.Threading;
    using System.Diagnostics;
    using System.Xml.Linq;
    using Microsoft.Win32;
    using System.Windows.Input.Manipulations;

    using Framework.UI;
    using Framework.UI.Graphics;
    using Framework.Versions;  // Needed for VersionChecker
    using Framework.UI.Publishing;
    using Framework.UI.Video;
    using Framework.UI.Localization;
    using Framework.Publishing ;
    using Framework.Playback;
    using Framework.AudioMixer;

    using Components.UI.Controls;
    using Components.UI.Config;
    using Components.UI.Styles;
    using Components.UI.Ext;
    using Components.UI.WindowedControls;
    using Components.UI.VideoControls;
    using Components.UI.Macros;
    using Components.UI.Shortcuts;


    using FileBrowsers;
    using System.Security.Cryptography;
    using ApplicationUIControls;

    /// <summary>
    /// interaction logic for MainWindow.xaml.
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged , ControlsHelper.IHasSwitcherHwnd
    {
        //------------------------------------------------------------------
        /// <summary>
        /// Action that moves the tags grid splitter to a pre-set known location.
        /// </summary>
        private void OnTagsGridSplitterDragCompleted(object sender,
                                                     System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {                        
            // The handler can be attached to any splitter, but it only acts on a GridSplitter
            // whose templated ToggleButton has a name ending in "btn", which marks it as the tags
            // expander splitter.
            GridSplitter splitter = sender as GridSplitter;

            if (splitter == null)
                return;

            ToggleButton expandBtn = UiUtils.GetVisualChild<ToggleButton>(splitter);

            if (expandBtn == null || !expandBtn.Name.EndsWith("btn"))
                return;

            // Get the current state of the expander and the visibility of
            // the pane it controls

            bool expanderChecked = (expandBtn.IsChecked ?? false),
                expanderFolded = (Tags_grid.Visibility == Visibility.Collapsed);

            // A drag that ends exactly at the row's MinHeight counts as a collapse. The button is
            // unchecked only if the pane was open, and the row is not snapped, so the minimum
            // height stays.
            if (TagsExpanderRow.Height.Value == TagsExpanderRow.MinHeight)
            {
                if (expanderChecked && !expanderFolded)
                    expandBtn.IsChecked = false;

                return;
            }

            if (expanderChecked && !expanderFolded)
            {
                // An open pane dragged below m_TagRowHeight is treated as a collapse request. For
                // example, with a threshold of 120 and a drop at 80 the button unchecks, and the
                // Unchecked handler folds the row to MinHeight.
                if (TagsExpanderRow.Height.Value < m_TagRowHeight.Value)
                {
                    expandBtn.IsChecked = false;
                    return;
                }
            }
            
            // Otherwise the dropped height becomes the restore position before the button is
            // checked. Setting IsChecked to true raises Checked only when it was false, and
            // OnTagsExpanderButtonChecked then reapplies this height to the row.
            m_TagsPaneRestorePos = TagsExpanderRow.Height;
            expandBtn.IsChecked = true;

            // Snapping runs last, after the restore position has been saved from the height the
            // user actually dropped.
            SnapTagsGridSpitterToDefaultPixels();
        }

        //----------
        private void OnRestorePreviewsGridSplitter(object sender,
                                                   System.Windows.Input.MouseButtonEventArgs e)
        {
            // m_DefaultPreviewGridPositions must hold at least two widths; entries 0 and 1 go to
            // Monitoring's first two columns.
            Monitoring.ColumnDefinitions[0].Width = m_DefaultPreviewGridPositions[0];
            Monitoring.ColumnDefinitions[1].Width = m_DefaultPreviewGridPositions[1];
        }
        
        //------------------------------------------------------------------
        /// <summary>
        /// Action that snaps all rows to the last know default spot.
        /// </summary>
        private void RestoreToDefaultRows(object sender,
                                         System.Windows.Input.MouseButtonEventArgs e)
        {
            // Rows 1 to 4 of ReplayMainGrid take entries 0 to 3 of m_defaultPane_rows, so the
            // array index is one less than the row index; row 0 is not touched.
            ReplayMainGrid.RowDefinitions[1].Height = m_defaultPane_rows[0];
            ReplayMainGrid.RowDefinitions[2].Height = m_defaultPane_rows[1];
            ReplayMainGrid.RowDefinitions[3].Height = m_defaultPane_rows[2];
            ReplayMainGrid.RowDefinitions[4].Height = m_defaultPane_rows[3];

            // After the rows are reset, the tags expander is unchecked if it was checked. This
            // runs the Unchecked handler, which hides the tags grid and may record the current row
            // height for a later restore.
            ToggleButton expandBtn = UiUtils.GetVisualChild<ToggleButton>(Tags_GridSplitter);

            if (expandBtn != null && expandBtn.Name.EndsWith("btn"))
            {
                if (expandBtn.IsChecked ?? false == true)
                    expandBtn.IsChecked = false;
            }

            // UpdateLayout runs measure and arrange at once, so the new row heights are applied
            // before the handler returns.
            this.UpdateLayout();
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action that expands the tags spreadsheet back to the last known size.
        /// </summary>
        private void OnTagsExpanderButtonChecked(object sender,
                                                 RoutedEventArgs e)
        {
            if (sender is ToggleButton)
            {
                Tags_grid.Visibility = Visibility.Visible;
                // The height restored here is the one saved by drag start, by drag completion or
                // by the Unchecked handler.
                TagsExpanderRow.Height = m_TagsPaneRestorePos;

                // If the saved height is below m_TagRowHeight, for example when it was taken from
                // a row folded at MinHeight, RestoreToTagsDefaultRows is called instead of leaving
                // the pane that small.
                if (TagsExpanderRow.Height.Value < m_TagRowHeight.Value)
                    this.RestoreToTagsDefaultRows();

                // The open state is reported to the shortcut system under "toggle-tags-panel"; the
                // Unchecked handler reports false under the same name, so both stay in step.
                Shortcuts.GetShortcuts().SetState("toggle-tags-panel",
                                                  true);
            }
        }

        //----------
        private void OnLogoMouseLeave(object sender,
                                      MouseEventArgs e)
        {
            (this.FindResource("flareoff") as Storyboard).Begin();
            
            // After the flare powerdowns, pause the flare spinning
            Task.Delay(1200).ContinueWith(_ =>
            {
                // Only turn off the Flare when it's done powering down.
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The delayed continuation runs on a thread-pool thread, so the storyboard
                        // is reached through Dispatcher.Invoke. The rotation pauses only if the
                        // opacity has fallen to near zero; if the mouse came back within the 1200
                        // ms, flareon has raised the opacity again and the spin keeps running.
                        if (this.flareimage.Opacity < 0.001)
                        {
                            (this.FindResource("flarerotate2") as Storyboard).Pause();
                        }
                    })
                );
            });
        }

        //----------
        private void OnLogoMouseEnter(object sender,
                                      MouseEventArgs e)
        {
            // Start the rotation of the Flare ( if its not already rotating - it should be paused)
            (this.FindResource("flarerotate2") as Storyboard).Resume();
            // fade in 
            (this.FindResource("flareon") as Storyboard).Begin();
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action that collapses the tags spreadsheet.
        /// </summary>
        private void OnTagsExpanderButtonUnchecked(object sender,
                                                   RoutedEventArgs e)
        {
            if (sender is ToggleButton)
            {
                Tags_grid.Visibility = Visibility.Collapsed;

                // The restore position is replaced by the current row height only when the saved
                // one is below m_TagRowHeight. For example, with a saved 40, a threshold of 120
                // and the row at 200, it stores 200; a saved 180 is kept.
                if (m_TagsPaneRestorePos.Value < m_TagRowHeight.Value)                
                    m_TagsPaneRestorePos = TagsExpanderRow.Height;

                // The row folds to its MinHeight, the same value that
                // OnTagsGridSplitterDragCompleted treats as collapsed.
                TagsExpanderRow.Height = new GridLength(TagsExpanderRow.MinHeight);

                Shortcuts.GetShortcuts().SetState("toggle-tags-panel",
                                                false);
            }
        }

        //------------------------------------------------------------------
        private void OnTagsGridSplitterDragStarted(object sender,
                                                   System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {            
            // m_CancelTag is cleared at the start of every tags splitter drag.
            m_CancelTag = false;

            // The height before the drag is kept as the restore position unless the pane is
            // already folded at MinHeight. Dragging out of the collapsed state therefore does not
            // replace a usable size with the minimum.
            if (TagsExpanderRow.Height.Value != TagsExpanderRow.MinHeight)
                m_TagsPaneRestorePos = TagsExpanderRow.Height;
        }

        //------------------------------------------------------------------------------------------
        private void OnConnectionDisplayCheckBoxClicked(object sender,
                                                        RoutedEventArgs e)
        {
            CheckBox displayCheckBox = sender as CheckBox;

            if (displayCheckBox == null)
                return;

            // The checkbox Tag holds the controller index. Convert.ToInt32 accepts both a string
            // Tag such as "2" set in XAML and a boxed int.
            int controllerIndex = Convert.ToInt32(displayCheckBox.Tag);
            ComputerDisplayController controller = m_displayController[controllerIndex];

            // An indeterminate checkbox, with IsChecked null, disables the display.
            controller.EnableDisplay(displayCheckBox.IsChecked ?? false);
        }

        //------------------------------------------------------------------------------------------
        private void OnMonitorResolutionChanged(object sender,
                                                SelectionChangedEventArgs e)
        {
            // While m_lockMonitorResolutionChanged is set, selection changes are ignored and no
            // monitor mode is applied.
            if (m_lockMonitorResolutionChanged)
                return;

            ComboBox cmbo = sender as ComboBox;

            if (cmbo == null)
                return;

            // The selected ComboBoxItem's Tag carries the DisplayMode; items tagged with anything
            // else are skipped.
            object dataObj = (cmbo.SelectedItem as ComboBoxItem).Tag;

            if (!(dataObj is DisplayMode))
                return;

            // The combo's own Tag names the Display that the chosen mode applies to; without it
            // nothing is changed.
            Display disp = cmbo.Tag as Display;
            
            if (disp != null && cmbo.SelectedItem != null && dataObj is DisplayMode)
            {
                DisplayMode dm = (DisplayMode)dataObj;

                // Width, height and refresh frequency all come from the same DisplayMode and are
                // applied in one call.
                ScreenUtilities.SetMonitorFrequencyAndResolution(disp, dm.Width, dm.Height, dm.Frequency);
            }
        }

        //------------------------------------------------------------------------------------------
        private void OnShareMediaFolderChecked(object sender,
                                               RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            // Only the checked state goes on. The user must accept the resource warning dialog
            // before any folder is shared.
            if (menuItem?.IsChecked ?? false == true)
            {
                if (WarningDialogModel.OpenDialog(new WarningDialogModel("Warning",
                                                   "Large file transfers consume significant system resources, and may result in dropped frames or other issues if performed during live production.  See the User Guide for more detail.", "OK", Visibility.Visible),
                                                   Application.Current.MainWindow).DialogResult == false)
                {
                    // Declining removes all four shares and clears the menu check, so the menu
                    // state matches the shares.
                    App.UnshareShareName(CLIPS_SHARE_NAME);
                    App.UnshareShareName(STILLS_SHARE_NAME);
                    App.UnshareShareName(AUDIO_SHARE_NAME);
                    App.UnshareShareName(FRAME_BUFFER_SHARE_NAME);

                    menuItem.IsChecked = false;

                    return;
                }

                // Clips, stills and audio are shared from GetShareDirectory, while the frame
                // buffer below uses GetDirectory for its type.
                App.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.Clips),
                              CLIPS_SHARE_NAME);

                App.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.Stills),
                              STILLS_SHARE_NAME);

                App.SharePath(DirectoryProperties.GetShareDirectory(DirectoryProperties.ShortcutType.Audio),
                              AUDIO_SHARE_NAME);

                App.SharePath(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.FrameBuffer),
                              FRAME_BUFFER_SHARE_NAME);
            }
        }

        //----------
        private void OnShareMediaFolderUnchecked(object sender,
                                                 RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (sender is MenuItem)
            {
                // Unchecking removes the same four share names that OnShareMediaFolderChecked
                // creates.
                App.UnshareShareName(CLIPS_SHARE_NAME);
                App.UnshareShareName(STILLS_SHARE_NAME);
                App.UnshareShareName(AUDIO_SHARE_NAME);
                App.UnshareShareName(FRAME_BUFFER_SHARE_NAME);
            }

            menuItem.IsChecked = false;
        }

        //------------------------------------------------------------------------------------------
        private void OnEjectMenuMouseEnter(object sender,
                                           MouseEventArgs e)
        {            
            MenuItem eject = sender as MenuItem;

            // The submenu is rebuilt each time the pointer enters the item named "Eject", so the
            // list shows the drives present at that moment.
            if (eject == null || eject.Name != "Eject")
                return;

            DriveInfo[] drives = DriveInfo.GetDrives();

            eject.Items.Clear();

            // Only removable drives are listed, and a drive is skipped if its name contains the
            // application's root drive or the SystemDrive value. For example, with SystemDrive
            // "C:" a removable "C:\" is left out.
            string systemPath = System.Environment.GetEnvironmentVariable("SystemDrive");
            string appDrive = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Root.ToString();

            foreach (DriveInfo d in drives)
            {
                if (d.DriveType == DriveType.Removable && !d.Name.Contains(appDrive) && !d.Name.Contains(systemPath))
                {   //enumerating child of current parent
                    // Reading VolumeLabel throws for a drive that is not ready, so the catch drops
                    // that one drive and the list is still built.
                    try
                    {
                        MenuItem driveMenu = new MenuItem();
                        driveMenu.Header = d.VolumeLabel + " (" + d.Name + ")";
                        // The Tag keeps the root name, such as "E:\", which OnEjectDriveClicked
                        // passes to the eject tool.
                        driveMenu.Tag = d.Name;

                        eject.Items.Add(driveMenu);
                    }
                    catch { }
                }
            }

            // When no drive qualifies, a placeholder item with a null Tag is added;
            // OnEjectDriveClicked ignores items whose Tag is null or empty.
            if (eject.Items.Count < 1)
            {
                MenuItem driveMenu = new MenuItem();
                driveMenu.Header = LocalizedString.GetStringResource("NoDrivesToEject");
                driveMenu.Tag = null;

                eject.Items.Add(driveMenu);
            }
        }

        //------
        private void OnEjectDriveClicked(object sender, RoutedEventArgs e)
        {
            // The clicked drive entry is taken from e.Source; a source that is not a MenuItem ends
            // the handler.
            MenuItem selectedItem = e.Source as MenuItem;

            if (selectedItem == null)
                return;            

            string driveName = selectedItem.Tag as string;

            if (!string.IsNullOrEmpty(driveName))
            {
                string uninstallersPath = @"C:\";

                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

                if (dir != null)
                    uninstallersPath = dir.FullName + "\\";

                // RemoveDrive.exe is looked up first relative to the current working directory,
                // then under Utilities and cmd beside the application base directory, and then on
                // a relative path three levels up. The last candidate is used even if it is
                // missing, in which case the start fails and the failure message is shown.
                string removeDrive = "RemoveDrive.exe";

                if (!File.Exists(removeDrive))
                    removeDrive = uninstallersPath + "Utilities\\RemoveDrive.exe";

                if (!File.Exists(removeDrive))
                    removeDrive = uninstallersPath + "cmd\\RemoveDrive.exe";

                if (!File.Exists(removeDrive))
                    removeDrive = uninstallersPath + "..\\..\\Common\\Bin\\Debug\\Utilities\\RemoveDrive.exe";

                // The wait cursor stays up for the whole run, because WaitForExit blocks the UI
                // thread until the tool ends.
                Mouse.OverrideCursor = Cursors.Wait;

                ProcessStartInfo processInfo = new ProcessStartInfo();

                processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                processInfo.RedirectStandardOutput = true;
                processInfo.UseShellExecute = false;
                processInfo.CreateNoWindow = true;
                // The tool gets the drive name with its backslashes removed; for example, "E:\"
                // becomes "E:".
                processInfo.Arguments = driveName.Replace("\\", "");
                processInfo.FileName = removeDrive;
                processInfo.WindowStyle = ProcessWindowStyle.Normal;

                Process restartProc = null;

                // A Win32Exception, such as one for a missing executable, leaves restartProc null,
                // which leads to the failure notification.
                try
                {
                    restartProc = Process.Start(processInfo);
                }
                catch (Win32Exception) { }

                if (restartProc != null && !restartProc.HasExited)
                    restartProc.WaitForExit();

                // Success is reported only for exit code 0. Any other code, or a process that
                // never started, posts the high-priority failure message.
                if (restartProc != null && restartProc.ExitCode == 0)
                {
                    NotificationSystem.Instance.AddMessage("Your external device can now be safely removed from the system.",
                                                           PriorityLevel.Medium);
                }
                else
                {
                    NotificationSystem.Instance.AddMessage("Your external device could not be ejected.  Please check that it is not in use.",
                                                           PriorityLevel.High);
                }

                // The cursor override is cleared after either notification, which returns the
                // normal cursor.
                Mouse.OverrideCursor = null;
            }
        }

        //----------
        private void OnUniversalTextLostFocus(object sender,
                                              RoutedEventArgs e)
        {
            // The universal text error border is hidden when the combo loses focus; other senders
            // are ignored.
            if (!(sender is ComboBox)) return;

            UniversalTextBoxErrorBorder.Visibility = Visibility.Collapsed;
        }

        //------------------------------------------------------------------
        private void OnPresetButtonKeyDown(object sender,
                                           KeyEventArgs e)
        {
            if (!(sender is Button)) return;

            // Escape on a preset button closes the transition popup. Marking the key handled stops
            // it from reaching later handlers.
            if (e.Key == Key.Escape)
            {
                Transition_popup.IsOpen = false;
                e.Handled = true;
            }
        }

        //------------------------------------------------------------------
        private void OnFailSafeCamConfigClicked(object sender, RoutedEventArgs e)
        { 
            if (!(sender is MenuItem))
                return;

            // The handler returns quietly if the input config popup has not been created yet.
            if (m_InputConfigPopup == null)
                return;

            // set the popup DataContext to the fail safe input
            SetupInputConfigPopupDataContext(m_InputConfigPopup, m_no_inputs - 1);

            //  Placement
            m_InputConfigPopup.VerticalOffset = 0;
            // The fail-safe input is the last input index, m_no_inputs - 1; with 5 inputs that is
            // index 4. Offsets and PlacementRectangle are reset so an earlier placement of the
            // shared popup does not shift it from the center.
            m_InputConfigPopup.HorizontalOffset = 0;
            m_InputConfigPopup.PlacementRectangle = Rect.Empty;
                        
            // The popup is centered on ReplayMainGrid rather than beside the menu item.
            m_InputConfigPopup.PlacementTarget = ReplayMainGrid;
            m_InputConfigPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;                        

            m_InputConfigPopup.IsOpen = true;
        }

        //------------------------------------------------------------------
        private void OnDualModeViewClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is MenuItem)) return;

            // dual just means we set the second layout
            SetDualDisplayMode();
        }

        //------------------------------------------------------------------
        private void OnSpreadSheetTabMouseLeftButtonUp(object sender,
                                                       MouseButtonEventArgs e)
        {
            TabItem tab = sender as TabItem;

            if (tab == null)
                return;

            // The selected clips tab index is remembered, and the data grid z-order is set by
            // whether the clicked tab holds a PlaylistModel.
            m_LastActiveClipsTab = ClipsTab.SelectedIndex;
            SetDatagridZIndex(tab.Content is PlaylistModel);
        }

        //------------------------------------------------------------------
        private void OnTabItemDragOver(object sender, DragEventArgs e)
        {
            TabItem tab = sender as TabItem;

            if (tab == null)
                return;

            ReplayDataGrid grid = null;
            // The grid for the active output is chosen by the tab's content: a ClipsModel tab uses
            // the clips spreadsheet, and any other content uses the playlist spreadsheet.
            grid = (tab.Content is ClipsModel) ? m_clip_spreadsheets[m_main_model.ActiveOutput] : m_playlist_spreadsheets[m_main_model.ActiveOutput];

            if (grid == null)
                return;

            // CheckDropTarget sets e.Effects. If it is None, the drop is refused and the dragged
            // data is not read.
            grid.CheckDropTarget(this, e);

            // check if we are supposed to accept/reject this drop then do so.
            if (e.Effects == DragDropEffects.None)
                return;

            // what kind of data do we have in the drag operation?
            if (!e.Data.GetDataPresent(ReplayDataGrid.DragDropData.Name))
                return;            

            // get the dragged data
            ReplayDataGrid.DragDropData dataGrid = e.Data.GetData(ReplayDataGrid.DragDropData.Name) as ReplayDataGrid.DragDropData;

            if (dataGrid == null)
                return;

            bool dependency = dataGrid.DragDrop;            
        }

        //-------
        private void OnTabItemDrop(object sender, DragEventArgs e)
        {
            TabItem tab = sender as TabItem;

            if (tab == null)
                return;

            // Effects is set to None and the event is marked handled before any checks, so every
            // path out of the handler ends drop processing here and the drag reports no effect.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            if (!e.Data.GetDataPresent(ReplayDataGrid.DragDropData.Name))
                return;

            // get the dragged data
            ReplayDataGrid.DragDropData dataGrid = e.Data.GetData(ReplayDataGrid.DragDropData.Name) as ReplayDataGrid.DragDropData;

            if (dataGrid == null)
                return;

            // find the DataGrid the user wants to add the data to.
            ReplayDataGrid dropTarget = null; object targetModel = null;

            TabControl tabControl = tab.GetVisualParent<TabControl>();

            // what tab did the user try to drop this on?
            if (tabControl != null)
            {
                // The tab's position comes from finding its Content among the TabControl's Items,
                // and that index selects the model in Clips or Playlists. A content object not
                // found gives -1, and the handler returns.
                int tabSelected = tabControl.Items.IndexOf(tab.Content);

                if (tabSelected < 0 || tabSelected >= tabControl.Items.Count)
                    return;

                if (tab.Content is ClipsModel)
                {
                    dropTarget = m_clip_spreadsheets[m_main_model.ActiveOutput];
                    targetModel = m_main_model.Clips[tabSelected];
                                        
                    // AddClipsToTabShortcut receives the tab index, the target grid's IsPlaylist
                    // flag and the dragged data, in the same way in both branches.
                    AddClipsToTabShortcut(tabSelected, dropTarget.IsPlaylist, dataGrid);
                }
                else if (tab.Content is PlaylistModel)
                {
                    dropTarget = m_playlist_spreadsheets[m_main_model.ActiveOutput];
                    targetModel = m_main_model.Playlists[tabSelected];
                                        
                    AddClipsToTabShortcut(tabSelected, dropTarget.IsPlaylist, dataGrid);                    
                }
            }

            if (dropTarget != null && targetModel != null)
            {
                // if the selected clip is also part of the collection
                // then we pass null for the selected clip argument, this
                // allows the drag/drop to populate our more intuitively

                dropTarget.TransferData(dataGrid, null, targetModel);
            }
            
            // Set the undo/redo buttons correctly
            if (targetModel is ClipsModel)
            {
                // After the transfer, the target model's undo and redo stacks are emptied, so no
                // earlier undo or redo entries stay on that model.
                ClipsModel clips_model = targetModel as ClipsModel;
                if (clips_model != null)
                {
                    clips_model.UndoStack.Clear();
                    clips_model.RedoStack.Clear();
                }
            }
            else
            {
                PlaylistModel p_model = targetModel as PlaylistModel;
                if (p_model != null)
                {
                    p_model.UndoStack.Clear();
                    p_model.RedoStack.Clear();
                }                
            }
        }

        //------------------------------------------------------------------
        private void OnRepeatButtonDragEnter(object sender, DragEventArgs e)
        {
            // Entering a repeat button during a drag calls its click handler once, with null event
            // args.
            RepeatButton reapeatButton = sender as RepeatButton;

            if (reapeatButton != null)
                OnRepeatButtonClick(reapeatButton, null);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action for displaying/hiding the three preview output panes.
        /// </summary>
        private void OnShowAnglePreviewClicked(object sender,
                                               RoutedEventArgs e)
        {
            // The handler has no sender check; every call goes to ShowAnglePreviews.
            ShowAnglePreviews();
        }

        //------------------------------------------------------------------
        private void OnImportTagsButtonClicked(object sender,
                                               RoutedEventArgs e)
        {
            if (!(sender is Button))                          
                return;

            // Only one CSV file can be picked, and its path goes to ReadTagsFromCsv only when the
            // dialog returns true.
            OpenFileDialog ofd = new OpenFileDialog();            
            ofd.Title = LocalizedString.GetStringResource("ImportTags");            
            ofd.Filter = "csv files (*csv)|*.csv";
            ofd.Multiselect = false;


            if (ofd.ShowDialog() == true)
            {
                string csv_file = ofd.FileName;

                m_controller_main.Ops.ReadTagsFromCsv(csv_file);
            }
        }

        //------------------------------------------------------------------
        private void OnExportTagsButtonClicked(object sender,
                                               RoutedEventArgs e)
        {
            if (!(sender is Button)) return;

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = LocalizedString.GetStringResource("ExportTags");
            sfd.Filter = "CSV file (*.csv)|*.csv| All Files (*.*)|*.*";
            sfd.CheckPathExists = true;
            // The dialog result is not checked. A cancelled dialog leaves FileName empty, and that
            // empty name is what skips the export.
            sfd.ShowDialog();
            if (sfd.FileName != "")
            {
                string csv_file = sfd.FileName;

                // Each Tags entry in TagsCollection is written through CsvFileWriter, and the
                // using block closes the file. Any exception while writing is swallowed, so an
                // export that stops part way shows no message.
                try
                {
                    using (CsvFileWriter writer = new CsvFileWriter(csv_file))
                    {
                        foreach (Tags item in m_main_model.TagsCollection)
                        {
                            writer.WriteTags(item);
                        }   // items
                    }
                }
                catch { }

            }   // no file cancel
        }   // OnExportTagsButtonClicked()

        //------------------------------------------------------------------
        private void LaunchMacroConfiguration(object sender,
                                              System.Windows.RoutedEventArgs e)
        {
            // Nothing happens if macro support was not set up.
            if (this.m_MacrosSupport != null)
                this.m_MacrosSupport.ShowEditor();
        }   // LaunchMacroConfiguration()

        //------------------------------------------------------------------
        /// <summary>
        /// Action that records which will results in DSK preview updates.
        /// </summary>
        private void OnOverlayControlDskSourceChanged(object sender,
                                                      EventArgs e)
        {
            // The sender's OutputIndex chooses which output's DSK previews are refreshed.
            OverlayControl control = sender as OverlayControl;

            if (control != null)
                UpdateDSKPreviews(control.OutputIndex);
        }

        //------------------------------------------------------------------
        private void OnPlaylistImportMediaClicked(object sender, RoutedEventArgs e)
        {        
            // holding shift or control opens the windows file browser instead of the media browser.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ||
                (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Holding Shift or Control opens the Windows file browser, passing true, and the
                // media browser is not opened.
                ShowWindowsFileBrowser(true);
                return;
            }
                

            // m_MediaBrowser also acts as an open guard: while a browser is showing, further
            // clicks return at once.
            if (m_MediaBrowser != null)
                return;

            m_MediaBrowser = new MediaBrowser(this);
            m_MediaBrowser.AllowMultiple = true;
            m_MediaBrowser.Clips = true;
            m_MediaBrowser.Stills = true;

            // Show returns true on confirmation. The selected clips are then joined into one
            // delimited string and sent as the value of the "import_file_playlist" shortcut.
            if (m_MediaBrowser.Show())
            {
                string clips = m_controller_main.Ops.JoinStringWithDelimeter(m_MediaBrowser.SelectedClips);
                ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.Value = clips;
                Shortcuts.GetShortcuts().TriggerShortcut("import_file_playlist", shortcutArgs);                
            }

            // The field is cleared after the browser closes, whether or not anything was chosen,
            // so the next click can open it again.
            m_MediaBrowser = null;
        }

        //------------------------------------------------------------------
        private void OnClickProcampMonitorsMenuItem(object sender, RoutedEventArgs e)
        {
            // The panel is measured with unbounded size, so DesiredSize is valid before the popup
            // has ever opened.
            TheWorkspacesProcampPanel.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            System.Drawing.Rectangle winScreenRect = DisplayManager.PrimaryDisplay.WorkingArea;
            // The popup is centered on the primary display's working area, and Width / 2 is
            // integer division on the Rectangle's int fields. For example, an area at left 0 and
            // 1920 wide with a panel 600 wide gives 0 + 960 - 300 = 660.
            double left = winScreenRect.Left + (winScreenRect.Width / 2) - (TheWorkspacesProcampPanel.DesiredSize.Width / 2);
            // The vertical position uses the same formula; multiplying by 1 leaves the desired
            // height unchanged.
            double top = winScreenRect.Top + (winScreenRect.Height / 2) - ((TheWorkspacesProcampPanel.DesiredSize.Height * 1) / 2);
            TheWorkspacesProcampPopup.Placement = PlacementMode.Absolute;
            TheWorkspacesProcampPopup.PlacementRectangle = new Rect(left, top, 0, 0);
            TheWorkspacesProcampPopup.IsOpen = true;
            // Removing the handler before adding it keeps exactly one FocusWindowOnPopupClosed
            // subscription, however often the item is clicked.
            TheWorkspacesProcampPopup.Closed -= FocusWindowOnPopupClosed;       // Since we can get duplicate events fired off.
            TheWorkspacesProcampPopup.Closed += FocusWindowOnPopupClosed;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action for the 'OK' button for resetting the online help flag.
        /// </summary>
        public void OnHelpDialogCloseClicked(object sender, RoutedEventArgs e)
        {
            // Unchecking Help_toggle is what dismisses the help dialog.
            Help_toggle.IsChecked = false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action for the 'OK' button that closes the control surface alert popup.
        /// </summary>
        private void OnWebCSAlertDialogCloseClicked(object sender, RoutedEventArgs e)
        {
            // Closing the control surface alert only sets IsOpen on its popup; no other state
            // changes.
            this.ControlSurfaceAlert_popup.IsOpen = false;
        }   // OnWebCSAlertDialogCloseClicked()



        //------------------------------------------------------------------
        //Handler for setting the focus back to this Window After some subpanels are closed.
        private void FocusWindowOnPopupClosed(object sender, System.EventArgs e)
        {                        
            // When a subpanel popup closes, focus goes back to the main window through
            // SetFocusOnWindow with false.
            SetFocusOnWindow(false);
        }

        //------------------------------------------------------------------
        private void OnMacrosStateChanged(object sender,
                                          EventArgs e)
        {
            // The UI update is built once into m_MacroStateChangedAction and reused on every later
            // change. Dispatcher.Invoke runs it on the window's thread and blocks the caller until
            // it finishes.
            if (this.m_MacroStateChangedAction == null)
            {
                this.m_MacroStateChangedAction = () =>
                {
                    // Changes that arrive before the window is loaded are ignored.
                    if (!this.IsLoaded)
                        return;

                    if (m_MacroAnimatedStoryboard == null)
                    {
                        // The template parts are looked up once. The Template setter of
                        // Macro_Toggle's style gives the ControlTemplate, and FindName against
                        // Macro_Toggle returns the applied template's borders. The storyboard is
                        // assigned only when such a setter exists, so without one every call
                        // repeats this search and skips the update.
                        foreach (SetterBase st in this.Macro_Toggle.Style.Setters)
                        {
                            if (st is Setter)
                            {
                                Setter s = (Setter)st;

                                if (s.Property.Name == "Template")
                                {
                                    ControlTemplate ct = (ControlTemplate)s.Value;

                                    this.m_MacroPlayingBorder = (Border)ct.FindName("IsPlaying", this.Macro_Toggle);
                                    this.m_MacroRecordingBorder = (Border)ct.FindName("Recording", this.Macro_Toggle);

                                    this.m_Animation_Rectangle = (Border)ct.FindName("Animation_Rect", this.Macro_Toggle);

                                    this.m_MacroAnimatedStoryboard = (Storyboard)this.Macro_Toggle.FindResource("AnimateMacroBar");

                                    break;
                                }   // is template setter
                            }   // is setter
                        }   // style setter elements
                    }   // no story board

                    if (this.m_MacroAnimatedStoryboard != null)
                    {
                        // The animation begins only on the change from idle to playing or
                        // recording; while either state stays active, the running animation is
                        // left alone.
                        bool is_recording = ConfigurationManager.IsRecording;
                        bool is_playing = ConfigurationManager.IsPlaying;

                        // animate the toggle
                        if (is_playing || is_recording)
                        {
                            // if we were not playing or recording before..
                            if (!this.m_IsMacrosCurrentlyPlaying &&
                                !this.m_IsMacrosCurrentlyRecording)
                            {
                                // trigger the animation
                                this.m_MacroAnimatedStoryboard.Begin(this.m_Animation_Rectangle, true);
                            }

                            // set our state
                            this.m_IsMacrosCurrentlyRecording = is_recording;
                            // Recording takes priority: when both flags are true,
                            // m_IsMacrosCurrentlyPlaying becomes false, so only the recording
                            // border and the red theme are shown.
                            this.m_IsMacrosCurrentlyPlaying = !is_recording & is_playing;
                        }
                        else
                        {
                            // set our state
                            this.m_IsMacrosCurrentlyPlaying = false;
                            // Going idle clears both flags and stops the storyboard on the
                            // animation rectangle.
                            this.m_IsMacrosCurrentlyRecording = false;

                            // stop the animation
                            this.m_MacroAnimatedStoryboard.Stop(this.m_Animation_Rectangle);
                        }

                        // set visibility
                        this.m_MacroPlayingBorder.Visibility = (this.m_IsMacrosCurrentlyPlaying ? Visibility.Visible : Visibility.Collapsed);
                        // Each border shows only for its own state, while the animation rectangle
                        // shows for either state.
                        this.m_MacroRecordingBorder.Visibility = (this.m_IsMacrosCurrentlyRecording ? Visibility.Visible : Visibility.Collapsed);

                        // set visibility
                        this.m_Animation_Rectangle.Visibility = (this.m_IsMacrosCurrentlyPlaying || this.m_IsMacrosCurrentlyRecording ? Visibility.Visible : Visibility.Collapsed);

                        // set our animation theme for recording or palying
                        if (this.m_IsMacrosCurrentlyRecording)
                        {
                            // Recording uses the red brush and playing the blue one. The HotPink
                            // branch runs only when both flags are false, and then the rectangle
                            // is collapsed.
                            this.m_Animation_Rectangle.Background = FindResource("TitleBarButtonHiRed") as Brush;
                        }
                        else if (this.m_IsMacrosCurrentlyPlaying)
                        {
                            this.m_Animation_Rectangle.Background = FindResource("TitleBarButtonHiBlue") as Brush;
                        }
                        else
                        {
                            this.m_Animation_Rectangle.Background = Brushes.HotPink;
                        }
                    }   // story board
                };
            }   // no action

            // call our action on the main thread..
            this.Dispatcher.Invoke(this.m_MacroStateChangedAction, null);
        }   // OnMacrosStateChanged()

        //------------------------------------------------------------------
        private void OnShortcutStateChanged(object sender,
                                            FeedbackEventArgs e)
        {
            if (this.m_shortcut_states_xml == null)
                return;

            // The "shortcut_states" page is republished with the whole XML only when a matching
            // element changed; an unknown shortcut name leaves the page as it was.
            bool shortcut_state_found = false;

            // The page dictionary is created on first use.
            if( this.m_shortcut_pgDic == null )
                this.m_shortcut_pgDic = new Framework.UI.Video.WebServer.PageDictionary();

            // look for the element name and update the value for this shortcut
            foreach (XElement element in this.m_shortcut_states_xml.Elements())
            {
                // Only the first element whose name attribute equals the shortcut's name is
                // updated; its value attribute is set to e.Value.
                string shortcut_name = element.Attribute("name").Value;

                if (e.ShortcutName == shortcut_name)
                {
                    element.SetAttributeValue("value", e.Value);
                    shortcut_state_found = true;
                    break;
                }   // match
            }   // each element

            // if we found it, update our XML shortcut dictionary
            if (shortcut_state_found)
                m_shortcut_pgDic.UpdatePage("shortcut_states", m_shortcut_states_xml.ToString());
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action for the 'Show Alert' checkbox to toggle the CS alert popup recognition.
        /// </summary>
        private void OnCSShowAlertPopupChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The version key under HKEY_LOCAL_MACHINE is opened for writing, created and
                // reopened if missing, and then written. A checked box stores 0 in
                // show_webcs_alert and an unchecked box stores 1. Any failure, such as lacking
                // rights to write there, is ignored.
                RegistryKey regKey = Registry.LocalMachine;
                regKey = regKey.OpenSubKey(@"Software\ZennoNia\Version", true);
                if (regKey == null)
                {
                    regKey = Registry.LocalMachine;
                    regKey.CreateSubKey(@"Software\ZennoNia\Version");
                    regKey = regKey.OpenSubKey(@"Software\ZennoNia\Version", true);
                }
                regKey.SetValue("show_webcs_alert", ((CheckBox)sender).IsChecked.Value ? 0 : 1);
            }
            catch { }
        }   // OnCSShowAlertPopupChecked()

        //------------------------------------------------------------------
        private void OnLowBandwidthClick(object sender,
                                         RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;

            if (chkBox == null)
                return;

            // The checkbox DataContext must be an ExternalInputSourceController; otherwise nothing
            // is sent.
            ExternalInputSourceController extInput = chkBox.DataContext as ExternalInputSourceController;

            if (extInput == null)
                return;
            
            // create a shortcut and send it to the macro system.
            ShortcutEventArgs shortcutArgs = new ShortcutEventArgs();
            // Shortcut names count inputs from 1: SwitcherIn 0 gives "input1_force_low_bandwidth".
            shortcutArgs.ShortcutName = string.Format("input{0}{1}", extInput.SwitcherIn + 1, "_force_low_bandwidth");
            shortcutArgs.SetValue(chkBox.IsChecked.Value);
            // The checkbox state goes to the macro system under that name.
            Shortcuts.GetShortcuts().SendShortcutToMacro(shortcutArgs.ShortcutName, chkBox.IsChecked);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Action for handling links on the credits page.
        /// </summary>
        private void VisitZennoNiaStore(object sender,
                                      RoutedEventArgs e)
        {
            // Process.Start with a web address opens it through the shell in the default browser.
            // Unlike OnUrlClicked, a failure here is not caught.
            Process.Start("https://store.zennonia.com");
        }

        //----------
        /// <summary>
        /// Action for handling links on the credits page.
        /// </summary>
        protected void VisitSupport(object sender,
                                    RoutedEventArgs e)
        {
            // This opens a web page in the default browser; a failure to start it is not caught.
            Process.Start("http://support.example/help");
        }

        //----------
        protected void OpenEngineManager(object sender, RoutedEventArgs e)
        {
            // This opens a page served on the local machine in the default browser.
            Process.Start("http://localhost:8088");
        }

        //----------
        /// <summary>
        /// Action called when a url link is clicked.
        /// </summary>
        public void OnUrlClicked(object sender,
                                 RoutedEventArgs e)
        {
            // Any failure to open the page is swallowed, so the click then does nothing visible.
            string url = "http://NDI.ZennoNia.com";

            // clicked, open the website in the system web browser.
            try { Process.Start(url); }
            catch { }
        }

        //----------
        /// <summary>
        /// Action for handling links on the domestic releases page.
        /// </summary>
        private void VisitCheckForUpdatesPage(object sender,
                                              RoutedEventArgs e)
        {
            // The downloads page opens in the default browser; exceptions are not caught here.
            Process.Start("http://www.zennonia.com/downloads.html");
        }

        //------------------------------------------------------------------
        private void MessageBox(string key)
        {
            // Shows a modal dialog with one button. Its title is the txt_ProductName resource and
            // its text is the window resource named by key; a key that is missing or not a string
            // leaves the text null.
            CustomizableDialog dialog = new CustomizableDialog()
            {
                Focusable = true,
                Dialog_Title = { Content = this.Resources["txt_ProductName"] as string },
                Dialog_Message =
                {
                    TextWrapping = TextWrapping.NoWrap,
                    Text = this.Resources[key] as string
                }
            };

            dialog.Button_1.Content = this.Resources["txt_OK"] as string;
            dialog.Button_2.Visibility = Visibility.Collapsed;
            // The only visible button is both default and cancel, so Enter and Escape both close
            // the dialog.
            dialog.Button_1.IsDefault = true;
            dialog.Button_1.IsCancel = true;

            dialog.Width = 400;
            dialog.Height = 200;
            dialog.BorderVisibility = Visibility.Visible;
            dialog.DialogAlignment = System.Windows.HorizontalAlignment.Left;
            dialog.Owner = this;
            // The dialog is centered on the primary display with this window as its owner, and
            // ShowDialog blocks until it closes.
            UiUtils.CenterWindowOnPrimary(dialog);
            dialog.ShowDialog();
        }

        //----------
        /// <summary>
        /// Controls how the SDI and headphone volumes are updated on application startup
        /// </summary>
        private void SetupHeadPhonesVolume()
        {
            // set our SDI headphones level if we have since set
            // this will have been stored in the session
            string previousHeadPhoneVolume = SessionHandler.GetSessionHandler().GetAttribute("HeadPhonesVolumedB");

            // volume to double
            if (!String.IsNullOrEmpty(previousHeadPhoneVolume))
                this.HeadPhoneVolume = Double.Parse(previousHeadPhoneVolume);

            // set to default
            if (this.HeadPhoneVolume == 0)
                this.SetExtOutAudioLevels();
        }   // SetupHeadPhonesVolume()
    }   // class MainWindow
}   // Modules2.Replay.WPF namespace
