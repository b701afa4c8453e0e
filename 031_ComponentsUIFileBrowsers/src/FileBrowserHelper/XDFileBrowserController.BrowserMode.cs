using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;

namespace Components.UI.FileBrowsers.FileBrowserHelper
{
    /// <summary>
    /// The browser opened by purpose, and its finished event under the names the ISO monitors use.
    /// </summary>
    public partial class XDFileBrowserController
    {
        /// <summary>What the browser is opened for.</summary>
        public enum XDBrowserMode
        {
            /// <summary>A still image for an ISO monitor: one file from the stills.</summary>
            StillStore_ISOMonitor
        }

        public delegate void OnFileBrowserHandler(object sender, FileBrowserChangedEventArgs e);

        /// <summary>FileBrowserFinished, for handlers of type OnFileBrowserHandler.</summary>
        public event OnFileBrowserHandler OnFileBrowserChanged
        {
            add { FileBrowserFinished += new EventHandler<FileBrowserChangedEventArgs>(value); }
            remove { FileBrowserFinished -= new EventHandler<FileBrowserChangedEventArgs>(value); }
        }

        /// <summary>Opens the browser for the mode, owned by the program's main window (the ISO monitors' menu has no window of its own).</summary>
        public void OpenFileBrowser(XDBrowserMode mode)
        {
            switch (mode)
            {
                case XDBrowserMode.StillStore_ISOMonitor:
                    OpenFileBrowser(Application.Current.MainWindow, SelectionMode.Single, DirectoryProperties.ShortcutType.Still, DirectoryProperties.ShortcutType.Still);
                    break;
            }
        }
    }
}
