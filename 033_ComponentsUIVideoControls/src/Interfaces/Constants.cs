/*
 * Holds product-wide values, read from FrameWork.Versions.CLR.Access.Setting when each class is
 * first used: output counts, liveset source count and audio support. It also holds fixed lists of
 * effect paths used as defaults. IsOutputHDMI treats indexes from NumStandardOutputs up to
 * NumStandardOutputs plus NumStandardHdmiOutputs as HDMI. The second namespace declares the
 * broadcast format, encoding, aspect ratio and format bit enums.
 */
using System;

namespace Components.UI.VideoControls.Interfaces
{
    public static class Constants
    {
        /// <summary>
        /// Accepts 0 up to NumberOfNetworkOutputs minus one. An index of -1, or any index at or
        /// past the count, gives false.
        /// </summary>
        public static bool IsOutputIndependent(int index)
        {
            return index >=0 && index < NumberOfNetworkOutputs;
        }

        /// <summary>
        /// With 2 standard outputs, 1 HDMI output and 3 network outputs, index 2 is HDMI. Index 1
        /// is below the HDMI range, and index 3 fails the network bound.
        /// </summary>
        public static bool IsOutputHDMI(int index)
        {
            return index < NumberOfNetworkOutputs && (index >= NumStandardOutputs) && index < (NumStandardOutputs + NumStandardHdmiOutputs);
        }
       
