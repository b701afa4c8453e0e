using System;
using System.Collections.ObjectModel;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// A Wowza Streaming Engine server: the stream goes to the application URL and stream name entered in the preset.
    /// </summary>
    public sealed class WowzaEngine : Plugin
    {
        public override string Name { get { return "Wowza Streaming Engine"; } }

        public override bool AllowMultiChannelSelections { get { return false; } }

        public override Guid Identifier { get { return new Guid("6C1D3E0A-5B7F-4F3A-9E21-0C8D4B2A7F11"); } }

        public override ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        public WowzaEngine()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }
    }
}
