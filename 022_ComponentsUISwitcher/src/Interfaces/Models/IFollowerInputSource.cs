using System;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Represents an input source that follows another input source. This attaches to and releases from an input source
    /// </summary>
    public interface IFollowerInputSource : IInputSource
    {
        /// <summary>
        /// Event that is fired when this Follower is locked to a new input source
        /// </summary>
        event EventHandler Locked;
        /// <summary>
        /// Event that is fired when this Follower releases its locked input source
        /// </summary>
        event EventHandler Released;
        /// <summary>
        /// Detaches the Follower from its input source
        /// </summary>
        void Detach();
    }
}
