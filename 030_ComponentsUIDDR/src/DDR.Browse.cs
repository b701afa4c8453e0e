using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;
using Components.UI.FileBrowsers.FileBrowserHelper;

namespace Components.UI.DDR
{
    // The file browsers DDR opens: Add (PopulateClipsCallback in DDR.BrowserCallbacks.xaml.cs adds the chosen files, then
    // runs the callback) and a transition slot's Add button (OnTransitionBrowseRequested sets the
    // slot's clip path). The fields carry what those handlers read.
    public partial class DDR
    {
        private Action callback;
        private int filesCount;
        private object preset;

        internal void AddFromBrowser(FrameworkElement owner, Action callback)
        {
            this.callback = callback;
            var browser = new XDFileBrowserController();
            browser.FileBrowserFinished += PopulateClipsCallback;
            // The browser's categories (its extension table's Video, Still, Audio, Titles) among the DDR's content
            // types; animation stores have none there.
            var types = Model != null && Model.ContentTypes != 0 ? Model.ContentTypes & (DirectoryProperties.ShortcutType.Video | DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.Audio | DirectoryProperties.ShortcutType.Titles) : DirectoryProperties.ShortcutType.Clips;
            browser.OpenFileBrowser(owner, SelectionMode.Extended, types | DirectoryProperties.ShortcutType.Transitions, types);
        }

        internal void OpenTransitionFilebrowser(FrameworkElement preset)
        {
            this.preset = preset;
            var browser = new XDFileBrowserController();
            browser.FileBrowserFinished += OnTransitionBrowseRequested;
            browser.OpenFileBrowser(this, SelectionMode.Single, DirectoryProperties.ShortcutType.Transitions, DirectoryProperties.ShortcutType.Transitions);
        }
    }

    public partial class DDR_Floating
    {
        private void OpenTransitionFilebrowser(FrameworkElement preset)
        {
            if (Model != null && Model.MainDDR != null)
                Model.MainDDR.OpenTransitionFilebrowser(preset);
        }
    }

    /// <summary>
    /// The browser DDR_HLC opens for a playlist transition: one file from the transitions, under
    /// topDirectory when one is given; BrowserChangedEvent carries the choice.
    /// </summary>
    public class PlaylistTransitionFileBrowserController : XDFileBrowserController
    {
        public PlaylistTransitionFileBrowserController(string topDirectory, FrameworkElement owner)
        {
            TopDirectory = topDirectory;
            Owner = owner;
        }

        public string TopDirectory { get; private set; }
        public FrameworkElement Owner { get; private set; }

        public event EventHandler<FileBrowserChangedEventArgs> BrowserChangedEvent
        {
            add { FileBrowserFinished += value; }
            remove { FileBrowserFinished -= value; }
        }
    }

    /// <summary>Opens a controller's browser as the asset plug-in, else the built-in browser.</summary>
    public class plugin_FileBrowser
    {
        public void Browse(PlaylistTransitionFileBrowserController controller)
        {
            var transitions = DirectoryProperties.ShortcutType.Transitions;
            var top = string.IsNullOrEmpty(controller.TopDirectory) ? null : new Dictionary<DirectoryProperties.ShortcutType, string> { { transitions, controller.TopDirectory } };
            controller.StartPluginFileBrowser(controller.Owner, SelectionMode.Single, transitions, transitions, top);
        }
    }
}
