/*
 * Turns property-change notifications from the main model, each output model, the DSK fader and
 * the app options into playback re-renders, grid rebinding and tally, bank-page and T-bar
 * refreshes. The clip and playlist grid handlers store the picked item and column for the active
 * output in m_clip_grid_selections and m_playlist_grid_selections. When the active player is
 * stopped, they either switch that output's mode or cue the player directly. OnLoaded does the
 * one-time window setup, including a WndProc hook, a 10-second DispatcherTimer whose tick saves
 * modified clips and playlists, a background shortcut thread and the signalling of a named Win32
 * event. The remaining helpers recolour tag rows and columns, swap the z-order of the clip and
 * playlist grids, and answer type-filtered queries about the grid held in m_BoundDataGrid.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Xml.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Markup;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.Ext.Controls;
using Components.UI.FileBrowsers;
using Components.UI.Macros;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;

using Framework.Data;
using Framework.Display;
using Framework.Media;
using Framework.Publishing;
using Framework.Statistics;
using Framework.UI.Loc;
using Framework.UI.Video.WebServer;
using Framework.Versions;
using Framework.VideoFiles.MediaManagment;
using FrameWork.Win32Utilities;
using Framework.Git;
using Framework.UI.Video;

namespace Modules2.Replay.WPF
{
    public partial class MainWindow : Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd
    {
        #region INotifyPropertyChanged stuff
        /// <summary>
        /// Only the "TallyOutputs" option is acted on; every other option name is ignored.
        /// </summary>
        void OnAppOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TallyOutputs")
            {
                UpdateTallyStates();
            }
        }

        /// <summary>
        /// A null argument or any property other than "ActiveOutput" is ignored; an active-output
        /// switch rebuilds the UI for the newly shown output.
        /// </summary>
        void PropertyChanged_MainModel(object sender, PropertyChangedEventArgs e)
        {
            if (e == null)
                return;

            if (e.PropertyName == "ActiveOutput")
            {
                RefreshActiveOutputUI();
                return;
            }
        }

        /// <summary>
        /// Works out which output raised the change and that output's PlaybackController, then
        /// branches on the property name. A sender that is not an OutputModel is treated as the
        /// active output.
        /// </summary>
        void PropertyChanged_Output(object sender, PropertyChangedEventArgs e)
        {
            if (e == null)
                return;

            // While the controller reports an output swap, every output notification is dropped,
            // so nothing re-renders from a half-swapped state.
            if (m_controller_main.DoingOutputSwap)
                return;

            int outputNum = -1;
            OutputModel output = sender as OutputModel;
            PlaybackController pc = null;
            if (output == null)
            {
                outputNum = m_main_model.ActiveOutput;
                output = m_main_model.Output(outputNum);
                pc = m_controller_main.Playa(outputNum);
            }
            else
            {
                // Outputs are matched by reference, and the first matching index wins.
                for (int i = 0; i < m_main_model.NumOutputs; ++i)
                {
                    if (m_main_model.Output(i) == output)
                    {
                        outputNum = i;
                        pc = m_controller_main.Playa(outputNum);
                        break;
                    }
                }
            }

            // Re-renders the player for the output's new mode, but only brings the matching grid
            // to the front when this output is the active output.
            if (e.PropertyName == "ActiveMode")
            {
                UpdateUI_ActiveMode();

                if (output.ActiveMode == OutputModel.Mode.ePlaylist)
                {
                    pc.RenderPlaylist(output.Playlist);
                    if (outputNum == m_main_model.ActiveOutput)
                    {
                        SetDatagridZIndex(true);
                    }
                }
                else if (output.ActiveMode == OutputModel.Mode.eClips)
                {
                    // Re-cues the clip and column last remembered for this output's clip grid,
                    // which the selection handler below keeps up to date.
                    RenderGridClip(pc, m_clip_grid_selections[outputNum].m_clip,
                      m_clip_spreadsheets[outputNum], m_clip_grid_selections[outputNum].m_col,
                      true, true);

                    if (outputNum == m_main_model.ActiveOutput)
                    {
                        SetDatagridZIndex(false);
                    }
                }
                else if (output.ActiveMode == OutputModel.Mode.eDelayed)
                {
                    // double.MaxValue is the sentinel for no chosen seek time, so delayed mode
                    // follows live; any other value renders the live camera at that stored time.
                    if (m_DelayedClipSeekTime == double.MaxValue)
                    {
                        RenderLiveClip(pc, output.LiveCamera, double.MaxValue);
                    }
                    else
                    {
                        RenderClipAtTime(pc, output.LiveCamera, m_DelayedClipSeekTime);
                    }
                }

                // The player is stopped after every mode change, delayed mode included, so the new
                // content does not start playing on its own.
                pc.Stop();
                    
                // Leaving delayed mode drops the delayed clip and resets the sentinel, so entering
                // delayed mode again starts at live rather than at an old seek time.
                if(output.ActiveMode != OutputModel.Mode.eDelayed)
                {
                    output.DelayedModeClip = null;
                    m_DelayedClipSeekTime = double.MaxValue;
                }

                // Tally, bank-page and T-bar lighting all depend on the mode, so they are
                // refreshed only after the render.
                UpdateTallyStates();
                UpdateBankPageStates(GetCurrentOutputActiveMode());
                m_controller_main.ControlSurface.SetTbarLighting();
            }
            else if (e.PropertyName == "Clips")
            {
                // Pending edits are cancelled in every clip grid, not only this output's, before
                // the new collection is bound.
                Array.ForEach<ReplayDataGrid>(m_clip_spreadsheets, p => p.CancelEdit());
                m_clip_spreadsheets[outputNum].ItemsSource = output.Clips;
                // The remembered selection pointed into the old collection, so it is marked empty.
                m_clip_grid_selections[outputNum].m_empty = true;

                // Passes eClips explicitly, so clip bank pages refresh whatever mode this output
                // is in.
                UpdateBankPageStates(OutputModel.Mode.eClips);
            }
            else if (e.PropertyName == "Playlist")
            {
                // Same order as the Clips branch: cancel edits in all playlist grids, rebind, then
                // invalidate the remembered selection.
                Array.ForEach<ReplayDataGrid>(m_playlist_spreadsheets, p => p.CancelEdit());
                m_playlist_spreadsheets[outputNum].ItemsSource = output.Playlist;
                m_playlist_grid_selections[outputNum].m_empty = true;
                // This output's own mode decides here, so a playlist swap re-renders only if
                // this output is in playlist mode.
                if (output.ActiveMode == OutputModel.Mode.ePlaylist)
                {
                    pc.RenderPlaylist(output.Playlist);
                }
                UpdatePlaylistNameDataBinding();
                UpdateBankPageStates(OutputModel.Mode.ePlaylist);
                if (outputNum == m_main_model.ActiveOutput)
                {	// needed in case the incoming Playlist model does not match the display order.
                    NotifyPropertyChanged("CurrentPlaylistModel");
                }
            }
            else if (e.PropertyName == "LiveCamera")
            {
                // A camera change re-renders only in delayed mode. With no seek time set, it
                // renders from the HUD's current item timecode rather than from double.MaxValue as
                // the ActiveMode branch does.
                if (output.ActiveMode == OutputModel.Mode.eDelayed)
                {
                    if (m_DelayedClipSeekTime == double.MaxValue)
                    {
                        RenderLiveClip(pc, output.LiveCamera, output.HUD.CurrentItemTimecode);
                    }
                    else
                    {
                        RenderClipAtTime(pc, output.LiveCamera, m_DelayedClipSeekTime);
                    }
                }
                
                UpdateTallyStates();
                UpdateBankPageStates(GetCurrentOutputActiveMode());
            }
            else if (e.PropertyName == "TallyFlags" && m_Cereal.TallyOutputs)
            {
                UpdateTallyStates();
            }
        }

        /// <summary>
        /// Only the fader's "State" property affects the DSK tally lamps.
        /// </summary>
        void PropertyChanged_DSKFader(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                UpdateDSKTallyStates();
            }
        }

        #endregion

        #region Event Handlers
        void OnSelectionChanged_Clips(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Remembers the clicked clip and column for the active output. It then either switches the
        /// output to clip mode or renders the clip into the active player. Both are skipped while
        /// the grid ignores selection changes, and both are skipped while the player is running,
        /// unless the clip counts as just added.
        /// </summary>
        void OnSelectedCellsChanged_Clips(object sender, SelectedCellsChangedEventArgs e)
        {
            if (e == null || e.AddedCells.Count < 1)
                return;

            // The grid's CurrentCell is used when the sender is a ReplayDataGrid; the first added
            // cell is only the fallback.
            DataGridCellInfo cellInfo;
            ReplayDataGrid dataGrid = sender as ReplayDataGrid;
            if (dataGrid != null)
                cellInfo = dataGrid.CurrentCell;
            else
                cellInfo = e.AddedCells[0];

            Clip clip = cellInfo.Item as Clip;
            if (clip == null)
                return;

            // Stored before the IgnoreSelectionChanges check, so programmatic selections still
            // update what the ActiveMode branch of PropertyChanged_Output re-cues.
            m_clip_grid_selections[m_main_model.ActiveOutput].m_clip = clip;
            m_clip_grid_selections[m_main_model.ActiveOutput].m_col = cellInfo.Column.DisplayIndex;

            if (dataGrid.IgnoreSelectionChanges)
                return;

            // A clip counts as just added when the output is already in clip mode, the clip has no
            // file path yet, and it is on the active output. Such a clip is rendered even while
            // the player runs.
            bool justAdded = OutputModel.Mode.eClips == GetCurrentOutputActiveMode() &&
                             String.IsNullOrEmpty(clip.FilePath) &&
                             clip.IsOnOutput(m_main_model.ActiveOutput);
            // Only update the PlayBack control if no transition is playing or the selected clip is in view.
            if (!m_controller_main.GetActivePlaya().IsStopped() && !justAdded)
                return;

            // Only switch the output mode, if the new selection is not on the active output.
            if (OutputModel.Mode.eClips != GetCurrentOutputActiveMode())
            {
                // The clip stored above is the one the ActiveMode branch of PropertyChanged_Output
                // renders, so this path does no render of its own.
                m_main_model.Output(m_main_model.ActiveOutput).ActiveMode = OutputModel.Mode.eClips;
            }
            else // (only) if we are not changing from another mode already twiddle the playback control
            {
                RenderGridClip(m_controller_main.GetActivePlaya(), clip, dataGrid,
                    cellInfo.Column.DisplayIndex, m_recue_on_selected_angle_change);
            }
            // The angle-recue flag is cleared after any selection that gets this far, so it
            // affects at most one render.
            m_recue_on_selected_angle_change = false;
        }

        /// <summary>
        /// Like the clip handler, but it locates the item's index in the current playlist model and
        /// seeks the active player to that index.
        /// </summary>
        void OnSelectedCellsChanged_Playlist(object sender, SelectedCellsChangedEventArgs e)
        {
            if (e == null || e.AddedCells.Count < 1)
                return;

            DataGridCellInfo cellInfo;
            ReplayDataGrid dataGrid = sender as ReplayDataGrid;
            if (dataGrid != null)
                cellInfo = dataGrid.CurrentCell;
            else
                cellInfo = e.AddedCells[0];

            PlayListItem playlistItem = cellInfo.Item as PlayListItem;
            if (playlistItem == null)
                return;

            int index = -1;
            // With no current playlist model, index stays -1 and no seek happens later. An item
            // that is not in an existing playlist ends the handler.
            PlaylistModel playlist = GetCurrentPlaylistModel();
            if (playlist != null)
            {
                index = playlist.IndexOf(playlistItem);
                if (index < 0)
                    return;
            }

            m_playlist_grid_selections[m_main_model.ActiveOutput].m_item = playlistItem;
            m_playlist_grid_selections[m_main_model.ActiveOutput].m_col = cellInfo.Column.DisplayIndex;

            // Programmatic selections stop here after updating the remembered item and column.
            if (dataGrid.IgnoreSelectionChanges)
                return;

            // Only update the PlayBack control if no transition is playing.
            if (!m_controller_main.GetActivePlaya().IsStopped())
                return;

            // Only switch the output mode, if the new selection is not on the active output.
            if (OutputModel.Mode.ePlaylist != GetCurrentOutputActiveMode())
            {
                // Unlike the clip handler, a mode switch here is still followed by the seek below.
                m_main_model.Output(m_main_model.ActiveOutput).ActiveMode = OutputModel.Mode.ePlaylist;
            }
            PlaybackController pc = m_controller_main.GetActivePlaya();
            if (pc != null && playlist != null)
            {
                pc.SeekToPlaylistItem(index);
            }
        }

        /// <summary>
        /// One-time window setup; the order matters where later steps use controls, resources or
        /// the window handle set up earlier.
        /// </summary>
        void OnLoaded(object sender, EventArgs e)
        {
            // The start time is captured before the design-mode check so the boot timer includes
            // all of the setup.
            DateTime startTime = DateTime.Now;

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            InitSpreadsheetColumns();
            NotificationSystem.Instance.ProductName = Resources["txt_ProductName"] as string;
            NotificationSystem.Instance.StartBootTimer(startTime);
            (this.FindResource("flarerotate2") as Storyboard).Begin();
            AttachToShortcuts();
            
            // The window handle exists once the window is loaded, so the WndProc hook is attached
            // here. The delegate is kept in a field.
            HwndSource source = HwndSource.FromHwnd((new WindowInteropHelper(this)).Handle);
            m_hwndSourceHook = new HwndSourceHook(WndProc);
            source.AddHook(m_hwndSourceHook);
            
            m_PreviewHandler.WpfWindow = this;

            // Created only once even if OnLoaded runs again; every 10 seconds OnSerializeTick
            // saves modified data.
            if (m_SerializingTimer == null)
            {
                m_SerializingTimer = new DispatcherTimer();
                m_SerializingTimer.Tick += OnSerializeTick;
                m_SerializingTimer.Interval = new TimeSpan(0, 0, 10);
                m_SerializingTimer.Start();
            }
            
            // Fixup the analog connection combo boxes.
            Connection_Type_ComboBox_A.SelectedIndex = (int)m_main_model.Output(0).AnalogType;
            // Combo indices equal the enum's integer value, so the item order in each combo must
            // follow the enum order.
            Connection_Type_ComboBox_B.SelectedIndex = (int)m_main_model.Output(1).AnalogType;
            Aux_Connection_Type_ComboBox.SelectedIndex = (int)m_main_model.AuxAnalogConnection;

            // Fixup then Case Display Layout Combobox.
            if (Case_Display_Combo.Items.Count > 0)
            {
                // A stored layout outside the item range falls back to 0; for example, layout 5 or
                // -1 with 3 items selects index 0.
                int layout = Cereal.Case_Display_SelectedLayout;
                int index = layout >= 0 && layout < Case_Display_Combo.Items.Count ? layout : 0;
                Case_Display_Combo.SelectedIndex = index;
            }

            int anaViewHeight=576;

            if (SwitcherProperties.YRes > anaViewHeight)
            {
                Connection_Type_ComboBox_A.IsEnabled = true;
                Connection_Type_ComboBox_B.IsEnabled = true;
                Aux_Connection_Type_ComboBox.IsEnabled = true;
            }
            else
            {
                Connection_Type_ComboBox_A.IsEnabled = true;
                Connection_Type_ComboBox_B.IsEnabled = true;
                Aux_Connection_Type_ComboBox.IsEnabled = true;
            }

            // Called directly with a null sender to signal that the UI is configured.
            OnUiDisplayed(null, EventArgs.Empty);

            // Brings the main window to the foreground and gives it keyboard focus after setup.
            IntPtr windex = (new WindowInteropHelper(this)).Handle;
            NativeMethods.SetForegroundWindow(windex);
            this.Focus();
            Activate();
        
            if (m_Cereal.AnglePreviewVisible == false)
            {
                ShowAnglePreview.IsChecked = false;
            }
            else
            {
                ShowAnglePreview.IsChecked = true;
            }
        
            IsDualModeOn = (m_Cereal.DualModeOn == true);
            RestoreSplitterPositions();

            m_MacrosSupport = new MacrosSupport();

            // A background thread, so it does not keep the process alive after the window closes.
            Thread t = new Thread(ShortcutStatesProcessor);
            t.Name = "Modules.UI.ShortcutStatesProcessor";
            t.Priority = ThreadPriority.Normal;
            t.IsBackground = true;
            t.Start();

            // Attaching the file list to its shortcut runs on a thread-pool thread, not on the UI
            // thread.
            Task.Run(() => 
            { 
                FileList.AttachToShortcut();
            });

            ShowWebCSAlert();
        }

        void OnUiDisplayed(object sender, EventArgs e)
        {
            // Creates or opens a named manual-reset event, initially unsignalled, so other
            // processes can wait on it by name. SetEvent leaves it signalled, and the result is
            // written to debug output.
            m_ConfiguredEvent = NativeMethods.CreateEvent(IntPtr.Zero, true, false, "WELLEDEX_UI_CONFIGURED");
            bool ret = NativeMethods.SetEvent(m_ConfiguredEvent);
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("WELLEDEX_UI_CONFIGURED SetEvent returned " + ret.ToString());
        }

        /// <summary>
        /// Saves clips first, then every playlist flagged modified, then the recording state and
        /// the bucket. The query is evaluated lazily during the foreach.
        /// </summary>
        void OnSerializeTick(object sender, EventArgs e)
        {
            OnSerializeClipsTick(sender, e);
            IEnumerable<PlaylistModel> playlistsToSave = from playlist in m_main_model.Playlists
                                                         where playlist.Modified == true
                                                         select playlist;
            foreach (PlaylistModel current_playlist in playlistsToSave)
            {
                current_playlist.SaveToDisk();
            }
            m_main_model.StoreRecordingState(true);
            m_main_model.SaveBucket();
        }

        /// <summary>
        /// Saves each modified clips model and pushes a "metadata" page built from all clips
        /// models. The XML is rebuilt from every model, modified or not; for example, with two
        /// models of which one is modified, both appear in the pushed page.
        /// </summary>
        void OnSerializeClipsTick(object sender, EventArgs e)
        {
            bool sendUpdate = false;
            // The page dictionary is created on the first tick, and that tick always sends an
            // update even if nothing was modified.
            if (m_webpage_dictionary == null)
            {
                m_webpage_dictionary = new PageDictionary();
                sendUpdate = true;
            }

            XElement xml = new XElement("metadata");
            foreach (ClipsModel current_clips in m_main_model.Clips)
            {
                if (current_clips.Modified)
                {
                    current_clips.SaveToDiskAndWebpage();
                    sendUpdate = true;
                }

                xml.Add(current_clips.WebpageXML);
            }

            if (sendUpdate)
            {
                m_webpage_dictionary.UpdatePage("metadata", xml.ToString());
            }
        }

        void OnSizeChanged(object sender, EventArgs e)
        {
            UpdatePreviewMonitors(true);
        }

        /// <summary>
        /// In window mode the main grid is sized to the window minus fixed border allowances.
        /// </summary>
        void OnWindowModeSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsInWindowMode())
            {
                ReplayMainGrid.Width = e.NewSize.Width - DEVMODE_WINDOWBORDER_WIDTH;
                ReplayMainGrid.Height = e.NewSize.Height - DEVMOVE_WINDOWBORDER_HEIGHT;
            }
        }

        /// <summary>
        /// Hides the angle previews when the transport grid is shorter than the resource threshold
        /// and shows them otherwise.
        /// </summary>
        private void OnClipListGridSizeChanged(object sender, EventArgs e)
        {
            //Check the height to see if we cant display previews
            double previewBottomHeight = Resources["double_DefaultCollapsePositionForAnglePreviews"] as double? ?? default(double);
            // A missing or non-double resource yields 0, and ActualHeight is never below 0, so the
            // previews then stay visible.
            if (ClipList_Transport_Grid.ActualHeight < previewBottomHeight)
            {
                AnglePreviews_UniformGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                AnglePreviews_UniformGrid.Visibility = Visibility.Visible;
            }

            // IsVisible is also false when an ancestor is hidden, so previews are refreshed only
            // when they can actually be seen.
            if (AnglePreviews_UniformGrid.IsVisible == true)
            {
                foreach (PlaybackVideoPreview anglePreview in m_PlaybackPreviewWindows)
                {
                    anglePreview.NeedsUpdate = true;
                }
                UpdatePreviewMonitors(false);
            }
        }

        protected void ShowWebTools(object sender, EventArgs e)
        {
            Process.Start(m_MachineUrl);
        }

        /// <summary>
        /// Opens the link in an external process and marks the event handled, so the hosting
        /// element does not navigate itself.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        /// <summary>
        /// Forwards a user's video source pick to the macro system as a per-input shortcut carrying
        /// the source name.
        /// </summary>
        void OnVideoSourceChangedByUser(object sender, EventArgs e)
        {
            ExtSourcesMenu sourcesMenu = sender as ExtSourcesMenu;
            if (sourcesMenu == null || sourcesMenu.SelectedItem == null)
                return;

            ExternalInputSourceController controller = sourcesMenu.DataContext as ExternalInputSourceController;
            if (controller == null)
                return;

            // Input numbers are 1-based in shortcut names; SwitcherIn 0 gives
            // "input1_video_source".
            string shortcutName = String.Format("input{0}{1}", controller.SwitcherIn + 1, "_video_source");
            ExternalSourceModel source = sourcesMenu.SelectedItem as ExternalSourceModel;
            if (source == null)
                return;

            ShortcutEventArgs args = new ShortcutEventArgs();
            args.SetValue("source_name", source.Name);
            Shortcuts.GetShortcuts().SendShortcutToMacro(shortcutName, args);
        }

        /// <summary>
        /// Same as the video handler, but sends the "_audio_source" shortcut.
        /// </summary>
        void OnAudioSourceChangedByUser(object sender, EventArgs e)
        {
            ExtSourcesMenu sourcesMenu = sender as ExtSourcesMenu;
            if (sourcesMenu == null || sourcesMenu.SelectedItem == null)
                return;

            ExternalInputSourceController controller = sourcesMenu.DataContext as ExternalInputSourceController;
            if (controller == null)
                return;

            string shortcutName = String.Format("input{0}{1}", controller.SwitcherIn + 1, "_audio_source");
            ExternalSourceModel source = sourcesMenu.SelectedItem as ExternalSourceModel;
            if (source == null)
                return;

            ShortcutEventArgs args = new ShortcutEventArgs();
            args.SetValue("source_name", source.Name);
            Shortcuts.GetShortcuts().SendShortcutToMacro(shortcutName, args);
        }

        /// <summary>
        /// Remembers the selection when the drop-down opens, so the close handler can tell whether
        /// the user changed it.
        /// </summary>
        void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null || comboBox.SelectedItem == null)
                return;

            m_lastComboSelection = comboBox.SelectedItem;
        }

        /// <summary>
        /// On close, a changed pick is written back through the SelectedIndex binding and sent as a
        /// format shortcut. The remembered selection is cleared in every case that gets past the
        /// first checks.
        /// </summary>
        void OnComboBoxDropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null || comboBox.SelectedItem == null || m_InputConfigPopup == null)
                return;

            bool isVideo = comboBox.Tag.ToString() == "video";
            InputConfigViewModel inputConfig = m_InputConfigPopup.DataContext as InputConfigViewModel;
            if (inputConfig == null)
                return;

            if (m_lastComboSelection != comboBox.SelectedItem && comboBox.SelectedItem != null)
            {
                // The pick sets the input's FormatNo here only (the popup's lists change with its input and its data context).
                comboBox.GetBindingExpression(ComboBox.SelectedIndexProperty)?.UpdateSource();
                // The combo's Tag picks video or audio; for example, InputNum 2 with an audio
                // combo gives "input3_audio_format".
                string shortcutName = String.Format("input{0}{1}", inputConfig.InputNum + 1, isVideo ? "_video_format" : "_audio_format");
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.SetValue("format_name", comboBox.SelectedItem as string);
                Shortcuts.GetShortcuts().SendShortcutToMacro(shortcutName, args);
            }
            m_lastComboSelection = null;
        }

        #region Datagrid row highlighting for tags
        /// <summary>
        /// Resets the column and row number items to the base background, then gives each tag in
        /// CurrentTag its own shade.
        /// </summary>
        public void ResetTagsHighlighting()
        {
            if (TagsColumnNumbers == null || TagsRowNumbers == null)
                return;

            foreach (ListViewItem item in TagsColumnNumbers.Items)
            {
                if (item != null)
                {
                    item.Background = new SolidColorBrush(Color.FromRgb(13, 13, 13));

                }
            }

            foreach (ListViewItem item in TagsRowNumbers.Items)
            {
                if (item != null)
                {
                    item.Background = new SolidColorBrush(Color.FromRgb(13, 13, 13));
                }
            }

            for (int i = 0; i < CurrentTag.Count; i++)
            {
                TagItem item = CurrentTag[i];

                ListViewItem tagItem = TagsView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                // Stops at the first tag whose container or text block is not generated, leaving
                // the later tags unshaded.
                if (tagItem == null) { return; }

                TextBlock listItemParent = UiUtils.GetVisualChild<TextBlock>(tagItem);
                if (listItemParent == null) { return; }

                listItemParent.Background = new SolidColorBrush(Color.FromRgb(30, 30, 30));
            }
        }

        /// <summary>
        /// Shades the tag cells of one row and resets the background of every row-number item whose
        /// text differs from tagNum.
        /// </summary>
        public void HighlightTagRowAt(int tagNum)
        {
            List<ListViewItem> tagItems = GetTagElementsAtRow(tagNum);
            List<ListViewItem> rowNumberItems = GetActiveTagsRowNumbers();

            if (tagItems == null || rowNumberItems == null) { return; }

            for (int i = 0; i < tagItems.Count; i++)
            {
                TextBlock listItemParent = UiUtils.GetVisualChild<TextBlock>(tagItems[i]);
                // Stops at the first tag cell without a TextBlock, so the row-number reset below
                // is skipped for that call.
                if (listItemParent == null) { return; }

                listItemParent.Background = new SolidColorBrush(Color.FromRgb(27, 36, 26));
            }

            //covers for the empty row number if highlighted when selecting a new clip
            foreach (ListViewItem item in rowNumberItems)
            {
                // Row numbers are compared as text, so item content "3" matches tagNum 3.
                if (item.Content.ToString() != tagNum.ToString())
                {
                    item.Background = new SolidColorBrush(Color.FromRgb(13, 13, 13));
                }
            }
            rowNumberItems.Clear();
            tagItems.Clear();
        }

        public void HighlightTagColumns()
        {
            if (TagsColumnNumbers == null) { return; }
            foreach (ListViewItem item in TagsColumnNumbers.Items)
            {
                item.Background = new SolidColorBrush(Color.FromRgb(7,73,0));
            }
        }

        public void HighlightTagRows()
        {
            if (TagsRowNumbers == null) { return; }
            foreach (ListViewItem item in TagsRowNumbers.Items)
            {
                if (item != null)
                {
                    item.Background = new SolidColorBrush(Color.FromRgb(7, 73, 0));
                }
            }
        }
        #endregion
        #endregion
        #region Public Properties
        public CompositeCollectionEx<ClipsModel, Clip> GetCurrentSearchCollection()
        {
            return GetSearchCollection(m_main_model.ActiveOutput);
        }

        /// <summary>
        /// The as-cast yields null when the output's clip grid is not bound to a composite
        /// collection.
        /// </summary>
        public CompositeCollectionEx<ClipsModel, Clip> GetSearchCollection(int forOutput)
        {
            return m_clip_spreadsheets[forOutput].ItemsSource
                as CompositeCollectionEx<ClipsModel, Clip>;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Swaps which of the clip grid and the playlist grid is on top, sets the angle preview
        /// visibility for dual mode, and relabels the splitter.
        /// </summary>
        void SetDatagridZIndex(bool isPlaylist)
        {
            // SetCurrentActiveMode may lead back here, and the flag stops that re-entry.
            if (m_bringingDatagridToFront)
                return;

            TextBlock resizerLabel = UiUtils.GetVisualChild<TextBlock>(ClipsList_GridSplitter);

            int topZIndex = Panel.GetZIndex(Playlist);
            int bottomZIndex = Panel.GetZIndex(ClipList_Transport_Grid);
            if (isPlaylist == false)
            {
                // With unequal z-indices the front grid takes the larger one and the other the
                // smaller; for example, playlist 2 and clips 1 become clips 2 and playlist 1. With
                // equal values, for example both 2, the front grid gets 3 and the other keeps 2.
                Panel.SetZIndex(ClipList_Transport_Grid, (bottomZIndex != topZIndex) ? Math.Max(bottomZIndex, topZIndex) : bottomZIndex + 1);
                Panel.SetZIndex(Playlist, Math.Min(bottomZIndex, topZIndex));
                if (ShowAnglePreview.IsChecked && IsDualModeOn)
                {
                    AnglePreview_Content_grid.Visibility = Visibility.Visible;
                }
                m_bringingDatagridToFront = true;
                SetCurrentActiveMode(OutputModel.Mode.eClips);
                m_bringingDatagridToFront = false;
                if(resizerLabel != null && IsDualModeOn)
                {
                    resizerLabel.Text = Resources["txt_CLDefaultDualModeGridSplitterName"] as string;
                }
            }
            else
            {
                Panel.SetZIndex(Playlist, (bottomZIndex != topZIndex) ? Math.Max(bottomZIndex, topZIndex) : topZIndex + 1);
                Panel.SetZIndex(ClipList_Transport_Grid, Math.Min(bottomZIndex, topZIndex));
                if (ShowAnglePreview.IsChecked && IsDualModeOn)
                {
                    AnglePreview_Content_grid.Visibility = Visibility.Hidden;
                }

                m_bringingDatagridToFront = true;
                SetCurrentActiveMode(OutputModel.Mode.ePlaylist);
                m_bringingDatagridToFront = false;
                if (resizerLabel != null && IsDualModeOn)
                {
                    resizerLabel.Text = Resources["txt_PLDefaultDualModeGridSplitterName"] as string;
                }
            }
        }

        /// <summary>
        /// Saves column layout for the bound grid. Grids bound to a composite collection keep no
        /// layout and only clear their undo and redo stacks.
        /// </summary>
        public void SaveColumnInfoStates()
        {
            ReplayDataGrid replayGrid = m_BoundDataGrid as ReplayDataGrid;
            if (replayGrid != null)
            {
                if (replayGrid.IsPlaylist)
                {
                    SavePlaylistColumnInfoStates(replayGrid);
                }
                else if (replayGrid.UsingCompositeCollection)
                {
                    replayGrid.ClearUndoRedoStacks();
                }
                else
                {
                    SaveClipslistColumnInfoStates(replayGrid);
                }
            }
        }

        /// <summary>
        /// Fills the out values from the playlist transition preset at index. It returns false
        /// without touching them when there is no transition source or the index is out of range.
        /// </summary>
        public bool GetPlaylistTransitionAtIndex(int index, ref bool usingTransition, ref string transitionName, ref string effectPath,
                                                 ref string audioEffectPath,ref string reverseAudioEffectPath,
                                                 ref double defaultLength, ref double multiplier)
        {
            if (m_PlaylistTransition == null || index < 0 || m_PlaylistTransition.PresetList.Count <= index)
                return false;

            Onyx_TransitionPreset preset = m_PlaylistTransition.PresetList[index];

            usingTransition = true;
            transitionName = preset.TransitionName;
            effectPath = preset.Path;
            audioEffectPath = preset.AudioPathFwd;
            reverseAudioEffectPath = preset.AudioPathRev;
            multiplier = PlayListItem.ms_default_transition_multiplier;

            // An empty name on a cut preset, or both name and path null, becomes a "CUT" with the
            // fixed cut duration and no transition.
            if ((transitionName == String.Empty && preset.IsCut) || (transitionName == null && effectPath == null))
            {
                usingTransition = false;
                transitionName = "CUT";
                defaultLength = PlayListItem.m_transition_cut_duration;
            }
            else
            {
                // An unnamed fade preset is labelled "FADE"; other presets keep their own name.
                if (transitionName == String.Empty && preset.IsFade)
                {
                    transitionName = "FADE";
                }

                // A non-positive preset duration becomes 1.0; for example, a duration of 0 yields
                // a default length of 1.0.
                double length = preset.Duration;
                if (length <= 0)
                    length = 1.0;
                defaultLength = length;
            }

            return true;
        }

        /// <summary>
        /// Returns the bound grid only when its kind fits T: Clip asks for a clip grid,
        /// PlayListItem for a playlist grid. Any other T returns any bound grid.
        /// </summary>
        public ReplayDataGrid GetSelectedDataGrid<T>() where T : class
        {
            ReplayDataGrid replayGrid = m_BoundDataGrid as ReplayDataGrid;
            if (replayGrid == null)
                return null;

            if ((typeof(T) == typeof(Clip) && replayGrid.IsPlaylist == true) ||
                (typeof(T) == typeof(PlayListItem) && replayGrid.IsPlaylist == false))
            {
                return null;
            }

            return replayGrid;
        }

        /// <summary>
        /// Returns the selected items of the matching grid, or an empty list when there is none.
        /// modelUsed is set only when the grid is not bound to a composite collection, and is
        /// otherwise left unchanged.
        /// </summary>
        public List<T> GetSelectedDataGridItems<T, U>(ref U modelUsed) where T : class
                                                                       where U : ObservableCollection<T>
        {
            ReplayDataGrid replayGrid = GetSelectedDataGrid<T>();
            if (replayGrid == null)
                return new List<T>();

            if (!(replayGrid.ItemsSource is CompositeCollectionEx<U,T>))
            {
                modelUsed = replayGrid.ItemsSource as U;
            }
            
            return DataGridUtils.GetSelectedItems<T>(replayGrid);
        }

        /// <summary>
        /// Returns the index of the bound object in the grid, which is -1 when it is absent. With
        /// no matching grid it returns -1 and leaves both ref values unchanged.
        /// </summary>
        public int GetSelectedDataGridSelectionIndex<T>(ref int totalNumItems, ref int columnIndex) where T : class
        {
            ReplayDataGrid replayGrid = GetSelectedDataGrid<T>();
            if (replayGrid == null)
                return -1;

            totalNumItems = replayGrid.Items.Count;
            columnIndex = m_BoundColumnIndex;
            return replayGrid.Items.IndexOf(m_BoundObject);
        }

        /// <summary>
        /// Negative values are clamped to 0, and an index at or past the item count selects
        /// nothing; for example, index -2 with 5 items selects row 0, while index 5 selects
        /// nothing.
        /// </summary>
        public void ResetSelectedDataGridFocus<T>(int indexToSelect, int columnIndex) where T : class
        {
            ReplayDataGrid replayGrid = GetSelectedDataGrid<T>();
            if (replayGrid == null)
                return;

            indexToSelect = Math.Max(indexToSelect, 0);
            columnIndex = Math.Max(columnIndex, 0);
            if (indexToSelect < replayGrid.Items.Count)
            {
                replayGrid.CurrentItem = replayGrid.Items[indexToSelect];
                replayGrid.SelectAndFocusCells(new List<Object> { replayGrid.CurrentItem }, true, columnIndex);
            }
        }
        #endregion
    }
}
