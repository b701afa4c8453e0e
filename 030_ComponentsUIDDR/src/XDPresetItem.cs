namespace Components.UI.DDR
{
    /// <summary>The drop position a drag over a preset item last showed; DDR_Floating clears it when a drag ends.</summary>
    internal static class XDPresetItem
    {
        internal static int? dropIndex;
    }
}
