/*
 * Enumerations naming switcher sources, keyer layers, changed elements, simulated-input data, pane
 * types, T-bar states and source activity. Almost all values are implicit, so each member's number
 * is its position: inserting or reordering a member renumbers every member after it. Several enums
 * give extra names to an existing value; those names compare equal and cannot be told apart once
 * stored.
 */
using System;

namespace Components.UI.Switcher
{
    /// <summary>
    /// None is 0, so a default eAllSwitcherSources is None. After Main (1), Preview (2) and
    /// Dsk1..Dsk4 (3..6), each of the twelve prefixed groups holds eight members, InputA..InputD
    /// then Dsk1..Dsk4, and group Vn starts at 7 + 8*(n-1), e.g. V3_InputA is 23.
    /// </summary>
    public enum eAllSwitcherSources
    {
        None,
        Main,
        Preview,
        Dsk1,
        Dsk2,
        Dsk3,
        Dsk4,
        V1_InputA,
        V1_InputB,
        V1_InputC,
        V1_InputD,
        V1_Dsk1,
        V1_Dsk2,
        V1_Dsk3,
        V1_Dsk4,
        V2_InputA,
        V2_InputB,
        V2_InputC,
        V2_InputD,
        V2_Dsk1,
        V2_Dsk2,
        V2_Dsk3,
        V2_Dsk4,
        V3_InputA,
        V3_InputB,
        V3_InputC,
        V3_InputD,
        V3_Dsk1,
        V3_Dsk2,
        V3_Dsk3,
        V3_Dsk4,
        V4_InputA,
        V4_InputB,
        V4_InputC,
        V4_InputD,
        V4_Dsk1,
        V4_Dsk2,
        V4_Dsk3,
        V4_Dsk4,
        V5_InputA,
        V5_InputB,
        V5_InputC,
        V5_InputD,
        V5_Dsk1,
        V5_Dsk2,
        V5_Dsk3,
        V5_Dsk4,
        V6_InputA,
        V6_InputB,
        V6_InputC,
        V6_InputD,
        V6_Dsk1,
        V6_Dsk2,
        V6_Dsk3,
        V6_Dsk4,
        V7_InputA,
        V7_InputB,
        V7_InputC,
        V7_InputD,
        V7_Dsk1,
        V7_Dsk2,
        V7_Dsk3,
        V7_Dsk4,
        V8_InputA,
        V8_InputB,
        V8_InputC,
        V8_InputD,
        V8_Dsk1,
        V8_Dsk2,
        V8_Dsk3,
        V8_Dsk4,
        /// <summary>
        /// The groups after V8 keep the stride of eight: Prev_InputA is 71, MEPrev_InputA 79,
        /// MEFollow_InputA 87, PREVIZ_InputA 95.
        /// </summary>
        Prev_InputA,
        Prev_InputB,
        Prev_InputC,
        Prev_InputD,
        Prev_Dsk1,
        Prev_Dsk2,
        Prev_Dsk3,
        Prev_Dsk4,
        MEPrev_InputA,
        MEPrev_InputB,
        MEPrev_InputC,
        MEPrev_InputD,
        MEPrev_Dsk1,
        MEPrev_Dsk2,
        MEPrev_Dsk3,
        MEPrev_Dsk4,
        MEFollow_InputA,
        MEFollow_InputB,
        MEFollow_InputC,
        MEFollow_InputD,
        MEFollow_Dsk1,
        MEFollow_Dsk2,
        MEFollow_Dsk3,
        MEFollow_Dsk4,
        PREVIZ_InputA,
        PREVIZ_InputB,
        PREVIZ_InputC,
        PREVIZ_InputD,
        PREVIZ_Dsk1,
        PREVIZ_Dsk2,
        PREVIZ_Dsk3,
        PREVIZ_Dsk4,
        /// <summary>
        /// Twelve program entries take 103..114, then twelve preview entries take 115..126.
        /// </summary>
        NetInpOutOnPrg1,
        NetInpOutOnPrg2,
        NetInpOutOnPrg3,
        NetInpOutOnPrg4,
        NetInpOutOnPrg5,
        NetInpOutOnPrg6,
        NetInpOutOnPrg7,
        NetInpOutOnPrg8,
        NetInpOutOnPrg9,
        NetInpOutOnPrg10,
        NetInpOutOnPrg11,
        NetInpOutOnPrg12,
        NetInpOutOnPrv1,
        NetInpOutOnPrv2,
        NetInpOutOnPrv3,
        NetInpOutOnPrv4,
        NetInpOutOnPrv5,
        NetInpOutOnPrv6,
        NetInpOutOnPrv7,
        NetInpOutOnPrv8,
        NetInpOutOnPrv9,
        NetInpOutOnPrv10,
        NetInpOutOnPrv11,
        NetInpOutOnPrv12,
        // Sources the main program names that this switcher does not report (it ignores their changes).
        ME1Output, ME2Output, ME3Output, ME4Output, ME5Output, ME6Output, ME7Output, ME8Output,
        /// <summary>
        /// ME1Output..ME8Output take 127..134, so aux5 is 135 and ME1MixBusProgram 144.
        /// </summary>
        aux5, aux5_Program, aux6, aux6_Program, aux7, aux7_Program, aux8, aux8_Program,
        ME1MixBus, ME1MixBusProgram
    }

