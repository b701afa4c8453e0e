using Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// Other names this part gives the switcher pane modes. They are not enum members: a value with
    /// several names prints any one of them, and the switcher saves its pane mode by name.
    /// </summary>
    public static class SwitcherConfigurationModeNames
    {
        extension(SwitcherConfigurationMode)
        {
            // The composition preset panel's name for the LiveSet pane mode.
            public static SwitcherConfigurationMode PresetLiveSet => SwitcherConfigurationMode.LiveSet;
        }
    }
}
