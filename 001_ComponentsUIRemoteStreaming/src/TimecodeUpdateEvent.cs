/*
 * Declares a void delegate type that passes one StreamingTimecode to its handlers.
 */
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming
{
    public delegate void TimecodeUpdateEvent(StreamingTimecode timecode);
}