    /// <summary>
    /// Six layers per group, Bkgd, Dsk1..Dsk4, FTB, so Vn_Bkgd is 6*n and Previz_Bkgd 54. None
    /// comes last (60), so a default eDSK is Bkgd, not None.
    /// </summary>
    public enum eDSK
    {
        Bkgd,
        Dsk1,
        Dsk2,
        Dsk3,
        Dsk4,
        FTB,
        V1_Bkgd,
        V1_Dsk1,
        V1_Dsk2,
        V1_Dsk3,
        V1_Dsk4,
        V1_FTB,
        V2_Bkgd,
        V2_Dsk1,
        V2_Dsk2,
        V2_Dsk3,
        V2_Dsk4,
        V2_FTB,
        V3_Bkgd,
        V3_Dsk1,
        V3_Dsk2,
        V3_Dsk3,
        V3_Dsk4,
        V3_FTB,
        V4_Bkgd,
        V4_Dsk1,
        V4_Dsk2,
        V4_Dsk3,
        V4_Dsk4,
        V4_FTB,
        V5_Bkgd,
        V5_Dsk1,
        V5_Dsk2,
        V5_Dsk3,
        V5_Dsk4,
        V5_FTB,
        V6_Bkgd,
        V6_Dsk1,
        V6_Dsk2,
        V6_Dsk3,
        V6_Dsk4,
        V6_FTB,
        V7_Bkgd,
        V7_Dsk1,
        V7_Dsk2,
        V7_Dsk3,
        V7_Dsk4,
        V7_FTB,
        V8_Bkgd,
        V8_Dsk1,
        V8_Dsk2,
        V8_Dsk3,
        V8_Dsk4,
        V8_FTB,
        Previz_Bkgd,
        Previz_Dsk1,
        Previz_Dsk2,
        Previz_Dsk3,
        Previz_Dsk4,
        Previz_FTB,
        None
    }

    /// <summary>
    /// Count is 50, the number of members before it; a member added before Count keeps that true,
    /// one added after it does not.
    /// </summary>
    public enum eElementChanged
    {
        Switcher,
        Program,
        Preview,
        Effect,
        PreLoad,
        TBar,
        TBarPosition,
        TBarSpeed,
        TBarReverse,
        PreviewMonitor,
        DWM,
        Output0ProcAmps,
        Output1ProcAmps,
        OnScreenProcAmps,
        Inputs,
        PreviewWindows,
        Overlay1,
        Overlay2,
        Overlay3,
        Overlay4,
        FTBOverlay,
        LookAhead1,
        LookAhead2,
        FXTransMain,
        FXTransME,
        FXTransMEProg,
        PrvAuto,
        MA_Comp_A,
        MA_Comp_B,
        ME_Comp_A,
        ME_Comp_B,
        /// <summary>
        /// FrmBfr is 31 and FrmBfr1..FrmBfr14 run 32..45.
        /// </summary>
        FrmBfr,
        FrmBfr1,
        FrmBfr2,
        FrmBfr3,
        FrmBfr4,
        FrmBfr5,
        FrmBfr6,
        FrmBfr7,
        FrmBfr8,
        FrmBfr9,
        FrmBfr10,
        FrmBfr11,
        FrmBfr12,
        FrmBfr13,
        FrmBfr14,
        MEFollow,
        WebFollow,
        /// <summary>
        /// Output2ProcAmps (48) and Output3ProcAmps (49) sit after WebFollow, apart from
        /// Output0ProcAmps (11) and Output1ProcAmps (12).
        /// </summary>
        Output2ProcAmps,
        Output3ProcAmps,
        Count
    }

    /// <summary>
    /// Three row states: OnMain 0, OnPreview 1, OffAir 2; a default eInputRow is OnMain.
    /// </summary>
    public enum eInputRow
    {
        OnMain,
        OnPreview,
        OffAir
    }

    /// <summary>
    /// None is 0 and the default. Per-layer entries run in fours, Dsk1..Dsk4; for example
    /// BkgdEffect is 13, so DskNEffect is 13 + N and Dsk2Effect is 15.
    /// </summary>
    public enum eSimInpDataChanged
    {
        None,
        SourceASource,
        SourceBSource,
        SourceCSource,
        SourceDSource,
        SourceAPositioning,
        SourceBPositioning,
        SourceCPositioning,
        SourceDPositioning,
        Dsk1Source,
        Dsk2Source,
        Dsk3Source,
        Dsk4Source,
        BkgdEffect,
        Dsk1Effect,
        Dsk2Effect,
        Dsk3Effect,
        Dsk4Effect,
        Dsk1Positioning,
        Dsk2Positioning,
        Dsk3Positioning,
        Dsk4Positioning,
        Dsk1PositioningTrackFrom,
        Dsk2PositioningTrackFrom,
        Dsk3PositioningTrackFrom,
        Dsk4PositioningTrackFrom,
        Dsk1PositioningLayerPriority,
        Dsk2PositioningLayerPriority,
        Dsk3PositioningLayerPriority,
        Dsk4PositioningLayerPriority,
        Dsk1PositioningBorder,
        Dsk2PositioningBorder,
        Dsk3PositioningBorder,
        Dsk4PositioningBorder,
        /// <summary>
        /// Position and speed runs each cover six T-bars in eTBarType order, Bkgd, Dsk1..Dsk4, Ftb:
        /// positions take 34..39 and speeds 40..45, so each speed member is its position member
        /// plus 6.
        /// </summary>
        BkgdTBarPos,
        Dsk1TBarPos,
        Dsk2TBarPos,
        Dsk3TBarPos,
        Dsk4TBarPos,
        FtbTBarPos,
        BkgdTBarSpd,
        Dsk1TBarSpd,
        Dsk2TBarSpd,
        Dsk3TBarSpd,
        Dsk4TBarSpd,
        FtbTBarSpd,
        // The DDR part reads it: the first field below 0.5 is on air, else preview.
        SourceIndex
    }

