namespace FrameWork.Versions.Base.CLR
{
    /// <summary>
    /// Empty marker type with no members; nothing here to configure.
    /// </summary>
    public class PluginFeature
    {
    }
}
