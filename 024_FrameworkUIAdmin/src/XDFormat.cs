using System.Collections.Generic;

namespace Framework.UI.Admin
{
    /// <summary>
    /// One video format a session can be created in. The frame rate is FramerateNumerator /
    /// FramerateDenominator; the PAL and NTSC forms of a format share the numerator (60000 for
    /// 50 or 59.94 frames, 30000 for 25 or 29.97, 24000 for 24 or 23.98) and differ in the
    /// denominator.
    /// </summary>
    public class XDFormat
    {
        public XDFormat(string name, int xRes, int yRes, bool interlaced, bool isPsF, string aspectRatio, int framerateNumerator, int framerateDenominator, bool isPal)
        {
            Name = name;
            XRes = xRes;
            YRes = yRes;
            Interlaced = interlaced;
            IsPsF = isPsF;
            AspectRatio = aspectRatio;
            FramerateNumerator = framerateNumerator;
            FramerateDenominator = framerateDenominator;
            IsPal = isPal;
            // Standard definition is Rec. 601; HD and UHD are Rec. 709.
            ColorSpace = yRes < 720 ? "Rec. 601" : "Rec. 709";
        }

        public string Name { get; private set; }
        public int XRes { get; private set; }
        public int YRes { get; private set; }
        public bool Interlaced { get; private set; }
        public bool IsPsF { get; private set; }
        /// <summary>"16:9" or "4:3".</summary>
        public string AspectRatio { get; private set; }
        public string ColorSpace { get; private set; }
        public int FramerateNumerator { get; private set; }
        public int FramerateDenominator { get; private set; }
        public bool IsPal { get; private set; }
        public bool IsNTSC { get { return !IsPal; } }
        /// <summary>Standard definition (480 or 576 lines).</summary>
        public bool SD { get { return YRes < 720; } }
    }

    /// <summary>
    /// The video formats that sessions can be created in.
    /// </summary>
    public static class XDFormats
    {
        private const int Ntsc = 1001, Pal = 1200;

        public static readonly List<XDFormat> Formats = new List<XDFormat>
        {
            new XDFormat("2160p59.94", 3840, 2160, false, false, "16:9", 60000, Ntsc, false),
            new XDFormat("2160p50", 3840, 2160, false, false, "16:9", 60000, Pal, true),
            new XDFormat("2160p29.97", 3840, 2160, false, false, "16:9", 30000, Ntsc, false),
            new XDFormat("2160p25", 3840, 2160, false, false, "16:9", 30000, Pal, true),
            new XDFormat("1080p59.94", 1920, 1080, false, false, "16:9", 60000, Ntsc, false),
            new XDFormat("1080p50", 1920, 1080, false, false, "16:9", 60000, Pal, true),
            new XDFormat("1080p29.97", 1920, 1080, false, false, "16:9", 30000, Ntsc, false),
            new XDFormat("1080p25", 1920, 1080, false, false, "16:9", 30000, Pal, true),
            new XDFormat("1080psf29.97", 1920, 1080, false, true, "16:9", 30000, Ntsc, false),
            new XDFormat("1080psf25", 1920, 1080, false, true, "16:9", 30000, Pal, true),
            new XDFormat("1080p23.98", 1920, 1080, false, false, "16:9", 24000, Ntsc, false),
            new XDFormat("1080p24", 1920, 1080, false, false, "16:9", 24000, 1000, true),
            new XDFormat("1080psf23.98", 1920, 1080, false, true, "16:9", 24000, Ntsc, false),
            new XDFormat("1080psf24", 1920, 1080, false, true, "16:9", 24000, 1000, true),
            new XDFormat("1080i59.94", 1920, 1080, true, false, "16:9", 30000, Ntsc, false),
            new XDFormat("1080i50", 1920, 1080, true, false, "16:9", 30000, Pal, true),
            new XDFormat("720p59.94", 1280, 720, false, false, "16:9", 60000, Ntsc, false),
            new XDFormat("720p50", 1280, 720, false, false, "16:9", 60000, Pal, true),
            new XDFormat("720p29.97", 1280, 720, false, false, "16:9", 30000, Ntsc, false),
            new XDFormat("720p25", 1280, 720, false, false, "16:9", 30000, Pal, true),
            new XDFormat("480i 4:3", 720, 480, true, false, "4:3", 30000, Ntsc, false),
            new XDFormat("480i 16:9", 720, 480, true, false, "16:9", 30000, Ntsc, false),
            new XDFormat("576i 4:3", 720, 576, true, false, "4:3", 30000, Pal, true),
            new XDFormat("576i 16:9", 720, 576, true, false, "16:9", 30000, Pal, true),
            new XDFormat("480p 4:3", 720, 480, false, false, "4:3", 60000, Ntsc, false),
            new XDFormat("480p 16:9", 720, 480, false, false, "16:9", 60000, Ntsc, false),
            new XDFormat("576p 4:3", 720, 576, false, false, "4:3", 60000, Pal, true),
            new XDFormat("576p 16:9", 720, 576, false, false, "16:9", 60000, Pal, true),
        };
    }
}
