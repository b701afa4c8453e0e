using System;
using Components.UI.Switcher.Interfaces.Views;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Event args describing changes to an <see cref="IPositioning" />
    /// </summary>
    public class PositioningChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the <see cref="PositioningChangedEventArgs"/> class
        /// </summary>
        /// <param name="changeType">Type of positioning change that occurred</param>
        /// <param name="positioning">Positioning requesting a change</param>
        /// <param name="view">(Optional) View attempting to change the positioning</param>
        public PositioningChangedEventArgs(PositioningChangeType changeType, IPositioning positioning, object view)
        {
            // The view is kept only when a positioning is given; with a null positioning, View
            // stays null whatever was passed.
            if (positioning != null)
                View = view;
            // Positioning and ChangeType are stored in every case, so handlers should check
            // Positioning for null before using View.
            Positioning = positioning;
            ChangeType = changeType;
        }
        /// <summary>
        /// View that is trying to change the positioning
        /// </summary>
        public object View { get; private set; }
        /// <summary>
        /// Positioning object that is changing
        /// </summary>
        public IPositioning Positioning { get; private set; }
        /// <summary>
        /// Type of positioning change that has occurred
        /// </summary>
        public PositioningChangeType ChangeType { get; private set; }
    }
}
