namespace Components.UI.Macros
{
    /// <summary>
    /// Levels of available features, with None as the lowest.
    /// </summary>
    public enum FeatureProfile
    {
        None,
        Minimum,
        Full,
        // Read by ConfigurationManager: Load picks one of the explorer profiles and Save skips Disabled.
        Disabled,
        MacroExplorer,
        OSC_With_MacroExplorer,
    }
}
