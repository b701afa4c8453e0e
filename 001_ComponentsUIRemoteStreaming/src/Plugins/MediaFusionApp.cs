/*
 * Automatically configured streaming target that supplies only a display name, a fixed identifier
 * and its configuration address.
 */
using System;

namespace Components.UI.RemoteStreaming.Plugins
{
	public sealed class MediaFusionApp : AutoconfigurePlugin
	{
		public override string Name
		{
			get { return "Media Fusion"; }
		}

		public override Guid Identifier
		{
			get { return new Guid("96AEE389-E553-44F7-A84B-2C9323971895"); }
		}

		public override string AutoConfigURL
		{
			get { return "http://mediafusionapp.com"; }
		}
    }
}