        public static string LiveSet3 = "LiveSet3";
        public static string HoloSet1 = "holoset1";
        /// <summary>
        /// Static initializers run in textual order, so both counts are set before
        /// NumberOfNetworkOutputs adds them. An empty setting gives 0, but a non-numeric one makes
        /// int.Parse throw during type initialization.
        /// </summary>
        public static int NumStandardOutputs = String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/product/num_standard_outputs")) ? 0 : int.Parse(FrameWork.Versions.CLR.Access.Setting("/product/num_standard_outputs"));
        public static int NumStandardHdmiOutputs = String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/product/num_hdmi_outputs")) ? 0 : int.Parse(FrameWork.Versions.CLR.Access.Setting("/product/num_hdmi_outputs"));
        /// <summary>
        /// Without an explicit maximum, the count is the standard outputs plus the HDMI outputs,
        /// for example 2 + 1 = 3.
        /// </summary>
        public static int NumberOfNetworkOutputs = String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/max_num_video_interfaces")) ? NumStandardOutputs + NumStandardHdmiOutputs : int.Parse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/max_num_video_interfaces"));
        /// <summary>
        /// Lowercasing makes the match case-insensitive, so "True" also enables the three aux
        /// audios.
        /// </summary>
        public static int NumberOfAuxAudios = String.Equals("true", FrameWork.Versions.CLR.Access.Setting("/output_panel/audio_sources/aux_audio").ToLowerInvariant()) ? 3 : 0;
        /// <summary>
        /// Audio counts as supported when aux audio is on, or when the audio_inputs setting reads
        /// "true" in any case.
        /// </summary>
        public static bool SupportsAudio = (NumberOfAuxAudios > 0) || String.Equals("true", FrameWork.Versions.CLR.Access.Setting("/output_panel/audio_sources/audio_inputs").ToLowerInvariant());
    }
    public class Defaults
    {
        /// <summary>
        /// Formats to "Fades\Fade.trans", since the second argument is empty. It is declared before
        /// the arrays below so they read the finished string rather than null.
        /// </summary>
        public static string FadeOverlay = String.Format("{0}{1}.trans", "Fades\\Fade", "");
        public static string CutOverlay = "cut";
        public static int NumLivesetSources = String.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/switcher/max_liveset_sources")) ? 0 : int.Parse(FrameWork.Versions.CLR.Access.Setting("/switcher/max_liveset_sources"));

        /// <summary>
        /// Entries mix the plain name "cut" with paths of .trans files.
        /// </summary>
        public static string[] BackgroundEffects = {"cut",
            Defaults.FadeOverlay,
            "Fades\\Additive Fade.trans",
            "Fades\\Non Additive Fade.trans",
            "Fades\\Flash.trans",
            "Fades\\Clouds.trans",
            "Fades\\Noise.trans",
            "Iris\\Hard\\Circle(H).trans",
            "Fades\\Twirl.trans",
            "Fades\\Streaks.trans",
            "Fades\\Diamonds.trans",
            "Fades\\Checkerboard.trans",
            "Split\\Hard\\Edge Split H(H).trans",
            "Split\\Hard\\Edge Split V(H).trans"};

        public static string[] OverlayEffects = {"cut",
            FadeOverlay,
            @"Trajectories\Fly In\Fly In B.ofx",
            @"Trajectories\Fly In\Fly In L.ofx",
            @"Trajectories\Fly In\Fly In R.ofx",
            @"Trajectories\Fly In\Fly In UL.ofx",
            @"Pinwheel\Hard\Pwheel 2blde H(H).ofx",
            @"Pinwheel\Hard\Pwheel 2blde V(H).ofx",
            @"Iris\Hard\Rectangle (H).ofx",
            @"Iris\Hard\Circle(H).ofx",
            @"Iris\Hard\Ellipse H(H).ofx",
            @"Iris\Hard\Ellipse V(H).ofx"};

        /// <summary>
        /// Unlike the lists above, these paths carry a Transitions or Animation Stores prefix and
        /// include .effect files.
        /// </summary>
        public static string[] PlaylistTransitionEffects ={
			FadeOverlay,
            CutOverlay,
            "Transitions\\Trajectories\\Fly In\\Fly In UL.trans",
            "Animation Stores\\Sports\\Neon Replay.effect",
            "Animation Stores\\Sports\\Replay.effect",
            "Animation Stores\\Sports\\Score.effect",
            "Animation Stores\\Sports\\Football.effect",
            "Animation Stores\\Sports\\Basketball.effect",
            "Animation Stores\\Sports\\Baseball.effect",
            "Transitions\\Fades\\Twirl.trans"};

        public static string[] BackgroundAndAnimationEffects ={
			FadeOverlay,
            "Transitions\\Trajectories\\Fly In\\Fly In UL.trans",
            "Transitions\\Fades\\Twirl.trans",
            "Animation Stores\\Sports\\Neon Replay.effect",
            "Animation Stores\\Sports\\Replay.effect",
            "Animation Stores\\Sports\\Score.effect",
            "Animation Stores\\Sports\\Football.effect",
            "Animation Stores\\Sports\\Basketball.effect",
            "Animation Stores\\Sports\\Baseball.effect"};

        /// <summary>
        /// The last entry depends on NumLivesetSources: 4 or more picks "Default\4 Layer.liveset",
        /// and anything lower, such as 2, picks "Default\2 Layer.liveset".
        /// </summary>
        public static string[] DefaultCompPresets = {"cut",
			"fade",
			"Fades\\Additive Fade.trans",
			"Fades\\Non Additive Fade.trans",
			"Fades\\Flash.trans",
			"Fades\\Clouds.trans",
			"Fades\\Noise.trans",
			"Iris\\Hard\\Circle(H).trans",
            NumLivesetSources >= 4 ? "Default\\4 Layer.liveset" : "Default\\2 Layer.liveset" };
    }

    /// <summary>
    /// A mutable pair of doubles. As a struct it is copied on assignment, so changing X on a copy
    /// leaves the original unchanged.
    /// </summary>
    public struct Point
    {
        private double _x, _y;

        public Point(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }
    }
}

namespace Components.UI.VideoControls
{
    /// <summary>
    /// The values are distinct bits (1, 2, 4 and 8), although the enum is not marked Flags.
    /// </summary>
    public enum BroadcastFormatType
    {
        NTSC = 1,
        NTSCJ = 2,
        PAL = 4,
        Custom = 8
    };

    public enum EncodingSystem
    {
        Pal,
        Ntsc,
        NtscJ
    };

    public enum AspectRatioType
    {
        SixteenByNine,
        FourByThree,
        SquarePixels
    }

    /// <summary>
    /// Bits can be combined; for example, Hd1080p60 | Hd720p is 0x44.
    /// </summary>
    [Flags]
    public enum FormatFlags
    {
        FourKp60 = 0x01,
        FourKp30 = 0x02,
        Hd1080p60 = 0x04,
        Hd1080p = 0x08,
        Hd1080p24 = 0x10,
        Hd1080i = 0x20,
        Hd720p = 0x40,
        Hd720p30 = 0x80,
        Hd720p24 = 0x100,
        Sd43 = 0x200,
        Sd = 0x400,
        Hd1080psf30 = 0x800,
        Hd1080psf24 = 0x1000,
        // The names the new session format list uses.
        Hd1080p30 = Hd1080p,
        StandardDefinition43 = Sd43,
        StandardDefinition = Sd,
    }
}
