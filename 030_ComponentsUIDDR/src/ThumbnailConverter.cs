/*
 * Chooses the image for a clip tile from a multi-binding: values[0] must be the ClipModel and
 * values[1] may carry an explicit ImageSource, which wins when present. Otherwise a shared
 * placeholder is picked by the clip's Type, then by its preset DDR's ContentTypes, and the video
 * placeholder is the final default. The conversion is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Components.UI.DDR.Models;
using Components.UI.Config;
using Components.UI.VideoControls;


namespace Components.UI.DDR
{
    public class ThumbnailConverter : System.Windows.Data.IMultiValueConverter
    {
        public System.Object Convert(System.Object[] values, Type targetType, System.Object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 1 || !(values[0] is ClipModel))
            {
                return null;
            }

            var clip = values[0] as ClipModel;

            // A missing second value, or one that is not an ImageSource, such as an unset binding
            // value, counts as no thumbnail, which leads to the placeholders.
            var thumbnail = values.Length > 1 ? values[1] as System.Windows.Media.ImageSource : null;

            if (thumbnail != null) return thumbnail;

            try
            {
                switch (clip.Type)
                {
                    case DirectoryProperties.ShortcutType.Audio:
                        return ThumbnailGenerator.AudioThumbnail;

                    case DirectoryProperties.ShortcutType.Font:
                        return ThumbnailGenerator.StillThumbnail;

                    case DirectoryProperties.ShortcutType.Image:
                        return ThumbnailGenerator.StillThumbnail;

                    case DirectoryProperties.ShortcutType.Video:
                        return ThumbnailGenerator.VideoThumbnail;

                    case DirectoryProperties.ShortcutType.DDRTransition:
                        return Onyx_Preset.FadeThumbnailSource;
                }

                // Reached only when the clip's Type matches none of the five cases above.
                if (clip.Preset.DDR.ContentTypes == DirectoryProperties.ShortcutType.Audio)
                {
                    return ThumbnailGenerator.AudioThumbnail;
                }

                if (clip.Preset.DDR.ContentTypes == DirectoryProperties.ShortcutType.Image || clip.Preset.DDR.ContentTypes == DirectoryProperties.ShortcutType.Font)
                {
                    return ThumbnailGenerator.StillThumbnail;
                }

                return ThumbnailGenerator.VideoThumbnail;
            }
            catch
            {
            }

            // Reached when any lookup above throws, for example on a null Preset or DDR, so the
            // tile shows no image instead of failing the binding.
            return null;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
