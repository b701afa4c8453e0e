/*
 * Handles edits and clicks in the clip and playlist grids and the playout buttons of the main
 * window, and turns them into model changes, playback commands and shortcut triggers. A finished
 * cell edit is copied from the edited row to every other selected row; an edited event-ID cell
 * instead moves the selected clips to another clip list. Clicks and double-clicks switch the
 * active output between clip mode and playlist mode, then render or seek to the chosen row, but
 * only when playback is stopped or the click lands on an empty clip. Timecode handlers write the
 * start, end and offset values to the shared master timecode and main model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using System.Xml.Serialization;
using Microsoft.Win32;

using System.ComponentModel;

using System.Runtime.InteropServices;



using Modules2.ListMedia;

using Utilities.ProtocolBuffers.CLR;


using Framework.UI;
using Components.UI.Shortcuts;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Framework.UI.Localization;

using Modules2.Replay;
using Modules2.Replay.Media;
using Components.UI.MediaStrings;
using System.Windows.Markup;
using System.Windows.Interop;


using Components.UI.Documents;
using System.Windows.Media.Animation;
using Framework.UI.Video;

using Framework.Communication;
using Framework.Communication.Messages;
using Framework.Communication.Messages.Connection;
using Framework.Communication.Messages.Heartbeat;

using FrameWork.Win32Utilities;

using System.Windows.Data;


using Framework.Win32Utilities.CLR;

using Components.UI.VideoControls;

using Components.UI.Ext;

using Replay.WPF.UI.UpdateWindow;

using Components.UI.Macros;
using Replay.WPF.UI;
using Window = System.Windows.Window;
using System.Runtime.InteropServices;
using System.Windows.Markup;

using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, Components.UI.Controls.ControlsHelper.IHasSwitcherHwnd, IComponentConnector
    {
        /// <summary>
        /// Handles a user change to a playlist row's transition audio. The row's parameter is first
        /// signalled through the shared volume handler. When the sender is a checkbox, the
        /// enclosing grid is then asked to copy the edited row's transition audio settings to the
        /// other selected rows, with an empty delta so that values are copied rather than offset.
        /// </summary>
        private void OnTransitionAudioLevelSetByUser_Playlist(object sender, EventArgs e)
        {
            OnVolumeSetByUser_Playlist(sender, e, "TransitionAudio", "TransitionAudioLevel", "TransitionAudioEnabled");

            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // The checkbox is nested inside a grid cell, so the grid is found by walking up
                // the visual tree; if no grid is found, only the single row is updated.
                ReplayDataGrid rdg = UiUtils.GetVisualParent<ReplayDataGrid>(cb);
                if (rdg != null)
                {
                    OnPlaylistDataGridCellEditEnded(rdg, string.Empty);
                }
            }
        }

        /// <summary>
        /// Adapts a slider's value-changed event to the general handler. The old and new values are
        /// not used.
        /// </summary>
        private void OnTransitionAudioLevelSetByUser_Playlist(object sender,
            System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            OnTransitionAudioLevelSetByUser_Playlist(sender, e as EventArgs);
        }

        /// <summary>
        /// Works out which playlist row was edited and signals it. The sender may be the
        /// PlayListItem itself, or an element whose DataContext is one; any other sender is
        /// ignored. The enabled property is passed on before the value property, and a null or
        /// empty name skips that step.
        /// </summary>
        private void OnVolumeSetByUser_Playlist(object sender,
            EventArgs e, string paramName, string valuePropertyName, string enabledPropertyName)
        {
            FrameworkElement element = sender as FrameworkElement;

            PlayListItem playlistItem = null;
            // The sender is only tried as a PlayListItem when it is not a FrameworkElement, so for
            // an element only its DataContext is used.
            if (element == null) { playlistItem = sender as PlayListItem; }

            if (playlistItem == null)
            {
                if (element == null) { return; }

                playlistItem = element.DataContext as PlayListItem;
                if (playlistItem == null) { return; }
            }

            playlistItem.SignalParamSetEvent(paramName);

            if (!string.IsNullOrEmpty(enabledPropertyName))
            {
                // The -1 is passed through unchanged for both properties; what it selects is
                // decided inside SpoofDataGridItemShortcut.
                SpoofDataGridItemShortcut(playlistItem, -1, enabledPropertyName);
            }

            if (!string.IsNullOrEmpty(valuePropertyName))
            {
                SpoofDataGridItemShortcut(playlistItem, -1, valuePropertyName);
            }
        }

        /// <summary>
        /// Raises the changing flag that OnMusicTrackChanged lowers, so the model can tell when a
        /// track swap is under way.
        /// </summary>
        private void OnMusicTrackChanging(object sender, EventArgs e)
        {
            CurrentPlaylistModel.IsMusicTrackChanging = true;
        }

        private void OnMusicTrackChanged(object sender, EventArgs e)
        {
            // The flag is lowered before any early return below, so it is never left set after a
            // change ends.
            CurrentPlaylistModel.IsMusicTrackChanging = false;

            // While this flag is set, the track change is not passed on to playback.
            if (m_IgnoreMusicTrackChanges)
            {
                return;
            }

            // If not in Playlist Mode, don't do anything
            if (GetCurrentOutputActiveMode() != OutputModel.Mode.ePlaylist) { return; }

            // Only the active player is refreshed so that it reloads its project and picks up the
            // new music track.
            m_controller_main.GetActivePlaya().RefreshProject();
        }

        /// <summary>
        /// Adapts a selection-changed event to the general handler, which ignores the event data.
        /// </summary>
        private void OnMusicTrackChanged(object sender, SelectionChangedEventArgs e)
        {
            OnMusicTrackChanged(sender, e as EventArgs);
        }

        /// <summary>
        /// Forwards a drag on a time slider as a scrub of the named parameter ("In", "Out" or
        /// "Duration") on the slider's playlist row. Value changes made while the slider is not
        /// being dragged, such as changes from a binding, are not forwarded.
        /// </summary>
        private void OnTimeChangedByUser_Playlist(object sender, string param_name)
        {
            TimeCodeSlider tcSlider = sender as TimeCodeSlider;
            if (!tcSlider.IsDragging) { return; }

            PlayListItem playlistItem = tcSlider.DataContext as PlayListItem;
            if (playlistItem == null) { return; }

            playlistItem.SignalScrubEvent(param_name);
        }

        private void OnTimeChangedByUser_Playlist_In(object sender,
            System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            OnTimeChangedByUser_Playlist(sender, "In");
        }

        /// <summary>
        /// Unlike the In and Duration adapters, this one takes plain EventArgs, so it can be wired
        /// to a non-generic event.
        /// </summary>
        private void OnTimeChangedByUser_Playlist_Out(object sender, EventArgs e)
        {
            OnTimeChangedByUser_Playlist(sender, "Out");
        }

        private void OnTimeChangedByUser_Playlist_Dur(object sender,
            System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            OnTimeChangedByUser_Playlist(sender, "Duration");
        }

        /// <summary>
        /// Applies a finished clip-grid cell edit to every selected clip. Column 0 holds the event
        /// ID, and editing it moves the selected clips into the clip list with that ID. Any other
        /// column copies the edited value, or offsets it by deltaText, onto each selected clip.
        /// When audioLevelChanged is true, only the audio enabled flag and level are copied,
        /// whatever the column.
        /// </summary>
        private void OnCliplistDataGridCellEditEnded(ReplayDataGrid dg,
            bool audioLevelChanged, bool isShiftPressed, string deltaText)
        {
            if (dg == null || !dg.CurrentCell.IsValid) { return; }

            Clip change_clip = dg.CurrentCell.Item as Clip;
            // DisplayIndex is the column's on-screen position, so the case numbers below depend on
            // the column order in the grid.
            int col = dg.CurrentCell.Column.DisplayIndex;

            int event_id = -1;
            
			// The selection is gathered before anything is moved. Each entry pairs a clip with its
			// selected angle columns, which are counted from m_clip_column_offset_media.
			List<SelectedClip> sel_clips = DataGridUtils.GetSelectedClips(dg, m_clip_column_offset_media);

            // changed event ID.
            if (col == 0 && !audioLevelChanged)
            {
                // The numeric value of the first character of the first text entry gives the
                // target list. For example, "3" gives 3, and a non-digit gives -1, which returns
                // at once.
                event_id = (int)char.GetNumericValue(UniversalTextEntries.First(), 0);

                // The move only goes ahead when the clip's ParentID already equals the typed
                // number, so the destination list below is the one at that index.
                if (event_id < 0 || change_clip.ParentID != event_id)
                {
                    return;
                }

                ClipsModel cm_src = GetCurrentClipsModel();

                ClipsModel cm_dest = m_main_model.Clips[change_clip.ParentID];

                // In the search tab the clips are not moved here; the selection is rebuilt and the
                // move is left to OnSearchClipEventIDChanged.
                if (IsSearchTabChecked[m_main_model.ActiveOutput])
                {
                    // This branch runs only when clips are selected. The edited clip leads the
                    // list passed to SelectAndFocusCells, and the other selected clips follow.
                    if (sel_clips.Count > 0)
                    {
                        List<Clip> sel_temp = sel_clips.Where(item => item.Clip != change_clip).Select(item => item.Clip).ToList();

                        sel_temp.Insert(0, change_clip);

                        // This looks odd, per Jira EDT-1508 row selects everything across to the final clip, and fails to select clips below those selected.
                        dg.SelectAndFocusCells<Clip>(sel_temp, true, 0);
                    }


                    OnSearchClipEventIDChanged(cm_dest, change_clip, dg, col);

                }
                else
                {
                    // The edited clip is added first so that it leads the destination list. Each
                    // selected clip is then taken out of the current list, and every one apart
                    // from the edited clip is appended after it.
                    cm_dest.Add(change_clip);
                    foreach (SelectedClip sel_clip in sel_clips)
                    {
                        Clip clip = sel_clip.Clip;
                        cm_src.Remove(clip);
                        if (clip != change_clip) { cm_dest.Add(clip); }
                    }
                    // The reselection list puts the edited clip first, followed by the other
                    // selected clips in their selection order.
                    List<Clip> sel_temp = sel_clips.Where(item => item.Clip != change_clip).Select(item => item.Clip).ToList();

                    sel_temp.Insert(0, change_clip);

                    // This looks odd, per Jira EDT-1508 row selects everything across to the final clip, and fails to select clips below those selected.
                    ClipsTab.SelectedIndex = change_clip.ParentID;
                    dg.SelectAndFocusCells<Clip>(sel_temp, true, 0);

					// A negative ID marks a clip that has no ID yet. Its position in the
					// destination list, together with the number of clips moved, tells ReSyncID
					// which IDs to renumber.
					if (change_clip.ID < 0) // Add/Show was used
					{
						int ID_orig = cm_dest.IndexOf(change_clip);

						cm_dest.ReSyncID(ID_orig, sel_clips.Count);
					}
					else
					{
						// Clips that already had IDs are reordered in the current list. Without
						// the layout pass that follows, the edited cell would not end up selected
						// by the call above.
						RearrangeClipItems(GetCurrentClipsModel(), dg);

						// Without this, the changed cell is not selected by the SelectAndFocus call above.  Didn't know
						//   that UpdateLayout would do that, but fixing bug EDT-718 so going with it.
						dg.UpdateLayout();
					}
                    // End task EDT-718
                    m_BoundDataGridCell = DataGridUtils.GetCell(dg, change_clip, col);

                    // The cell is looked up again after the layout change and given focus
                    // explicitly, and only then is the move recorded for undo.
                    if (m_BoundDataGridCell != null) m_BoundDataGridCell.Focus(); // EDT-718 explicitly focus the edited cell
					AddToUndoList_EventID(dg, true);
                }



                return;
            }

            // changed other common parameters
            foreach (SelectedClip sel_clip in sel_clips)
            {
                Clip clip = sel_clip.Clip;

                double ratio = clip.FrameRate;

                // The edited clip already holds its new value from the grid, so it is skipped. On
                // a media column it is still visited, because its other selected angles must take
                // the edited alias too.
                if ((change_clip != clip || col >= m_clip_column_offset_media))
                {
                    if (audioLevelChanged)
                    {
                        clip.AudioEnabled = change_clip.AudioEnabled;
                        clip.AudioLevel = change_clip.AudioLevel;
                    }
                    else
                    {
                        switch (col)
                        {
                            case 0: break;

                            // TC-IN
                            case 1:
                                {
                                    if (!string.IsNullOrEmpty(deltaText))
                                    {
                                        // With a delta, each clip's own In time is changed
                                        // relative to its current value at that clip's frame rate,
                                        // so clips with different rates each get a correct shift.
                                        // Without a delta, the edited clip's value is copied as
                                        // is.
                                        clip.InTC = TimeCodeUtilities.ConvertStringToSeconds(deltaText, ratio, clip.InTC);
                                    }
                                    else clip.InTC = change_clip.InTC;

                                    // The indexer is read for the property just set and the result
                                    // is thrown away, so only what the getter does counts here.
                                    _ = clip["InTC"];
                                    break;
                                }
                            // TC-OUT
                            case 2:
                                {
                                    if (!string.IsNullOrEmpty(deltaText))
                                        clip.OutTC = TimeCodeUtilities.ConvertStringToSeconds(deltaText, ratio, clip.OutTC);
                                    else clip.OutTC = change_clip.OutTC;

                                    _ = clip["OutTC"];
                                    break;
                                }
                            // Duration
                            case 3:
                                {
                                    if (!string.IsNullOrEmpty(deltaText))
                                        clip.Duration = TimeCodeUtilities.ConvertStringToSeconds(deltaText, ratio, clip.Duration);
                                    else clip.Duration = change_clip.Duration;

                                    _ = clip["Duration"];
                                    break;
                                }
                            // Takes
                            default:
                                // The angle index is the column minus the media offset. For
                                // example, with an offset of 4, column 6 is angle 2 of the edited
                                // clip.
                                int col_angle = col - m_clip_column_offset_media;

                                // With Shift held, the edited alias is copied into every angle of
                                // each selected clip. Without Shift, it goes only into the angles
                                // that were selected on that clip.
                                if (isShiftPressed)
                                {
                                    // update all angles
                                    for (int camera = 0; camera < clip.Aliases.Count; ++camera)
                                    {
                                        if (clip.Aliases[camera] != change_clip.Aliases[col_angle]) { clip.Aliases[camera] = change_clip.Aliases[col_angle]; }
                                    }
                                }
                                else
                                {
                                    foreach (int ang in sel_clip.Angles)
                                    {
                                        if (clip.Aliases[ang] != change_clip.Aliases[col_angle]) { clip.Aliases[ang] = change_clip.Aliases[col_angle]; }
                                    }
                                }

                                break;
                        }
                    }
                }
            }
        }

        private void OnCliplistDataGridCellEditEnded(object sender, EventArgs e)
        {
            // Plain edit-ended events carry no audio or Shift state and no delta, so the values
            // are copied straight across.
            OnCliplistDataGridCellEditEnded(sender as ReplayDataGrid, false, false, string.Empty);
        }

        /// <summary>
        /// Before a playlist edit is committed, it is routed to the matching handler for the front
        /// audio, rear audio or speed columns. Cancelled edits, a sender that is not a
        /// ReplayDataGrid, and a missing column are ignored, as are all other columns.
        /// </summary>
        private void OnPlaylistDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (!(sender is ReplayDataGrid)
                || e == null || e.EditAction == DataGridEditAction.Cancel || e.Column == null)
            {
                return;
            }

            switch (e.Column.DisplayIndex)
            {
                // Front Audio
                case 2: OnFrontVolumeSetByUser_Playlist(e.EditingElement, e); return;
                // Rear Audio
                case 3: OnRearVolumeSetByUser_Playlist(e.EditingElement, e); return;
                // Speed
                case 6: OnSpeedSetByUser_Playlist(e.EditingElement, e); return;
            }
        }

        /// <summary>
        /// Copies a finished playlist-grid edit from the edited row to every other selected row,
        /// using the same column-by-column rules as the clip grid. A HashSet is used because
        /// several selected cells can belong to one row, and each row must be updated once.
        /// </summary>
        private void OnPlaylistDataGridCellEditEnded(ReplayDataGrid dg, string deltaText)
        {
            if (dg == null || !dg.CurrentCell.IsValid) { return; }

            PlayListItem change_item = dg.CurrentCell.Item as PlayListItem;

            HashSet<PlayListItem> selected_items = new HashSet<PlayListItem>();
            foreach (DataGridCellInfo ci in dg.SelectedCells)
            {
                selected_items.Add(ci.Item as PlayListItem);

            }

            bool multi_editing = selected_items.Count > 1;

            PlaylistModel pm = m_main_model.Output(m_main_model.ActiveOutput).Playlist;
            List<PlaybackController> pcs = new List<PlaybackController>();
            // When more than one row is edited, the playback controllers are gathered for every
            // output that is in playlist mode and plays this same playlist model, so that each one
            // can be refreshed at the end.
            if (multi_editing)
            {
                for (int oo = 0; oo < m_main_model.NumOutputs; ++oo)
                {
                    OutputModel om = m_main_model.Output(oo);
                    if (OutputModel.Mode.ePlaylist == om.ActiveMode && m_main_model.Output(oo).Playlist == pm)
                    {
                        pcs.Add(m_controller_main.Playa(oo));
                        continue;
                    }
                }
            }

            bool needs_end_time_update = false;

            foreach (PlayListItem it in selected_items)
            {
                // The edited row already holds the new value, so it is skipped, and a single-row
                // edit changes no other row.
                if (change_item == it) { continue; }

                double ratio = it.FrameRate;

                switch (dg.CurrentCell.Column.DisplayIndex)
                {
                    case 0: continue;
                    case 1: // Media Name
                        {
                            it.Name = change_item.Name;
                            _ = it["Name"];
                            continue;
                        }
                    case 2: // Front Audio level
                        {
                            it.FrontAudioEnabled = change_item.FrontAudioEnabled;
                            it.FrontAudioVolume = change_item.FrontAudioVolume;
                            _ = it["FrontAudioVolume"];
                            continue;
                        }
                    case 3: // Rear Audio level
                        {
                            it.RearAudioEnabled = change_item.RearAudioEnabled;
                            it.RearAudioVolume = change_item.RearAudioVolume;
                            _ = it["RearAudioVolume"];
                            continue;
                        }
                    case 4: //Begin
                        {
                            // A delta moves each row's own begin time relative to its current
                            // value, at that row's frame rate. Begin, duration and speed edits all
                            // change when a row ends, so they set the flag for the end-time update
                            // below.
                            if (!string.IsNullOrEmpty(deltaText))
                                it.InTimecode = TimeCodeUtilities.ConvertStringToSeconds(deltaText, ratio, it.InTimecode);
                            else it.InTimecode = change_item.InTimecode;

                            _ = it["InTimecode"];

                            needs_end_time_update = true;
                            continue;
                        }
                    case 5: // Duration
                        {
                            if (!string.IsNullOrEmpty(deltaText))
                                it.Duration = TimeCodeUtilities.ConvertStringToSeconds(deltaText, ratio, it.Duration);
                            else it.Duration = change_item.Duration;

                            _ = it["Duration"];
                            needs_end_time_update = true;
                            continue;
                        }
                    case 6: // Speed
                        {
                            it.Speed = change_item.Speed;
                            _ = it["Speed"];

                            needs_end_time_update = true;
                            continue;
                        }
                    case 7: // Use Trans
                        {
                            it.UseTransition = change_item.UseTransition;
                            it.TransitionDuration = change_item.TransitionDuration;
                            continue;
                        }
                    // A transition-effect edit copies the whole transition set: the path, the
                    // duration, the audio file, the name and the use flag.
                    case 8: // Transition Effect, Transition time, Audio file
                        {
                            it.TransitionEffectPath = change_item.TransitionEffectPath;
                            it.TransitionDuration = change_item.TransitionDuration;
                            it.EffectAudioFilePath = change_item.EffectAudioFilePath;
                            it.TransitionName = change_item.TransitionName;
                            it.UseTransition = change_item.UseTransition;

                            continue;
                        }
                    case 9: // Transition Reverse (anim), Transition UseTiming (dur)
                        {
                            it.TransitionReverse = change_item.TransitionReverse;

                            it.TransitionDuration = change_item.TransitionDuration;

                            continue;
                        }
                    case 10: // Transition Effect Audio Level, Transition Enabled
                        {
                            it.TransitionAudioEnabled = change_item.TransitionAudioEnabled;
                            it.TransitionAudioLevel = change_item.TransitionAudioLevel;

                            continue;
                        }
                    default: continue;
                }
            }

            // Edits to the transition effect or timing also become the defaults for new rows. The
            // defaults are stored in static fields and in the application settings, so they apply
            // to all playlists.
            if (dg.CurrentCell.Column.DisplayIndex == 8 || dg.CurrentCell.Column.DisplayIndex == 9)
            {
                // Keep this one global
                PlayListItem.ms_default_transition_path = change_item.TransitionEffectPath;
                PlayListItem.ms_transition_name = change_item.TransitionName;
                //Task EDT-688
                PlayListItem.ms_default_transition_multiplier = change_item.TransitionMultiplier;
                PlayListItem.ms_default_EffectAudioFilePath = change_item.EffectAudioFilePath;
                m_controller_main.TheApp.Settings.DefaultLengthTransitions = change_item.TransitionDefaultLength;
            }

            if (multi_editing && needs_end_time_update)
            {
                // End times are recomputed from the first row only when several rows were edited
                // and a timing field changed; single-row edits are not recomputed here.
                pm.UpdateEndsAt(0);
            }
            for (int ii = 0; ii < pcs.Count; ++ii)
            {
                pcs[ii].RefreshProject();
            }
        }

        private void OnPlaylistDataGridCellEditEnded(object sender, EventArgs e)
        {
            OnPlaylistDataGridCellEditEnded(sender as ReplayDataGrid, string.Empty);
        }

        #region Playout Buttons
        /// <summary>
        /// Closes the popup holding the button, but only while a popup is reported open.
        /// </summary>
        private void OnClosePopupClicked(object sender, RoutedEventArgs e)
        {
            if (!PopupHelper.IsPopupOpened) { return; }

            UiUtils.CloseParentPopup(sender as DependencyObject);
        }

        /// <summary>
        /// Switches to the last used clips tab and then triggers the mark-in shortcut. Holding
        /// either Alt key triggers the update variant instead. Mark-out below follows the same
        /// pattern.
        /// </summary>
        private void OnMarkInClicked(object sender, RoutedEventArgs e)
        {
            GotoLastActiveClipsTab();

            if (Keyboard.IsKeyDown(Key.RightAlt) || Keyboard.IsKeyDown(Key.LeftAlt))
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("mark-in-update");
            }
            else
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("mark-in");
            }
        }

        private void OnMarkOutClicked(object sender, RoutedEventArgs e)
        {
            GotoLastActiveClipsTab();

            if (Keyboard.IsKeyDown(Key.RightAlt) || Keyboard.IsKeyDown(Key.LeftAlt))
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("mark-out-update");
            }
            else
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("mark-out");
            }
        }

        /// <summary>
        /// Either Alt key picks the alternate play shortcut. Going through shortcuts rather than
        /// the player keeps buttons and key bindings on one code path.
        /// </summary>
        private void OnPlayClicked(object sender, RoutedEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.RightAlt) || Keyboard.IsKeyDown(Key.LeftAlt))
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("alt-play");
            }
            else
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("play");
            }
        }

        private void OnStopClicked(object sender, RoutedEventArgs e)
        {
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("stop");
        }
        #endregion


        /// <summary>
        /// Runs after two outputs have exchanged their playlists. Each grid that no longer shows
        /// its output's current playlist has its edit cancelled and is rebound, and the two outputs
        /// swap their saved grid selections. The destination's selection is saved first, because it
        /// is overwritten before it can be given to the source.
        /// </summary>
        void PushToProgramComplete(object sender, PushToProgramDoneEventArgs e)
        {
            if (e == null) { return; }

            int exchange_from = e.FromOutputIndex;
            int exchange_to = e.ToOutputIndex;

            PlaylistGridSelection plg_sel = m_playlist_grid_selections[exchange_to];

            if (m_playlist_spreadsheets[exchange_to].ItemsSource != m_main_model.Output(exchange_to).Playlist)
            {
                m_playlist_spreadsheets[exchange_to].CancelEdit();
                m_playlist_spreadsheets[exchange_to].ItemsSource = m_main_model.Output(exchange_to).Playlist;
                m_playlist_spreadsheets[exchange_to].UpdateLayout();

                m_playlist_grid_selections[exchange_to] = m_playlist_grid_selections[exchange_from];

            }

            if (m_playlist_spreadsheets[exchange_from].ItemsSource != m_main_model.Output(exchange_from).Playlist)
            {
                m_playlist_spreadsheets[exchange_from].CancelEdit();
                m_playlist_spreadsheets[exchange_from].ItemsSource = m_main_model.Output(exchange_from).Playlist;
                m_playlist_spreadsheets[exchange_from].UpdateLayout();

                m_playlist_grid_selections[exchange_from] = plg_sel;


            }

            RefreshActiveOutputUI();

           
            SwitcherConfig swconfig = m_controller_main.GetSwitcherConfig();
            if (swconfig != null && swconfig.ThumbsPreviewFeature)
            {
                // Preview thumbnails are redrawn only when the switcher configuration enables
                // them.
                m_PreviewHandler.UpdatePreviews(true, true);
            }
        }

        /// <summary>
        /// A click toggles a bound checkbox or menu item at once. Pushing the bound source value
        /// back to the control puts it back to the state the source actually holds.
        /// </summary>
        private void CancelBoundUntoggle(object sender, RoutedEventArgs e) // EDT-300
        {
            FrameworkElement tb = sender as FrameworkElement;
            if (tb == null) return;

            BindingExpression be = tb is MenuItem ? tb.GetBindingExpression(MenuItem.IsCheckedProperty) : tb.GetBindingExpression(ToggleButton.IsCheckedProperty);

            if (be == null) return;

            be.UpdateTarget();
        }

        /// <summary>
        /// Selects clips that were just added to the active output's grid. The column comes from
        /// the clip's first angle if that column is visible. Otherwise it comes from the current
        /// cell, then the saved selection, and then the first visible media column. If no column is
        /// found, whole rows are selected instead.
        /// </summary>
        private void OnClipAdded(object sender, ClipsAddedEventArgs e)
        {
            ReplayDataGrid dg = m_clip_spreadsheets[m_main_model.ActiveOutput];

            if (dg == null) { return; }

            bool pull_focus = GetCurrentOutputActiveMode() == OutputModel.Mode.eClips;

            int col = -1;
            if (e.ClipAngles[0] >= 0)
            {
                // For example, angle 1 with a media offset of 4 gives column 5, which is used only
                // if that column is visible.
                int new_col = e.ClipAngles[0] + m_clip_column_offset_media;
                if (Visibility.Visible == dg.Columns[new_col].Visibility) { col = new_col; }
            }

            if (col < 0)
            {
                if (dg.CurrentCell.IsValid) col = dg.CurrentCell.Column.DisplayIndex;
                else if (!m_clip_grid_selections[m_main_model.ActiveOutput].m_empty) col = m_clip_grid_selections[m_main_model.ActiveOutput].m_col;

                if (col < m_clip_column_offset_media)
                {
                    //TFS 286158
                    //start at the first media column
                    for (int jj = m_clip_column_offset_media; jj < dg.Columns.Count; ++jj)
                    {
                        if (Visibility.Visible == dg.Columns[jj].Visibility)
                        {
                            col = jj;
                            break;
                        }
                    }

                }
            }


            if (col < 0)
            {
                col = m_clip_column_offset_media;
                dg.SelectAndFocusRows<Clip>(e.ClipsAdded, pull_focus, col);

            }
            else
            {
                dg.SelectAndFocusCells<Clip>(e.ClipsAdded, pull_focus, col);

            }

            m_clip_grid_selections[m_main_model.ActiveOutput].m_clip = e.ClipsAdded[0];
            m_clip_grid_selections[m_main_model.ActiveOutput].m_col = col;

            // The first new clip is shown on the player only when the grid is in clip mode and the
            // player is stopped, and the tab is only remembered in that case too.
            if (!pull_focus || !m_controller_main.GetActivePlaya().IsStopped()) { return; }

            RenderGridClip(m_controller_main.GetActivePlaya(), e.ClipsAdded[0], dg, col, false);

            //record what tab we last added to
            if (ClipsTab.SelectedIndex != -1)
            {
                m_LastActiveClipsTab = ClipsTab.SelectedIndex;
            }

        }

        /// <summary>
        /// Selects new playlist rows from column 0. When the grid is in playlist mode and playback
        /// is stopped, it also seeks the active player to the first new row. A row missing from the
        /// model stops the seek, and a null model leaves the index at -1 and skips the seek.
        /// </summary>
        private void OnPlaylistItemAdded(object sender, PlaylistAddedEventArgs e)
        {
            ReplayDataGrid dg = m_playlist_spreadsheets[m_main_model.ActiveOutput];
            if (dg == null) { return; }

            bool pull_focus = GetCurrentOutputActiveMode() == OutputModel.Mode.ePlaylist;
            int col = 0;

            dg.SelectAndFocusRows<PlayListItem>(e.PlaylistItemAdded, pull_focus, col);

            m_playlist_grid_selections[m_main_model.ActiveOutput].m_item = e.PlaylistItemAdded[0];
            m_playlist_grid_selections[m_main_model.ActiveOutput].m_col = col;

            if (!pull_focus || !m_controller_main.GetActivePlaya().IsStopped()) { return; }

            int playlist_index = -1;
            PlaylistModel pm = m_main_model.Output(m_main_model.ActiveOutput).Playlist;
            if (pm != null)
            {
                playlist_index = pm.IndexOf(e.PlaylistItemAdded[0]);
                if (playlist_index < 0) { return; }
            }

            PlaybackController pc = m_controller_main.GetActivePlaya();
            if (pc != null && pm != null)
            {
                pc.SeekToPlaylistItem(playlist_index);
            }
        }



        /// <summary>
        /// Passes the number of notches turned on the jog control as the value of the jog shortcut.
        /// </summary>
        private void OnJog(object sender, JogEventArgs e)
        {
            ShortcutEventArgs shortcut_event = new ShortcutEventArgs();
            shortcut_event.Value = e.NotchesMoved;
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("jog", shortcut_event);
        }

        private void OnImportMediaClicked(object sender, RoutedEventArgs e)
        {
            GotoLastActiveClipsTab();

            // Holding Shift or Control opens the system file browser instead of the application's
            // own import path.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift || (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                ShowWindowsFileBrowser(false);

                return;
            }

            OnImportMediaTriggered(sender, null);
        }

        /// <summary>
        /// Single-click handler for both grids. It first switches the output to the grid's mode,
        /// then renders the clip or seeks to the playlist row, but only while playback is stopped.
        /// The one exception is an empty clip on this output in clip mode, which is shown even
        /// during playback.
        /// </summary>
        private void OnDataGridClick(ReplayDataGrid dg, DataGridCell cell)
        {
            if (dg == null)
            {
                return;
            }

            // The mode switch is still tried when no cell was hit, so clicking anywhere in a grid
            // selects its mode. SetCurrentActiveMode does nothing while playback runs.
            if (dg.IsPlaylist && GetCurrentOutputActiveMode() != OutputModel.Mode.ePlaylist)
            {
                SetCurrentActiveMode(OutputModel.Mode.ePlaylist);
            }
            else if (!dg.IsPlaylist && GetCurrentOutputActiveMode() != OutputModel.Mode.eClips)
            {
                SetCurrentActiveMode(OutputModel.Mode.eClips);
            }

            if (cell == null)
            {
                return;
            }

            // For the first click on an empty clip, update to the new clip.
            bool edit_empty_clip = false;
            if (!dg.IsPlaylist)
            {
                Clip clip = cell.DataContext as Clip;
                if (clip != null) { 
                    edit_empty_clip = GetCurrentOutputActiveMode() == OutputModel.Mode.eClips && string.IsNullOrEmpty(clip.FilePath) && clip.IsOnOutput(m_main_model.ActiveOutput);
                }
            }

            PlaybackController pc = m_controller_main.GetActivePlaya();
            if (!pc.IsStopped() && !edit_empty_clip)
            {
                return;
            }

            if (dg.IsPlaylist)
            {
                PlaylistModel pm = GetCurrentPlaylistModel();
                if (pm == null) { return; }

                int index = pm.IndexOf(cell.DataContext as PlayListItem);
                // A row that is not in the current playlist model is ignored rather than passing a
                // negative index to the seek.
                if (index < 0)
                {
                    return;
                }

                pc.SeekToPlaylistItem(index);
            }
            else
            {
                RenderGridClip(pc, cell.DataContext as Clip, dg, cell.Column.DisplayIndex, false);
            }
        }

        private void OnClipsTitleBarClick(object sender, RoutedEventArgs e)
        {
            SetCurrentActiveMode(OutputModel.Mode.eClips);
        }

        private void OnPlayListTitleBarClick(object sender, RoutedEventArgs e)
        {
            SetCurrentActiveMode(OutputModel.Mode.ePlaylist);
        }

        /// <summary>
        /// Changes the active output's mode, but only when the player is stopped and the mode
        /// really changes. The change is also sent to the macro recorder as a "mode" shortcut, with
        /// 0 for clips and 1 for playlist.
        /// </summary>
        private void SetCurrentActiveMode(OutputModel.Mode activeMode)
        {
            //add check if playback is running.
            if (!m_controller_main.GetActivePlaya().IsStopped()) { return; }

            if (GetCurrentOutputActiveMode() != activeMode)
            {
                m_main_model.Output(m_main_model.ActiveOutput).ActiveMode = activeMode;

                ShortcutEventArgs shortcut_event = new ShortcutEventArgs();
                shortcut_event.ShortcutName = "mode";
                int value = activeMode == OutputModel.Mode.eClips ? 0 : 1;
                shortcut_event.SetValue(value);
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut_event.ShortcutName, shortcut_event);
            }
        }

        /// <summary>
        /// Double-click stops playback and starts playing the clicked row at once. Clicks made
        /// while editing, outside a cell, on a cell without data, or on a cell that holds a slider
        /// are ignored, so dragging a slider does not start playback.
        /// </summary>
        private void OnDataGridDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ReplayDataGrid dg = sender as ReplayDataGrid;
            if (dg == null || dg.IsEditing) { return; }


            DataGridCell cell = UiUtils.GetVisualParentFromPoint<DataGridCell>(this, e.GetPosition(this));

            if (cell == null) { return; }

            if (cell.DataContext == null) { return; }

            if (UiUtils.GetVisualChild<TextSlider>(cell) != null)
            { // EDT-716
                return;
            }

            if (dg.IsPlaylist)
            {
                m_controller_main.GetActivePlaya().Stop();
                if (GetCurrentOutputActiveMode() != OutputModel.Mode.ePlaylist)
                {
                    m_main_model.Output(m_main_model.ActiveOutput).ActiveMode = OutputModel.Mode.ePlaylist;
                }

                PlayListItem item = cell.DataContext as PlayListItem;
                PlaylistModel pm = GetCurrentPlaylistModel();

                if (pm == null) { return; }
                int index = pm.IndexOf(item);

                PlaybackController pc = m_controller_main.GetActivePlaya();
                pc.SeekToPlaylistItem(index);
                pc.Play(true);
                return;
            }

            // Outside clip mode, a double-click on a non-media column of the clip grid is ignored.
            // A click on a media column stops playback and switches to clip mode first.
            if (GetCurrentOutputActiveMode() != OutputModel.Mode.eClips)
            {
                if (cell.Column.DisplayIndex < m_clip_column_offset_media) { return; }
                m_controller_main.GetActivePlaya().Stop();
                m_main_model.Output(m_main_model.ActiveOutput).ActiveMode = OutputModel.Mode.eClips;
            }
            else
            {
                m_controller_main.GetActivePlaya().Stop();
            }

            Clip clip = cell.DataContext as Clip;
            if (clip == null) { return; }


            RenderGridClip(m_controller_main.GetActivePlaya(), clip, dg, cell.Column.DisplayIndex, true);
            m_controller_main.GetActivePlaya().Play(true);
            //----------  EDT-417 - Macro Playback
            ShortcutEventArgs shortcut_event = new ShortcutEventArgs();
            shortcut_event.ShortcutName = "play-clip-with-id";
            // The macro event records the clip's display ID, built from its ParentID and ID. For
            // media columns it also records the camera angle as the column minus the media offset.
            shortcut_event.SetValue("id", EventIDConverter.Inst.Convert(new object[] { clip.ParentID, clip.ID }, typeof(string), null, null));

            if (cell.Column.DisplayIndex >= m_clip_column_offset_media)
                shortcut_event.SetValue("camera", cell.Column.DisplayIndex - m_clip_column_offset_media);

            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut_event.ShortcutName, shortcut_event);
        }

        #region Timecode Callbacks
        private void OnTimeCodeSourceChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbx = sender as ComboBox;

            if (cbx == null) { return; }

            // The source name is read from the Tag of the selected item.
            string timecode_source = ((cbx.Items[cbx.SelectedIndex] as FrameworkElement).Tag) as string;

            m_controller_main.GetTimecodeController().SetTimecodeSource(this, timecode_source);
        }

        /// <summary>
        /// The checkbox Tag names the TimePicker that holds the start time. Checked sets the master
        /// start time from the picker; unchecked sets it to TimeSpan.MinValue. A missing or empty
        /// Tag, or a name that matches no TimePicker, changes nothing.
        /// </summary>
        private void OnStartTimeCodeChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cbx = sender as System.Windows.Controls.CheckBox;

            if (cbx == null || cbx.Tag == null || cbx.Tag.GetType() != typeof(string) || string.IsNullOrEmpty(cbx.Tag as string))
            {
                return;
            }

            string element_name = cbx.Tag as string;

            TimePicker timepicker = this.FindName(element_name) as TimePicker;

            if (timepicker == null) { return; }

            MasterTimecode.CurrentMasterTimecode.StartTime = (cbx.IsChecked ?? false) ? timepicker.Time : TimeSpan.MinValue;
        }

        /// <summary>
        /// The end time uses the same Tag lookup as the start time, and writes TimeSpan.MinValue
        /// when unchecked.
        /// </summary>
        private void OnEndTimeCodeChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cbx = sender as System.Windows.Controls.CheckBox;

            if (cbx == null || cbx.Tag == null || cbx.Tag.GetType() != typeof(string) || string.IsNullOrEmpty(cbx.Tag as string))
            {
                return;
            }

            string element_name = cbx.Tag as string;

            TimePicker timepicker = this.FindName(element_name) as TimePicker;

            if (timepicker == null) { return; }

            MasterTimecode.CurrentMasterTimecode.EndTime = (cbx.IsChecked ?? false) ? timepicker.Time : TimeSpan.MinValue;
        }

        private void OnTimeCodeSubtractChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cbx = sender as System.Windows.Controls.CheckBox;

            if (cbx == null) { return; }

            bool IsChecked = cbx.IsChecked ?? false;

            // The offset is 12 hours when checked plus the configured LTC offset in seconds. For
            // example, checked with an offset of 5 gives 12:00:05, and unchecked gives 00:00:05.
            m_main_model.TimeCodeOffset = (IsChecked ? TimeSpan.FromHours(12.00) : TimeSpan.Zero)
                + TimeSpan.FromSeconds(m_Cereal.TimecodeConfig_LTCOffset);
        }

        #endregion

        //LTCOffset Editing
        private void OnTimecodeLTCOffsetSetByUser(object sender, EventArgs e)
        {
            // Builds the timecode offset from the slider's value in seconds, adding 12 hours when
            // the offset flag is set in the configuration. For example, a value of 30 with the
            // flag set gives 12:00:30.
            TimeCodeSlider tcSlider = sender as TimeCodeSlider;

            if (tcSlider == null) { return; }

            double offset = tcSlider.Value;

            m_main_model.TimeCodeOffset = TimeSpan.FromSeconds(offset) + (m_Cereal.TimecodeConfig_IsOffset ? TimeSpan.FromHours(12.00) : TimeSpan.Zero);
        }
    }
}
