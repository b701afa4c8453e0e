using System;
using System.Windows.Controls;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Exposes read-only and read-write properties on TBars
    /// </summary>
    public interface ITBar
    {
        /// <summary>
        /// Event that is fired when take is pushed
        /// </summary>
        event EventHandler<TBarEventArgs> TakePushed;
        /// <summary>
        /// Event that is fired when auto take is pushed
        /// </summary>
        event EventHandler<TBarEventArgs> AutoTakePushed;
        /// <summary>
        /// Event that is fired when the TBars position changes
        /// </summary>
        event EventHandler<PositionChangedEventArgs> PositionChanged;
        /// <summary>
        /// Event fired when a rehearsal is stopped
        /// </summary>
        event EventHandler RehearsalStopped;
        /// <summary>
        /// Gets or sets whether the TBar has taken
        /// </summary>
        bool HasTaken { get; set; }
        /// <summary>
        /// Gets or sets whether the TBar is currently animating
        /// </summary>
        bool IsTaking { get; set; }
        /// <summary>
        /// Gets or sets the directionality of the TBar (reverse or forward)
        /// </summary>
        bool IsReverse { get; set; }
        /// <summary>
        /// Gets or sets the position of the handle along the TBar
        /// </summary>
        double Position { get; set; }
    }
}
