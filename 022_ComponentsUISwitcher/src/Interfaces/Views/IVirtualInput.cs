using Components.UI.Switcher.Interfaces.Models;
using System;

namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// One virtual input, which groups several input sources. ActiveInputSources is the subset
    /// currently in use, while InputSources lists every source. VirtualInputsContainer is settable
    /// so the parent can attach itself after creation.
    /// </summary>
    public interface IVirtualInput
    {
        /// <summary>
        /// Gets or sets the parent container
        /// </summary>
        IVirtualInputsContainer VirtualInputsContainer { get; set; }
        /// <summary>
        /// Gets the switcher name
        /// </summary>
        String SwitcherName { get; }
        /// <summary>
        /// Returns the title
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Returns the current active input sources
        /// </summary>
        IInputSource[] ActiveInputSources { get; }
        /// <summary>
        /// Returns all input sources
        /// </summary>
        IInputSource[] InputSources { get; }
    }
}
