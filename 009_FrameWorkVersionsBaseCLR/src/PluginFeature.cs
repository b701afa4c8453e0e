namespace FrameWork.Versions.Base.CLR
{
    /// <summary>
    /// A feature licensed apart from the product (its members in PluginFeature.Licence.cs).
    /// </summary>
    public partial class PluginFeature
    {
    }
}
