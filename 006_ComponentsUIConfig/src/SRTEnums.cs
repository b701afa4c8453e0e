/*
 * Enums shared across the configuration code: video input formats in a 50 Hz block, a 60 Hz block
 * and a few extras; message priority levels with many alias names that share values; and
 * combinable flag bits for registry change notification.
 */
using System;

namespace Components.UI.Config
{
    /// <summary>
    /// Values are implicit, counting up from 0 in order, so adding or moving a member renumbers
    /// every later one and changes any stored number.
    /// </summary>
    public enum FormatType
    {
        // 50Hz PAL
        PAL_Auto_SDI_HD,
        PAL_Auto_SDI_SD,
        PAL_AUTO_HDMI_PC,
        PAL_2160p_50_SDI,
        PAL_2160p_25psf_SDI,
        PAL_1080p_50_SDI,
        PAL_1080p_SDI,
        PAL_1080p_Multi,
        PAL_1080p_24_SDI,
        PAL_1080p_24_Multi,
        PAL_1080p_25psf_Component,
        PAL_1080p_25psf_SDI,
        PAL_1080p_25psf_Multi,
        PAL_1080i_Component,
        PAL_1080i_SDI,
        PAL_1080i_Multi,
        PAL_720_Component,
        PAL_720_SDI,
        PAL_720_Multi,
        PAL_720_25_SDI,
        PAL_720_25_Multi,
        PAL_720_25_Component,
        PAL_720_24_SDI,
        PAL_720_24_Multi,
        PAL_720_24_Component,
        PAL_576p_16_9_SDI,
        PAL_576p_4_3_SDI,
        PAL_576_16_9_Component,
        PAL_576_16_9_SDI,
        PAL_576_16_9_YC,
        PAL_576_16_9_Composite,
        PAL_576_16_9_MultiComponent,
        PAL_576_16_9_MultiYC,
        PAL_576_4_3_Component,
        PAL_576_4_3_SDI,
        PAL_576_4_3_YC,
        PAL_576_4_3_Composite,
        PAL_576_4_3_MultiComponent,
        PAL_576_4_3_MultiYC,
        // 60Hz NTSC
        NTSC_Auto_SDI_HD,
        NTSC_Auto_SDI_SD,
        NTSC_AUTO_HDMI_PC,
        NTSC_2160p_60_SDI,
        NTSC_2160p_30psf_SDI,
        NTSC_1080p_60_SDI,
        NTSC_1080p_SDI,
        NTSC_1080p_Multi,
        NTSC_1080p_24_SDI,
        NTSC_1080p_24_Multi,
        NTSC_1080p_24psf_SDI,
        NTSC_1080p_24psf_Multi,
        NTSC_1080p_24psf_Component,
        NTSC_1080p_30psf_Component,
        NTSC_1080p_30psf_SDI,
        NTSC_1080p_30psf_Multi,
        NTSC_1080i_Component,
        NTSC_1080i_SDI,
        NTSC_1080i_Multi,
        NTSC_720_Component,
        NTSC_720_SDI,
        NTSC_720_Multi,
        NTSC_720_30_SDI,
        NTSC_720_30_Multi,
        NTSC_720_30_Component,
        NTSC_720_24_SDI,
        NTSC_720_24_Multi,
        NTSC_720_24_Component,
        NTSC_480p_16_9_SDI,
        NTSC_480p_4_3_SDI,
        NTSC_480_16_9_Component,
        NTSC_480_16_9_SDI,
        NTSC_480_16_9_YC,
        NTSC_480_16_9_Composite,
        NTSC_480_16_9_MultiComponent,
        NTSC_480_16_9_MultiYC,
        NTSC_480_4_3_Component,
        NTSC_480_4_3_SDI,
        NTSC_480_4_3_YC,
        NTSC_480_4_3_Composite,
        NTSC_480_4_3_MultiComponent,
        NTSC_480_4_3_MultiYC,
        // Misc
        Alpha,
        FT_RESERVED,
        FT_VOLATILE,
        /// <summary>
        /// Count equals the number of members before it, so range checks against Count exclude
        /// KEYER and f_RetroAllChannels.
        /// </summary>
        Count,
        // Kinds the procamp and live matte panels test for, after the sentinel.
        KEYER,
        f_RetroAllChannels
    }

    /// <summary>
    /// Levels are 100 apart and ordered, so they can be compared with &lt; and &gt;.
    /// </summary>
    public enum PriorityLevel
    {
        // Below None: a logged exception is queued, but never raises HighestPriorityLevel.
        Monitor = 0,
        None = 100,
        Custom = 200,
        Low = 300,
        Medium = 400,
        High = 500,
        // A reply to something the user asked for, and a failure: above High, in the same steps.
        User = 600,
        Error = 700,
        Critical = 800,
        // Other names the callers use for the same levels.
        Failure = Error,
        PriorityHigh = High,
        Normal = Medium,
        Moderate = Medium,
        medium = Medium,
        WARNING_PRIORITY = High,
        // A failure of a change the user asked for.
        Northstar = User,
        Priority400 = Medium,
        Priority500 = High,
        MEDIUM = Medium,
        Priority_CRITICAL = Critical,
        HIGH = High,
        Important = High,
        Benign = Low,
        TCHD_OPERATION_ERROR = High,
        TCHD_OPERATION_INFORMATIONAL_UPDATE = Low,
        CRITICAL = Critical,
        Warning = High,
        Urgent = Critical,
        Exception = Error,
        Action = User,
        ALERT = High,
        Fault = Error,
        GeneralProgress = Low,
        Notify = Low,
        PRIORITY_NORMAL = Medium,
        kLow = Low,
        kMediumLow = Low,
        kMedium = Medium,
        // A message for debugging only: queued, never raised.
        FOR_DEBUGGING = Monitor,
        State = Medium,
        Fatal = Critical,
        // The names 026's main program uses.
        Alert = ALERT,
        ERROR = Error,
        INFO = Low,
        Information = Low,
        VeryHigh = Critical,
    }

    /// <summary>
    /// Bits 1, 2, 4 and 8 combine with |; Key | Value is 5.
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8
    }
}
