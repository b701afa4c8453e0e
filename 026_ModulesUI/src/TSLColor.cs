namespace Modules.UI
{
    /// <summary>
    /// Tally colour codes written to the "color" attribute of the tally rows sent to the hardware:
    /// 0 for neither bus (the other codes are 1 program, 2 preview, 3 both, as SetInOutTally writes them).
    /// </summary>
    internal static class TSLColor
    {
        public const int NONE = 0;
    }
}
