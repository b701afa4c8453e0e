using System.IO;
using Framework.UI;
using Xunit;

namespace Components.UI.FileBrowsers.Tests
{
    // FileBrowser and XDFileBrowserController need PresentationFramework, which Mono lacks: these
    // tests follow their jobs to the logic beneath them.
    public class FileBrowsersTests
    {
        // The browser's thumbnails are keyed "<file>.Thumbnail" off NTFS (FileBrowser's thumbnail
        // loop asks DriveIsNTFS for each file): a drive that is not NTFS, or a path with no drive,
        // answers false, and asking again from the cache gives the same answer.
        [Fact]
        public void ThumbnailDriveCheckIsFalseOffNtfsAndForPathsWithoutADrive()
        {
            string clip = Path.Combine(Path.GetTempPath(), "clip.png");
            Assert.False(IoPathUtilities.DriveIsNTFS(clip, true));
            Assert.False(IoPathUtilities.DriveIsNTFS(clip, true));
            Assert.False(IoPathUtilities.DriveIsNTFS("clip.png", true));
            Assert.False(IoPathUtilities.DriveIsNTFS("", false));
            Assert.False(IoPathUtilities.DriveIsNTFS(null, true));
        }
    }
}
