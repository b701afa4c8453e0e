/*
 * Sits in the shortcut filter chain for a ShortcutsService. It renames one incoming shortcut to
 * another, and records every feedback state in the service before passing it on.
 */
using Components.UI.Services.Entities;
using Components.UI.Services.Services;
using Components.UI.Shortcuts;

namespace Components.UI.Services.Entities
{
    public class ShortcutTranslator : Filter
    {
        public ShortcutTranslator(ShortcutsService service)
        {
            Service = service;
        }

        public ShortcutsService Service { get; private set; }

        public override ShortcutEventArgs FilterShortcut(ShortcutEventArgs args)
        {
            // Mix-effect bin index shortcuts are rerouted to the background select index shortcut;
            // all other names pass through unchanged.
            if (args.ShortcutName == "main_set_mix_effect_bin_index")
            {
                args.ShortcutName = "main_background_select_index";
            }

            return args;
        }

        public override FeedbackEventArgs FilterState(FeedbackEventArgs args)
        {
            var state = new CommandState() { CommandName = args.ShortcutName, SenderName = args.SenderName, Value = args.Value };
            Service.SetState(args.ShortcutName, state );
            return base.FilterState(args);
        }
    }
}
