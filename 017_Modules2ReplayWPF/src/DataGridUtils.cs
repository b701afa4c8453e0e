using System;
using System.Collections.Generic;
using System.Linq;
using Utilities.ClipSelection;
using Utilities.ReplayItem;
using Utilities.CommonUI;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using Utilities.PublishingJob;
using Utilities.ReplayLogging;

namespace Modules2.Replay.WPF
{
    public static class DataGridUtils
    {
        /// <summary>
        /// Collects the distinct row items of type T behind the selected cells, in selection order;
        /// a null grid gives an empty list.
        /// </summary>
        public static List<T> GetSelectedItems<T>(ReplayDataGrid dg) where T : class
        {
            if (dg == null)
                return new List<T>();

            // Several selected cells on one row share an item, so Distinct keeps each item once.
            return dg.SelectedCells
                .Where( cell => cell.IsValid && cell.Item is T )
                .Select( cell => cell.Item as T )
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Returns all the currently selected cells that contain clips.
        /// </summary>
        /// <returns>List of selected clips.</returns>
        public static List<SelectedClip> GetSelectedClips(ReplayDataGrid dg, int angleColumnOffset = 0)
        {
            var result = new List<SelectedClip>();
            // A playlist grid holds no clips, so the result is always empty for it.
            if (dg.IsPlaylist)
                return result;

            foreach( DataGridCellInfo cell in dg.SelectedCells )
            {
                SelectedClip clipAngles = null;

                // The index in Columns is the declared position, so angle indices stay the same
                // when the user reorders columns on screen.
                int columnIndex = dg.Columns.IndexOf( cell.Column );
                int angleColumnIndex = columnIndex - angleColumnOffset;
                var clip = cell.Item as Clip;

                // Clip must be completed and the column must be visible (i.e. not removed by the user)
                if( clip != null && clip.Completed && cell.Column.Visibility == Visibility.Visible )
                {
                    // Find an existing SelectedClip with the selected clip
                    var index = result.FindIndex( o => o.Clip == clip );
                    // One SelectedClip per clip: cells from the same row merge their angles into
                    // the first entry.
                    if( index < 0 )
                    {
                        clipAngles = new SelectedClip { Clip = clip, Angles = new List<int>() };
                        result.Add( clipAngles );
                    }
                    else
                    {
                        clipAngles = result[index];
                    }

                    // Column 0 is the name column and selects every visible angle column of the
                    // row.
                    if( columnIndex == 0 )
                    {
                        // If column index = 0, then we are selecting the clip name column, so add all the clips
                        for( int i = 0, n = dg.Columns.Count - angleColumnOffset; i < n; i++ )
                        {
                            // Angle i maps to column i + angleColumnOffset; hidden columns are
                            // skipped and duplicates are not added.
                            if( dg.Columns[i + angleColumnOffset].Visibility == Visibility.Visible && clipAngles.Angles.IndexOf( i ) < 0 )
                                clipAngles.Angles.Add( i );
                        }
                    }
                    else if( angleColumnIndex >= 0 && clipAngles.Angles.IndexOf( angleColumnIndex ) < 0 )
                        clipAngles.Angles.Add( angleColumnIndex );
                }
            }

            return result;
        }

        public static List<PlayListItem> GetSelectedPlaylistItems(ReplayDataGrid dg)
        {
            List<PlayListItem> result = new List<PlayListItem>();
            // Only a playlist grid yields items; any other grid returns an empty list.
            if (!dg.IsPlaylist)
                return result;

            foreach (DataGridCellInfo cell in dg.SelectedCells)
            {
                var item = cell.Item as PlayListItem;
                // Reference comparison keeps one entry per item when several of its cells are
                // selected.
                if( item != null && result.FindIndex( o => o == item ) < 0 )
                    result.Add( item );
            }

            return result;
        }

        /// <summary>
        /// Returns the cell at column index of the row for item, or null when the row or its cells
        /// presenter cannot be generated.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dg, object item, int column)
        {
            var row = dg.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;

            // May be virtualized, bring into view and try again.
            if (row == null) {
                // ScrollIntoView asks the grid to realize the row so the second lookup can find
                // its container.
                dg.ScrollIntoView( item );
                row = dg.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if( row == null )   // Not in view?
                    return null;
            }

            DataGridCellsPresenter presenter = UiUtils.GetVisualChild<DataGridCellsPresenter>( row );
            if( presenter == null )
                return null;

            // ContainerFromIndex gives null if the column's cell has not been generated.
            return presenter.ItemContainerGenerator.ContainerFromIndex( column ) as DataGridCell;
        }
    }
}
