using System;
using System.Collections.ObjectModel;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// Wowza Streaming Cloud: the stream goes to the primary URL and stream name that the cloud's live stream page gives.
    /// </summary>
    public sealed class WowzaCloud : Plugin
    {
        public override string Name { get { return "Wowza Streaming Cloud"; } }

        public override bool AllowMultiChannelSelections { get { return false; } }

        public override Guid Identifier { get { return new Guid("1F4B8E62-93C7-4D0B-A6E5-7B2C9D3F0E22"); } }

        public override ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        public WowzaCloud()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }
    }
}
