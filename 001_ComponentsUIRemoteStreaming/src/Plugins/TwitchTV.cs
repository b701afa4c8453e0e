using System;
using System.Collections.ObjectModel;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// Twitch: the stream goes to the ingest server URL and stream key entered in the preset.
    /// </summary>
    public sealed class TwitchTV : Plugin
    {
        public override string Name { get { return "Twitch"; } }

        public override bool AllowMultiChannelSelections { get { return false; } }

        public override Guid Identifier { get { return new Guid("B5D2F803-4C9E-47A1-9F6B-2E8A0C5D3F55"); } }

        public override ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        public TwitchTV()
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
