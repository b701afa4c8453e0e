/*
 * Immutable result of an authentication attempt: a message plus a success flag that is true unless
 * the caller passes false.
 */
namespace Components.UI.RemoteStreaming.ViewModels
{
    public sealed class AuthenticationResultArgs
    {
        public bool IsSuccessful { get; private set; }
        public string Message { get; private set; }

        public AuthenticationResultArgs(string message, bool isSuccessful = true)
        {
            Message = message;
            IsSuccessful = isSuccessful;
        }
    }
}
