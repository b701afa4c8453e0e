namespace Components.UI.Config
{
    /// <summary>
    /// Other names that callers give the filter types. They are not enum members: a value with
    /// several names prints any one of them, and the file browsers match a filter by its name.
    /// </summary>
    public static class ExtensionHandlerAliases
    {
        extension(ExtensionHandler.FilterType)
        {
            // The replay program's name for a file it sends on as a still.
            public static ExtensionHandler.FilterType e_media => ExtensionHandler.FilterType.Stills;
        }
    }
}
