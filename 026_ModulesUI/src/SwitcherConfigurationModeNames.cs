using Components.UI.Switcher.Interfaces.Constants;

namespace Modules.UI
{
    /// <summary>
    /// Other names this program gives the switcher pane modes. They are not enum members: a value
    /// with several names prints any one of them, and the switcher saves its pane mode by name.
    /// </summary>
    public static class SwitcherConfigurationModeNames
    {
        extension(SwitcherConfigurationMode)
        {
            // Auto-play: a split (A/B mix) pane is the mix mode, whose BKGD auto takes a player's end
            // of playlist.
            public static SwitcherConfigurationMode Splitter => SwitcherConfigurationMode.Dsk;
        }
    }
}
