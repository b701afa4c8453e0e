/*
 * Declares a parameterless void delegate type for change-notification subscribers.
 */
namespace Components.UI.RemoteStreaming
{
    public delegate void BroadcastFormatChangedEvent();
}
