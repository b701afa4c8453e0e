using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.DDR.Models;
using Components.UI.Shortcuts;
using Components.UI.VideoControls.PresetDock;

namespace Components.UI.DDR
{
    // The view's parts of the shortcut handlers that AttachHandlersToShortcuts attaches.
    public partial class DDR
    {
        /// <summary>_remove_currently_selected_clips: removes the clips selected in the list.</summary>
        private void RemoveCurrentlySelectedClipsButton(ShortcutEventArgs e)
        {
            RemoveSelectedClips();
        }

        /// <summary>Removes the clips; the caller moves the playhead itself.</summary>
        private void RemoveFromPlaylist(List<ClipModel> clips)
        {
            RemoveItems(clips.ToArray(), false);
        }

        /// <summary>_select_preset: selects the preset slot of this index in the dock.</summary>
        private void AddPresetClick(int index)
        {
            Preset preset = Preset_Dock.FindName("Preset" + index) as Preset;
            if (preset != null)
                Preset_Dock.SetSelectedPreset(preset);
        }

        /// <summary>The shortcut "name" of this player (its prefix, then name) with its handler.</summary>
        private ShortcutAction CreateShortcut(string name, EventHandler<ShortcutEventArgs> handler)
        {
            return new ShortcutAction { Event = ShortcutsPrefix + "_" + name, Action = handler };
        }
    }
}
