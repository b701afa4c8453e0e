using System;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Event args describing transition changes
    /// </summary>
    public class TransitionChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the TransitionChangeEventArgs class
        /// </summary>
        /// <param name="transition">Transition object that is changing</param>
        /// <param name="model">(Optional) Model that is the origin of the change</param>
        public TransitionChangeEventArgs(ITransition transition, object model)
        {
            // The origin model is kept only when a transition is present; with a null transition,
            // Model stays null.
            if (transition != null)
                Model = model;
            // The transition is stored even when null, so handlers must check it before reading
            // Model.
            Transition = transition;
        }
        /// <summary>
        /// Model that is changing the transition
        /// </summary>
        public object Model { get; private set; }
        /// <summary>
        /// Transition that is changing
        /// </summary>
        public ITransition Transition { get; private set; }
    }
}
