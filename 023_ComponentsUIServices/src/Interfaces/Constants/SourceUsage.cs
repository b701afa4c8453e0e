using System;

namespace Components.UI.Services.Interfaces.Constants
{
    /// <summary>
    /// Bit flags: the low bits give the role or connection kind, and bits from 16 up give the media
    /// kind.
    /// </summary>
    [Flags]
    public enum SourceUsage
    {
        None = 0,
        Input = 0x1 << 0,
        Output = 0x1 << 1,
        HWConnection = 0x1 << 2,
        SWConnection = 0x1 << 3,
        Monitor = 0x1 << 4,
        RealtimeVideoSource = 0x1 << 5,
        VirtualLiveSource = 0x1 << 6,
        BlackSource = 0x1 << 7,
        // Roles of 026's output and delegate sources (TCHDLive).
        Routable = 0x1 << 8,
        Mixer = 0x1 << 9,
        Keyer = 0x1 << 10,
        // A user DDR's media drive: 026's import offers its bin for clips (Switcher columns set it).
        UserDrive = 0x1 << 11,

        /// <summary>
        /// SecondPartShift is a shift count, not a flag; as a flag value it equals SWConnection.
        /// </summary>
        SecondPartShift = 16,
        Video = 0x1 << 16,
        Audio = 0x1 << 17,
    }
}
