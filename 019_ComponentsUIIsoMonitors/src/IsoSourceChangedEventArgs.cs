using System;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// encapsulates event args for notifying interested parties
    /// that the iso monitor has changed source
    /// </summary>
    public class IsoSourceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// switcherIO Name of the source
        /// </summary>
        public string SourceInternalName {get; set;}
        
        /// <summary>
        /// Stores the switcherIO name of the new source exactly as passed in; null is not rejected.
        /// </summary>
        public IsoSourceChangedEventArgs(string newSource)
        {
            SourceInternalName = newSource;
        }
    }
}
