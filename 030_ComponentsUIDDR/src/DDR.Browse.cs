using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;
using Components.UI.FileBrowsers.FileBrowserHelper;

namespace Components.UI.DDR
{
    // The file browsers DDR opens: Add (PopulateClipsCallback in DDR.7 adds the chosen files, then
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
            var types = Model != null && Model.ContentTypes != 0 ? Model.ContentTypes : DirectoryProperties.ShortcutType.Clips;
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
}
