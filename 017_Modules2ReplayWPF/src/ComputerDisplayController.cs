/*
 * Turns one numbered computer display on or off by sending XML messages through an
 * XmlCommunicationServer, and resends the current state whenever the display sends a refresh
 * message.
 */
using System.Xml.Linq;
using Framework.Communication;

using Modules2.CameraSync.WPF.Template;

namespace Modules2.Replay.WPF
{
	public class ComputerDisplayController : IXmlMessageReceiver
	{
		private readonly int m_display_idx;
		private readonly string m_display_name;
		public int DisplayIndex
		{
			get { return m_display_idx; }
		}

        public bool IsEnabled { get; set; } //Set with EnableDisplay

		private readonly XmlCommunicationServer m_XmlServer;

		public ComputerDisplayController(int display_index, string display_name, string my_name)
		{
			m_display_idx = display_index;

            if (!string.IsNullOrEmpty(display_name))
            {
                m_display_name = display_name;
            }
            else
            {
                // Default addresses follow "display|N:command" for the display and
                // "display|N:response" for this side, so index 2 gives "display|2:command".
                m_display_name = string.Format("display|{0}:command", display_index);
            }


            if (string.IsNullOrEmpty(my_name))
            {
                my_name = string.Format("display|{0}:response", display_index);
            }


		    m_XmlServer = new XmlCommunicationServer(this, my_name, false);
		}

		public void EnableDisplay(bool enabled)
		{
			IsEnabled = enabled;
			// Sends <display enabled="true" /> or <display enabled="false" /> to the display's
			// name.
			m_XmlServer.Send(m_display_name, false, string.Format("<display enabled=\"{0}\" />", enabled ? "true" : "false"));
		}

		void IXmlMessageReceiver.ReceiveXml(XElement xml)
		{
			// Any other message is ignored. A refresh replays the last IsEnabled value, which is
			// false until EnableDisplay or the setter changes it.
			if (xml.Name == "refresh")
			{
				EnableDisplay(IsEnabled);
			}
		}

	}
}
