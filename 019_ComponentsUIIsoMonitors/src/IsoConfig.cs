using System.ComponentModel;

namespace Components.UI.IsoMonitors
{
    public enum IsoMode
    {
        PreviewMonitor,
        Clock,
        Image,
        // The names 026's workspace manager uses: a video monitor, an image (transition) monitor.
        None = PreviewMonitor,
        Transition = Image
    }

    public enum IsoSource
    {
        Input,
        Output,
        Preview,
        Program,
        ProgramClean,
        MeFollow,
        MePreview,
        ColorGroup,
        Crosspoint,
        None,
        // The name the context menu uses for a switcher input (bus-row) source.
        BusRow = Input,
        // Sources 026's workspace manager keeps as they were serialized.
        Imageviewer = None + 1,
        Unknown,
        // The names 026's workspace manager uses.
        PreviewBus = Preview,
        PreviewMe = MePreview,
        ProgramMe = MeFollow,
        FollowColorGroup = ColorGroup,
        SwitcherIo = Input
    }

    /// <summary>
    /// Values run from Program = 1 upward, which leaves 0 free for None.
    /// </summary>
    public enum IsoBus
    {
        Program = 1,
        Preview,
        MePreview,
        MeFollow,
        ProgramClean,
        /// <summary>
        /// These members are named by colour code; the Description text is the label to show.
        /// </summary>
        [Description("GREEN (FX)")]
        FF244C24,
        [Description("YELLOW")]
        FF917646,
        [Description("BLUE")]
        FF476F94,
        [Description("RED")]
        FF643030,
        None = 0,
        // The name 026's workspace manager uses.
        Undefined = None
    }

    /// <summary>
    /// Same names and labels as the colour members of IsoBus, but numbered from 0, so the two enums
    /// cannot be cast into each other by value.
    /// </summary>
    public enum IsoColorGroup
    {
        [Description("GREEN (FX)")]
        FF244C24 = 0,
        [Description("YELLOW")]
        FF917646,
        [Description("BLUE")]
        FF476F94,
        [Description("RED")]
        FF643030
    }
    
    public enum IsoType
    {
        Camera,
        Network,
        Ddr,
        SilentDdr,
        MeRow,
        FrameBuffer,
        Other,
        Unknown,
        // The name the config panel uses for an input (camera) monitor.
        Input = Camera,
        // A stills column's monitor (026 TCHDLive).
        Still = Unknown + 1,
        // The names 026's main window uses.
        DDR = Ddr,
        MultiEffect = MeRow,
        Default = Other,
        None = Unknown
    }

    /// <summary>
    /// None is 0, the default for an unset field of this type.
    /// </summary>
    public enum Output
    {
        Output1 = 1,
        Output2 = 2,
        None = 0
    }
    
    public enum ScopeType
    {
        NotScope,
        Waveform,
        Vectorscope,
        ScopePreview,
        // The name the context menu uses for a monitor that shows no scope.
        None = NotScope,
        // The name the workspace manager (026) uses for the scope preview.
        Preview = ScopePreview
    }
}
