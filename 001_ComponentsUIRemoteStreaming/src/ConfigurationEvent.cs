/*
 * Declares a void delegate type that hands one StreamConnectionPreset to its handlers.
 */
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming
{
    public delegate void ConnectionConfigurationEvent(StreamConnectionPreset preset);
}
