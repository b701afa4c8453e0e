/*
 * States of a transcoding job; a default-initialized value is Waiting, the first member.
 */
namespace Components.UI.Record.Transcoding
{
    public enum TranscodingState
    {
        Waiting,
        Processing,
        Canceled,
        Completed
    }
}
