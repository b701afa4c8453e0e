namespace Components.UI.VideoControls.PresetDock
{
    /// <summary>
    /// AnimatingState indicates whether the preset is currently
    /// performing an animation from full to zero or zero to full.
    /// </summary>
    public enum AnimatingState
    {
        /// <summary>
        /// NotAnimating is a third state, so "not On" does not imply Off.
        /// </summary>
        On,
        Off,
        NotAnimating
    }
}
