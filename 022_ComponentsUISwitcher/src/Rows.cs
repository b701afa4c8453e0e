namespace Components.UI.Switcher
{
    /// <summary>
    /// Row identifiers, plus action states such as AUTO and UNDO_TBAR that are not rows.
    /// </summary>
    public enum Rows
    {
        FX,
        PROGRAM,
        PREVIEW,
        OVERLAY1,
        OVERLAY2,
        AUTO,
        BEGIN_MANUAL_PULL,
        UNDO_TBAR,
        NONE,
        /// <summary>
        /// Appended after NONE, so the earlier ordinal values stay unchanged.
        /// </summary>
        PROGRAM_CLEAN
    }
}
