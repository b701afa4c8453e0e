/*
 * Two horizontal orientations for a preview window: normal or flipped.
 */
namespace Modules2.Replay.WPF
{
    public enum PreviewWindowHorizontalOrientation
    {
        Normal,
        Flipped
    }
}
