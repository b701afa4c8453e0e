namespace Components.UI.Controls
{
    /// <summary>
    /// The brush band a TimeCodeDisplay last applied: none yet, normal, ten seconds to go or five.
    /// </summary>
    public enum TimecodeBrush
    {
        None,
        NormalBrush,
        TenBrush,
        FiveBrush,
        // The names the ISO deck's progress bar tests for.
        TenSeconds = TenBrush,
        FiveSeconds = FiveBrush
    }
}
