/*
 * Declares a void delegate type that passes one StreamingProfile to its handlers.
 */
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming
{
    public delegate void StreamProfileConfigurationEvent(StreamingProfile profile);
}
