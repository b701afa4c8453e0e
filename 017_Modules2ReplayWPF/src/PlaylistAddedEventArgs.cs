/*
 * Event data wrapping one caller-supplied list of added PlayListItem objects.
 */
using System;
using System.Collections.Generic;

namespace Modules2.Replay.WPF {
    public class PlaylistAddedEventArgs : EventArgs {
        /// <summary>
        /// Keeps the caller's list reference, so later changes to that list show through.
        /// </summary>
        public PlaylistAddedEventArgs(List<PlayListItem> playlistItemAdded) {
            PlaylistItemAdded = playlistItemAdded;
        }
        public List<PlayListItem> PlaylistItemAdded { get; set; }

    }
}
