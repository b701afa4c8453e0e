/*
 * Defines four options for folder levels: none, top only, sub-levels only, or both.
 */
using System.Windows;

namespace Components.UI.FileBrowsers {
    public enum TreeViewItemNameLevel {
        None,
        TopLevelFolderOnly,
        SubLevelFoldersOnly,
        TopAndSubLevelFolders
    }
}
