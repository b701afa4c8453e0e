using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;
using Components.UI.DDR.Models;
using Components.UI.FileBrowsers.FileBrowserHelper;

namespace Components.UI.DDR
{
    // The HLC and floating players' clip menu "File Info" (the selected clip's file, length, frame
    // rate and audio) and the HLC's Add button (the browser's files go in through AddFileBrowser_Changed).
    public partial class DDR
    {
        internal static void ShowFileInfo(IList selected)
        {
            var clip = selected.OfType<ClipModel>().FirstOrDefault();
            if (clip != null)
                MessageBox.Show(string.Format("{0}\nDuration: {1:0.##} s\nFrame rate: {2:0.##}\nAudio: {3}", clip.Path, clip.Duration, clip.Framerate, clip.HasAudio ? "yes" : "no"), "File Info");
        }
    }

    public partial class DDR_HLC
    {
        private void OnDDRMenuFileInfo(object sender, RoutedEventArgs e) { DDR.ShowFileInfo(MyListBox.SelectedItems); }

        private void AddClicked(object sender, RoutedEventArgs e)
        {
            var browser = new XDFileBrowserController();
            browser.FileBrowserFinished += AddFileBrowser_Changed;
            // The browser's categories (its extension table's Video, Still, Audio, Titles) among the DDR's content
            // types; animation stores have none there.
            var types = Model != null && Model.ContentTypes != 0 ? Model.ContentTypes & (DirectoryProperties.ShortcutType.Video | DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.Audio | DirectoryProperties.ShortcutType.Titles) : DirectoryProperties.ShortcutType.Clips;
            browser.OpenFileBrowser(this, SelectionMode.Extended, types, types);
        }
    }

    public partial class DDR_Floating
    {
        private void OnDDRMenuFileInfo(object sender, RoutedEventArgs e) { DDR.ShowFileInfo(MyListBox.SelectedItems); }
    }
}
