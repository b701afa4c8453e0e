using System;
using System.Collections.ObjectModel;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// UStream: the stream goes to the RTMP URL and stream key of the channel, entered in the preset.
    /// </summary>
    public sealed class UStreamPlugin : Plugin
    {
        public override string Name { get { return "UStream"; } }

        public override bool AllowMultiChannelSelections { get { return false; } }

        public override Guid Identifier { get { return new Guid("9A2E5C71-0D4B-4E8F-B3A6-5C1F7E9D2B33"); } }

        public override ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        public UStreamPlugin()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }
    }
}
