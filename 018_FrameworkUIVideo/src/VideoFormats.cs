/*
 * Builds, on first access, a lookup from each format name in XDFormats.Formats to a video settings
 * message carrying resolution, interlacing, aspect ratio, color space, frame rate and color
 * coding. The dictionary is then cached in a static field and returned on every later access, so
 * later changes to the format list are not picked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Framework.UI.Admin;

using static FrameWork.Data.Launcher.configuration.Types;
using FrameWork.TimeCode.Common.Types;

namespace Framework.UI.Video
{
    public static class VideoFormats
    {
        static VideoFormats()
        {

        }

        private static Dictionary<string, video_settings_type> _FormatMessages = null;

        public static Dictionary<string, video_settings_type> FormatMessages
        {
            get
            {
                if (_FormatMessages == null)
                {
                    _FormatMessages = new Dictionary<string, video_settings_type>();

                    foreach (XDFormat Format in XDFormats.Formats)
                    {
                        video_settings_type.Builder Message = new video_settings_type.Builder();

                        Message.Xres = Format.XRes;
                        Message.Yres = Format.YRes;
                        Message.Fielded = Format.Interlaced;

                        // These defaults apply only when the ratio does not split into exactly two
                        // parts; otherwise int.TryParse sets any part that fails to parse to 0.
                        // Example: "4:3" gives 4/3 ≈ 1.333.
                        int Nh = 16;
                        int Nw = 9;
                        IEnumerable<string> AspectRatio = Format.AspectRatio.Split(':');
                        if (AspectRatio.Count() == 2)
                        {
                            int.TryParse(AspectRatio.First(), out Nh);
                            int.TryParse(AspectRatio.Last(), out Nw);
                        }
                        Message.AspectRatio = (Single)Nh / (Single)Nw;
                        // Any color space string containing "601" maps to 601; every other string,
                        // including an empty one, maps to 709.
                        Message.ColorSpace = (Format.ColorSpace.Contains("601")) ? video_settings_type.Types.e_color_space.color_space_601 : video_settings_type.Types.e_color_space.color_space_709;

                        Message.FrameRate = new video_settings_type.Types.frame_rate_type.Builder
                        {
                            D = Format.FramerateDenominator,
                            N = Format.FramerateNumerator
                        }.Build();

                        Message.ColorCoding = Format.IsNTSC ? video_settings_type.Types.e_color_coding.color_coding_ntsc : video_settings_type.Types.e_color_coding.color_coding_pal;

                        // The indexer overwrites, so a repeated format name keeps the last entry
                        // built.
                        _FormatMessages[Format.Name] = Message.Build();
                    }
                }
                return _FormatMessages;
            }
        }
    }
}
