namespace Components.UI.Ext
{
    /// <summary>
    /// Identifies which add action was clicked. It is stored in MenuItem.Tag and copied into
    /// ComboActionEventArgs.
    /// </summary>
    public enum ComboAction : int
    {
        AddMedia,
        AddIpCamera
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
        None
    }



}
