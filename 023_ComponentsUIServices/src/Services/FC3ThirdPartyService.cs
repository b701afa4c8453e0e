/*
 * Delivers XML notifications about recordings and captures to external clients that register over
 * a communications server channel. Clients send add_client, change_client or remove_client
 * messages, which ProcessXml turns into entries in a name-keyed dictionary of subscription flags
 * parsed from a pipe-separated event list. Each Notify method builds an event element, and Send
 * delivers it to every client whose matching flag is set, unregistering any client whose delivery
 * returns false. The dictionary is locked for registry changes, and each client object is locked
 * while its flags are rewritten or a message is sent to it.
 */
using Components.UI.Services.Interfaces.Services;
using FrameWork.Communication3.CLR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Components.UI.Services.Services
{
	public class FC3ThirdPartyService : CommunicationsServerInterface, IFC3ThirdParty
	{
		private Server _server;
		/// <summary>
		/// Keyed by the name the client registered with, which is also the target passed to
		/// Xml.Send; guarded by locking the dictionary itself.
		/// </summary>
		private readonly Dictionary<string, FC3ThirdPartyClient> _clients;

		/// <summary>
		/// One client's subscriptions; ExtractEvents always resets all three flags together before
		/// setting the listed ones.
		/// </summary>
		private class FC3ThirdPartyClient
		{
			public FC3ThirdPartyClient(string name)
			{
				Name = name;
			}

			public string Name { get; private set; }
			public bool RecordStart { get; set; }
			public bool RecordFinish { get; set; }
			public bool CaptureFinish { get; set; }
		}

		public FC3ThirdPartyService()
		{
			// Passing this makes the instance the receiver for the channel's messages, which
			// arrive in ProcessXml.
			_server = new Server("UI|FC3ThirdParty|command", this, true);
			_clients = new Dictionary<string, FC3ThirdPartyClient>();
		}

		public void NotifyRecordStarted(int recordModuleIndex, string videoFilePath, string audioFilePath)
		{
			var xe = new XElement("event",
				new XAttribute("name", "record_start"),
				new XAttribute("record_module_index", recordModuleIndex),
				new XAttribute("video_file_path", videoFilePath),
				new XAttribute("audio_file_path", audioFilePath));
			// The selector limits delivery to clients subscribed to record_start.
			Send(xe.ToString(),
				x => x.RecordStart);
		}

		public void NotifyRecordFinished(int recordModuleIndex, string videoFilePath, string audioFilePath)
		{
			var xe = new XElement("event",
				new XAttribute("name", "record_finish"),
				new XAttribute("record_module_index", recordModuleIndex),
				new XAttribute("video_file_path", videoFilePath),
				new XAttribute("audio_file_path", audioFilePath));
			Send(xe.ToString(),
				x => x.RecordFinish);
		}

		public void NotifyCaptureFinished(string path)
		{
			var xe = new XElement("event",
				new XAttribute("name", "capture_finish"),
				new XAttribute("path", path));
			Send(xe.ToString(),
				x => x.CaptureFinish);
		}

		/// <summary>
		/// Returns quietly on empty xml or a null selector, and swallows all exceptions, so callers
		/// never see delivery failures.
		/// </summary>
		private void Send(string xml, Func<FC3ThirdPartyClient, bool> criteria)
		{
			if (string.IsNullOrEmpty(xml) || criteria == null)
			{
				return;
			}
			try
			{
				FC3ThirdPartyClient[] clients;
				lock (_clients)
				{
					// Delivery runs on this snapshot outside the dictionary lock, so RemoveClient
					// can change the dictionary during the loop without breaking enumeration.
					clients = _clients.Select(x => x.Value).Where(x => criteria(x)).ToArray();
				}
				var message = new Xml(xml);
				foreach (var c in clients)
				{
					try
					{
						bool sent;
						// Locking the client keeps a send from overlapping ExtractEvents rewriting
						// its flags.
						lock (c)
						{
							sent = message.Send(c.Name);
						}
						// A false result counts as a lost client and unregisters it; the inner
						// catch keeps one failing client from stopping delivery to the rest.
						if (!sent)
						{
							RemoveClient(c.Name);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		#region Handlers
		/// <summary>
		/// Dispatches on the root element name, case-insensitively; a message without a name
		/// attribute is ignored. Example: &lt;add_client name="a"
		/// events="record_start|capture_finish"/&gt; registers "a" with two flags set.
		/// </summary>
		public override void ProcessXml(Xml p_msg)
		{
			XElement xRoot = XElement.Parse(p_msg.GetDataString());
			if (xRoot.Attribute("name") == null)
			{
				return;
			}
			switch (xRoot.Name.LocalName.ToLower())
			{
				case "add_client":
					// add_client without events is ignored, while change_client without events
					// passes null and clears every flag.
					if (xRoot.Attribute("events") == null)
					{
						break;
					}
					AddClient(xRoot.Attribute("name").Value,
						xRoot.Attribute("events").Value.ToLower());
					break;
				case "change_client":
					ChangeClient(xRoot.Attribute("name").Value,
						xRoot.Attribute("events") != null ? xRoot.Attribute("events").Value.ToLower() : null);
					break;
				case "remove_client":
					RemoveClient(xRoot.Attribute("name").Value);
					break;
			}
		}

		private void AddClient(string name, string events)
		{
			lock (_clients)
			{
				// A repeated add keeps the existing subscriptions; only change_client alters them.
				if (_clients.ContainsKey(name))
				{
					return;
				}
				var cl = new FC3ThirdPartyClient(name);
				ExtractEvents(cl, events);
				_clients.Add(name, cl);
			}
		}

		private void ChangeClient(string name, string events)
		{
			lock (_clients)
			{
				if (!_clients.ContainsKey(name))
				{
					return;
				}
				ExtractEvents(_clients[name], events);
			}
		}

		private void RemoveClient(string name)
		{
			lock (_clients)
			{
				if (!_clients.ContainsKey(name))
				{
					return;
				}
				_clients.Remove(name);
			}
		}

		private void ExtractEvents(FC3ThirdPartyClient client, string events)
		{
			lock (client)
			{
				// Resetting first makes a change replace the old set rather than merge with it.
				// Tokens are not trimmed and unknown ones are skipped, so "record_start |
				// capture_finish" sets only CaptureFinish.
				client.RecordStart = client.RecordFinish = client.CaptureFinish = false;
				if (string.IsNullOrEmpty(events))
				{
					return;
				}
				foreach (var ev in events.Split('|'))
				{
					switch (ev)
					{
						case "record_start":
							client.RecordStart = true;
							break;
						case "record_finish":
							client.RecordFinish = true;
							break;
						case "capture_finish":
							client.CaptureFinish = true;
							break;
					}
				}
			}
		}
		#endregion Handlers
	}
}
