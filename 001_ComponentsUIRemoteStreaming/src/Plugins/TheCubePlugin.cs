/*
 * An autoconfigure plugin defined only by a display name, a fixed identifier and an
 * auto-configuration URL; AutoconfigurePlugin supplies everything else.
 */
namespace Components.UI.RemoteStreaming.Plugins
{
using System;

public sealed class TheCubePlugin : AutoconfigurePlugin
  {

    #region Plugin Properties

    public override string Name => "The Cube";
    public override Guid Identifier => new Guid("A0B74224-8018-4EC6-BFCB-86E8BCD3E473");
    public override string AutoConfigURL => "http://thecube.com/streaming/ixtezo";

    #endregion

  }
}
