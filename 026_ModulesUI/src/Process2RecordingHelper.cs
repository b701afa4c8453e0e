using Components.UI.Shortcuts;

namespace Modules.UI
{
    /// <summary>
    /// Pictures taken when the recording starts or stops.
    /// </summary>
    public static class Process2RecordingHelper
    {
        /// <summary>
        /// Grabs a still of the program bus through the "grab_still" shortcut, as a monitor's grab does, without adding
        /// it to the grab target.
        /// </summary>
        public static void CaptureProgramPreview()
        {
            var args = new ShortcutEventArgs { ShortcutName = "grab_still" };
            args.SetValue("sources", "program");
            args.SetValue("addto", false);
            Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
        }
    }
}
