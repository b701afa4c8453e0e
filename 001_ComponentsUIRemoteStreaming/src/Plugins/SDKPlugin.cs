/*
 * Abstract base that marks every derived plugin as an SDK plugin.
 */
namespace Components.UI.RemoteStreaming.Plugins
{
using Components.UI.RemoteStreaming.ViewModels;

public abstract class SDKPlugin : Plugin
  {
    public override bool IsSDKPlugin => true;
  }
}
