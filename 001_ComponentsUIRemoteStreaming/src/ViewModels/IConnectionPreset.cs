/*
 * Declares a delegate type that passes a sender and an AuthenticationResultArgs result to its
 * handlers.
 */
namespace Components.UI.RemoteStreaming.ViewModels
{
    public delegate void AuthenticationResultEvent(object sender, AuthenticationResultArgs result);
}
