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
        }
        public readonly Geminis GeminiConnected;

        public GeminiEventArgs(Geminis g)
        {
            GeminiConnected = g;
        }
    }
}