    /// <summary>
    /// DDR and GFX members interleave (DDR1 1, DDR2 2, GFX1 3, DDR3 4, GFX2 5, DDR4 6), so the
    /// numbers do not group by kind; V1..V8 are 7..14.
    /// </summary>
    public enum eSimInpDataType
    {
        Main,
        DDR1,
        DDR2,
        GFX1,
        DDR3,
        GFX2,
        DDR4,
        V1,
        V2,
        V3,
        V4,
        V5,
        V6,
        V7,
        V8,
        PREVIZ,
        PREVIEW,
        ME_PREVIEW,
        ME_FOLLOW,
        WEB_FOLLOW
    }

    /// <summary>
    /// MAIN shares value 0 with SwitcherMain, so the two compare equal, and which name ToString
    /// gives for 0 is not fixed.
    /// </summary>
    public enum eSwitcherPaneType
    {
        SwitcherMain,
        SwitcherVI,
        PreViz,
        // The main program's name for the main switcher pane.
        MAIN = SwitcherMain
    }

    /// <summary>
    /// Unlike eAllSwitcherSources, InputA is 0 and None is last (10), so a default eSwitcherSources
    /// is InputA.
    /// </summary>
    public enum eSwitcherSources
    {
        InputA,
        InputB,
        InputC,
        InputD,
        DSK1,
        DSK2,
        DSK3,
        DSK4,
        Main,
        Preview,
        None
    }

    /// <summary>
    /// Bits combine: ActiveOnMainKeyON is 0x05, ActiveOnMainKeyOFF 0x09, ONPGM_ONPVW 0x03. Many
    /// names alias ActiveOnMain (0x01) or NotActive (0), so test bits with &amp; rather than
    /// matching names.
    /// </summary>
    [Flags]
    public enum SourceActive
    {
        /// <summary>
        /// NotActive is 0, so HasFlag(NotActive) is true for every value; test for it with ==
        /// instead.
        /// </summary>
        NotActive = 0x00,
        ActiveOnMain = 0x01,
        ActiveOnPreview = 0x02,
        NotActiveKeyON = 0x04,
        NotActiveKeyOFF = 0x08,
        ActiveOnMainKeyON = ActiveOnMain | NotActiveKeyON,
        ActiveOnMainKeyOFF = ActiveOnMain | NotActiveKeyOFF,
        ActiveOnNeither = NotActive,
        // Names the main program (026) uses.
        None = NotActive, Program = ActiveOnMain, Preview = ActiveOnPreview,
        OnProgram = ActiveOnMain, OnPreview = ActiveOnPreview, ONPGM_ONPVW = ActiveOnMain | ActiveOnPreview,
        // A source on output (026's TCHDLive: "becomes visible") or active (ProcessAutoPlay mutes the
        // sources that lack it, such as only prerolled ones) is on the main output. Auto (a key in an
        // auto transition), Cleared and Preroll are states of their own, which 022 does not report yet.
        OnOutput = ActiveOnMain, Active = ActiveOnMain,
        /// <summary>
        /// Auto, Cleared and Preroll use bits 0x10, 0x20 and 0x40, clear of the four lower bits, so
        /// each can be ORed with ActiveOnMain and the key bits.
        /// </summary>
        Auto = 0x10, Cleared = 0x20, Preroll = 0x40
    }

    /// <summary>
    /// HELD_AT_TOP and NONE both equal AT_TOP (0), which is also the default, so a bar held at the
    /// top and one named NONE read the same; NOT_SET (5) is a separate value.
    /// </summary>
    public enum TBarDirection
    {
        AT_TOP,
        AT_BOTTOM,
        HELD_IN_MIDDLE,
        GOING_UP,
        GOING_DOWN,
        NOT_SET,
        HELD_AT_TOP = AT_TOP,
        NONE = AT_TOP
    }

    /// <summary>
    /// Ordinals 0..5 follow the same order as the first six eDSK members, Bkgd through FTB.
    /// </summary>
    public enum eTBarType
    {
        BKGD,
        DSK1,
        DSK2,
        DSK3,
        DSK4,
        FTB
    }
}
