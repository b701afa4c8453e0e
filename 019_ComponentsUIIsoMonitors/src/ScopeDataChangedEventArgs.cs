using System;
using System.Windows.Media;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// encapsulates event args for notifying interested parties
    /// that the scope data has changed somehow
    /// </summary>
    public class ScopeDataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// indicates whether the scope is monochrome on not
        /// </summary>
        public bool IsMonochrome { get; set; }
        /// <summary>
        /// the color of the graticule inside the scope
        /// </summary>
        public Color Col { get; set; }
        
        /// <summary>
        /// Takes the monochrome flag and the graticule colour together, so one event carries the
        /// whole scope change.
        /// </summary>
        public ScopeDataChangedEventArgs(bool isMonochrome, Color col)
        {
            IsMonochrome = isMonochrome;
            Col = col;
        }
    }
}
