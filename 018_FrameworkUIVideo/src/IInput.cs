/*
 * Contract for a switcher video input: image adjustments, cropping, frame sync and its selectable
 * types with display names, alpha pairing, freeze, hotspots with their enable flags,
 * tally-triggered macros, object tracking and the shortcut prefix.
 */
using static FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types;
using System.Collections.Generic;

namespace Framework.UI.Video
{
    public interface IInput
    {
        Procamp Procamp { get; set; }
        Matte Matte { get; set; }
        Cropping Crop { get; set; }
        bool FrameSync { get; set; }
        frame_sync_type_enum FrameSyncType { get; set; }
        Dictionary<frame_sync_type_enum, string> FrameSyncTypes { get; }
        int ActAsAlphaFor { get; set; }

        bool Frozen { get; set; }

        bool AddHotSpot();
        ThreadSafeObservableCollection<HotSpot> HotSpots { get; set; }
        /// <summary>
        /// Tally macros are keyed by trigger, so at most one InputTallyMacros exists per trigger.
        /// </summary>
        Dictionary<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> InputTallyMacrosS { get; set; }
        ObjectTracking ObjectTracking { get; set; }
        bool AreAnyTallyEventsEnabled { get; set; }
        bool HotspotsEnabled { get; set; }
        bool IsAtLeastOneHotspotEnabled { get; set; }
        bool HotspotsEnabledGlobally { get; set; }
        
        string ShortcutsPrefix { get; set; }
    }
}
