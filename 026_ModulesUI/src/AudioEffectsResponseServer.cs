/*
 * Listens on a communications server named by the caller and, for a message whose root element is
 * named refresh, asks the switcher view model to refresh its effect audio.
 */
using System;
using System.Xml.Linq;
using FrameWork.Communication3.CLR;

namespace Modules.UI
{
    public class AudioEffectsResponseServer : CommunicationsServerInterface
    {
        private Server m_server = null;

        public AudioEffectsResponseServer(String responseName)
        {
            m_server = new Server(responseName, this);
        }

        public override void ProcessXml(Xml p_msg)
        {
            XElement x = XElement.Parse(p_msg.GetDataString());

            // The name test ignores letter case, and any other root name is ignored.
            if (String.Equals(x.Name.ToString(), "refresh", StringComparison.OrdinalIgnoreCase))
            {
                Components.UI.Switcher.SwitcherViewModel.RefreshEffectAudio();
            }
        }
    }
}
