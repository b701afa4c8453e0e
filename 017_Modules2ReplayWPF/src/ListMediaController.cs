/*
 * Keeps a media catalog Session for one Show and sends its text form to another communications
 * server. Init builds the full catalog and registers a server under the receive name.
 * ClipListChanged recatalogs one cliplist and resends the whole catalog. A "refresh" message
 * resends the current catalog through the application dispatcher.
 */
using System;
using FrameWork.Communication3.CLR;
using System.Xml.Linq;
using Modules2.ListMedia;
using Components.UI.Config.Config2;
using System.Windows;

namespace Modules2.Replay.WPF
{
	public class ListMediaController : CommunicationsServerInterface
	{
        private Session m_mediaLister;

        string m_receiveServerName;
        string m_sendToServerName;


        App m_app;
        Server    m_svr;

        public ListMediaController(string receiveServerName, string sendToServerName)
        {
            m_receiveServerName = receiveServerName;
            m_sendToServerName = sendToServerName;
        }

		/// <summary>
		/// Once a catalog exists, later calls are ignored, even with a different show.
		/// </summary>
		public void Init(Show show )
		{
            if (show == null)
            {
                return;
            }

			if(m_mediaLister != null)
			{
				return;
			}

			m_mediaLister = new Session(show);
			m_mediaLister.CatalogAllCliplists();

            init();
        }

		public void ClipListChanged(string id, XElement elt)
		{
			// Changes that arrive before Init has built a catalog are dropped.
			if(m_mediaLister == null)
				return;

			m_mediaLister.CatalogCliplist(id, elt);
			transmit_xml(m_mediaLister.ToString());
		}


		private void init()
		{
            if (m_svr == null)
            {
                m_app = Application.Current as App;
                m_svr = new Server(m_receiveServerName, this);
            }
        }

		private void transmit_xml(string xml)
		{
			Xml msg = new Xml(xml);
			msg.Send(m_sendToServerName);
		}

		public override void ProcessXml(Xml msg)
		{
			// Pass the current state items along
            XElement requestEl = XElement.Parse(msg.GetDataString());
			// Messages other than "refresh" are ignored.
			if("refresh" == requestEl.Name)
			{
                // The send is queued on the application dispatcher rather than run inside the
                // message handler.
                m_app.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate {
				    transmit_xml(m_mediaLister.ToString());
                });
			}
		}
	}
}
