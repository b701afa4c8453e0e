namespace Components.UI.Switcher
{
    /// <summary>
    /// The switcher rows by index: program (row A) and preview (row B), and on an M/E pane its
    /// rows C and D.
    /// </summary>
    public enum PreviewType
    {
        PGM = 0,
        PRV = 1,
        ME1PGM = 2,
        ME1PRV = 3
    }

    /// <summary>
    /// Limits of the simulated input's values: a T-bar at its minimum mix rate is all the way off.
    /// </summary>
    public enum eSimInpLimit
    {
        MIN_MIX_RATE_VALUE = 0
    }
}
