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
    }
}
