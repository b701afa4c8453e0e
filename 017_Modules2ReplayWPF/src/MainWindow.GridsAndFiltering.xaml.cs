/*
 * Keeps the main window's grids, shortcuts, displays and playback in step with the model held in
 * m_main_model, most of it keyed by the active output. Grid clicks and angle keys turn into
 * RenderClip calls on a PlaybackController, and the bank/page shortcut states are pushed to match
 * the selected tab or live camera. DataGrid helpers find, select and focus cells, and make the
 * grid generate rows or cells that are not yet in the visual tree. Search works in three steps:
 * RefreshFilter empties m_SearchMatches, ClipsFilter refills it for each clip that passes, and
 * SelectSearchResults then selects those matches. Drag and ID edits reorder clip lists and
 * renumber IDs, and the replay containers are laid out across the attached displays.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;

using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Media.Animation;

using Framework.Data.FileIO;
using Framework.Publishing;
using Framework.Replay;

using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.MultiView;
using Components.UI.Publishing;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;

using Framework.UI;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using Framework.UI.Media;
using Framework.Versions;

using Framework.WPF.Communication;

using Modules2.Replay.WPF;
using Modules2.Replay.Publishing;
using Framework.Win32Utilities;
using WindowManager = FrameWork.Win32Utilities.WindowManager;
using Components.UI.WindowedControls;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow: Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd
    {
        //////////////////////////////////////////////////////////////////////

        // Update and select the proper tab and page according to latest edits.
        private void UpdateBankPageStates(OutputModel.Mode otherMode)
        {
            // Stays -1 unless the clips or playlist branch finds the current model in its list;
            // the IndexOf result of -1 also keeps the tab selection below from being changed.
            int clipIndex = -1;

            OutputModel.Mode mode = GetCurrentOutputActiveMode();
            // The clips branch is tested first, so if the current mode is playlist and otherMode
            // is clips, the clips tab is the one updated.
            if (mode == OutputModel.Mode.eClips || otherMode == OutputModel.Mode.eClips)
            {
                // When the active output's search tab is checked, the clips tab selection is left
                // as it is and clipIndex stays -1.
                if (!IsSearchTabChecked[m_main_model.ActiveOutput])
                {
                    clipIndex = m_main_model.Clips.IndexOf(GetCurrentClipsModel());
                    if (ClipsTab.SelectedIndex != clipIndex && clipIndex >= 0)
                    {
                        ClipsTab.SelectedIndex = clipIndex;
                    }
                }
            }
            else if (mode == OutputModel.Mode.ePlaylist || otherMode == OutputModel.Mode.ePlaylist)
            {
                clipIndex = m_main_model.Playlists.IndexOf(GetCurrentPlaylistModel());
                if (PlaylistTab.SelectedIndex != clipIndex && clipIndex >= 0)
                {
                    PlaylistTab.SelectedIndex = clipIndex;
                }
            }
            else if (mode == OutputModel.Mode.eLive || mode == OutputModel.Mode.eDelayed)
            {
                // Live and delayed modes take bank and page from the output's LiveCamera instead
                // of a tab index; for example LiveCamera 5 gives bank 1 and page 5.
                OutputModel output = m_main_model.Output(m_main_model.ActiveOutput);

                // Code further down won't work without this
                otherMode = OutputModel.Mode.eUndefined;

                // Because mode here is eLive or eDelayed and otherMode is now eUndefined, the mode
                // == otherMode block below is skipped and cannot overwrite these two states.
                Shortcuts.GetShortcuts().SetState("bank", output.LiveCamera - 4);
                Shortcuts.GetShortcuts().SetState("page", output.LiveCamera);
            }

            // Reached only when the caller's mode equals the current one. The index is split into
            // four pages per bank, so clipIndex 9 gives bank 2 and page 1.
            if (mode == otherMode)
            {
                Shortcuts.GetShortcuts().SetState("bank", clipIndex / 4);
                Shortcuts.GetShortcuts().SetState("page", clipIndex % 4);
            }
        }


        //////////////////////////////////////////////////////////////////////

        void RenderGridClip(PlaybackController playa, Clip aClip, DataGrid dg, int grid_column, bool bForceRestart)
        {
            // Keeps the clip's on-output check active, so a native clip already on this output is
            // not redirected to another column.
            RenderGridClip(playa, aClip, dg, grid_column, bForceRestart, false);
        }

        /// <summary>
        /// Turns a grid column into a camera angle by subtracting m_clip_column_offset_media;
        /// columns left of that offset are not media columns. A null or non-native clip is rendered
        /// with angle -1. A native clip on a non-media column is moved to the first visible media
        /// column, unless it is already on this output and ignoreClipOnOutput is false. In that
        /// case nothing is rendered.
        /// </summary>
        void RenderGridClip(PlaybackController playa, Clip aClip, DataGrid dg, int grid_column, bool bForceRestart, bool ignoreClipOnOutput)
        {
            // Without a controller there is nothing to render to, so every path is skipped.
            if (playa == null)
            {
                return;
            }
            // Make sure we have selected a proper cell
            if (aClip != null && aClip.IsNative)
            {
                if (grid_column < m_clip_column_offset_media)
                {
                    // the clip we are trying to preview does not exist, try to choose a real camera
                    if (ignoreClipOnOutput || !aClip.IsOnOutput(playa.OutputNum))
                    {
                        // Picks the first visible media column; if none is visible, grid_column
                        // stays below the offset and the render step below is skipped.
                        for (int i = m_clip_column_offset_media; i < dg.Columns.Count; i++)
                        {
                            if (dg.Columns[i].Visibility == Visibility.Visible)
                            {
                                grid_column = i;
                                break;
                            }
                        }
                    }
                }

                if (m_clip_column_offset_media <= grid_column)
                {
                    // Example: with an offset of 3, column 5 becomes angle 2.
                    int grid_angle = grid_column - m_clip_column_offset_media;
                    if (!bForceRestart)
                    {
                        playa.RenderClip(aClip, grid_angle);
                    }
                    else
                    {
                        // A forced restart renders the clip and seeks to its InTC in one call,
                        // where RenderClip leaves positioning to the controller.
                        playa.RenderClipAndSeek(aClip, grid_angle, aClip.InTC);
                    }
                }
            }
            else
            {
                // Reached for null clips as well, which are passed on with angle -1.
                playa.RenderClip(aClip, -1);
            }
        }

        /// <summary>
        /// Shows the live recording on the given input. If the output already holds a
        /// DelayedModeClip, that clip is re-rendered on the new input and nothing is rebuilt.
        /// Otherwise a clip is built from the recording status and stored, so later calls take the
        /// early return.
        /// </summary>
        void RenderLiveClip(PlaybackController playa, int inputNum, double seekTime)
        {
            if (playa == null)
            {
                return;
            }
            int outputNum = playa.OutputNum;
            OutputModel output = m_main_model.Output(outputNum);

            if (output.DelayedModeClip != null)
            {
                playa.RenderClip(output.DelayedModeClip, inputNum);
                return;
            }

            int cameraID;
            double recordingStartTime, recordingEndTime;
            double frameRate = m_controller_main.TheApp.Settings.FrameRate;
            // Fills the recording camera ID and the recording's start and end times, which are
            // used to build the clip and clamp the seek point.
            m_main_model.GetRecordingStatus(out cameraID, out recordingStartTime, out recordingEndTime);

            Clip clip = new Clip(cameraID, frameRate, recordingStartTime, recordingStartTime, true);

            // render the camera 3 seconds behind to ensure there will be a synchronized frame

            double preRoll = seekTime != double.MaxValue ? 0 : 3;
            // double.MaxValue means no seek time was given. Then the seek point is the recording
            // end minus the 3 second pre-roll; otherwise it is seekTime exactly. Both are clamped
            // to the recording start. Example: start 100, end 160 and no seek time gives 157;
            // seekTime 50 gives 100.
            recordingEndTime = seekTime == double.MaxValue ? recordingEndTime : seekTime;
            recordingEndTime = Math.Max(recordingEndTime - preRoll, recordingStartTime);

            playa.RenderClipAndSeek(clip, inputNum, recordingEndTime);
            // Storing the clip on the output makes the next call for this output re-render it
            // rather than build a new one.
            output.DelayedModeClip = clip;
        }

        /// <summary>
        /// Finds the recorded track to show for seek_time. GetTrackInfo is called for tracks 1, 2,
        /// 3 and so on until it returns false, and tracks with start &gt;= end are skipped. The
        /// first track whose range holds seek_time wins and is sought to seek_time. Otherwise the
        /// track with the nearest start or end boundary wins and is sought to that boundary.
        /// Example: tracks [0,10] and [20,30] with seek_time 17 give track 2 at 20, because 3 is
        /// nearer than 7.
        /// </summary>
        void RenderClipAtTime(PlaybackController playa, int input_num, double seek_time)
        {
            if (playa == null)
            {
                return;
            }
            int outputNum = playa.OutputNum;
            OutputModel output = m_main_model.Output(outputNum);

            if (output.DelayedModeClip != null)
            {
                playa.RenderClip(output.DelayedModeClip, input_num);
                return;
            }

            //find closest camera
            int cameraID = 0;
            // Overwritten whenever a camera is chosen; if none is, the method returns before these
            // are used.
            double recordingStartTime = double.MaxValue;
            double recordingEndTime = recordingStartTime;

            int clipTrack = 1;
            double thisTrackStart = 0;
            double nearest = double.MaxValue;
            double startTime, endTime;
            double diffStartTime, diffEndTime;
            while (m_main_model.GetTrackInfo(clipTrack, out startTime, out endTime))
            {
                if (startTime < endTime)
                {
                    if (seek_time >= startTime && seek_time <= endTime)
                    {
                        cameraID = clipTrack;
                        recordingEndTime = seek_time;
                        thisTrackStart = startTime;
                        break;
                    }
                    else
                    {
                        diffStartTime = Math.Abs(seek_time - startTime);
                        diffEndTime = Math.Abs(seek_time - endTime);

                        // Strict less-than keeps the earlier track on a tie, and a track's start
                        // is tested before its end.
                        if (diffStartTime < nearest)
                        {
                            nearest = diffStartTime;
                            recordingEndTime = startTime;
                            thisTrackStart = startTime;
                            cameraID = clipTrack;
                        }
                        if (diffEndTime < nearest)
                        {
                            nearest = diffEndTime;
                            recordingEndTime = endTime;
                            thisTrackStart = startTime;
                            cameraID = clipTrack;
                        }
                    }
                }

                clipTrack++;
            }

            // No track had a valid range, so cameraID is still 0 and nothing is rendered.
            if (cameraID < 1)
            {
                return;
            }

            double frameRate = m_controller_main.TheApp.Settings.FrameRate;

            // The clip is anchored at the chosen track's start, and the seek below lands inside
            // that track or on its boundary.
            Clip clip = new Clip(cameraID, frameRate, thisTrackStart, thisTrackStart, true);

            playa.RenderClipAndSeek(clip, input_num, recordingEndTime);
            output.DelayedModeClip = clip;
        }

        //////////////////////////////////////////////////////////////////////

        DataGridRow GetRow(DataGrid dg, int index)
        {
            // ContainerFromIndex returns null for rows that are not realized. UpdateLayout and
            // ScrollIntoView make the grid generate the row, and then the lookup is tried once
            // more. The result can still be null, and dg.Items[index] needs an index in range.
            DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                dg.UpdateLayout();
                dg.ScrollIntoView(dg.Items[index]);

                row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Resolves the row first; a null row gives a null cell.
        /// </summary>
        DataGridCell GetCell(DataGrid dg, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dg, row);
            return GetCell(dg, rowContainer, column);
        }

        /// <summary>
        /// The cells come from the row's DataGridCellsPresenter, found in its visual tree. The
        /// column argument is the presenter's item index. Null is returned when the row, the
        /// presenter or the cell cannot be produced.
        /// </summary>
        DataGridCell GetCell(DataGrid dg, DataGridRow rowContainer, int column)
        {
            if (rowContainer == null)
            {
                return null;
            }

            DataGridCellsPresenter presenter = UiUtils.GetVisualChild<DataGridCellsPresenter>(rowContainer);

            if (presenter == null)
            {
                return null;
            }

            // try to get the cell but it may possibly be virtualized
            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            if (cell == null)
            {
                // bring the column into view
                // reselect the cell
                dg.ScrollIntoView(rowContainer, dg.Columns[column]);
                // Second try after scrolling the column into view; it may still be null if the
                // cell was not generated.
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }

            return cell;
        }

        /// <summary>
        /// False when the cell cannot be found, otherwise whatever Focus reports.
        /// </summary>
        bool FocusCell(DataGrid dg, DataGridRow rowContainer, int column)
        {
            DataGridCell cell = GetCell(dg, rowContainer, column);
            if (cell == null)
            {
                return false;
            }
            return cell.Focus();
        }

        /// <summary>
        /// Same as the row-container overload, but it first resolves the row, which may scroll the
        /// grid.
        /// </summary>
        bool FocusCell(DataGrid dg, int row, int column)
        {
            DataGridCell cell = GetCell(dg, row, column);
            if (cell == null)
            {
                return false;
            }
            return cell.Focus();
        }

        /// <summary>
        /// Makes one cell the current and only selected cell and focuses it. Out-of-range indices,
        /// including any index on an empty grid, only focus the grid itself. This range check also
        /// covers the Items and Columns lookups in GetRow and GetCell.
        /// </summary>
        void ForceSelectRow(DataGrid dg, int row, int column)
        {
            if (row < 0 || column < 0 || row >= dg.Items.Count || column >= dg.Columns.Count)
            {
                dg.Focus();
                return;
            }

            dg.UnselectAllCells();


            DataGridCellInfo cellInfo = new DataGridCellInfo(dg.Items[row], dg.Columns[column]);


            dg.CurrentCell = cellInfo;

            bool isInList = false;
            // Guards against adding a second selected entry for a row that already has one.
            foreach (DataGridCellInfo cell in dg.SelectedCells)
            {
                if (cell.Item == dg.CurrentCell.Item)
                {
                    isInList = true;
                }
            }

            if (!isInList)
            {
                dg.SelectedCells.Add(cellInfo);
            }

            FocusCell(dg, row, column);
        }

        /// <summary>
        /// Column defaults to 0; an empty grid takes the out-of-range path and only gets focus.
        /// </summary>
        void ForceSelectFirstRow(DataGrid dg, int column = 0)
        {
            ForceSelectRow(dg, 0, column);
        }

        /// <summary>
        /// Moves the selected items of model one step up (direction &lt; 0) or down (direction &gt;
        /// 0) and packs them into one block. Then the cell that was current gets the focus back.
        /// Direction 0 moves nothing but still restores the focus.
        /// </summary>
        void MoveSelectedClips<M, T>(ReplayDataGrid dg, M model, int direction) where M : ObservableCollection<T> where T : class
        {
            DataGridCellInfo currentCell = dg.CurrentCell;
            T currentModel = null;
            int currentModelRow = -1;
            // Without a valid current cell, the last selected cell is used, or else the first
            // column of the first item.
            if (!currentCell.IsValid)
            {
                if (dg.SelectedCells.Count != 0)
                {
                    currentCell = dg.SelectedCells[dg.SelectedCells.Count - 1];
                }
                else if (dg.Items.Count != 0)
                {
                    currentCell = new DataGridCellInfo(dg.Items[0], dg.Columns[0]);
                }
            }

            if (currentCell.IsValid)
            {
                currentModel = currentCell.Item as T;
                // currentModelRow holds the column's DisplayIndex, which is used below to find the
                // cell again after the move.
                currentModelRow = currentCell.Column.DisplayIndex;
            }

            List<int> selectedModels = new List<int>();
            foreach (DataGridCellInfo selectedCell in dg.SelectedCells)
            {
                if (selectedCell.Item as T != null)
                {
                    int thisIndex = model.IndexOf((T)selectedCell.Item);
                    selectedModels.Add(thisIndex);
                }
            }


            // No items in the list have been selected so there is no need to move anything around
            if (selectedModels.Count == 0)
            {
                return;
            }

            selectedModels.Sort();



            // Moving up: the first selected item steps up one, and each later one is moved to the
            // slot just after it. Example: selected [2,5,7] end up at 1, 2, 3. If the first is
            // already at 0 it stays, and the others pack in from 1.
            if (direction < 0)
            {
                int slot = selectedModels[0];
                if (slot > 0)
                {
                    model.Move(slot, slot - 1);
                }
                else
                {
                    slot = 1;
                }
                for (int i = 1; i < selectedModels.Count; ++i)
                {
                    model.Move(selectedModels[i], slot);
                    slot++;
                }
            }
            else if (direction > 0)
            {
                // Moving down: the last selected item steps down one, and the others are moved in
                // reverse order to the slot it left. Each move from above shifts the packed items
                // up by one, so the slot stays fixed. Example with 10 items: [2,5,7] end up at 6,
                // 7, 8.
                int slot = selectedModels[selectedModels.Count - 1];
                if (slot < model.Count - 1)
                {
                    model.Move(slot, slot + 1);
                }
                else
                {
                    // When the last item is already at the end it stays put, and the rest pack in
                    // just above it.
                    slot = model.Count - 2;
                }

                for (int i = selectedModels.Count - 2; i >= 0; --i)
                {
                    model.Move(selectedModels[i], slot);
                }

            }

            if (currentModel == null || currentModelRow < 0)
            {
                return;
            }

            // After the moves the row may have scrolled out of view, so it is brought back before
            // looking up its cell. If any step yields null, the focus is left where it is.
            DataGridRow rowContainer = dg.ItemContainerGenerator.ContainerFromItem(currentModel) as DataGridRow;
            if (rowContainer == null)
            {
                dg.ScrollIntoView(currentModel, dg.Columns[currentModelRow]);
                rowContainer = dg.ItemContainerGenerator.ContainerFromItem(currentModel) as DataGridRow;
                if (rowContainer == null)
                {
                    return;
                }
            }

            DataGridCellsPresenter presenter = UiUtils.GetVisualChild<DataGridCellsPresenter>(rowContainer);
            if (presenter == null)
            {
                return;
            }

            DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(currentModelRow) as DataGridCell;
            if (cell == null)
            {
                return;
            }

            dg.CurrentCell = new DataGridCellInfo(cell);

            cell.Focus();
        }

        //////////////////////////////////////////////////////////////////////
        // Replay Window Modes
        //////////////////////////////////////////////////////////////////////

        #region Replay Window Modes

        void SetupReplayContainers()
        {
            // Each display in allDisplays is paired by index with the container in allWindows:
            // primary with ReplayMainGrid, multiview displays 0 to 2 with the VGA containers, and
            // the case display with CaseDisplayContainer. Slots with no display are null.
            Display caseDisplay = DisplayManager.AttachedDisplays.Where(disp => disp.IsCaseDisplay()).FirstOrDefault();
            
            Display[] allDisplays = new Display[]
                                    {
                                        DisplayManager.PrimaryDisplay,
                                        DisplayManager.MultiviewDisplays.Count > 0 ? DisplayManager.MultiviewDisplays[0] : null,
                                        DisplayManager.MultiviewDisplays.Count > 1 ? DisplayManager.MultiviewDisplays[1] : null,
                                        DisplayManager.MultiviewDisplays.Count > 2 ? DisplayManager.MultiviewDisplays[2] : null,
                                        caseDisplay
                                    };
           
            Grid[] allWindows = new Grid[]
                                {
                                    ReplayMainGrid,
                                    VgaContainer,
                                    VgaContainer2,
                                    VgaContainer3,
                                    CaseDisplayContainer
                                };

            // Nulls sort first under Double.MinValue and are removed just below. After that, index
            // 0 is the leftmost or topmost display and Last() is the one reaching furthest right
            // or down.
            List<Display> leftMostDisplays = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Left).ToList();
            List<Display> topMostDisplays  = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Top).ToList();

            List<Display> rightMostDisplays  = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Left + disp.CurrentDisplayMode.Width).ToList();
            List<Display> bottomMostDisplays = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Top + disp.CurrentDisplayMode.Height).ToList();

            leftMostDisplays.RemoveAll(item => item == null);
            topMostDisplays.RemoveAll(item => item == null);

            rightMostDisplays.RemoveAll(item => item == null);
            bottomMostDisplays.RemoveAll(item => item == null);

            // Taken from the leftmost display only; for example a GetDPI of 125 gives 1.25.
            double scale = leftMostDisplays[0].GetDPI() / 100.0;

            // The program should always span the entire desktop [I've seen negative values, which is valid and indicates that a display is to the left or top of the main display]
            double left = leftMostDisplays[0].CurrentDisplayMode.Left;
            // The window's origin is the smallest left and top of the displays, and its span
            // reaches the largest right and bottom edges. Example: primary 1920x1080 at (0,0) and
            // a multiview 1280x1024 at (-1280,0) give left -1280, top 0, width 3200, height 1080.
            double top = topMostDisplays[0].CurrentDisplayMode.Top;
            // The width and height spans are in pixels. The window's own size takes them divided by
            // scale, which comes from the leftmost display only; SetWindowPos takes pixels.
            double width = rightMostDisplays.Last().CurrentDisplayMode.Left + rightMostDisplays.Last().CurrentDisplayMode.Width - left;
            double height = bottomMostDisplays.Last().CurrentDisplayMode.Top + bottomMostDisplays.Last().CurrentDisplayMode.Height - top;

            // With no parent handle, the window positions itself through WPF properties. Left and
            // top are set unscaled, and the span is divided by the scale.
            IntPtr hWnd = GetParentHwnd();
            if (hWnd == IntPtr.Zero)
            {
                this.Left = left;
                this.Top = top;
                this.Width  = width / scale;
                this.Height = height / scale;
            }
            else
            {
                WindowManager.SetWindowPos(hWnd, 0, (int)left, (int)top, (int)width, (int)height, 0);
            }


            for (int i = 0; i < allDisplays.Count(); i++)
            {
                // Detached displays still keep their place in leftMostDisplays, because only nulls
                // were removed; they only lose their container here.
                if (allDisplays[i] == null || !allDisplays[i].IsAttached)
                {
                    // This display is disabled, do not display windows on it
                    allWindows[i].Visibility = Visibility.Collapsed;
                    continue;
                }

                // Move window to display position on screen
                Grid.SetColumn(allWindows[i], leftMostDisplays.IndexOf(allDisplays[i]));

                // Resize window to display resolution
                allWindows[i].Visibility = Visibility.Visible;
                allWindows[i].VerticalAlignment = VerticalAlignment.Top;
                allWindows[i].HorizontalAlignment = HorizontalAlignment.Left;

                Thickness margin = new Thickness(0);

                // Vertical offset from the desktop top, divided by this display's own DPI factor
                // rather than the window's scale.
                margin.Top = (allDisplays[i].CurrentDisplayMode.Top - top) / (allDisplays[i].GetDPI() / 100.0);

                double leftOffset = 0.0;
                int displayIndex = leftMostDisplays.IndexOf(allDisplays[i]);

                // The left margin is the gap between this display's left edge and the right edge
                // of the nearest attached display before it in left order. Example: previous at 0
                // and 1920 wide, this one at 2000, gives 80. The leftmost display gets 0.
                if (displayIndex > 0)
                {
                    Display previousDisplay = null;

                    for (int j = displayIndex - 1; j >= 0; j--)
                    {
                        if (leftMostDisplays[j] != null && leftMostDisplays[j].IsAttached)
                        {
                            previousDisplay = leftMostDisplays[j];
                            break;
                        }
                    }

                    if (previousDisplay != null)
                    {
                        leftOffset = leftMostDisplays[displayIndex].CurrentDisplayMode.Left - (previousDisplay.CurrentDisplayMode.Left + previousDisplay.CurrentDisplayMode.Width);
                    }
                }

                // The container size is the display resolution divided by its own DPI factor; for
                // example 1920 at 125 gives 1536.
                double targetColumnWidth  = allDisplays[i].CurrentDisplayMode.Width / (allDisplays[i].GetDPI() / 100.0);
                double targetColumnHeight = allDisplays[i].CurrentDisplayMode.Height / (allDisplays[i].GetDPI() / 100.0);

                margin.Left = leftOffset;
                allWindows[i].Margin = margin;
                
                // some weird rounding corrections happening on various screens with different DPI's
                allWindows[i].Width  = allWindows[i].Width == targetColumnWidth ? targetColumnWidth + 0.01 : targetColumnWidth;
                allWindows[i].Height = allWindows[i].Height == targetColumnHeight ? targetColumnHeight + 0.01 : targetColumnHeight;
            }
        }
        
        /// <summary>
        /// Runs a synchronous layout pass on the window before the containers are recomputed
        /// against the current displays.
        /// </summary>
        void AdjustDisplaySizes()
        {
            this.InvalidateMeasure();
            this.InvalidateVisual();
            this.UpdateLayout();
            SetupReplayContainers();
        }

        /// <summary>
        /// Borderless (WindowStyle.None) counts as the full-desktop mode; any other style is window
        /// mode.
        /// </summary>
        bool IsInWindowMode()
        {
            return (WindowStyle != WindowStyle.None);
        }

        void ToggleWindowMode()
        {
            SetWindowMode(!IsInWindowMode());
        }

        /// <summary>
        /// Both handlers are removed first, so neither runs while style and size change. Re-adding
        /// them later then cannot subscribe a handler twice; removing a handler that is not
        /// attached does nothing.
        /// </summary>
        void SetWindowMode(bool windowMode)
        {
            SizeChanged -= OnSizeChanged;
            SizeChanged -= OnWindowModeSizeChanged;

            this.WindowStartupLocation = WindowStartupLocation.Manual;

            this.ResizeMode = windowMode ? ResizeMode.CanResize : ResizeMode.NoResize;
            // Window mode gets a bordered window, otherwise it is borderless, so IsInWindowMode
            // matches windowMode right after this line.
            // OnWindowModeSizeChanged is only hooked up when windowMode is true.
            this.WindowStyle = windowMode ? WindowStyle.SingleBorderWindow : WindowStyle.None;
            // WindowState is reset to Normal before AdjustDisplaySizes sets the position and size.
            this.WindowState = WindowState.Normal;

            AdjustDisplaySizes();

            SizeChanged += OnSizeChanged;

            if (windowMode)
            {
                SizeChanged += OnWindowModeSizeChanged;
            }

            this.InvalidateMeasure();
            this.InvalidateVisual();
            this.UpdateLayout();

            // Preview monitors are refreshed only after the second layout pass, so they see the
            // final window layout.
            UpdatePreviewMonitors(true, true);

            // The dictionary keys are used as indices into DisplayManager.MultiviewDisplays. A key
            // with no display at that index leaves its menus disabled.
            foreach (int value in m_VgaWorkspacesMenuDictionary.Keys)
            {
                bool enableVgaWorkspaceMonitorMenus = false;

                // Don't enable unless there's actually a monitor attached
                if (DisplayManager.MultiviewDisplays.Count > value)
                {
                    // IsInWindowMode is read after WindowStyle was set above.
                    enableVgaWorkspaceMonitorMenus = DisplayManager.MultiviewDisplays[value].IsAttached && (DisplayManager.MultiviewDisplays[value].SupportedDisplayModes != null) && !IsInWindowMode();
                }

                foreach (MenuItem menuItem in m_VgaWorkspacesMenuDictionary[value])
                {
                    menuItem.IsEnabled = enableVgaWorkspaceMonitorMenus;
                }
            }
        }

        #endregion Replay Window Modes

        //////////////////////////////////////////////////////////////////////

        void NotifyPropertyChanged(string property)
        {
            // Raises PropertyChanged only when something is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        //////////////////////////////////////////////////////////////////////

        #region IHasSwitcherHwnd Members

        IntPtr ControlsHelper.IHasSwitcherHwnd.GetSwitcherHandle()
        {
            // The handle is that of this WPF window; it is IntPtr.Zero until the window's source
            // has been created.
            WindowInteropHelper helper = new WindowInteropHelper(this);   // Using WindowInteropHelper class instead of ComponentDispatcher because it appears to work better with multi-monitor setups.
            return helper.Handle;
        }

        #endregion IHasSwitcherHwnd Members

        //////////////////////////////////////////////////////////////////////
        // Refresh Filter
        //////////////////////////////////////////////////////////////////////

        #region Filtering

        private void RefreshFilter()
        {
            // Cleared first because ClipsFilter appends one entry for each clip that passes while
            // the view re-filters.
            m_SearchMatches.Clear();

            CompositeCollectionEx<ClipsModel, Clip> currentView = GetCurrentSearchCollection();

            if (currentView != null)
            {
                // If there is no search collection, no filter is applied. SelectSearchResults
                // still runs, finds no matches and clears the universal text binding.
                RefreshFilter(CollectionViewSource.GetDefaultView(currentView) as ListCollectionView);
            }

            SelectSearchResults();
        }

        /// <summary>
        /// Works on the active output's grid. The flag is true only in clips mode and tells
        /// SelectAndFocusCells how to set the selection.
        /// </summary>
        private void SelectSearchResults()
        {
            ReplayDataGrid dg = m_clip_spreadsheets[m_main_model.ActiveOutput];

            if (dg == null)
            {
                return;
            }

            bool difineSelectionViaCurrentCell = GetCurrentOutputActiveMode() == OutputModel.Mode.eClips;

            if (m_SearchMatches.Count > 0)
            {
                dg.SelectAndFocusCells(m_SearchMatches, difineSelectionViaCurrentCell);
            }
            else
            {
                ClearUniversalTextBinding();
            }
        }

        // Re-evaluate the filtering state - requires expensive filtering operations to re-evaluate.
        void RefreshFilter(ICollectionView view)
        {
            // Assigning Filter makes the ListCollectionView re-run ClipsFilter over its items.
            // Views of any other type are left unfiltered.
            ListCollectionView lcv = view as ListCollectionView;
            if (lcv == null)
            {
                return;
            }
            lcv.Filter = ClipsFilter;
        }

        // Determines which clips will pass the filter and be visible to the user.
        bool ClipsFilter(object item)
        {
            // A clip passes when any search word is a case-insensitive substring of any of its
            // aliases. Each matching alias index is recorded once in Angles. Example: word "goal"
            // with aliases "Goal A", "wide", "goal b" gives Angles [0, 2]. With no search words,
            // no clip passes.
            Clip clip = (Clip)item;

            SelectedClip matchingClip = null;

            foreach (string word in m_FilterTextWords)
            {
                for (int alias = 0; alias < clip.Aliases.Count; ++alias)
                {
                    if (clip.Aliases[alias].ToLowerInvariant().Contains(word.ToLowerInvariant()))
                    {
                        if (matchingClip == null)
                        {
                            matchingClip = new SelectedClip()
                            {
                                Clip = null,
                                Angles = new List<int>()
                            };
                        }
                        matchingClip.Clip = clip;
                        if (!matchingClip.Angles.Contains(alias))
                        {
                            matchingClip.Angles.Add(alias);
                        }
                    }
                }
            }

            if (matchingClip != null)
            {
                // This is the side effect that fills m_SearchMatches during a filter pass;
                // SelectSearchResults reads it afterwards.
                m_SearchMatches.Add(matchingClip);
                return true;
            }

            return false;
        }

        #endregion Filtering

        /// <summary>
        /// Tag "A" maps to output 0. Any other tag, including a null or non-string tag, maps to 1;
        /// a null window maps to 0.
        /// </summary>
        int OutputIndexFromPreviewWindow(OutputVideoPreview previewWindow)
        {
            if (previewWindow == null)
            {
                return 0;
            }

            string switcherID = previewWindow.Tag as string;

            if (switcherID == "A")
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Same mapping as for the window, read from the model's SwitcherId.
        /// </summary>
        int OutputIndexFromPreviewWindowModel(PreviewWindowModel previewWindowModel)
        {
            if (previewWindowModel == null)
            {
                return 0;
            }

            string switcherID = previewWindowModel.SwitcherId;

            if (switcherID == "A")
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Reverse of the two mappings above: 0 gives "A" and any other index gives "B".
        /// </summary>
        string OutputLabelForPreviewWindow(int index)
        {
            return index == 0 ? "A" : "B";
        }

        #region Clip Selection

        /// <summary>
        /// Applies an angle key to the active output in a way that depends on its mode. In clips
        /// mode the angle column is selected in the grid. In live or delayed mode the live camera
        /// changes. In playlist mode the playing item's camera changes.
        /// </summary>
        public void SwitchClipAngle(int angle, bool bForceRestart)
        {
            OutputModel.Mode mode = GetCurrentOutputActiveMode();
            int out_idx = m_main_model.ActiveOutput;
            if (mode == OutputModel.Mode.eClips)
            {
                DataGrid dg = m_clip_spreadsheets[out_idx];

                // Angle 0 is the first media column; negative angles and angles past the last
                // column are ignored.
                int column = m_clip_column_offset_media + angle;
                if (dg.Items.Count == 0 || column >= dg.Columns.Count || column < m_clip_column_offset_media)
                {
                    return;
                }
                if (dg.Columns[column].Visibility != Visibility.Visible)
                {
                    return;
                }

                ClipsModel clips = GetCurrentClipsModel();

                // The first clip on the active output is selected at the angle column. Its index
                // in the clips model is passed as the grid row. The recue flag holds bForceRestart
                // only while ForceSelectRow runs and is false again afterwards.
                for (int ix = 0; ix < clips.Count; ix++)
                {
                    if (clips[ix].IsOnOutput(out_idx))
                    {
                        m_recue_on_selected_angle_change = bForceRestart;
                        ForceSelectRow(dg, ix, column);
                        m_recue_on_selected_angle_change = false;
                        return;
                    }
                }
            }
            else if (mode == OutputModel.Mode.eLive || mode == OutputModel.Mode.eDelayed)
            {
                if (IsRecordingCamera(angle))
                {
                    m_main_model.Output(out_idx).LiveCamera = angle;
                }
            }
            else if (mode == OutputModel.Mode.ePlaylist)
            {
                if (!IsRecordingCamera(angle))
                {
                    return;
                }

                PlaybackController activePlaya = m_controller_main.GetActivePlaya();
                if (activePlaya == null || !activePlaya.ProjectActive)
                {
                    return;
                }

                ItemPlayer player = activePlaya.CurrentProject.GetCurrentItem();
                if (player != null)
                {
                    player.UpdateCameraAngle(angle);
                }

                // Every output in playlist mode that plays the same playlist object, the active
                // one included, refreshes its project to pick up the new angle.
                PlaylistModel theList = m_main_model.Output(out_idx).Playlist;
                for (int j = 0; j < m_main_model.NumOutputs; ++j)
                {
                    OutputModel m = m_main_model.Output(j);
                    if (m.ActiveMode == OutputModel.Mode.ePlaylist && m_main_model.Output(j).Playlist == theList)
                    {
                        m_controller_main.Playa(j).RefreshProject();
                    }
                }
            }
        }

        #endregion Clip Selection


        //////////////////////////////////////////////////////////////////////
        // Playback Operations
        //////////////////////////////////////////////////////////////////////

        void TogglePlayback()
        {
            // Ignored while any popup or the media browser is open. Otherwise it fires the "play"
            // or "stop" shortcut, so playback goes through the shortcut handlers.
            if (m_OpenedPopups.Count > 0 || m_MediaBrowser != null)
            {
                return;
            }

            PlaybackController playa = m_controller_main.GetActivePlaya();
            if (playa == null)
            {
                return;
            }

            if (playa.IsStopped())
            {
                Shortcuts.GetShortcuts().TriggerShortcut("play");
            }
            else
            {
                Shortcuts.GetShortcuts().TriggerShortcut("stop");
            }
        }

        /// <summary>
        /// Only acts while the search tab is checked. It points the active grid back at the
        /// remembered clips bank and selects that tab.
        /// </summary>
        void GotoLastActiveClipsTab()
        {
            if (IsSearchTabChecked[m_main_model.ActiveOutput] && LastActiveClipsTab >= 0)
            {
                m_clip_spreadsheets[m_main_model.ActiveOutput].ItemsSource = m_main_model.Clips[m_LastActiveClipsTab];
                ClipsTab.SelectedIndex = m_LastActiveClipsTab;
            }
        }

        //////////////////////////////////////////////////////////////////////

        List<string> GetSearchWords(string filterText)
        {
            RegexOptions options = RegexOptions.IgnoreCase;
            // A quoted phrase is one token without its quotes, and anything else splits on
            // whitespace. Example: goal "red card" 12 gives goal, red card and 12. An unclosed
            // quote stays in its token, so "abc gives "abc. A pair of empty quotes gives an empty
            // token.
            Regex regex = new Regex("\"(?<token>.*?)\"|(?<token>\\S+)", options);

            var matches = regex.Matches(filterText).Cast<Match>().Where(m => m.Groups["token"].Success).Select(m => m.Groups["token"].Value);

            return matches.ToList();
        }

        /// <summary>
        /// After the current clip's ID has been edited, the selected clips are moved as a block to
        /// where that ID falls in the list. The current cell must be valid and its clip must be
        /// among the selected clips and in the list.
        /// </summary>
        void RearrangeClipItems(ClipsModel clips, ReplayDataGrid dg)
        {
            {
                List<SelectedClip> selectedClips = DataGridUtils.GetSelectedClips(dg, 0);

                Clip changedClip = dg.CurrentCell.Item as Clip;
                if (!dg.CurrentCell.IsValid)
                {
                    return;
                }

                if (selectedClips.FindIndex(o => o.Clip == changedClip) < 0)
                {
                    return;
                }

                int changedClipSrcIndex = clips.IndexOf(changedClip);
                if (changedClipSrcIndex < 0)
                {
                    return;
                }


                int changedClipDstIndex = -1;

                // moveStartID is the edited ID and becomes the starting ID of the moved block.
                int moveStartID = clips[changedClipSrcIndex].ID;

                // The destination is the first other clip whose ID is at least the edited ID. It
                // is one less when that clip comes after the source, since removing the source
                // shifts it up. With no such clip, the destination is the end of the list.
                for (int i = 0; i < clips.Count; ++i)
                {
                    if (i != changedClipSrcIndex)
                    {
                        if (clips[changedClipSrcIndex].ID <= clips[i].ID)
                        {
                            changedClipDstIndex = i < changedClipSrcIndex ? i : i - 1;
                            break;
                        }
                    }
                }

                if (changedClipDstIndex < 0)
                {
                    changedClipDstIndex = clips.Count - 1;
                }


                // When the edited clip is not the first selected one, the first selected clip
                // takes the edited ID, so the renumbering starts from it.
                if (dg.CurrentCell.Item != selectedClips[0].Clip)
                {
                    selectedClips[0].Clip.ID = moveStartID;
                }

                // there probably is a better solution then this :)
                bool? belowStart = null;

                // belowStart records whether the first clip came from below the destination. In
                // that case the destination moves down after each move, so the next clip lands
                // after the previous one. A later clip on the other side moves the destination one
                // step back first.
                foreach (SelectedClip clip in selectedClips)
                {
                    int srcIndex = clips.IndexOf(clip.Clip);

                    if (belowStart.HasValue)
                    {
                        if (belowStart.Value != (srcIndex > changedClipDstIndex))
                        {
                            if (belowStart.Value)
                            {
                                if (changedClipDstIndex > 0)
                                {
                                    --changedClipDstIndex;
                                }
                            }
                            else
                            {
                                if (changedClipDstIndex + 1 < clips.Count)
                                {
                                    ++changedClipDstIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        belowStart = srcIndex > changedClipDstIndex;
                    }

                    if (srcIndex != changedClipDstIndex)
                    {
                        clips.Move(srcIndex, changedClipDstIndex);
                    }
                    if (belowStart.Value)
                    {
                        if (changedClipDstIndex + 1 < clips.Count)
                        {
                            ++changedClipDstIndex;
                        }
                    }
                }
                // Example: IDs [1,2,3,4,5] and the last clip alone edited to 2. The destination is
                // 1, the clip moves there, and the renumbering gives [1,2,3,4,5] with the moved
                // clip holding ID 2.
                ReSyncClipID(changedClipDstIndex, selectedClips, belowStart);
            }

        }
        /// <summary>
        /// Same block move as RearrangeClipItems, but on dstClips and without checking that the
        /// current clip is selected or in the list. The IDs are then renumbered in dstClips itself.
        /// </summary>
        void RearrangeClipItemsFromSearchMode(ClipsModel dstClips, ReplayDataGrid dg)
        {
            List<SelectedClip> selectedClips = DataGridUtils.GetSelectedClips(dg, 0);

            Clip changedClip = dg.CurrentCell.Item as Clip;
            if (!dg.CurrentCell.IsValid)
            {
                return;
            }
            int changedClipDstIndex = -1;

            // Read from the current cell's clip before anything moves.
            int moveStartId = changedClip.ID;

            int changedClipIndex = dstClips.IndexOf(changedClip);

            for (int i = 0; i < dstClips.Count; ++i)
            {
                if (i != changedClipIndex)
                {
                    if (dstClips[changedClipIndex].ID <= dstClips[i].ID)
                    {
                        changedClipDstIndex = i < changedClipIndex ? i : i - 1;
                        break;
                    }
                }
            }

            if (changedClipDstIndex < 0)
            {
                changedClipDstIndex = dstClips.Count - 1;
            }


            if (dg.CurrentCell.Item != selectedClips[0].Clip)
            {
                selectedClips[0].Clip.ID = moveStartId;
            }

            // there probably is a better solution then this :)
            bool? belowStart = null;

            foreach (SelectedClip clip in selectedClips)
            {
                int srcIndex = dstClips.IndexOf(clip.Clip);

                if (belowStart.HasValue)
                {
                    if (belowStart.Value != (srcIndex > changedClipDstIndex))
                    {
                        if (belowStart.Value)
                        {
                            if (changedClipDstIndex > 0)
                            {
                                --changedClipDstIndex;
                            }
                        }
                        else
                        {
                            if (changedClipDstIndex + 1 < dstClips.Count)
                            {
                                ++changedClipDstIndex;
                            }
                        }
                    }
                }
                else
                {
                    belowStart = srcIndex > changedClipDstIndex;
                }

                if (srcIndex != changedClipDstIndex)
                {
                    dstClips.Move(srcIndex, changedClipDstIndex);
                }
                if (belowStart.Value)
                {
                    if (changedClipDstIndex + 1 < dstClips.Count)
                    {
                        ++changedClipDstIndex;
                    }
                }
            }
            // Renumbers dstClips itself rather than the current clips model.
            ReSyncClipID(changedClipDstIndex, selectedClips, dstClips, belowStart);

        }

        /// <summary>
        /// Gives the selected clips consecutive IDs starting at the first one's ID. Then, from the
        /// insert position onward, any clip whose ID is not above its predecessor's becomes
        /// predecessor + 1, so the IDs strictly increase from there. The list it renumbers is read
        /// again from GetCurrentClipsModel.
        /// </summary>
        void ReSyncClipID(int insertPos, List<SelectedClip> selectedClips, bool? insertAbove)
        {
            ClipsModel clips = GetCurrentClipsModel();
            if (clips == null)
            {
                return;
            }

            int currentID = selectedClips[0].Clip.ID;

            for (int i = 0; i < selectedClips.Count; i++)
            {
                selectedClips[i].Clip.ID = currentID;
                currentID++;
            }

            // synch blocked ID's in lower sections
            if (insertAbove.Value)
            {
                // When the block came from below, insertPos is one past its last clip, so one step
                // back makes the check start right after the block.
                insertPos--;
            }
            for (int i = insertPos + 1; i < clips.Count; i++)
            {
                if (clips[i].ID <= clips[i - 1].ID)
                {
                    clips[i].ID = clips[i - 1].ID + 1;
                }
            }
        }

        /// <summary>
        /// Same renumbering as the overload above, applied to dstClips.
        /// </summary>
        void ReSyncClipID(int insertPos, List<SelectedClip> selectedClips, ClipsModel dstClips, bool? insertAbove)
        {
            int currentID = selectedClips[0].Clip.ID;

            for (int i = 0; i < selectedClips.Count; i++)
            {
                selectedClips[i].Clip.ID = currentID;
                currentID++;
            }

            // synch blocked ID's in lower sections
            if (insertAbove.Value)
            {
                insertPos--;
            }
            for (int i = insertPos + 1; i < dstClips.Count; i++)
            {
                if (dstClips[i].ID <= dstClips[i - 1].ID)
                {
                    dstClips[i].ID = dstClips[i - 1].ID + 1;
                }
            }
        }
    }
}
