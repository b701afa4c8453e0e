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
        PROGRAM_CLEAN,
        // Names the main module (026) uses: its output panel's program, clean program and preview buses,
        // the program output row and the clean program bus it adds (Input); BSrcs (its M/E preview, M/E
        // program and web follow sources) has no row of its own yet.
        bus_program = PROGRAM,
        bus_Program_2 = PROGRAM_CLEAN,
        bus_Me_preview = PREVIEW,
        ProgramOut = PROGRAM,
        BSrcs = PROGRAM_CLEAN + 1,
        Input = PROGRAM_CLEAN
    }
}
