using System;

namespace Components.UI.Switcher
{
    public class GeminiEventArgs : EventArgs
    {
        /// <summary>
        /// Only two states; None means no connection.
        /// </summary>
        public enum Geminis
        {
            None,
            Connected,
            // Names 026's surface delegates use for the same two states.
            IS_CONNECTED = Connected, gemini = Connected, IS_NOT_CONNECTED = None,
        }
        public readonly Geminis GeminiConnected;

        public GeminiEventArgs(Geminis g)
        {
            GeminiConnected = g;
        }
    }
}
