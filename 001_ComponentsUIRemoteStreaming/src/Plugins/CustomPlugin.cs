/*
 * Plugin that overrides only the display name, permission for multi-channel selections, a fixed
 * identifier and a selectable item collection; all other behavior comes from Plugin.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

#endregion

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// Custom
    /// </summary>
    public sealed class CustomPlugin : Plugin
    {
        #region Public Properties

        public override string Name
        {
            get
            {
                return "Custom";
            }
        }

        public override bool AllowMultiChannelSelections
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A new Guid is built from one constant on each call, so all returned values compare
        /// equal.
        /// </summary>
        public override Guid Identifier
        {
            get
            {
                return new Guid("2E8DCDD2-8CEF-4440-BF7A-7D317F9DE4D2");
            }
        }

        public override ObservableCollection<SelectableItem> SelectableItemCollection
        {
            get; protected set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The collection starts empty, and nothing in this class adds to it.
        /// </summary>
        public CustomPlugin()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }

        #endregion
    }
}
