/*
 * GPU codec choices; a default-initialized value is H264High, the first member.
 */
namespace Components.UI.Record.Models
{
    public enum GPUCodecEnum
    {
        H264High,
        H264Main,
        H264Base,
        HEVCMain
    }
}
