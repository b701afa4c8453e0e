namespace Components.UI.Ext
{
    /// <summary>
    /// Identifies which add action was clicked. It is stored in MenuItem.Tag and copied into
    /// ComboActionEventArgs.
    /// </summary>
    public enum ComboAction : int
    {
        AddMedia,
        AddIpCamera,
        // Opens the NDI source manager (remote capture's and the ISO monitors' source menus).
        OPEN_SOURCE_MANAGER,
        ProcessNDISources = OPEN_SOURCE_MANAGER,
        // Remote capture's names: browsing for a clip or still adds media; the actions it supports
        // are gated by the media-playback and IP-camera features.
        BROWSE_IMG = AddMedia,
        PlayPause = AddMedia,
        TitansPan = AddIpCamera
    }



    /// <summary>
    /// Format family of a source. None is the last member, so its value is not zero.
    /// </summary>
    public enum ComboFormatType : int
    {
        ExtFormatType,
        HWFormatType,
        NDIType,
        MediaType,
        None,
        // Remote capture's icon names: crystal for an external input, heart for NDI hardware,
        // diamond for other NDI sources, media for a file, disabled for none.
        Crystal = ExtFormatType,
        Heart = HWFormatType,
        Diamond = NDIType,
        Media = MediaType,
        Disabled = None,
        // The main program's names, in the same order.
        NetworkToSwitcher = ExtFormatType,
        SwitcherToProgram = HWFormatType,
        InternalToSwitcher = NDIType,
        TSlate = MediaType,
        Null = None
    }



}
