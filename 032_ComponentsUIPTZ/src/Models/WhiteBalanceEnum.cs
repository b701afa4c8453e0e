/*
 * White balance modes: automatic, indoor or outdoor presets, or manual.
 */
namespace Components.UI.PTZ.Models
{
    public enum WhiteBalanceEnum
    {
        Auto,
        Indoor,
        Outdoor,
        Manual
    }
}
