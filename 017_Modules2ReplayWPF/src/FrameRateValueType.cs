namespace Modules2.Replay.WPF
{
    public enum FrameRateValueType : uint
    {
        /// <summary>
        /// Zero is kept as the failure value, so a default or uninitialised value reads as invalid.
        /// </summary>
        frv_Invalid = 0,  // checking value for fail ... returning invalid
        frv_Film_NTSC = 1,  // Film in NTSC format.  23.98 fps
        frv_Film = 2,  // Proper film 24 fps
        frv_PAL25 = 3,	// European PAL 25 fps
        frv_NTSC = 4,	// US NTSC 29.97 fps
        frv_30FPS = 5,  // 30 fps
        frv_PAL50 = 6,  // 50fps
        frv_NTSC60 = 7,  // 60fps
        frv_60FPS = 8
    }
}
