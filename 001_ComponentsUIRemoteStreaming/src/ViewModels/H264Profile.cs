/*
 * Lists three H.264 profiles, Baseline, Main and High, with the implicit values 0 to 2.
 */
namespace Components.UI.RemoteStreaming.ViewModels
{
    public enum H264Profile
    {
        Baseline,
        Main,
        High,
    }
}
