using System;
using System.Linq;
using System.Windows.Controls;
using Components.UI.Config;
using Components.UI.FileBrowsers.FileBrowserHelper;

namespace Components.UI.VideoControls
{
    // The "Browse ..." entries of the transition pickers: each opens the file browser on the
    // transitions folder and takes the single file chosen there.

    public partial class TransitionPopupController
    {
        private void OpenFileBrowser()
        {
            XDFileBrowserController browser = new XDFileBrowserController();
            browser.FileBrowserFinished += FileBrowserChanged;
            browser.OpenFileBrowser(this, SelectionMode.Single, DirectoryProperties.ShortcutType.Transitions, DirectoryProperties.ShortcutType.Transitions);
        }
    }

    public partial class EditTransitionPanel
    {
        private void OpenFileBrowser()
        {
            XDFileBrowserController browser = new XDFileBrowserController();
            browser.FileBrowserFinished += (s, e) =>
            {
                if (!String.IsNullOrEmpty(e.Error))
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + e.Error, PriorityLevel.High);
                if (e.ListOfAssets != null && e.ListOfAssets.Count == 1)
                {
                    RecentPaths.Push(e.ListOfAssets[0].Uri.LocalPath);
                    TransitionPath = e.ListOfAssets[0].Uri.LocalPath;
                }
            };
            browser.OpenFileBrowser(this, SelectionMode.Single, DirectoryProperties.ShortcutType.Transitions, DirectoryProperties.ShortcutType.Transitions);
        }
    }

    public partial class Onyx_TransitionCombo
    {
        /// <summary>
        /// A virtual set chosen (BrowseVirtualSets) is handed on through LivesetLoaded; a
        /// transition becomes the preset's effect, as SetEffect does for the selected slot.
        /// </summary>
        private void Browse(Preset preset)
        {
            int index = preset == null ? -1 : Array.IndexOf(PresetItems, preset);
            if (index < 0 || preset.IsFade || preset.IsCut)
                return;

            DirectoryProperties.ShortcutType type = BrowseVirtualSets ? DirectoryProperties.ShortcutType.TypeSets : DirectoryProperties.ShortcutType.Transitions;
            XDFileBrowserController browser = new XDFileBrowserController();
            browser.FileBrowserFinished += (s, e) =>
            {
                if (e.ListOfAssets == null || e.ListOfAssets.Count != 1)
                    return;
                string path = e.ListOfAssets[0].Uri.LocalPath;
                if (BrowseVirtualSets)
                {
                    LivesetLoaded?.Invoke(this, new LoadLivesetEventArgs { Path = path });
                    return;
                }
                preset.Filename = path;
                if (index == SelectedIndex)
                    UpdateEffectInfo();
                OnPresetChanged(index, path);
            };
            browser.OpenFileBrowser(this, SelectionMode.Single, type, type);
        }
    }
}
