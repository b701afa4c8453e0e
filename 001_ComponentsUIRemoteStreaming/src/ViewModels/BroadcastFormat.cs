/*
 * Each member occupies its own bit (1, 2, 4, 8), and no member has the value zero.
 */
namespace Components.UI.RemoteStreaming.ViewModels
{
    public enum BroadcastFormat
    {
        NTSC = 1,
        NTSCJ = 2,
        PAL = 4,
        Custom = 8,
    }
}
