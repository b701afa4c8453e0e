/*
 * Wires up the main window's per-output clip and playlist grids, camera columns, dashboard,
 * workspace menus, transition presets, display-resolution lists and timecode, then refreshes that
 * UI and the tally states whenever the active output changes. m_main_model.ActiveOutput is the
 * shared selector: it picks which grid pair is visible, which remembered selection gets focus, and
 * which slot the search-tab and playlist-name bindings point at. Some calls depend on earlier
 * ones: InitSpreadsheetColumns walks the arrays that InitSpreadsheets fills, and
 * InitWorkspacesMenu builds menus from the lists that InitWorkspaces creates. Tally results are
 * written into the LiveOn value of each preview model, while the web-page tally XML is built only
 * once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using Framework.UI.Video;
using Modules2.Replay.WPF.Workspaces;

namespace Modules2.Replay.WPF
{
    public partial class MainWindow : Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd
    {
        /// <summary>
        /// Builds per-output arrays of the clip and playlist grids declared in XAML, binds each
        /// grid to that output's collection and shows only the active output's pair; must run
        /// before InitSpreadsheetColumns and RefreshActiveOutputUI, which index these arrays by
        /// output.
        /// </summary>
        private void InitSpreadsheets()
        {
            // Capture the different data grids for use later
            m_clip_spreadsheets = new ReplayDataGrid[m_main_model.NumOutputs];
            // Slots 0 and 1 take the XAML grids of the first and second output; the loop below
            // reads every slot up to NumOutputs.
            m_clip_spreadsheets[0] = SS_Clips_0;
            m_clip_spreadsheets[1] = SS_Clips_1;

            m_playlist_spreadsheets = new ReplayDataGrid[m_main_model.NumOutputs];
            m_playlist_spreadsheets[0] = SS_Playlist_0;
            m_playlist_spreadsheets[1] = SS_Playlist_1;

            // Store initial selected items for both grids
            m_clip_grid_selections = new ClipGridSelection[m_main_model.NumOutputs];
            m_playlist_grid_selections = new PlaylistGridSelection[m_main_model.NumOutputs];

            // Each output starts with an empty remembered selection, so UpdateUI_ActiveMode falls
            // back to selecting the first row until a real selection is stored.
            for (int idx = 0; idx < m_main_model.NumOutputs; idx++)
            {
                m_clip_grid_selections[idx].m_empty = true;
                m_playlist_grid_selections[idx].m_empty = true;
                m_clip_spreadsheets[idx].NumCameraColumns = m_num_camera_columns;
                m_clip_spreadsheets[idx].ItemsSource = m_main_model.Output(idx).Clips;                
                m_playlist_spreadsheets[idx].NumCameraColumns = m_num_camera_columns;
                m_playlist_spreadsheets[idx].ItemsSource = m_main_model.Output(idx).Playlist;

                // Hidden rather than Collapsed keeps the inactive grids in layout, so switching
                // outputs only flips visibility.
                m_clip_spreadsheets[idx].Visibility = idx == m_main_model.ActiveOutput ? Visibility.Visible : Visibility.Hidden;
                m_playlist_spreadsheets[idx].Visibility = idx == m_main_model.ActiveOutput ? Visibility.Visible : Visibility.Hidden;
            }

            LayoutUpdated += MainWindow_LayoutUpdated;
            // Sets the bank page states for the mode of whichever output is active at startup.
            UpdateBankPageStates(GetCurrentOutputActiveMode());
        }

        /// <summary>
        /// Computes which camera columns start visible from the recorded-input list, then binds
        /// every clip grid's camera columns to CamVisibility and InputPreviewModels by index, and
        /// picks the transition or crossfade columns on the playlist grids.
        /// </summary>
        private void InitSpreadsheetColumns()
        {
            // Sync initial CamVisibility with which input channels are recording

            // Initial CamVisibility should represent the possible recorded inputs

            // Rebuild list based off of the recorded inputs settings
            bool[] tempCamVisibility = new bool[m_num_camera_columns];
            // iRi walks camera column positions and iSs walks m_recorded_inputs; the for statement
            // advances iRi on every pass and advances iSs only on a match. The walk expects
            // m_recorded_inputs to be ascending and each entry to be below m_num_camera_columns.
            int iRi = 0;
            // Example: recorded inputs {0,2,3}, count 3, 8 columns: iRi 0 matches, 1 does not, 2
            // and 3 match, and the loop exits with iRi 4; the tail loop then clears 4..7, giving T
            // F T T F F F F.
            for (int iSs = 0; iSs < m_recorded_inputs_count; iRi++)
            {
                if (iRi == m_recorded_inputs[iSs])
                {
                    tempCamVisibility[iRi] = true;
                    iSs++;
                }
                else
                {
                    tempCamVisibility[iRi] = false;
                }
            }

            // Finish up the remaining track with all tracks set to invisible
            for (; iRi < m_num_camera_columns; iRi++)
            {
                tempCamVisibility[iRi] = false;
            }

            // Copy to attribute

            // Grid Visibility settings are handled directly, not triggered from persistent data
            List<ToggleButton> _columns_to_hide = new List<ToggleButton>();
            // The bindings below read CamVisibility, so writing the computed flags here sets the
            // starting state of both the grid columns and the menu checkboxes.
            for (int idx = 0; idx < m_num_camera_columns; idx++)
            {
                // Assign to attribute to keep menu and spreadsheets in sync                
                m_CamVisibility[idx] = tempCamVisibility[idx];
            }
            

            // Bind menu item checkboxes and spreadsheet columns to grid visibility
            for (int i_ss = 0; i_ss < m_clip_spreadsheets.Length; i_ss++)
            {
                DataGrid ss = m_clip_spreadsheets[i_ss];
                // Columns before m_clip_column_offset_media are left alone; only the camera
                // columns after them are bound.
                for (int i_col = m_clip_column_offset_media; i_col < ss.Columns.Count; i_col++)
                {
                    DataGridColumn col = ss.Columns[i_col];
                    // The binding index comes from DisplayIndex, not the loop index, so a
                    // reordered column follows its displayed slot. Example: with an offset of 2, a
                    // column at DisplayIndex 5 binds CamVisibility[3] and
                    // InputPreviewModels[3].Name.
                    int idx = col.DisplayIndex - m_clip_column_offset_media;

                    // Column Visibility
                    Binding b_vis = new Binding("CamVisibility[" + idx + "]");
                    b_vis.Source = this;
                    b_vis.Mode = BindingMode.OneWay;
                    // The converter turns each bool flag into a column Visibility; OneWay means a
                    // column only changes when CamVisibility reports a change.
                    b_vis.Converter = this.Resources["BoolToVisibilityConverter"] as IValueConverter;
                    System.Windows.Data.BindingOperations.SetBinding(col, DataGridColumn.VisibilityProperty, b_vis);

                    // Column Headers - rename with human-readable input textures
                    Binding b_header = new Binding("InputPreviewModels[" + idx + "].Name");
                    b_header.Source = this;
                    b_header.Mode = BindingMode.OneWay;
                    b_header.Converter = null;
                    // The header tracks the input preview's Name, so renaming an input relabels
                    // its column.
                    System.Windows.Data.BindingOperations.SetBinding(col, DataGridColumn.HeaderProperty, b_header);
                }
            }

            for (int i_ss = 0; i_ss < m_playlist_spreadsheets.Length; i_ss++)
            {
                DataGrid ss = m_playlist_spreadsheets[i_ss];
                for (int i_col = 0; i_col < ss.Columns.Count; i_col++)
                {
                    DataGridColumn col = ss.Columns[i_col];
                                                           
                    // Columns are matched by the header text from XAML; playlist columns with any
                    // other header keep their visibility. Support_PLTransition shows the two
                    // transition columns and collapses Crossfade, and otherwise the reverse.
                    if (col.Header.Equals("Transition") || col.Header.Equals("Transition Rate"))
                    {
                        // Show Transitions not Crossfades
                        col.Visibility = Support_PLTransition ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else if (col.Header.Equals("Crossfade"))
                    {
                        // Show Transitions not Crossfades
                        col.Visibility = Support_PLTransition ? Visibility.Collapsed : Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Caches the two dashboard triggers on the first call, then sets the dashboard button from
        /// the user preference and detaches the triggers when the dashboard is shown.
        /// </summary>
        private void InitDashboard()
        {
            // A second call returns here, because the triggers may already have been removed from
            // the collection and Triggers[0] would then no longer be the hide trigger.
            if (m_cached_trigger_hide_dashboard != null)
            {
                return;
            }
            // The window's XAML gives the dashboard's hide trigger, then its show trigger.
            m_cached_trigger_hide_dashboard = Triggers[0];
            m_cached_trigger_show_dashboard = Triggers[1];
            

            // The button's XAML state is the default when no preference is stored.
            bool show_stats_panel = Dashboard_Button.IsChecked.Value;

            // Get Hide User Prefs
            // I call this directly rather than abstracting a preference
            // because hiding the dashboard is something we are very likely to do
            string show_dash = UserHandler.GetUserHandler().GetAttribute("Dashboard_Locked");
            // A missing or empty preference keeps that default, and any other value except "false"
            // turns the dashboard on.
            if (show_dash != null && 0 < show_dash.Length)
            {
                show_stats_panel = ("false" != show_dash);
            }

            // Set panel states
            Dashboard_Button.IsChecked = show_stats_panel;
            // A locked dashboard keeps its state: its triggers come out, as the lock toggle takes them out.
            if (show_stats_panel)
            {
                Triggers.Remove(m_cached_trigger_hide_dashboard);
                Triggers.Remove(m_cached_trigger_show_dashboard);
            }
        }

        /// <summary>
        /// Creates the input workspaces, one fresh list of multiview workspaces per multiview
        /// index, and the case-display workspaces. Inputs beyond four select the 1_8 layouts and
        /// four or fewer select the 1_4 layouts.
        /// </summary>
        private void InitWorkspaces()
        {
            // context menus are needed to throw up the "OverlayMenu" on Right Mouse Clicks
            ContextMenu overlayMenu = TryFindResource("OverlayMenu") as ContextMenu;

            // set up the input workspaces
            if (this.m_InputWorkspaces != null)
            {
                if (m_recorded_inputs_count > 4)
                {
                    m_InputWorkspaces.Add(new InputWorkspace_1_8(this, Resources["txt_InputCamerasOnlyWorkspace"] as string));
                    m_InputWorkspaces.Add(new InputWorkspace_1_8_All(this, Resources["txt_InputWorkspaceAll"] as string));
                }
                else
                {
                    m_InputWorkspaces.Add(new InputWorkspace_1_4(this, Resources["txt_InputCamerasOnlyWorkspace"] as string));
                    m_InputWorkspaces.Add(new InputWorkspace_1_4_All(this, Resources["txt_InputWorkspaceAll"] as string));
                }
                // Every input workspace shares the same overlay context menu; when the resource is
                // missing, the lookup yields null and that null is assigned.
                foreach (WorkspaceBase workspace in m_InputWorkspaces)
                {
                    workspace.PreviewContextMenu = overlayMenu;
                }
            }

            // add stuff for the vga workspaces
            for (int multiview_idx = 0; multiview_idx < m_maxNumMultiviews; ++multiview_idx)
            {
                // A new list and new workspace instances are made for each multiview, so two
                // multiviews never share a workspace object.
                List<WorkspaceBase> vgaWorkspaces = new List<WorkspaceBase>();

                if (m_recorded_inputs_count > 4)
                {
                    vgaWorkspaces.Add(new VgaWorkspace_1_8(this, Resources["txt_VgaInputsWorkspace"] as string));
                    vgaWorkspaces.Add(new VgaWorkspace_1_8_DSKs(this, Resources["txt_VgaInputsWorkspaceWithDSKs"] as string));
                }    
                else
                {
                    vgaWorkspaces.Add(new VgaWorkspace_1_4(this, Resources["txt_VgaInputsWorkspace"] as string));
                    vgaWorkspaces.Add(new VgaWorkSpace_1_4_DSKs(this, Resources["txt_VgaInputsWorkspaceWithDSKs"] as string));
                }

                // The order of adds sets each workspace's position, and InitWorkspacesMenu
                // restores saved layouts by that position, so reordering these lines changes which
                // workspace a stored index brings back.
                vgaWorkspaces.Add(new VgaWorkspace_Clocks(this, Resources["txt_VgaClocksOnlyWorkspace"] as string));

                // The angle and preview-angle layouts are added only when the switcher config
                // enables the thumbnail preview feature, which makes the list longer and shifts
                // the positions of the output A and B entries after them.
                if (m_controller_main.GetSwitcherConfig().ThumbsPreviewFeature)
                {
                    if (m_recorded_inputs_count > 4)
                    {
                        vgaWorkspaces.Add(new VgaWorkspace_Angles_1_8(this, Resources["txt_VgaAnglesWorkspace"] as string));
                        vgaWorkspaces.Add(new VgaWorkspace_Angles_1_8_DSKs(this, Resources["txt_VgaInputsWorkspaceAnglesWithDSKs"] as string));
                        vgaWorkspaces.Add(new VgaWorkspace_Preview_Angles_Max_1_8(this, Resources["txt_VgaPreviewAnglesWorkspace"] as string));
                    }
                    else
                    {
                        vgaWorkspaces.Add(new VgaWorkspace_Angles_1_4_DSKs(this, Resources["txt_VgaInputsWorkspaceAnglesWithDSKs"] as string));
                        vgaWorkspaces.Add(new VgaWorkspace_Preview_Angles_1_4(this, Resources["txt_VgaPreviewAnglesWorkspace"] as string));
                        vgaWorkspaces.Add(new VgaWorkspace_Angles_1_4(this, Resources["txt_VgaAnglesWorkspace"] as string));
                    }
                }

                vgaWorkspaces.Add(new VgaWorkspace_1_A(this, Resources["txt_VgaOutputAWorkspace"] as string));
                vgaWorkspaces.Add(new VgaWorkspace_1_B(this, Resources["txt_VgaOutputBWorkspace"] as string));

                // The dictionary key is the multiview index counted from zero; InitWorkspacesMenu
                // relies on that when it reads these lists.
                m_VgaWorkspacesDictionary.Add(multiview_idx, vgaWorkspaces);
            }

            // add stuff for the caseworkspace
            if (m_CaseDisplayWorkspaces != null && NumberofCaseDisplays > 0)
            {
                m_CaseDisplayWorkspaces.Add(new CaseDisplayWorkspace_A(this, Resources["txt_VgaOutputAWorkspace"] as string));
                m_CaseDisplayWorkspaces.Add(new CaseDisplayWorkspace_B(this, Resources["txt_VgaOutputBWorkspace"] as string));
            }
        }

        /// <summary>
        /// Turns the workspace lists from InitWorkspaces into checkable menu items tagged with
        /// their workspace, adds the display colour settings item, then reapplies the saved input
        /// and multiview layouts through OnSelectWorkspace.
        /// </summary>
        private void InitWorkspacesMenu()
        {
            m_VgaResolutionCombo = Multiview_layout_combo1;

            // WorkspacesMenu is the top level menu under the "Workspaces" tab on the titlebar.
            // Everything is accessible here.

            // Thumbnail Workspaces Menu
            MenuItem mvMenu = this.m_InputWorkspacesMenu = new MenuItem();
            // The input workspace menu is numbered 1, so multiview index 0 is labelled 2, index 1
            // is labelled 3, and so on.
            mvMenu.Header = LocalizedString.GetStringResource("MultiviewSpace") + "1";
            this.WorkspacesMenu.Items.Add(mvMenu);

            foreach (WorkspaceBase workspace in m_InputWorkspaces)
            {
                MenuItem _menu = new MenuItem();
                _menu.Header = workspace.Header;
                _menu.IsCheckable = true;
                _menu.Tag = workspace;
                _menu.Click += OnSelectWorkspace;
                this.m_InputWorkspacesMenus.Add(_menu);
                this.m_InputWorkspacesMenu.Items.Add(_menu);
            }

            // Multi View Workspaces Menu
            foreach (int idx in this.m_VgaWorkspacesDictionary.Keys)
            {
                List<MenuItem> _vga_list = new List<MenuItem>();
                mvMenu = new MenuItem();
                // The list position must equal the dictionary key for m_VgaWorkspacesMenuList[idx]
                // below to find this menu; that holds because InitWorkspaces adds keys 0, 1, 2… in
                // order.
                m_VgaWorkspacesMenuList.Add(mvMenu);
                mvMenu.Header = LocalizedString.GetStringResource("Multiview") +
                                " " + String.Format("{0}", idx + 2);
                this.WorkspacesMenu.Items.Add(mvMenu);

                foreach (WorkspaceBase workspace in this.m_VgaWorkspacesDictionary[idx])
                {
                    MenuItem _menu = new MenuItem();
                    _menu.Header = workspace.Header;
                    _menu.IsCheckable = true;
                    _menu.Tag = workspace;
                    _menu.Click += OnSelectWorkspace;
                    _vga_list.Add(_menu);
                    m_VgaWorkspacesMenuList[idx].Items.Add(_menu);
                }
                this.m_VgaWorkspacesMenuDictionary.Add(idx, _vga_list);
            }
            this.WorkspacesMenu.Items.Add(new Separator());

            // Display Settings top level menu
            MenuItem display_menu = this.m_DisplayColorSettingMenu = new MenuItem();
            display_menu.Header = LocalizedString.GetStringResource("DisplayColorSettingsEllipsis");
            display_menu.Click += OnClickProcampMonitorsMenuItem;
            this.WorkspacesMenu.Items.Add(display_menu);

            // Load Previous Workspace
            if (m_InputWorkspacesMenus.Count > 0)
            {
                // A saved index out of range falls back to the first layout. Example: a saved 7
                // with two input menu items selects item 0.
                int qv_idx = Cereal.Input_WS_SelectedLayout;
                int layout_idx = qv_idx >= 0 && qv_idx < m_InputWorkspacesMenus.Count ? qv_idx : 0;
                // Passing the menu item with null event args replays a user click, so the same
                // handler that applies a workspace also restores it.
                OnSelectWorkspace(m_InputWorkspacesMenus[layout_idx], null);
            }

            for (int resolution_idx = 0; resolution_idx < Cereal.MultiViewSelectedLayouts.Count; resolution_idx++)
            {
                // Saved entries for multiviews that were not created in this session are skipped.
                if (resolution_idx < m_VgaWorkspacesDictionary.Count)
                {
                    int vga_idx = Cereal.MultiViewSelectedLayouts[resolution_idx];
                    // Each multiview's saved index is clamped against that multiview's own item
                    // count, since lists differ in length with the thumbnail feature and input
                    // count.
                    int layout_idx = vga_idx >= 0 && vga_idx < m_VgaWorkspacesMenuDictionary[resolution_idx].Count ? vga_idx : 0;
                    OnSelectWorkspace(m_VgaWorkspacesMenuDictionary[resolution_idx][layout_idx], null);
                }
            }
        }

        /// <summary>
        /// Collects every transition preset control inside Transition_popup into m_PresetList in
        /// the order they are found, hooks their events, and restores the saved preset paths and
        /// selected index from the session.
        /// </summary>
        private void InitTransitionPerPlayListItem()
        {
            //Find All presets and store them in a list
            Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<Onyx_TransitionPreset>(Transition_popup, _preset =>
            {
                // Discovery order becomes the preset index used for selection and for the
                // TransOutPath keys.
                this.m_PresetList.Add(_preset);
                _preset.Set += Preset_Set;
                _preset.Clear += Preset_Clear;
                _preset.MouseLeftButtonDown += Preset_Select;
            });

            // When no transition control is present, the presets stay hooked but no session state
            // is restored.
            if (null == m_PlaylistTransition)
            {
                //something is wrong
                return;
            }

            //We send this list to the transition preview UI Control
            m_PlaylistTransition.SendPresetLists(this.PresetList);
            m_PlaylistTransition.TransitionType = TransitionTypeConstants.eCrossFade;
            int countFromLastTime = 0;
            int lastSelected = 0;
            string tempvar = SessionHandler.GetSessionHandler().GetAttribute("Count", "TransOut");
            if (!string.IsNullOrEmpty(tempvar))
            {
                // If TryParse fails, the count is 0 and nothing is restored.
                Int32.TryParse(tempvar, out countFromLastTime);
            }

            if (countFromLastTime > 0)
            {
                string[] loadPaths = new string[countFromLastTime];
                for (int nth_loadPath = 0; nth_loadPath < countFromLastTime; nth_loadPath++)
                {
                    // Each path is read from a section named by its index, the same key
                    // OnPresetChanged writes, e.g. TransOutPath2 for index 2.
                    loadPaths[nth_loadPath] = SessionHandler.GetSessionHandler().GetAttribute("Path", string.Format("TransOutPath{0}", nth_loadPath));
                }
                m_PlaylistTransition.Presets = loadPaths;
                string loadSelectedIndex = SessionHandler.GetSessionHandler().GetAttribute("SelectedIndex", "TransOut");
                if (!string.IsNullOrEmpty(loadSelectedIndex))
                {
                    // The saved selection is read only when paths were restored; otherwise the
                    // selection stays at 0.
                    Int32.TryParse(loadSelectedIndex, out lastSelected);
                }
            }
            m_PlaylistTransition.SelectedIndex = lastSelected;
        }

        /// <summary>
        /// Opens a single-selection file browser on folders that depend on the transition type;
        /// when exactly one file is chosen, it becomes this preset's path, the preset is selected,
        /// and the choice is saved to the session.
        /// </summary>
        private void BrowseTransitionPresets(Onyx_TransitionPreset Presets)
        {
            DirectoryProperties.ShortcutType shortcutsType = DirectoryProperties.ShortcutType.DS_TRANSITIONS;

            if (Components.UI.VideoControls.TransitionTypeConstants.eCrossFade !=
                m_PlaylistTransition.TransitionType)
            {
                // Crossfade browses the transitions shortcut, and any other type browses user
                // presets instead.
                shortcutsType = DirectoryProperties.ShortcutType.DS_USER_PRESETS;
            }

            if (FrameWork.Versions.CLR.Access.Setting("/animated_effects/enabled").ToLower() == "true")
            {
                // The setting is compared case-insensitively with "true", and animated effects are
                // ORed in alongside whichever shortcut was chosen.
                shortcutsType |= DirectoryProperties.ShortcutType.DS_USER_ANIMATED_EFFECTS;
            }

            Window mw = System.Windows.Application.Current.MainWindow;
            XDFileBrowserController fbc = new XDFileBrowserController();
            fbc.FileBrowserFinished += delegate(object s, XDFileBrowserController.FileBrowserChangedEventArgs ee)
            {
                if (!String.IsNullOrEmpty(ee.Error))
                {
                    // An error posts a notification but does not stop the handler; the asset count
                    // check below still decides whether anything changes.
                    NotificationSystem.Instance.AddMessage(
                        "Unhandled Filebrowser Exception: " + ee.Error,
                        PriorityLevel.PRIORITY_NORMAL );
                }

                // Zero or several assets leave the preset untouched.
                if (ee.ListOfAssets.Count() == 1)
                {
                    Presets.Path = ee.ListOfAssets.FirstOrDefault().Uri.LocalPath;
                    // The index comes from the list built in InitTransitionPerPlayListItem; a
                    // preset not in that list gives -1.
                    int preset_idx = this.m_PresetList.IndexOf(Presets);
                    m_PlaylistTransition.SelectedIndex = preset_idx;
                    OnPresetChanged(preset_idx, Presets.Path);
                }
            };

            fbc.OpenFileBrowser(mw, SelectionMode.Single,shortcutsType, shortcutsType);
        }

        /// <summary>
        /// Saves the current number of presets under the TransOut section and this preset's path
        /// under TransOutPath{presetIndex}, the keys InitTransitionPerPlayListItem reads back.
        /// </summary>
        private void OnPresetChanged(int presetIndex, string path)
        {
            int Count = m_PlaylistTransition.Presets.Length;

            string fileName = System.IO.Path.GetFileName(path);
            
            SessionHandler.GetSessionHandler().SetAttribute("Count", Count.ToString(), "TransOut", false);
            SessionHandler.GetSessionHandler().SetAttribute("Path", path, string.Format("TransOutPath{0}", presetIndex), false);
        }

        /// <summary>
        /// Fills the multiview resolution menu and combo with the secondary display's modes,
        /// checking every mode whose width and height match the current mode.
        /// </summary>
        private void SetupVgaResolutions()
        {
            if (m_VgaResolutionMenu == null || m_VgaResolutionCombo == null || m_DisplayHelper == null)
              return;

            // Populate available VGA resolutions
            m_VgaResolutionMenu.Items.Clear();
            // Both lists are cleared before the attachment check, so a detached display leaves
            // them empty rather than stale.
            m_VgaResolutionCombo.Items.Clear();

            // Don't attempt to parse modes if the display is disconnected
            if( !DisplayManager.SecondaryDisplay.IsAttached )
              return;

            DisplayMode[] list_of_display_modes = m_DisplayHelper.GetDisplayModes(DisplayManager.SecondaryDisplay);

            ComboBoxItem selected_item = null;
            foreach (DisplayMode display_mode in list_of_display_modes)
            {
                String mode_name = m_DisplayHelper.GetResolutionDisplayName(display_mode);

                // Only width and height are compared, so several modes with the same size are all
                // checked in the menu.
                bool selected =
                  display_mode.Width == DisplayManager.SecondaryDisplay.CurrentDisplayMode.Width &&
                  display_mode.Height == DisplayManager.SecondaryDisplay.CurrentDisplayMode.Height;

                MenuItem menu_mode = new MenuItem();
                menu_mode.Header = mode_name;
                menu_mode.IsCheckable = true;
                menu_mode.IsChecked = selected;
                menu_mode.Tag = display_mode;
                menu_mode.Click += OnSelectVgaResolution;
                m_VgaResolutionMenu.Items.Add(menu_mode);

                ComboBoxItem combo_mode = new ComboBoxItem();
                combo_mode.Content = mode_name;
                combo_mode.Tag = display_mode;
                combo_mode.Selected += OnSelectVgaResolution;
                // When several modes match, the last one wins, because selected_item is
                // overwritten on each match.
                if (selected)
                    selected_item = combo_mode;
                m_VgaResolutionCombo.Items.Add(combo_mode);
            }

            // When no mode matches, this sets null and the combo shows no selection.
            m_VgaResolutionCombo.SelectedItem = selected_item;
        }

        /// <summary>
        /// Fills a given combo with a display's modes and marks the mode matching the current
        /// width, height and aspect ratio; unlike SetupVgaResolutions, no handlers are attached and
        /// no attachment check is made.
        /// </summary>
        private void SetDisplayResolution(Display display, ComboBox combo)
        {
            if (display == null || combo == null || m_DisplayHelper == null)
              return;

            // Populate available VGA resolutions
            combo.Items.Clear();

            DisplayMode[] list_of_display_modes = m_DisplayHelper.GetDisplayModes(display);

            foreach (DisplayMode display_mode in list_of_display_modes)
            {
                String mode_name = m_DisplayHelper.GetResolutionDisplayName(display_mode);

                bool selected =
                  display_mode.Width == display.CurrentDisplayMode.Width &&
                  display_mode.Height == display.CurrentDisplayMode.Height &&
                  display_mode.AspectRatio == display.CurrentDisplayMode.AspectRatio;

                ComboBoxItem combo_mode = new ComboBoxItem();
                combo_mode.Content = mode_name;
                combo_mode.Tag = display_mode;
                combo_mode.IsSelected = selected;
                combo.Items.Add(combo_mode);
            }
        }

        private void InitTimecodeConfig()
        {
            // TimeSpan.MinValue stands for no start or end when the config has none.
            MasterTimecode.CurrentMasterTimecode.StartTime = (Cereal.TimecodeConfig_HasStart) ? Cereal.TimecodeConfig_StartTime : TimeSpan.MinValue;
            MasterTimecode.CurrentMasterTimecode.EndTime = (Cereal.TimecodeConfig_HasEnd) ? Cereal.TimecodeConfig_EndTime : TimeSpan.MinValue;
            // The model offset is 12 hours when the offset flag is set, plus the LTC offset in
            // seconds. Example: flag set and LTC offset 30 gives 12:00:30; flag clear and offset
            // -5 gives minus 5 seconds.
            this.m_main_model.TimeCodeOffset = ((Cereal.TimecodeConfig_IsOffset) ? TimeSpan.FromHours(12) : TimeSpan.Zero) + TimeSpan.FromSeconds(Cereal.TimecodeConfig_LTCOffset);

            // The source index is passed to the timecode controller as its string form.
            m_controller_main.GetTimecodeController().SetTimecodeSource(this, Cereal.TimecodeConfig_SourceIdx.ToString());
        }

        /// <summary>
        /// Reapplies all per-output UI after ActiveOutput changes: grid visibility, bank tab
        /// selection, bindings, title bars and focus, previews and tally, and finally a
        /// CurrentPlaylistModel change notification.
        /// </summary>
        private void RefreshActiveOutputUI()
        {
            int idx_new_bank = -1;

            // Show only the datagrids of the active output
            for (int iOutput = 0; iOutput < m_main_model.NumOutputs; iOutput++)
            {
                Visibility visib = (iOutput == m_main_model.ActiveOutput) ? Visibility.Visible : Visibility.Hidden;
                m_clip_spreadsheets[iOutput].Visibility = visib;
                m_playlist_spreadsheets[iOutput].Visibility = visib;
            }

            // When the active output's search tab is on, the clip bank tabs are deselected with
            // -1; otherwise the tab of the current clips model is selected.
            if (!IsSearchTabChecked[m_main_model.ActiveOutput])
            {
                idx_new_bank = m_main_model.Clips.IndexOf(GetCurrentClipsModel());
                // IndexOf returns -1 when the model is not in the list, and then the tab selection
                // is left as it was.
                if (idx_new_bank >= 0)
                {
                    ClipsTab.SelectedIndex = idx_new_bank;
                }            
            }
            else
            {
                ClipsTab.SelectedIndex = -1;
            }
            idx_new_bank = m_main_model.Playlists.IndexOf(GetCurrentPlaylistModel());
            if (idx_new_bank >= 0)
            {
                PlaylistTab.SelectedIndex = idx_new_bank;
            }

            // The bindings are rebuilt here because each one points at a per-output object or slot
            // chosen by ActiveOutput.
            UpdatePlaylistNameDataBinding();
            UpdateBankPageStates(GetCurrentOutputActiveMode());
            UpdateSearchTabBinding();
            UpdateUI_ActiveMode();

            UpdatePlaybackPreviews();
            UpdateVgaPlaybackPreviews();
            UpdateTallyStates();

            // In dual mode, Live and Delayed return before the notification below, and the other
            // modes first reorder the grids so the playlist or clip grid is on top.
            if(IsDualModeOn)
            {
                if(GetCurrentOutputActiveMode() == OutputModel.Mode.eLive || GetCurrentOutputActiveMode() == OutputModel.Mode.eDelayed)
                {
                    return;
                }
                else
                {
                    SetDatagridZIndex(GetCurrentOutputActiveMode() == OutputModel.Mode.ePlaylist);
                }
            }

            // trigger the change once we are on the right output, even if it's not a change
            m_IgnoreMusicTrackChanges = true;
            NotifyPropertyChanged("CurrentPlaylistModel");
            m_IgnoreMusicTrackChanges = false;
        }

        /// <summary>
        /// Rebinds the search tab's checked state to the IsSearchTabChecked slot of the active
        /// output. Example: output 1 gives the path "[1]"; TwoWay means toggling the tab writes
        /// that slot.
        /// </summary>
        private void UpdateSearchTabBinding()
        {
            Binding searchTabBinding = new Binding();

            searchTabBinding.Source = IsSearchTabChecked;
            searchTabBinding.Mode = BindingMode.TwoWay;
            searchTabBinding.Path = new PropertyPath(string.Format("[{0}]", m_main_model.ActiveOutput));

            SearchResultsTab.SetBinding(ToggleButton.IsCheckedProperty, searchTabBinding);
        }

        /// <summary>
        /// Rebinds the playlist name box to the current playlist model; with PropertyChanged as the
        /// trigger, each keystroke renames the model at once.
        /// </summary>
        private void UpdatePlaylistNameDataBinding()
        {
            Binding _name_binding = new Binding("Name");
            _name_binding.Source = GetCurrentPlaylistModel();
            _name_binding.Mode = BindingMode.TwoWay;
            _name_binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            System.Windows.Data.BindingOperations.SetBinding(PlaylistNameTextBox, TextBox.TextProperty, _name_binding);
        }

        /// <summary>
        /// Marks the clips or playlist title bar as active for the output's mode and moves focus
        /// back to that grid's remembered row and column. Live and Delayed mark both bars inactive
        /// and leave focus alone.
        /// </summary>
        private void UpdateUI_ActiveMode()
        {
            int out_idx = m_main_model.ActiveOutput;

            if (OutputModel.Mode.ePlaylist == GetCurrentOutputActiveMode())
            {
                Clips_TitleBar.Tag = "inactive";
                Playlist_TitleBar.Tag = "active";

                DataGrid ss_pl = m_playlist_spreadsheets[out_idx];
                // ContainerFromItem returns null when no row has been generated for the remembered
                // item, for example when it was never set, was removed or is scrolled out of a
                // virtualized grid.
                DataGridRow r_pl = ss_pl.ItemContainerGenerator.ContainerFromItem(m_playlist_grid_selections[out_idx].m_item) as DataGridRow;

                if (r_pl != null)
                {
                    FocusCell(ss_pl, r_pl, m_playlist_grid_selections[out_idx].m_col);
                }
                else
                {
                    // Without a row to return to, the first row is selected, keeping the
                    // remembered column.
                    ForceSelectFirstRow(ss_pl, m_playlist_grid_selections[out_idx].m_col);
                }
            }
            else if (OutputModel.Mode.eClips == GetCurrentOutputActiveMode())
            {
                Clips_TitleBar.Tag = "active";
                Playlist_TitleBar.Tag = "inactive";

                DataGrid ss_clips = m_clip_spreadsheets[out_idx];
                DataGridRow r_clips = ss_clips.ItemContainerGenerator.ContainerFromItem(m_clip_grid_selections[out_idx].m_clip) as DataGridRow;

                if (r_clips != null)
                {
                    FocusCell(ss_clips, r_clips, m_clip_grid_selections[out_idx].m_col);
                }
                else
                {
                    ForceSelectFirstRow(ss_clips, m_clip_grid_selections[out_idx].m_col);
                }
            }
            else if (OutputModel.Mode.eLive == GetCurrentOutputActiveMode())
            {
                Clips_TitleBar.Tag = "inactive";
                Playlist_TitleBar.Tag = "inactive";
            }

             else if (OutputModel.Mode.eDelayed == GetCurrentOutputActiveMode())
            {
                Clips_TitleBar.Tag = "inactive";
                Playlist_TitleBar.Tag = "inactive";
            }
        }

        /// <summary>
        /// Creates the page dictionary on first use and, only the first time, builds the tally XML
        /// with one column per input and then per output and publishes it as the "tally" page;
        /// later calls neither rebuild nor republish it.
        /// </summary>
        private void AddTallyStatesToWebPage()
        {
            if (this.m_shortcut_pgDic == null)
            {
                this.m_shortcut_pgDic = new Framework.UI.Video.WebServer.PageDictionary();
            }

            if (this.m_tally_states_xml == null)
            {
                this.m_tally_states_xml = new XElement("tally");

                // Inputs come first, so output indexes start after the last input. Example: 4
                // inputs and 2 outputs give input1..input4 with index 0..3 and output1..output2
                // with index 4..5.
                for (int idx = 0; idx < m_main_model.NumInputs; idx++)
                {
                    this.m_tally_states_xml.Add(this.CreateTallyXMLForWebPage(idx, true));
                }


                for (int idx = 0; idx < m_main_model.NumOutputs; idx++)
                {
                    this.m_tally_states_xml.Add(this.CreateTallyXMLForWebPage(idx, false));
                }

                this.m_shortcut_pgDic.UpdatePage("tally", this.m_tally_states_xml.ToString());
            }
        }

        /// <summary>
        /// Builds one tally column element with a 1-based name, a 0-based index shared by inputs
        /// and outputs, and program and preview flags that start false. The index and ndi_id
        /// attributes always hold the same value.
        /// </summary>
        private XElement CreateTallyXMLForWebPage(int index, bool isInput)
        {
            string name = isInput ? string.Format("input{0}", index + 1) : string.Format("output{0}", index + 1);
            int ndi_id = isInput ? index : m_main_model.NumInputs + index;

            XElement xml = new XElement("column",
                 new XAttribute("name", name),
                 new XAttribute("index", ndi_id),
                 new XAttribute("on_pgm", false),
                 new XAttribute("on_prev", false),
                 new XAttribute("ndi_id", ndi_id)
                 );

            return xml;
        }

        /// <summary>
        /// Sets each input preview's LiveOn from the outputs showing that camera live, then updates
        /// the DSK previews. With TallyOutputs on, LiveOn is 0 for preview only, 1 for program
        /// only, 2 for both and -1 for none; with it off, LiveOn is the output index, or NumOutputs
        /// when several outputs show the camera.
        /// </summary>
        private void UpdateTallyStates()
        {
            for (int iInput = 0; iInput < m_InputPreviewModels.Count; ++iInput)
            {
                PreviewWindowModel pwm = m_InputPreviewModels[iInput];
                if (pwm != null)
                {
                    int on_preview = -1; // No Output on Preview
                    for (int iOutput = 0; iOutput < m_main_model.NumOutputs; ++iOutput)
                    {
                        OutputModel model = m_main_model.Output(iOutput);
                        // Only outputs in Live mode whose live camera is this input count; Clips,
                        // Playlist and Delayed outputs never tally an input.
                        if (model.ActiveMode == OutputModel.Mode.eLive && model.LiveCamera == iInput)
                        {
                            if (m_Cereal.TallyOutputs)
                            {
                                if (model.OnPreview)
                                {
                                    // A later matching output overwrites an earlier one's value
                                    // here, and a matching output that is on neither program nor
                                    // preview leaves the value unchanged.
                                    on_preview = (model.OnProgram) ? 2 : 0;
                                }
                                else if (model.OnProgram)
                                {
                                    on_preview = 1;
                                }
                            }
                            else
                            {
                                if (on_preview < 0)
                                {
                                    on_preview = iOutput;
                                }
                                else
                                {
                                    // Example: NumOutputs 2 with camera 3 live on both outputs
                                    // gives 0 after the first output and 2 after the second,
                                    // meaning multiple.
                                    on_preview = m_main_model.NumOutputs; // On multiple
                                }
                            }
                        }
                    }
                    pwm.LiveOn = on_preview;
                }
            }

            // Update DSK Preview
            UpdateDSKTallyStates();
        }

        /// <summary>
        /// Reloads the DSK preview data, then sets each output's DSK preview LiveOn from its fader.
        /// A fader that is not fully On gives -1; when it is On, the value is coded as in
        /// UpdateTallyStates, except that with TallyOutputs off it is simply this output's index.
        /// </summary>
        private void UpdateDSKTallyStates()
        {
            LoadDSKsPreviewData();
            for (int iOutput = 0; iOutput < m_main_model.NumOutputs; ++iOutput)
            {
                // One DSK preview model is read per output, so m_DSKPreviewModels needs at least
                // NumOutputs entries after LoadDSKsPreviewData.
                PreviewWindowModel pwm = m_DSKPreviewModels[iOutput];
                if(m_main_model.GetOverlays().GetDSKOnOutput(iOutput).Fader.State == FaderState.On)
                {
                    if (m_Cereal.TallyOutputs)
                    {
                        OutputModel model = m_main_model.Output(iOutput);
                        if (model.OnPreview)
                        {
                            pwm.LiveOn = (model.OnProgram) ? 2 : 0;
                        }
                        else if (model.OnProgram)
                        {
                            pwm.LiveOn = 1;
                        }
                        else
                        {
                            // Unlike the input tally, every branch here assigns LiveOn, so no
                            // earlier value carries over.
                            pwm.LiveOn = -1; // No Output on Preview
                        }
                    }
                    else
                    {
                        pwm.LiveOn = iOutput;
                    }
                }
                else
                {
                    pwm.LiveOn = -1;
                }
            }
        }
    }
}
