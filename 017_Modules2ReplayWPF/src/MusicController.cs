/*
 * Asks the application's file importer, over an XML message channel, to read music files, then
 * applies each reply to the matching entries of the shared imported-files collection. Each
 * instance registers its own server name so replies reach the right controller. Replies are
 * handled on the application dispatcher, where successful files get a duration and are marked
 * imported, and failed ones produce a user notification.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
	public class MusicController : IXmlMessageReceiver
	{
		private readonly App m_App;
		private XmlCommunicationServer m_XmlServer;
		private ObservableCollection<MusicFileModel> m_ImportedFiles;

		private static int InstanceNum = 0;
		private static readonly string XmlServerNameFormat = "UI|local|import_music|{0}:command";

		//---------------------------------------------------------------------
		public MusicController(ObservableCollection<MusicFileModel> importedFiles)
		{
			// A static counter gives each instance a distinct name, e.g. the second gets
			// "UI|local|import_music|2:command".
			InstanceNum++;
			m_App = System.Windows.Application.Current as App;

			string name = String.Format(XmlServerNameFormat, InstanceNum);

			m_XmlServer = new XmlCommunicationServer(this, name, true);
			m_ImportedFiles = importedFiles;
		}

		//---------------------------------------------------------------------
		public void Import(params string[] paths)
		{
			// Nothing is sent without an application object or at least one path.
			if (m_App == null || paths == null || paths.Length == 0)
				return; // Uh oh?

			// response_name tells the importer which server to send its reply to.
			XElement xml = new XElement("load_clips_list", new XAttribute("response_name", m_XmlServer.Name));

			foreach (string path in paths)
				xml.Add(new XElement("clip", new XAttribute("path", path)));

			m_XmlServer.Send(m_App.FileImporterServerName, true, xml);
		}

		//---------------------------------------------------------------------
		void IXmlMessageReceiver.ReceiveXml(XElement xml)
		{
			// Queued asynchronously onto the UI dispatcher, so collection and model updates run on
			// the UI thread.
			m_App.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
				{
					foreach (var child in xml.Elements())
					{
						string path = (string)child.Attribute("path");

						// Anything other than exactly "true", including a missing attribute,
						// counts as success.
						if ((string)child.Attribute("error") != "true")
						{
							double duration = (double?)child.Attribute("duration") ?? 0.0;

							// Every entry whose path matches case-insensitively is updated,
							// including duplicates; setting Imported also refreshes its timestamp.
							foreach (var file in m_ImportedFiles)
							{
								if (file.Path.Equals(path, StringComparison.OrdinalIgnoreCase))
								{
									file.Duration = duration;
									file.Imported = true;
								}
							}
						}
						else
						{
							string fileName = Path.GetFileName(path);
							NotificationSystem.Instance.AddMessage("Could not read " + fileName, PriorityLevel.Notify);
						}
					}
				}));
		}
	}
}
