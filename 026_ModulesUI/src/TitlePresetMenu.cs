/*
 * Title-preset sub-menu whose presses recall or store a preset. The mode follows "cs_alt_changed":
 * a value of "true" in any case selects store, and anything else, including null, selects recall,
 * which is also the starting mode.
 */
using Components.UI.Shortcuts;
using System;

namespace Modules.UI
{
    class TitlePresetMenu : SurfaceMenu.SubMenu
    {
        #region Constructor

        public TitlePresetMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, params object[] options)
            : base(selectedIndexFlags, buttonType, options)
        {
            Shortcuts.GetShortcuts().AttachToShortcut("cs_alt_changed", (sender, args) =>
            {
                if (string.Equals(args.Value as string, "true", StringComparison.OrdinalIgnoreCase))
                    _presetMode = PresetMode.Store;
                else
                    _presetMode = PresetMode.Recall;
            });
        }
        #endregion

        public enum PresetMode
        {
            Store,
            Recall,
        }
        protected PresetMode _presetMode = PresetMode.Recall;

        #region Methods
        public override bool HandleOptionPressed(int optionIndex)
        {
            // Sends the pressed index, which is -1 when no visible button matched, to the select
            // or save shortcut. It returns true, so each press advances the menu.
            Shortcuts.GetShortcuts().TriggerShortcut((_presetMode == PresetMode.Recall) ? "titlesbin_select" : "titlesbin_save", optionIndex);
            return true;
        }

        #endregion
    }
}
