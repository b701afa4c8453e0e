using System;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Provides an observable model for transition data
    /// </summary>
    public interface ITransition
    {
        /// <summary>
        /// Event fired whenever the transition has changed
        /// </summary>
        event EventHandler<TransitionChangeEventArgs> Changed;
        /// <summary>
        /// Gets the path to the current transition effect. Read only.
        /// </summary>
        string EffectPath { get; }
        /// <summary>
        /// The audio paths for forward and reverse playing of the transition.
        /// </summary>
        string AudioPathFwd { get; }
        string AudioPathRev { get; }
        /// <summary>
        /// Gets or sets duration of the transition
        /// </summary>
        double Duration { get; set; }
        /// <summary>
        /// Gets speed of the transition. Read only.
        /// </summary>
        double Speed { get; }
        /// <summary>
        /// Gets or sets the source index for a transition
        /// </summary>
        int SourceIndex { get; set; }
        /// <summary>
        /// Gets the source name for a transition
        /// </summary>
        string SourceName { get; }
        /// <summary>
        /// Gets or sets reverse state of the transition
        /// </summary>
        bool Reverse { get; set; }
        /// <summary>
        /// Gets or sets ping-pong state of the transition
        /// </summary>
        bool PingPong { get; set; }
        /// <summary>
        /// Gets or sets whether the transition for a matching switcher source is loading
        /// </summary>
        bool IsLoading { get; set; }
    }
}
