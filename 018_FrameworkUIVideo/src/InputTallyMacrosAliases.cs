namespace Framework.UI.Video
{
    /// <summary>
    /// Other names that callers give the tally triggers. They are not enum members: a value with
    /// several names prints any one of them, and the inputs build and match their shortcut names
    /// from the printed trigger name.
    /// </summary>
    public static class InputTallyMacrosAliases
    {
        extension(InputTallyMacros.InputTallyMacrosTriggers)
        {
            // The names the input's tally macro panel uses for the same triggers.
            public static InputTallyMacros.InputTallyMacrosTriggers Program_Row => InputTallyMacros.InputTallyMacrosTriggers.PGM_Row;
            public static InputTallyMacros.InputTallyMacrosTriggers P_Tally => InputTallyMacros.InputTallyMacrosTriggers.Program_Tally;
            public static InputTallyMacros.InputTallyMacrosTriggers Preview_Row => InputTallyMacros.InputTallyMacrosTriggers.PREV_Row;
            public static InputTallyMacros.InputTallyMacrosTriggers PV_Tally => InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally;
            public static InputTallyMacros.InputTallyMacrosTriggers ME_T_Bar => InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A;
            public static InputTallyMacros.InputTallyMacrosTriggers ME_AnyTBar => InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row;
            public static InputTallyMacros.InputTallyMacrosTriggers Key => InputTallyMacros.InputTallyMacrosTriggers.KEY;
            // The names the switcher events server uses.
            public static InputTallyMacros.InputTallyMacrosTriggers TallyPreviewProgram => InputTallyMacros.InputTallyMacrosTriggers.PGM_Row;
            public static InputTallyMacros.InputTallyMacrosTriggers TallyProgram => InputTallyMacros.InputTallyMacrosTriggers.Program_Tally;
            public static InputTallyMacros.InputTallyMacrosTriggers TallyProgramPreview => InputTallyMacros.InputTallyMacrosTriggers.PREV_Row;
            public static InputTallyMacros.InputTallyMacrosTriggers TallyPreview => InputTallyMacros.InputTallyMacrosTriggers.Preview_Tally;
            public static InputTallyMacros.InputTallyMacrosTriggers AnyMEPreview => InputTallyMacros.InputTallyMacrosTriggers.ME_Row_A;
            public static InputTallyMacros.InputTallyMacrosTriggers AnyMEProgram => InputTallyMacros.InputTallyMacrosTriggers.ME_Any_Row;
            public static InputTallyMacros.InputTallyMacrosTriggers DSKState => InputTallyMacros.InputTallyMacrosTriggers.DSK;
            public static InputTallyMacros.InputTallyMacrosTriggers KeyState => InputTallyMacros.InputTallyMacrosTriggers.KEY;
        }
    }
}
