using System;
using System.Collections.ObjectModel;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// YouTube Live: the stream goes to the ingest URL and stream key entered in the preset.
    /// </summary>
    public sealed class YoutubePlugin : Plugin
    {
        public override string Name { get { return "YouTube"; } }

        public override bool AllowMultiChannelSelections { get { return false; } }

        public override Guid Identifier { get { return new Guid("3E7A1B94-6F2C-4A5D-8B0E-9D4C2F6A1E44"); } }

        public override ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        public YoutubePlugin()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }

        /// <summary>
        /// The service's sign-in can't be reached from here: every sign-in is refused, and the
        /// stream goes to the URL and stream key entered in the preset.
        /// </summary>
        public override void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            if (callback != null)
                callback(this, new AuthenticationResultArgs(string.Format("Sign-in to {0} is not available.", Name), false));
        }
    }
}
