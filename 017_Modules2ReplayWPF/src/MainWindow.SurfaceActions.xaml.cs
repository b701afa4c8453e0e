/*
 * Turns jog-wheel, key and text-box actions into changes on the replay main window. These actions
 * include stepping camera angles, moving the cell cursor in the clips and playlist grids, running
 * clipboard commands, sending clips to the "share_add" shortcut, searching, and jumping to clip
 * IDs, timecodes, tabs and tags. Most methods first read m_main_model.ActiveOutput and that
 * output's mode, then pick the clip or playlist grid for it; in live and delayed modes there is no
 * grid. Angle stepping walks the first m_recorded_inputs_count entries of m_recorded_inputs. After
 * a playlist angle changes, every output in playlist mode that shows the same playlist reloads its
 * project. Native clip start times are read from recorded-file indexes and cached in
 * m_RecordedStartTimecodes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Components.UI.Config;
using Components.UI.Config.Config2;
using Components.UI.Ext;
using Components.UI.Macros;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Localization;
using Components.UI.Controls;
using Components.UI.Controls.Primitives;
using Components.UI.Controls.ShuttlePro;
using Components.UI.Shortcuts;
using Framework.Display;
using Framework.Display.AspectRatio;
using Framework.UI.Logging;
using Framework.Win32Utilities;
using Modules2.Replay;
using Framework.Versions;
using Modules2.Replay.Hardware;

namespace Modules2.Replay.WPF
{
    public partial class MainWindow :
        Window,
        INotifyPropertyChanged,
        ControlsHelper.IHasSwitcherHwnd
    {
        /// <summary>
        /// Converts jog-wheel ticks into steps through the recorded inputs so that one full
        /// revolution passes through every recorded input once. Example: 360 ticks per revolution
        /// and 4 inputs give 90 ticks per step. Returns true only when the item's input actually
        /// changed.
        /// </summary>
        private bool AdjustInputAngle(PlayListItem item,double delta)
		{
			// Deltas add up across calls, so slow turns still step eventually; whatever is left
			// over after a step carries into the next call.
			m_AngleJogDelta += delta;

			int ticksToJog = 0;
			double tickper = (double)m_controller_main.ControlSurface.TicksPerRevolution/(double)m_recorded_inputs_count;
			if (Math.Abs(m_AngleJogDelta) > tickper)
			{
				// The int cast truncates toward zero and % keeps the sign, so turning backward
				// steps backward. Example with 90 per step: 200 gives 2 steps and keeps 20; -200
				// gives -2 and keeps -20. The test is strictly greater, so exactly 90 does not
				// step yet.
				ticksToJog = (int)(m_AngleJogDelta / tickper);
				m_AngleJogDelta = m_AngleJogDelta % tickper;
			}

			if (ticksToJog == 0) return false;

			int recordedAngleLoc = item.RecordedDesc.m_input_no;

			int ii;
			for (ii = 0; ii < m_recorded_inputs_count; ++ii)
			{
				if (m_recorded_inputs[ii] == recordedAngleLoc)
				{
					// The double modulo wraps negative positions to the end. Example: position 0,
					// -1 step, 4 inputs gives (-1 % 4 + 4) % 4 = 3, the last recorded input.
					recordedAngleLoc = m_recorded_inputs[((ii + ticksToJog) % m_recorded_inputs_count + m_recorded_inputs_count) % m_recorded_inputs_count];
					break;
				}
			}
			// If the item's current input is not among the recorded inputs, the item falls back to
			// the first recorded input whatever the jog direction.
			if (ii == m_recorded_inputs_count)
			{
				recordedAngleLoc = m_recorded_inputs[0];
			}

			// Nothing changed, for example with a single recorded input that wraps onto itself, so
			// callers skip the refresh.
			if (recordedAngleLoc == item.RecordedDesc.m_input_no)
			{
				return false;
			}

			// The ID keeps everything up to and including its first '-' and gets the new one-based
			// input number appended. Example: "12-3" with new input 4 becomes "12-5". If there is
			// no '-', or it is the first character, the ID stays as it is.
			string fileKey = item.ID;
			int lastSpaces = fileKey.IndexOf('-');
			if (lastSpaces > 0)
			{
				fileKey = fileKey.Substring(0, lastSpaces + 1);
				fileKey += (recordedAngleLoc + 1).ToString();
			}

			item.UpdateMulticlipAngle(recordedAngleLoc, fileKey);

			return true;
		}

		/// <summary>
		/// Applies a jog to the current cell of the active grid. Clip rows go to AdjustClipValue.
		/// On playlist rows, column 0 of an item without a file path switches its recorded input;
		/// other columns go to AdjustPlaylistValue, and when speedOnly is set only column 6 is
		/// adjusted.
		/// </summary>
		public void AdjustCurrentCellValue(double delta, double deltaTick, double percentage, bool speedOnly)
		{
			ReplayDataGrid activeDatagrid = GetActiveDataGrid();

			if (activeDatagrid == null || activeDatagrid.Items.Count == 0)
				return;

			DataGridCellInfo cell = activeDatagrid.CurrentCell;

			// This method needs a real current cell; unlike the selection helpers below, it does
			// not fall back to the selected cells.
			if ( !cell.IsValid ) return;

			if (cell.Item is Clip)
			{
				AdjustClipValue(cell.Item as Clip, cell.Column.DisplayIndex, delta, deltaTick, percentage);
			}
			else if (cell.Item is PlayListItem)
			{
				PlayListItem playlistItem = cell.Item as PlayListItem;
				int columnIndex = cell.Column.DisplayIndex;

				if (playlistItem != null && String.IsNullOrEmpty(playlistItem.FilePath) && columnIndex == 0)
				{
					// Input selection.
					if (AdjustInputAngle(playlistItem, delta) == true)
					{
						// Outputs are matched by playlist reference, so only outputs in playlist
						// mode that show this exact PlaylistModel reload their project and pick up
						// the new angle.
						PlaylistModel playlistCurrent = m_main_model.Output(m_main_model.ActiveOutput).Playlist;
						for (int oo = 0; oo < m_main_model.NumOutputs; oo++)
						{
							OutputModel outputModel = m_main_model.Output(oo);

							if (outputModel.ActiveMode == OutputModel.Mode.ePlaylist)
							{
								if (m_main_model.Output(oo).Playlist == playlistCurrent)
								{
									m_controller_main.Playa(oo).RefreshProject();
								}
							}
						}
					}

					// A column-0 jog on such an item never reaches AdjustPlaylistValue, even when
					// the angle did not move.
					return;
				}

				// just adjust speed in this instance
				if (speedOnly && columnIndex != 6)
					return;

				AdjustPlaylistValue(playlistItem, columnIndex, delta, deltaTick, m_controller_main.ControlSurface.TicksPerRevolution, percentage, speedOnly);
			}
		}

		/// <summary>
		/// Moves an input number by offset positions within m_recorded_inputs, clamped at both ends
		/// with no wrap. Example with inputs {0,2,5}: angle 2 with +3 clamps to 5 and returns true;
		/// angle 5 with +1 stays put and returns false. An angle that is not recorded is left
		/// unchanged and returns false.
		/// </summary>
		public bool TraverseRecordedCameras (ref int angle, int offset)
        {
            for ( int ii = 0; ii < m_recorded_inputs_count; ++ii )
            {
                if ( m_recorded_inputs[ii] == angle )
                {
                    int idx = ii + offset;
                    if ( idx < 0 )
                        idx = 0;
                    else if ( idx >= m_recorded_inputs_count )
                        idx = m_recorded_inputs_count - 1;

                    if ( ii != idx )
                    {
                        angle = m_recorded_inputs[idx];
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search over only the first m_recorded_inputs_count entries of m_recorded_inputs.
        /// </summary>
        public bool IsRecordingCamera(int angle)
        {
            for (int ii = 0; ii < m_recorded_inputs_count; ++ii)
            {
                if (m_recorded_inputs[ii] == angle)
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Steps the angle by offset in a way that depends on the active output's mode. In clips
		/// mode, the grid column moves. In live and delayed modes, LiveCamera moves through the
		/// recorded inputs. In playlist mode, the playing item's camera angle moves. Other modes do
		/// nothing.
		/// </summary>
		public void AdjustCurrentAngleByOffset ( int offset )
        {
			int output = m_main_model.ActiveOutput;

			OutputModel.Mode activeMode = m_main_model.Output(output).ActiveMode;

			int angle = -1;

			if ( activeMode == OutputModel.Mode.eClips )
			{
				//get the current attr column
				ReplayDataGrid activeClipsGrid = m_clip_spreadsheets[output];

				if (activeClipsGrid == null || activeClipsGrid.Items.Count == 0)
					return;

				//get the column index
				if (activeClipsGrid.CurrentCell.IsValid)
				{
					// In clips mode the "angle" is a grid column display index, so offset moves
					// the cursor that many columns left or right.
					angle = activeClipsGrid.CurrentCell.Column.DisplayIndex + offset;
				}
				else
				{
					// Without a current cell, the last selected cell is used; with none, nothing changes.
					if (activeClipsGrid.SelectedCells.Count == 0)
						return;
					angle = activeClipsGrid.SelectedCells[activeClipsGrid.SelectedCells.Count-1].Column.DisplayIndex + offset;
				}

                // Columns before m_clip_column_offset_media are not media angles, so a move into
                // them, or past the last column, is ignored.
                if ( angle < m_clip_column_offset_media || angle >= activeClipsGrid.Columns.Count)
					return;

				// must be an enabled column
                if ( activeClipsGrid.Columns[angle].Visibility != Visibility.Visible)
					return;

				//now change the angle on the selected clips
                ClipsModel clips = GetCurrentClipsModel();

                // Only the first clip in the model that is on this output gets selected, at the
                // new column; its model index is passed to ForceSelectRow as the row.
                for ( int ii = 0; ii < clips.Count; ++ii )
                {
                    Clip clip = clips[ii];

					if (clip.IsOnOutput(output))
					{
						ForceSelectRow(activeClipsGrid, ii, angle);
						return;
					}
                }
			}
			else if (activeMode == OutputModel.Mode.eLive || activeMode == OutputModel.Mode.eDelayed)
			{
				//switch the inactive live camera
				angle = m_main_model.Output(output).LiveCamera;
                
                // LiveCamera is written only when the traversal actually moved it, which avoids a
                // needless property change at either end of the list.
                if ( TraverseRecordedCameras(ref angle, offset) )
				{
					m_main_model.Output(output).LiveCamera = angle;
				}
			}
			else if (activeMode == OutputModel.Mode.ePlaylist)
			{
				//switch the input angle on the active playlist
				PlaybackController player = m_controller_main.GetActivePlaya();
				if (player == null || player.ProjectActive == false)
					return;

				ItemPlayer playerItem = player.CurrentProject.GetCurrentItem();
				if (playerItem != null)
				{
					//find the next angle for this item
					angle = playerItem.GetCameraAngle();
                    // An angle of -1 from GetCameraAngle is treated as having no camera to
                    // traverse.
                    if ( angle > -1 && TraverseRecordedCameras(ref angle, offset) )
					{
						playerItem.UpdateCameraAngle(angle);
						
						// This refresh matches the one in AdjustCurrentCellValue: every
						// playlist-mode output showing the same playlist reloads.
						PlaylistModel playlistCurrent = m_main_model.Output(output).Playlist;
						for (int oo = 0; oo < m_main_model.NumOutputs; oo++)
						{
							OutputModel outputModel = m_main_model.Output(oo);

							if (outputModel.ActiveMode == OutputModel.Mode.ePlaylist)
							{
								if (m_main_model.Output(oo).Playlist == playlistCurrent)
								{
									m_controller_main.Playa(oo).RefreshProject();
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Moves the cell cursor by numUnitsToShift rows (nextClip) or columns. The start is the
		/// current cell, else the last selected cell. With neither, the first cell becomes the
		/// target with no shift applied.
		/// </summary>
		public void MoveClipSelection(int numUnitsToShift, bool nextClip, bool wrap, bool keepSelection)
		{
			ReplayDataGrid activeClipsGrid = GetActiveDataGrid();

			if (activeClipsGrid == null || activeClipsGrid.Items.Count == 0)
				return;

			DataGridCellInfo selectedCell = activeClipsGrid.CurrentCell;

			DataGridRow row = null;
			int displayIndex = 0;

			bool haveSelectedCell = true;
			if ( !selectedCell.IsValid )
			{
				if ( activeClipsGrid.SelectedCells.Count == 0)
				{
					// With nothing selected, haveSelectedCell stays false, so the shift below is
					// skipped and the first row and column are used as they are.
					selectedCell = new DataGridCellInfo(activeClipsGrid.Items[0], activeClipsGrid.Columns[0]);
					row = activeClipsGrid.ItemContainerGenerator.ContainerFromItem(selectedCell.Item) as DataGridRow;
					displayIndex = 0;
					haveSelectedCell = false;
				}
				else
				{
					selectedCell = activeClipsGrid.SelectedCells[activeClipsGrid.SelectedCells.Count - 1];
				}
			}

			if (haveSelectedCell)
			{
				if ( nextClip )
				{
					int rowIdx = activeClipsGrid.Items.IndexOf(selectedCell.Item);
					// A start item that is no longer in Items sends the cursor to row 0.
					if ( rowIdx < 0 )
					{
						rowIdx = 0;
					}
					else if ( wrap )
					{
						// Wrapping example with 5 rows: row 4 plus 2 gives (6 % 5 + 5) % 5 = 1.
						// Without wrap, the next branch clamps, so row 4 plus 2 stays at row 4.
						rowIdx = ((rowIdx + numUnitsToShift) % activeClipsGrid.Items.Count + activeClipsGrid.Items.Count) % activeClipsGrid.Items.Count;
					}
					else
					{
						rowIdx = Math.Max(0, Math.Min(rowIdx + numUnitsToShift, activeClipsGrid.Items.Count - 1));
					}

					// ContainerFromIndex gives null for a row that has no generated container yet.
					// ScrollIntoView brings the row into view so that the second lookup can find
					// it.
					row = activeClipsGrid.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;
					displayIndex = selectedCell.Column.DisplayIndex;

					if ( row == null )
					{
						activeClipsGrid.ScrollIntoView(activeClipsGrid.Items[rowIdx], activeClipsGrid.Columns[displayIndex]);
                        row = activeClipsGrid.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;
					}
				}
				else
				{
					// column shifting skips columns that aren't visible
					// without wrapping, the shift stops at the first or last column
					// and stays put if no visible column is left in that direction

					int calIdx = selectedCell.Column.DisplayIndex;
					int cellColIdx = calIdx;
					bool foundVisibleCol = false;

					while ( !foundVisibleCol )
					{
						if ( wrap )
						{
							// The same modulo wrap as for rows, but over the column count.
							cellColIdx = ((cellColIdx + numUnitsToShift) % activeClipsGrid.Columns.Count + activeClipsGrid.Columns.Count) % activeClipsGrid.Columns.Count;
						}
						else
						{
							cellColIdx = Math.Max(0, Math.Min(cellColIdx + numUnitsToShift, activeClipsGrid.Columns.Count - 1));
						}

						// Only the first step uses the full shift; after that the search moves one
						// column at a time in the same direction, so hidden columns are skipped
						// one by one. Example: at column 1, shift +2, with column 3 hidden, the
						// search lands on 4.
						numUnitsToShift = Math.Sign(numUnitsToShift);

						foundVisibleCol = (activeClipsGrid.Columns[cellColIdx].Visibility == Visibility.Visible);

						if (!foundVisibleCol && !wrap)
						{
							// Without wrap, the clamp pins the index at the edge. If that column
							// is hidden and one more step would leave the grid, the original
							// column is restored.
							if (cellColIdx + numUnitsToShift < 0 || cellColIdx + numUnitsToShift >= activeClipsGrid.Columns.Count)
							{
								// nowhere left to go
								cellColIdx = calIdx;
								break;
							}
						}
					}

                    // A column move keeps the start row and only changes displayIndex.
                    row = activeClipsGrid.ItemContainerGenerator.ContainerFromItem(selectedCell.Item) as DataGridRow;
					displayIndex = cellColIdx;

					if ( row == null )
					{
						activeClipsGrid.ScrollIntoView(selectedCell.Item, activeClipsGrid.Columns[displayIndex]);
                        row = activeClipsGrid.ItemContainerGenerator.ContainerFromItem(selectedCell.Item) as DataGridRow;
					}
				}
			}

			if (row == null)
				return;

			// Cell containers live under the row's DataGridCellsPresenter, so a row without a
			// generated presenter or cell ends the move with nothing changed.
			DataGridCellsPresenter cellPresenter = UiUtils.GetVisualChild<DataGridCellsPresenter>(row);
			if (cellPresenter == null)
				return;

			DataGridCell cell = cellPresenter.ItemContainerGenerator.ContainerFromIndex(displayIndex) as DataGridCell;

			if (cell == null)
				return;

			// With keepSelection, the new cell is added to the existing selection instead of
			// replacing it.
			if ( !keepSelection )
				activeClipsGrid.UnselectAllCells();

            activeClipsGrid.CurrentCell = new DataGridCellInfo(cell);
            cell.Focus();

			// The new current cell is added only when no selected cell belongs to the same row
			// item. If another cell in that row is already selected, the new cell is not added.
			bool foundItemInSelection = false;
			foreach (DataGridCellInfo dataGridCellInfo in activeClipsGrid.SelectedCells)
			{
				if (dataGridCellInfo.Item == activeClipsGrid.CurrentCell.Item)
				{
					foundItemInSelection = true;
					break;
				}
			}

			if ( !foundItemInSelection )
				activeClipsGrid.SelectedCells.Add(activeClipsGrid.CurrentCell);
		}

		/// <summary>
		/// Iterates a copy of m_OpenedPopups, so a change to that list while popups close does not
		/// break the enumeration.
		/// </summary>
		public void ClosePopups()
		{
			// go through our list of saved popups
			foreach (Popup popup in new List<Popup>(m_OpenedPopups))
			{
				popup.IsOpen = false;
			}

			if (m_MediaBrowser != null)
				m_MediaBrowser.Close();
		}

        public void CancelEdits()
        {
            // Cancels pending edits on every output's clip and playlist grid; each array entry has
            // to be non-null for the lambdas to run.
            Array.ForEach(m_clip_spreadsheets, dg => dg.CancelEdit());
            Array.ForEach(m_playlist_spreadsheets, dg => dg.CancelEdit());
        }

		/// <summary>
		/// Returns null in live and delayed modes; callers take null to mean there is nothing to
		/// act on.
		/// </summary>
		public ReplayDataGrid GetActiveDataGrid()
		{
			int output = m_main_model.ActiveOutput;

			OutputModel.Mode activeMode = m_main_model.Output(output).ActiveMode;

			if (activeMode == OutputModel.Mode.eClips)
			{
				return m_clip_spreadsheets[output];
			}
			else if (activeMode == OutputModel.Mode.ePlaylist)
			{
				return m_playlist_spreadsheets[output];
			}

			return null;
		}

		public void TriggerDataGridCut()
		{
            TriggerActiveDataGridCommand(ApplicationCommands.Cut);
		}

        public void TriggerDataGridCopy()
        {
            TriggerActiveDataGridCommand(ApplicationCommands.Copy);
        }

		public void TriggerDataGridPaste()
		{
			TriggerActiveDataGridCommand(ApplicationCommands.Paste);
		}

        public void TriggerDataGridDelete()
        {
            TriggerActiveDataGridCommand(DataGrid.DeleteCommand);
        }

        public void TriggerActiveDataGridCommand(RoutedCommand command)
        {
			ReplayDataGrid activeDataGrid = GetActiveDataGrid();

            if (activeDataGrid == null)
				return;

            // The command runs against the active grid only when CanExecute allows it for that
            // target; with no active grid it does nothing.
            if (command.CanExecute(null, activeDataGrid))
            {
                command.Execute(null, activeDataGrid);
            }
        }

		//returns a path to a record drive that is currently recording, or one valid one, if we can't determine which is recording
		public string GetRecordPath(int angle, out bool isFullPath)
		{
			// With a show, returns the session directory of the first drive that is recording the
			// one-based input angle + 1, with isFullPath false, or null if no drive matches.
			// Without a show, returns the first entry of RecordPaths[angle] as a full path format,
			// with isFullPath true.
			isFullPath = false;

            if ( m_the_show != null )
            {
                for ( int drive = 0; drive < m_the_show.DriveCount; ++drive )
                {
                    string path = m_the_show.GetSessionPathOnDrive(drive);
                    if ( !String.IsNullOrEmpty(path) && m_the_show.IsDriveRecordingInputNo(drive, angle + 1) )
                    {
                        return path;
                    }
                }
            }
            else
            {
                isFullPath = true;

                if (angle >= 0 && angle < m_main_model.RecordPaths.Count)
                {
					// Each RecordPaths entry used here must hold at least one path, because
					// First() throws on an empty sequence.
					return m_main_model.RecordPaths[angle].First();
                }
            }

            return null;
		}

		/// <summary>
		/// For native clips, gives the start time of the recorded file, read once from its index
		/// and then cached per file. If there is no record path or the index fails to load,
		/// clip.StartTC is used instead.
		/// </summary>
		private double GetClipStartTimecode(Clip clip, int angle)
		{
			if (clip.IsNative)
			{
                bool isFullPath;
                string path = GetRecordPath(angle, out isFullPath);

				if (String.IsNullOrEmpty(path))
				{
					return clip.StartTC;
				}

				string key = String.Empty;
                if ( isFullPath )
                {
                    // A full path is a format string whose {0} is the track number. Otherwise the
                    // file name is built from RecordedFilenameFormat with the one-based input and
                    // the track.
                    key = String.Format(path, clip.TrackNo);
                }
                else
                {
                    key = Path.Combine(path, String.Format(m_the_show.RecordedFilenameFormat, angle + 1, clip.TrackNo));
                }

				// Lowercasing makes the cache key and the ".mov"/".mpg" checks ignore case.
				key = key.ToLower();
				// Cached values of zero or below count as unknown and are read again on each call;
				// only .mov and .mpg files are read.
				if (!m_RecordedStartTimecodes.ContainsKey(key) || m_RecordedStartTimecodes[key] <= 0)
				{
                    if (key.EndsWith(".mov"))
                    {
                        MovHeader header = new MovHeader();
						if (!IndexLoader.Load<MovHeader, MovItem>(key + ":VideoIndex2", ref header, null, 0))
						{
							return clip.StartTC;
						}

						// The header offset is scaled down by 1e7; for example, 360,000,000
						// becomes 36.0.
						m_RecordedStartTimecodes[key] = (double)header.StartTimeOffset / 1e7;
					}
					else if (key.EndsWith(".mpg"))
					{
						MpgHeader header = new MpgHeader();
                        List<MpgItem> items = new List<MpgItem>();
                        // Asks for a single index item and uses the first item's TimeCode; an
                        // empty result falls back to StartTC.
                        if (!IndexLoader.Load<MpgHeader, MpgItem>(key + ":Mpeg_LiveIndex24", ref header, items, 1) || items.Count <= 0)
                        {
                            return clip.StartTC;
                        }

                        m_RecordedStartTimecodes[key] = (double)items[0].TimeCode / 1e7;
                    }
                }

				return m_RecordedStartTimecodes[key];
			}
			
			return clip.StartTC;
		}

		/// <summary>
		/// Fires the "share_add" shortcut once for each angle of a completed clip. Each call
		/// carries the file name, in and out points relative to the file's start, the angle's alias
		/// as title and comment, and the still flag.
		/// </summary>
		public void AddItemToSocialMedia(Clip clip, List<int> angles)
        {
			if (!clip.Completed)
				return;
			
			Shortcuts shortcuts = Shortcuts.GetShortcuts();

			ExtensionHandler extHandler = ExtensionHandler.GetExtensionHandler();
			bool asStill = false;

			foreach ( int angle in angles )
			{
				string filename = String.Empty;

				// normalize the inpoint/outpoint if it came from the media browser
				double startTC = GetClipStartTimecode(clip, angle);
				// Example: InTC 100, OutTC 110 and a file start of 36 give an in point of 64 and
				// an out point of 74.
				double inPoint =  clip.InTC  - startTC;
				double outPoint = clip.OutTC - startTC;

				if (clip.IsNative)
				{
					// we need to build the path to the native media files
					bool isFullPath;
					string path = GetRecordPath(angle, out isFullPath);

					if (String.IsNullOrEmpty(path))
					{
						// An angle with no record path is skipped silently, while the other angles
						// are still shared.
						continue;
					}

					if (isFullPath)
					{
						filename = String.Format(path, clip.TrackNo);
					}
					else
					{
						filename = Path.Combine(path, String.Format(m_the_show.RecordedFilenameFormat, angle + 1, clip.TrackNo));
					}
				}
				else
				{
					// use the path as is, since it's already a full path
					string ext = Path.GetExtension(clip.FilePath);
					if (!String.IsNullOrEmpty(ext))
					{
						// asStill is true when ExtensionHandler classes the extension as e_media.
						asStill = (extHandler.GetExtensionType(ext) == ExtensionHandler.FilterType.e_media);
					}

					filename = clip.FilePath;
				}

				ShortcutEventArgs args = new ShortcutEventArgs();
				args.SetValue("filename",   filename);
				args.SetValue("inpoint",    inPoint);
				args.SetValue("outpoint",   outPoint);
				// clip.Aliases is indexed by angle, so every angle passed in has to be a valid
				// alias index.
				args.SetValue("title",      clip.Aliases[angle]);
				args.SetValue("comment",    clip.Aliases[angle]);
				args.SetValue("asstill",    asStill);

                shortcuts.TriggerShortcut("share_add", args, false);
			}
        }

		/// <summary>
		/// Shares one playlist item. The in and out points are relative to the item's
		/// StartTimecode. Native items build the file name from RecordedDesc's input and track, and
		/// the whole share is dropped when no record path exists.
		/// </summary>
		public void AddItemToSocialMedia(PlayListItem item)
		{
			Shortcuts shortcuts = Shortcuts.GetShortcuts();

			ExtensionHandler extHandler = ExtensionHandler.GetExtensionHandler();
			bool asStill = false;

			// normalize the inpoint/outpoint if it came from the media browser
			double inPoint  = item.InTimecode  - item.StartTimecode;
			double outPoint = item.OutTimecode - item.StartTimecode;

            string filename = String.Empty;
			if (item.IsNative)
			{
                int angle = item.RecordedDesc.m_input_no;

                bool isFullPath;
                string path = GetRecordPath(angle, out isFullPath);

                if (String.IsNullOrEmpty(path))
                {
                    return;
                }

                if (isFullPath)
                {
					filename = String.Format(path, item.RecordedDesc.m_track_no);
                }
                else
                {
					filename = Path.Combine(path, String.Format(m_the_show.RecordedFilenameFormat, angle + 1, item.RecordedDesc.m_track_no));
                }
			}
			else
			{
                string ext = Path.GetExtension(item.FilePath);
                if (!String.IsNullOrEmpty(ext))
                {
                    asStill = (extHandler.GetExtensionType(ext) == ExtensionHandler.FilterType.e_media);
                }

				filename = item.FilePath;
			}

			ShortcutEventArgs args = new ShortcutEventArgs();
			args.SetValue("filename",   filename);
			args.SetValue("title",      item.Name);
			args.SetValue("comment",    item.Name);
			args.SetValue("inpoint",    inPoint);
			args.SetValue("outpoint",   outPoint);
			args.SetValue("asstill",    asStill);

            shortcuts.TriggerShortcut("share_add", args);
		}

		public void AddSelectedItemsToSocialMedia(ReplayDataGrid dg)
		{
			// A null grid means the active grid is used; if there is none either, nothing is
			// shared.
			if (dg == null)
			{
				dg = GetActiveDataGrid();
			}

            if (dg == null)
                return;

			if (dg.IsPlaylist)
			{
				List<PlayListItem> items = DataGridUtils.GetSelectedPlaylistItems(dg);
				foreach ( PlayListItem item in items )
				{
					AddItemToSocialMedia(item);
				}
			}
			else
			{
                // Native clips share every selected angle. Non-native clips share a single angle:
                // the first selected angle with a non-empty alias, or failing that the first
                // non-empty alias of any angle.
                List<SelectedClip> clips = DataGridUtils.GetSelectedClips(dg, m_clip_column_offset_media);
                foreach ( SelectedClip slip in clips )
                {
                    Clip clip = slip.Clip;
                    if (clip.IsNative)
					{
                        AddItemToSocialMedia(clip, slip.Angles);
					}
					else if (slip.Angles.Count > 0)
                    {
                        List<int> angles = new List<int>();

						// The angles.Count == 0 condition stops each loop at its first match, and
						// it stops the second loop from running at all once the first one found an
						// angle.
						for ( int ii = 0; angles.Count == 0 && ii < slip.Angles.Count; ++ii )
						{
							if ( !String.IsNullOrEmpty(clip.Aliases[slip.Angles[ii]]) )
								angles.Add(slip.Angles[ii]);
						}

                        for ( int ii = 0; angles.Count == 0 && ii < clip.Aliases.Count; ++ii )
                        {
                            if ( !String.IsNullOrEmpty(clip.Aliases[ii]) )
                                angles.Add(ii);
                        }

                        if (angles.Count > 0)
                        {
							AddItemToSocialMedia(clip, angles);
                        }
                    }
                }
			}
		}

		public void ShowSearchResults(bool IsUniversalTextEntry)
		{
			// With no current search collection, a new composite over all clip models is used as
			// the search source.
			CompositeCollectionEx<ClipsModel, Clip> currentSearchResults = GetCurrentSearchCollection();
            if (currentSearchResults == null)
                currentSearchResults = new CompositeCollectionEx<ClipsModel, Clip>(m_main_model.Clips);

			// SelectedIndex -1 leaves no clip tab selected while the search tab is checked for the
			// active output.
			ClipsTab.SelectedIndex = -1;
            IsSearchTabChecked[m_main_model.ActiveOutput] = true;

            if (IsUniversalTextEntry)
            {
                FilterTextBox.Text = UniversalTextBox.Text;
                FilterText = UniversalTextBox.Text;
            }
            else
                FilterText = FilterTextBox.Text;

            ReplayDataGrid activeGrid = m_clip_spreadsheets[m_main_model.ActiveOutput];
            activeGrid.ItemsSource = currentSearchResults;

            // The filter is refreshed only after FilterText and ItemsSource are set, so it runs on
            // the new text and the search collection.
            RefreshFilter();

            // When tags auto-advance, a new search restarts tagging from the first tag collection.
            if (AutoAdvanceTags)
            {
                if ( m_main_model.TagsCollection.Count > 0 )
                    CurrentTag = m_main_model.TagsCollection[0];
            }

            SetDatagridZIndex(false);
		}

		public void GoToClipNumber()
		{
			ReplayDataGrid activeClipsGrid = GetActiveDataGrid();
			if (activeClipsGrid == null)
			{
				return;
			}

			int instanceIdx = -1;
			int tabIdx = -1;
			int angle = -1;

            // When the grid shows search results and the text box does not hold an integer, the
            // text is replaced by ParentID followed by ID of the first result on the active
            // output. Example: ParentID 3 and ID 12 give "312".
            if (activeClipsGrid.UsingCompositeCollection)
            {
				IEnumerator<Clip> search_enumerator = GetCurrentSearchCollection().GetEnumerator();

				while (search_enumerator.MoveNext())
				{
					Clip current_clip = search_enumerator.Current;

					if (current_clip.IsOnOutput(m_main_model.ActiveOutput))
					{
						int old_val;
						if (Int32.TryParse(UniversalTextBox.Text, out old_val) == false)
						{
							String new_clip_id = current_clip.ID.ToString();
							String new_parent_id = current_clip.ParentID.ToString();

							UniversalTextBox.Text = (new_parent_id + new_clip_id);
						}
						break;
					}
				}
            }

			string fullInput = UniversalTextBox.Text;


			// FindClipWithID reports the tab, row and angle. The angle is one-based, so with a
			// media offset of 2, angle 1 maps to column 2.
			if (m_controller_main.Ops.FindClipWithID(fullInput, out tabIdx, out instanceIdx, out angle))
			{
				ClipsTab.SelectedIndex = tabIdx;

				ReplayDataGrid activeGrid = m_clip_spreadsheets[m_main_model.ActiveOutput];
				int displayIndex = m_clip_column_offset_media + (angle - 1);
				ForceSelectRow(activeGrid, instanceIdx, displayIndex);
			}
			else
			{
				// An ID that is not found marks the universal text box as invalid and selects its
				// text, so the next entry replaces it.
				SetInValidEntryOnUTEB();
			}

			if (AutoAdvanceTags)
			{
				if (m_main_model.TagsCollection.Count > 0)
					CurrentTag = m_main_model.TagsCollection[0];
			}
		}

        public void GotoTab(int selected_index, bool isPlaylist)
        {
			// Indexes outside the playlist or clip tab range are ignored.
			int numTabs = isPlaylist ? m_main_model.Playlists.Count : m_main_model.Clips.Count;
			if (selected_index < 0 || selected_index >= numTabs)
			{
				return;
			}
			
            if (isPlaylist)
            {
                ObservableCollection<PlaylistModel> playlists = m_main_model.Playlists;

                m_main_model.Output(m_main_model.ActiveOutput).Playlist = playlists[selected_index];
            }
            else
            {
				ObservableCollection<ClipsModel> clips = m_main_model.Clips;

				// Leaving the search tab also raises the CLIPS_SHARE_NAME change for the output
				// and returns early, without the focus and scroll step below.
				if (selected_index >= 0 && IsSearchTabChecked[m_main_model.ActiveOutput])
				{
					IsSearchTabChecked[m_main_model.ActiveOutput] = false;

					m_main_model.Output(m_main_model.ActiveOutput).Clips = clips[selected_index];
					PropertyChanged_Output(m_main_model.Output(m_main_model.ActiveOutput), new PropertyChangedEventArgs(CLIPS_SHARE_NAME));
					
					return;
				}
				
				IsSearchTabChecked[m_main_model.ActiveOutput] = false;
				m_main_model.Output(m_main_model.ActiveOutput).Clips = clips[selected_index];
			}
			
			// set focus to the selected spreadsheet
			ReplayDataGrid dg = isPlaylist ? m_playlist_spreadsheets[m_main_model.ActiveOutput] : m_clip_spreadsheets[m_main_model.ActiveOutput];
			if (dg == null)
				return;

			// Focus and scrolling are queued on the dispatcher instead of running now.
			// UpdateLayout comes before ScrollIntoView so the newly bound items can be laid out
			// first.
			Dispatcher.BeginInvoke((Action)(() =>
			{
				if (!dg.IsKeyboardFocusWithin)
				{
					dg.Focus();
				}

				if (dg.Items.Count > 0)
				{
					dg.UpdateLayout();
					dg.ScrollIntoView(dg.Items[0]);
				}
			}));
        }

		private void SetInValidEntryOnUTEB()
		{
			UniversalTextBoxErrorBorder.Visibility = System.Windows.Visibility.Visible;
			// The inner TextBox is found in the visual tree; if none is found, only the error
			// border is shown.
			TextBox txt = UiUtils.GetVisualChild<TextBox>(UniversalTextBox);
			if (txt == null)
				return;

			txt.SelectAll();
		}

        /// <summary>
        /// Seeks to a timecode taken from tc, or from the universal text box when tc is empty,
        /// using the app's frame rate. In clips mode, the selected media column sets LiveCamera
        /// first. An output already in delayed mode renders that time and stops; any other output
        /// is switched into delayed mode with m_DelayedClipSeekTime already set.
        /// </summary>
        public void GoToTimeCode(string tc)
        {
			int output = m_main_model.ActiveOutput;
			OutputModel outputModel = m_main_model.Output(output);
            
			double frameRate = m_controller_main.TheApp.Settings.FrameRate;

			// make sure to cancel out any dynamically calculated clips
			outputModel.DelayedModeClip = null;

            string tcString = string.Empty;
            if (!String.IsNullOrEmpty(tc))
            {
                tcString = tc;
            }
            else
            {
                tcString = UniversalTextBox.Text;
            }

			if (String.IsNullOrEmpty(tcString))
				return;

			m_DelayedClipSeekTime = TimeCodeUtilities.ConvertStringToSeconds(tcString, frameRate, 0);

			if (outputModel.ActiveMode == OutputModel.Mode.eClips)
			{
				ReplayDataGrid activeClipsGrid = m_clip_spreadsheets[m_main_model.ActiveOutput];
				if (activeClipsGrid == null)
				{
					return;
				}

				//get the column index
				if (activeClipsGrid.CurrentCell.IsValid)
				{
					if (activeClipsGrid.CurrentCell.Column.DisplayIndex >= m_clip_column_offset_media)
						outputModel.LiveCamera = activeClipsGrid.CurrentCell.Column.DisplayIndex - m_clip_column_offset_media;
				}
                else if (activeClipsGrid.SelectedCells.Count > 0)
                {
                    int column = activeClipsGrid.SelectedCells[activeClipsGrid.SelectedCells.Count - 1].Column.DisplayIndex - m_clip_column_offset_media;
                    if ( column >= 0 )
                        outputModel.LiveCamera = column;
                }
			}

			if (outputModel.ActiveMode == OutputModel.Mode.eDelayed)
			{
				PlaybackController playa = m_controller_main.Playa(output);

				RenderClipAtTime(playa, outputModel.LiveCamera, m_DelayedClipSeekTime);
				playa.Stop();
			}
			else
			{
				outputModel.ActiveMode = OutputModel.Mode.eDelayed;
			}
        }

		public void RenderBookMarkTime(PlaybackController player, int liveCamera, double delayClipSeekTime, bool delayed)
		{
			// The seek time is stored before any mode change, so a switch into delayed mode sees
			// this time.
			m_DelayedClipSeekTime = delayClipSeekTime;
			
			OutputModel outputModel = m_main_model.Output(m_main_model.ActiveOutput);
			
			if ( outputModel.ActiveMode == OutputModel.Mode.eClips )
            {
                ReplayDataGrid activeClipsGrid = m_clip_spreadsheets[m_main_model.ActiveOutput];
                if ( activeClipsGrid == null )
                {
                    return;
                }
				
                //get the column index
                if ( activeClipsGrid.CurrentCell.IsValid )
                {
                    outputModel.LiveCamera = activeClipsGrid.CurrentCell.Column.DisplayIndex - m_clip_column_offset_media;
                }
                else if ( activeClipsGrid.SelectedCells.Count > 0 )
                {
                    outputModel.LiveCamera = activeClipsGrid.SelectedCells[activeClipsGrid.SelectedCells.Count - 1].Column.DisplayIndex - m_clip_column_offset_media;
                }
            }
			
			// The rendered camera is the liveCamera argument, not outputModel.LiveCamera, and the
			// delayed flag comes from the caller rather than from the current mode.
			if ( delayed )
			{
				RenderClipAtTime(player, liveCamera, m_DelayedClipSeekTime);
				player.Stop();
			}
			else
			{
				outputModel.ActiveMode = OutputModel.Mode.eDelayed;
			}
		}

        public void SwitchAngle()
        {
            string offset = UniversalTextBox.Text.Trim();
            if (String.IsNullOrEmpty(offset))
            {
                return;
            }

            int number = -1;
            if (!Int32.TryParse(offset, out number))
            {
                return;
            }

			// The text is a one-based angle: "3" switches to angle index 2, while zero, negative
			// and non-integer text are ignored.
			if (number > 0)
			{
				SwitchClipAngle(number - 1, false);
			}
        }

		public void ActivateTag (int tagNum)
		{
			// tagNum must index the current tag collection; with no current tag, or an index out
			// of range, nothing happens.
			if (CurrentTag == null || tagNum < 0 || CurrentTag.Count <= tagNum)
			{
				return;
			}

			if (UniversalTextBox.IsReadOnly)
				return;

			// Tag 0 inserts no text but still advances or re-highlights the tags below.
			if (tagNum != 0)
			{
				if (!UniversalTextBox.IsKeyboardFocusWithin)
				{
					UniversalTextBox.Focus();
				}
				TextBox editor = UiUtils.GetTemplateChild<TextBox>(UniversalTextBox, "PART_EditableTextBox");
				if (editor == null)
					return;

				// Selected text is cleared first, so the inserted tag replaces the selection.
				if (!String.IsNullOrEmpty(editor.SelectedText))
				{
					editor.SelectedText = String.Empty;
				}

				string tag = CurrentTag[tagNum].Name;
				if (tag.Length > 0)
				{
					// A leading space is added unless the caret follows a space or is at the
					// start, and a trailing space is always added. Example: "goal" with the caret
					// at 4 and tag "Shot" gives "goal Shot " with the caret at 10.
					if (editor.CaretIndex > 0 && editor.Text[editor.CaretIndex - 1] != ' ')
					{
						tag = " " + tag;
					}

					tag = tag + " ";
				}

				int index = editor.CaretIndex;

				editor.Text = editor.Text.Insert(index, tag);
				editor.CaretIndex = index + tag.Length;
			}
			
			if (AutoAdvanceTags)
    		{
                // Advances cyclically through TagsCollection. If the current tag is not found,
                // IndexOf gives -1, so the index becomes 0, the first collection.
                int index = m_main_model.TagsCollection.IndexOf(CurrentTag) + 1;
                index = index % m_main_model.TagsCollection.Count;
				CurrentTag = m_main_model.TagsCollection[index];
            }
			else if (!AutoAdvanceTags && CurrentTag.HasMoreThan10Tags)
			{
				ResetTagsHighlighting();
				HighlightTagRows();
			}
         }

		/// <summary>
		/// Puts focus back on the cell stored for the active output's grid, or selects the first
		/// row when that item has no generated row. Live and delayed modes have no grid, so nothing
		/// happens.
		/// </summary>
		public void RestoreFocus()
		{
			int outputModel = m_main_model.ActiveOutput;

			OutputModel.Mode outputMode = GetCurrentOutputActiveMode();

			DataGrid grid = null;
			object item = null;
			int column_to_select = -1;
			if (outputMode == OutputModel.Mode.ePlaylist)
			{
				grid = m_playlist_spreadsheets[outputModel];
				item = m_playlist_grid_selections[outputModel].m_item;
				column_to_select = m_playlist_grid_selections[outputModel].m_col;
			}
			else if (outputMode == OutputModel.Mode.eClips)
			{
				grid = m_clip_spreadsheets[outputModel];
				item = m_clip_grid_selections[outputModel].m_clip;
				column_to_select = m_clip_grid_selections[outputModel].m_col;
			}

			if ( grid != null )
			{
				DataGridRow active_row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
				if ( active_row != null )
				{
					FocusCell(grid, active_row, column_to_select);
				}
				else
				{
					ForceSelectFirstRow(grid, column_to_select);
				}
			}
		}


		// if forOutput isn't the active output, the selection is stored for that output
        public void SelectClip(Clip clip, int angle, int forOutput)
        {
            // The column is the media offset plus the zero-based angle. Cells are selected on the
            // grid of forOutput, and focus moves only on the active output; for other outputs the
            // clip and column are stored in m_clip_grid_selections for RestoreFocus.
            ReplayDataGrid activeGrid = m_clip_spreadsheets[forOutput];

            int column = m_clip_column_offset_media + angle;

            List<Clip> clips_to_select = new List<Clip>();
			clips_to_select.Add(clip);
            activeGrid.SelectAndFocusCells(clips_to_select, false, column);

            if (forOutput == m_main_model.ActiveOutput)
            {
                DataGridCell cell = DataGridUtils.GetCell(activeGrid, clip, column);
                if (cell != null)
                {
                    cell.Focus();
                }
            }
            else
            {
                m_clip_grid_selections[forOutput].m_clip = clip;
                m_clip_grid_selections[forOutput].m_col = column;
            }
        }

        public void SelectClip(Clip clip, int angle)
        {
            // Same selection as the three-argument overload, but always on the active output's
            // grid, so the selection is never stored for later.
            int output = m_main_model.ActiveOutput;
            ReplayDataGrid activeGrid = m_clip_spreadsheets[output];

            int column = m_clip_column_offset_media + angle;

            List<Clip> clips_to_select = new List<Clip>();
            clips_to_select.Add(clip);
            activeGrid.SelectAndFocusCells(clips_to_select, false, column);
            DataGridCell cell = DataGridUtils.GetCell(activeGrid, clip, column);
            if (cell != null)
            {
                cell.Focus();
            }
        }

		public void RefreshClipsTabStates()
		{
			// poke the clips tab - this will recalculate the color
			PropertyChanged_Output(m_main_model.Output(m_main_model.ActiveOutput), new PropertyChangedEventArgs(CLIPS_SHARE_NAME));
		}

        public void SetTagsHighlighting()
        {
			// Highlights tag columns for ten tags or fewer and tag rows for more, only while the
			// control surface is tagging and tags are not being edited. CurrentTag must be set in
			// that case.
			if (m_controller_main.ControlSurface.IsTagging && !IsEditingTags)
			{
				if (!CurrentTag.HasMoreThan10Tags) 
				{
                    HighlightTagColumns();
				}
				else if (CurrentTag.HasMoreThan10Tags)
				{
					HighlightTagRows();
				}
			}
			// The tag row height is reset every time from the double_DefaultPositionTagsPane
			// resource, or to 0 when that resource is missing or is not a double.
			m_TagRowHeight = new GridLength((this.Resources["double_DefaultPositionTagsPane"] as double?) ?? 0, GridUnitType.Pixel);   
		}
	}
}
