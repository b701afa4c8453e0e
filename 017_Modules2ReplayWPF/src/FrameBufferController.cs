/*
 * Receives XML messages from an XmlCommunicationServer and turns "filewatcher" messages into frame
 * buffer updates. A status containing "loading" goes to FrameBuffers.UpdateInput, and any other
 * status, or none, goes to InputLoaded. Both calls take the numeric input attribute as the buffer
 * index.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using Components.UI.Shortcuts;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Config;


namespace Modules2.Replay.WPF
{
	public class FrameBufferController : IXmlMessageReceiver
	{
		#region Constructors

		public FrameBufferController(FrameBuffers frameBuffers, string xmlServerName)
		{
			m_App = Application.Current as App;
			m_FrameBuffers = frameBuffers;
			m_XmlServer = new XmlCommunicationServer(this, xmlServerName, false);
		}

		#endregion Constructors

		#region Public Functions

		/// <summary>
		/// Parsing happens on the calling thread, and only the FrameBuffers call is queued onto the
		/// application dispatcher. Messages with another root name, no input attribute or a
		/// non-numeric input are ignored.
		/// </summary>
		public void ReceiveXml(XElement xml)
		{
			if (xml.Name != "filewatcher") return;

			if (xml.Attribute("input") != null)
			{
				int index = -1;
				string filename = (string)xml.Attribute("filename");
				bool isLoading = false;
				if (xml.Attribute("status") != null && !string.IsNullOrEmpty(xml.Attribute("status").Value))
				{
					isLoading = (xml.Attribute("status").Value.ToLower().Contains("loading"));
				}

				if (Int32.TryParse(xml.Attribute("input").Value, out index))
				{
					m_App.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
					{
						if (isLoading)
							m_FrameBuffers.UpdateInput(index, filename);
						else		 
							m_FrameBuffers.InputLoaded(index, filename);
					}));
				}
			}
		}

		#endregion Public Functions
	
		#region Private Members

		private readonly App m_App;

		private XmlCommunicationServer m_XmlServer;

		private FrameBuffers m_FrameBuffers;
		#endregion Private Members 
	}
}
