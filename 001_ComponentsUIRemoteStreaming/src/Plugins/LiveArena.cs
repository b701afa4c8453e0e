/*
 * Automatically configured streaming target that supplies a display name, a fixed identifier and
 * the configuration address.
 */
using System;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    public sealed class LiveArena : AutoconfigurePlugin
    {
        public override string Name
        {
            get { return "LiveArena"; }
        }

        public override Guid Identifier
        {
			get { return new Guid("9BC21B18-7B5B-474F-A0E0-339E80A6262A"); }
        }

        public override string AutoConfigURL
        {
            get { return "https://ixtezo.bcapi.livearena.com"; }
        }

        public override string GenerateStreamIDArgs(StreamConnectionPreset preset, StreamingProfile encoderProfile)
        {
            // Adds the encoder bitrates as a query, e.g. 2500 and 128 give
            // ?videodatarate=2500&audiodatarate=128.
            return string.Format("?videodatarate={0}&audiodatarate={1}", encoderProfile.VideoBitrate, encoderProfile.AudioBitrate);
        }
    }
}
