namespace Components.UI.Macros
{
    /// <summary>
    /// Classifies tree items; only Macro items take recorded gestures, so folders in the selection
    /// are skipped.
    /// </summary>
    public enum ElementType
    {
            /// <summary>
            /// File system folder
            /// </summary>
        SystemFolder,
            /// <summary>
            /// Session database folder
            /// </summary>
        SessionFolder,
            /// <summary>
            /// Folder parent
            /// </summary>
        Folder,
            /// <summary>
            /// Macro controller
            /// </summary>
        Macro,
            /// <summary>
            /// Common folder, exported as a plain folder
            /// </summary>
        Common,
            /// <summary>
            /// List header, never enabled or disabled
            /// </summary>
        Header
    }
}
