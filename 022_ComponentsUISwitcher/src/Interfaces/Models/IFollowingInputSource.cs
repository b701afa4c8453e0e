namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Represnets an input source that is followed by another input source.
    /// </summary>
    public interface IFollowingInputSource : IInputSource
    {
        /// <summary>
        /// Detaches all attached input sources
        /// </summary>
        void DetachAll();
    }
}
