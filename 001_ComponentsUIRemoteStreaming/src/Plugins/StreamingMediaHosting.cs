/*
 * Defines an autoconfigure streaming plugin that supplies only a display name, a fixed identifier
 * and an auto-configuration URL; everything else is inherited from AutoconfigurePlugin.
 */
namespace Components.UI.RemoteStreaming.Plugins
{
  using System;

  public sealed class StreamingMediaHosting : AutoconfigurePlugin
  {

    #region Plugin Properties

    public override string Name => "Streaming Media Hosting";
    public override Guid Identifier => new Guid("05D51D15-0D82-4AFA-86D8-38DBD8A6CACC");
    public override string AutoConfigURL => "http://mediaplatform.streamingmediahosting.com";

    #endregion

  }
}
