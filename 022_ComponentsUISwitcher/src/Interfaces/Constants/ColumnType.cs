using System;

namespace Components.UI.Switcher.Interfaces.Constants
{
    /// <summary>
    /// Flag definitions for switcher column types
    /// </summary>
    [Flags]
    public enum ColumnType
    {
        /// <summary>
        /// HardwareInput is 0, so it cannot be tested with HasFlag, which is true for any value.
        /// </summary>
        HardwareInput = 0x00,
        RawDdr = 0x01,
        PhysicalDdr = 0x02,
        Network = 0x04,
        VirtualInput = 0x08,
        FrameBuffer = 0x10,
        Audio = 0x20,
        Other = 0x40,
        Previews = 0x80,
        DDR = 0x100,
        /// <summary>
        /// Count is a bit above all the other flags rather than a number of members.
        /// </summary>
        Count = 0x200,
        // The Black column is made as Other (ColumnList), so Black is Other under its own name.
        Black = Other,
        // The switcher's own inputs (IP sources among them) and the ISO monitors' input islands are hardware inputs.
        InOut = HardwareInput,
        PhysicalInput = HardwareInput,
        // An IP video receiver is a network input.
        IpVideoReceiver = Network,
        // The names the PTZ part uses: a camera is a hardware input, a virtual camera a virtual
        // input, CT_DDR a DDR column; AUTO and CT_CLEAN_FEED have no column of their own yet.
        CAM = HardwareInput,
        VCAM = VirtualInput,
        CT_DDR = DDR,
        AUTO = 0x2000,
        CT_CLEAN_FEED = 0x4000,
        // The names the DDR part uses: a normal column is a hardware input, an "Inc" DDR column a DDR column.
        Normal = HardwareInput,
        Inc = DDR,
        // The names the audio mixer uses: no column is a delay buffer yet.
        kFrameBuffer = FrameBuffer,
        kDelayBuffer = 0x8000,
        // The names the record part uses: HW and InputChannel are hardware inputs, ip a network
        // input, Effects_Level an M/E (virtual input), Switcher_ddr_switcher_column the switcher's
        // raw DDR; no column is a custom DDR yet.
        HW = HardwareInput,
        InputChannel = HardwareInput,
        ip = Network,
        Framebuffer = FrameBuffer,
        Effects_Level = VirtualInput,
        Switcher_ddr_switcher_column = RawDdr,
        Custom_ddr_switcher_column = 0x10000,
        // The names the ISO monitors part uses: a camera, source or input is a hardware input, an
        // M/E or simulated input a virtual input, a video column a physical DDR; after-M/E and
        // follow columns are previews, a color picker a frame buffer; generic is other; no column
        // is an EDL or GPI yet.
        Camera = HardwareInput,
        Input = VirtualInput, // not a hardware input: an "Input" column is an M/E (MePane counts its V1..V8 tabs by it)
        Source = HardwareInput,
        InputIsland = PhysicalInput,
        Me = VirtualInput,
        MeInput = VirtualInput,
        SimulatedInput = VirtualInput,
        Ddr = DDR,
        DDRInput = DDR,
        Video = PhysicalDdr,
        NetworkInput = Network,
        FrameBufferInput = FrameBuffer,
        ColorPicker = FrameBuffer,
        AfterME = Previews,
        Follow = Previews,
        Generic = Other,
        EDL = 0x20000,
        Gpi = 0x40000,
        // The names the main module (026) uses: a hardware, digital, live, source or switcher input and a camera
        // feed are hardware inputs; a virtual column, M/E, mix effect or effect a virtual input; an NDI or net input
        // or source a network input; frame and 10-bit frame buffers a frame buffer; a player, media and 10-bit DDR a DDR.
        Hardware = HardwareInput,
        Digital = HardwareInput,
        LIVE_INPUT = HardwareInput,
        INPUT = HardwareInput,
        SOURCE = HardwareInput,
        SWITCHER_INPUT = HardwareInput,
        camerafeed = HardwareInput,
        Virtual = VirtualInput,
        ME = VirtualInput,
        MixEffect = VirtualInput,
        Effect = VirtualInput,
        NDI = Network,
        NetInput = Network,
        NetSource = Network,
        Frame = FrameBuffer,
        FB_10bit = FrameBuffer,
        Player = DDR,
        Media = DDR,
        DDR_10bit = DDR,
        BLACK = Black,
        // More of 026's names. Hardware inputs: the main switcher's inputs (SDI audio manager), an
        // "Inputs" source category (the category the ISO config panel lists), a column whose preview
        // goes out as a tee input. The raw DDR columns are the A/B sources of a DDR column (hot
        // spots). DDR and physical DDR columns are the media players; a physical DDR opens the
        // input config panel as a DDR. Buffers are frame
        // buffers; net inputs served by the local net server are network inputs. Output config
        // sources: disk recorders are DDRs, remote graphics M/Es (their "v" id takes the clean feed),
        // graphics frame buffers. The main window's source categories key Aux and Virtual apart: Virtual is
        // the M/Es (as auto-play and the output menus read it), so Aux is the one type left, the frame buffers.
        ME_INPUTS = HardwareInput,
        Program = HardwareInput,
        PvwOnly = HardwareInput,
        AUX = RawDdr,
        DDRSourceA = DDR,
        Special1 = DDR,
        Special2 = PhysicalDdr,
        OUTPUT_SWITCHER = PhysicalDdr,
        Aux = FrameBuffer,
        BlackGarden = Other,
        Buffers = FrameBuffer,
        FileServer = Network,
        DiskRecorder = DDR,
        RemoteGraphics = VirtualInput,
        Graphics = FrameBuffer,
        // 026's names with no column of their own yet, each its own bit: stills and uncompressed
        // DDRs (ISO still monitors), program-only sources (program out tee input), output slots
        // (scheduler outputs), unused columns, remote streaming and streaming recorder sources.
        STILLS = 0x80000,
        DDR_UC = 0x100000,
        PgmOnly = 0x200000,
        DM_OUTPUT_SLOT = 0x400000,
        NotInUse = 0x800000,
        RemoteStreaming = 0x1000000,
        StreamingRecorder = 0x2000000,
        // The Gemini surface's tables (026 GeminiOutCrosspoint): program/preview columns "and the like" are the
        // previews (a column has one type, so PGMPRV | Like must be one); the mixes from a bank are the M/Es;
        // "BaM" (backgrounds and mattes) are the frame buffers, listed before Black as the switcher row does.
        PGMPRV = Previews,
        Like = Previews,
        MixFromBank = VirtualInput,
        MixBaM = FrameBuffer
    }
}
