namespace Components.UI.Macros
{
    /// <summary>
    /// Classifies tree items; only Macro items take recorded gestures, so folders in the selection
    /// are skipped.
    /// </summary>
    public enum ElementType
    {
            /// <summary>
            /// The file system folder under the name the export and delete checks use. Declared
            /// first, with SystemFolder after it at the same value, so that the value is printed
            /// and saved as "SystemFolder", the name the loaders parse.
            /// </summary>
        FilesystemFolder = 0,
            /// <summary>
            /// File system folder
            /// </summary>
        SystemFolder = 0,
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
