namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Represents any source that can be linked with a following source.
    /// </summary>
    public interface IInputSource
    {
        /// <summary>
        /// The title that identifies this source.
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Links a following source to this one; ReleaseInputSource removes the link.
        /// </summary>
        void AttachInputSource(IInputSource followingInputSource);
        void ReleaseInputSource(IInputSource followingInputSource);
    }
}
