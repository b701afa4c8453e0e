/*
 * Forwards a fixed set of generic "focusedddr_" shortcuts to the DDR that currently has focus. The
 * constructor attaches one handler to each name. When one fires, the handler rewrites the name's
 * leading segment to the focused DDR's own shortcut prefix and re-triggers a cloned event under
 * that name. Focus is held in a DdrInfo holder whose Value is set from outside this file; while
 * Value is null, these shortcuts are dropped.
 */
using System;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    public class DdrKeyboardFocusFilter
    {
        private DdrInfo _CurrentFocusedDdr = new DdrInfo();
        
        #region .ctor 
        public DdrKeyboardFocusFilter()
        {
            #region Pickup shortcuts
            // Each attached name's text before the first underscore is "focusedddr", which is the
            // segment DelegateShortcut hands to ReplaceFirst.
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_play", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_play_toggle", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_stop", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_back", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_forward", DelegateShortcut);

            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_loop_mode_toggle", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_single_mode_toggle", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_playlist_mode_toggle", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_autoplay_mode_toggle", DelegateShortcut);

            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_mark_in", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_mark_out", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_split", DelegateShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_mark_in_out_clear", DelegateShortcut);

            Shortcuts.GetShortcuts().AttachToShortcut("focusedddr_set_fade_transition_to_currently_selected_clips", DelegateShortcut);
            #endregion
        }
        #endregion
        #region Delegate
        private void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // With no focused DDR the event is left untouched and its Delegated flag stays as it
            // was.
            if (CurrentFocusedDdr.Value != null)
            {
                // rename the oublished shortcut
                string shortcutName = e.ShortcutName.ReplaceFirst(e.ShortcutName.Split(new char[] { '_' })[0], CurrentFocusedDdr.Value.ShortcutsPrefix);

                // For example, "focusedddr_mark_in" becomes the focused DDR's ShortcutsPrefix
                // followed by "_mark_in". The clone carries that name and CreatedByDelegate, and
                // the original is marked Delegated before the re-trigger.
                ShortcutEventArgs cloneMsg = e.Clone() as ShortcutEventArgs;
                cloneMsg.ShortcutName = shortcutName;
                cloneMsg.CreatedByDelegate = true;
                e.Delegated = true;
                Shortcuts.GetShortcuts().TriggerShortcut(shortcutName, cloneMsg, ShortcutProcessing.Full, e.IsLogged);
            }
        }
        #endregion

        #region Properties
        public DdrInfo CurrentFocusedDdr
        {
            get { return _CurrentFocusedDdr; }
            set { _CurrentFocusedDdr = value; }
        }
        #endregion
    }

    public class DdrInfo
    {
        /// <summary>
        /// Null until assigned. DelegateShortcut reads it on every shortcut, so changing it
        /// redirects later shortcuts at once.
        /// </summary>
        public Components.UI.DDR.DDR Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        private Components.UI.DDR.DDR _Value = null;
    }
}
