using System;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Framework.UI
{
    public static partial class AlternateStreams
    {
        private const string WelledexThumbnailStream = ":Welledex_Thumbnail";

        /// <summary>Whether the file carries a Welledex_Thumbnail stream.</summary>
        public static bool HasWelledexThumbnail(string path)
        {
            return FileStreamSearcher.GetStreams(path).Any(x => x.StartsWith(WelledexThumbnailStream, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The image in the file's Welledex_Thumbnail stream, frozen.</summary>
        public static BitmapSource LoadWelledexThumbnail(string path)
        {
            return LoadImage(path + WelledexThumbnailStream);
        }
    }
}
