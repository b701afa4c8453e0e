using System;

namespace Components.UI.Ext
{
    /// <summary>
    /// EventArgs subclass used for specifying the control of a NDI Source that has just appeared on the network (for example).
    /// </summary>
    public class NDISourceAppearedArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NDISourceAppearedArgs" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="source">The source.</param>
        public NDISourceAppearedArgs(string name, NDISourceModel source)
        {
            // The name is passed separately from the source, so it is stored as given and not read
            // from the model.
            Name = name;
            // The model instance is kept by reference, so handlers receive the same object the
            // caller built.
            Source = source;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>Models the sources.</value>
        public NDISourceModel Source { get; private set; }
    }
}
