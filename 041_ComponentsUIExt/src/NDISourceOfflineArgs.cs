using System;

namespace Components.UI.Ext
{
    /// <summary>
    /// EventArgs subclass used for specifying the control of a NDI Source that has just gone offline (for example).
    /// </summary>
    public class NDISourceOfflineArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public FrameWork.Data.RemoteSource.identify_sources.Types.source_type Source { get; set; }
    }
}
