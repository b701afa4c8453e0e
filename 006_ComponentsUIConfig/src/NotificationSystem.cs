/*
 * Keeps an app-wide notification feed: a lazily created singleton holds a newest-first collection
 * of messages and raises PropertyChanged for the unread count and the highest unread priority.
 * Messages come from local AddMessage calls or from NotificationSystemServer, which turns incoming
 * XML from a communications channel into AddMessage calls. Inserts and removals are marshalled
 * onto the application dispatcher, and each non-empty message is also timestamped and sent to
 * debug output. StartBootTimer posts either a welcome line or a warning about group routing
 * settings read from the registry.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Windows;
using FrameWork.Win32Utilities;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using FrameWork.Communication3.CLR;
using System.Xml.Linq;
using System.Xml;

namespace Components.UI.Config
{
	/// <summary>
	/// Each message starts unread. File path, clip and still flags and the thumbnail are set only
	/// by the second constructor.
	/// </summary>
	public class NotificationMessage
	{
		private string m_message;
		private PriorityLevel m_level;
		private bool m_read;
		private string m_filePath;
		private bool m_isClip;
		private bool m_isStill;
		private ImageSource m_thumbnail;

		public string Message{	get{ return m_message;} set{m_message = value;}}
		public PriorityLevel Level { get { return m_level; } set { m_level = value; } }
		public bool Read { get { return m_read; } set { m_read = value; } }
		public string FilePath { get { return m_filePath; } set { m_filePath = value; } }
		public bool IsClip { get { return m_isClip; } set { m_isClip = value; } }
		public bool IsStill { get { return m_isStill; } set { m_isStill = value; } }
		public ImageSource Thumbnail { get { return m_thumbnail; } set { m_thumbnail = value; } }

		public NotificationMessage(string message, PriorityLevel level)
		{
			m_message = message;
			m_level = level;
			m_read = false;
		}

		public NotificationMessage(string message, PriorityLevel level, string filePath, BitmapSource thumbnail, bool isClip, bool isStill)
		{
			m_message = message;
			m_level = level;
			m_read = false;
			m_filePath = filePath;
			m_isClip = isClip;
			m_isStill = isStill;
			m_thumbnail = thumbnail;

		}

	}

	public class NotificationSystem : INotifyPropertyChanged
	{
		/// <summary>
		/// A static lock shared by singleton creation and log formatting.
		/// </summary>
		private static object m_NotificationLock = new object();

		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Each registry value is a comma-separated list, matched case-insensitively against
		/// "public". A side is flagged only when its value exists and lacks that entry; a missing
		/// or empty value counts as fine. For example, Send "Studio,Public" passes, while Receive
		/// "studio" sets noReceiveGroups and gives the "Receive" warning. Registry read errors
		/// leave both flags false, so the welcome is posted.
		/// </summary>
		public void StartBootTimer(DateTime startupTime, string productName = null)
		{
			if (!string.IsNullOrEmpty(productName))
				m_ProductName = productName;

			bool noSendGroups = false;
			bool noReceiveGroups = false;

			try
			{
				var send = Registry.GetValue(@"HKEY_CURRENT_USER\Software\NDI\Groups", "Send", null) as string;
				var recv = Registry.GetValue(@"HKEY_CURRENT_USER\Software\NDI\Groups", "Receive", null) as string;

				noSendGroups = (!string.IsNullOrEmpty(send) && !send.ToLower().Split(new char[] { ',' }).Contains("public"));
				noReceiveGroups = (!string.IsNullOrEmpty(recv) && !recv.ToLower().Split(new char[] { ',' }).Contains("public"));
			}
			catch (Exception)
			{
				//Eat it.
			}

			if (noSendGroups || noReceiveGroups) //This system is NOT configured to support automatic routing.
			{
				// The text names whichever sides are flagged; both flagged keeps "Send and
				// Receive".
				string cfgState = "Send and Receive";

				if (noSendGroups && !noReceiveGroups) 
					cfgState = "Send";
				else if (!noSendGroups && noReceiveGroups) 
					cfgState = "Receive";

				AddMessage("NDI " + cfgState + " not configured to Public Group.", PriorityLevel.Low);
				// The warning is posted instead of the welcome, not as well as it.
				return;
			}

			AddMessage("Welcome to ZennoNia " + m_ProductName + "!", PriorityLevel.Low);
		}

		public string ProductName
		{
			get { return m_ProductName; }
			set { m_ProductName = value; }
		}

		// Held as an int so that the class loads without PresentationCore.
		private int m_Visibility;

		/// <summary>Whether the notifications are shown; a dialog that needs the screen hides them for a while.</summary>
		public Visibility Visibility
		{
			// The default of 0 maps to Visibility.Visible, so notifications start shown.
			get { return (Visibility)m_Visibility; }
			// Both names are raised so bindings to either property refresh.
			set { m_Visibility = (int)value; NotifyPropertyChanged("Visibility"); NotifyPropertyChanged("IsVisible"); }
		}

		public Visibility IsVisible { get { return Visibility; } }

		public NotificationSystemConfig NotificationSystemConfig
		{
			get { return m_NotificationSystemConfig; }
			set { m_NotificationSystemConfig = value; }
		}

		/// <summary>
		/// Created on first read of Instance and never replaced.
		/// </summary>
		private static NotificationSystem m_NotificationSystem = null;


		public void AddMessage(string msg){ ProcessMessage(msg,PriorityLevel.Low);}
		public void AddMessage(string msg, PriorityLevel el) {  ProcessMessage(msg, el); }
		/// <summary>
		/// Always Custom priority, which HighestPriorityLevel reports as Low.
		/// </summary>
		public void AddMessage(string msg, string filePath, BitmapSource thumbnail, bool isClip, bool isStill) 
		{
			ProcessMessage(msg, PriorityLevel.Custom, filePath, thumbnail, isClip, isStill);
		}

		private string m_ProductName = "IxteZo";
		private ObservableCollection<NotificationMessage> m_MessageQueue = new ObservableCollection<NotificationMessage>();
		public ObservableCollection<NotificationMessage> MessageQueue { get { return m_MessageQueue; } }

        public void ClearMessageQueue()
        {
            // Both values are taken before the change and compared after it, so a notification
            // fires only when a value actually moves.
            int prevUnreadMessageCount = UnreadMessageCount;
            PriorityLevel prevPriorityLevel = HighestPriorityLevel;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Removing items one at a time from the end raises a removal event for each item
                // rather than a single reset.
                for (int i = m_MessageQueue.Count - 1; i >= 0; i--)
                    m_MessageQueue.RemoveAt(i);

                if (prevUnreadMessageCount != UnreadMessageCount) NotifyPropertyChanged("UnreadMessageCount");
                if (prevPriorityLevel != HighestPriorityLevel) NotifyPropertyChanged("HighestPriorityLevel");
            });
        }

		public void RemoveMessage(int index)
		{
			// Out-of-range indexes are ignored. Index 0 is the newest message because
			// ProcessMessage inserts at the front.
			if (index < 0 || index >= m_MessageQueue.Count)
				return;

			int prevUnreadMessageCount = UnreadMessageCount;
			PriorityLevel prevPriorityLevel = HighestPriorityLevel;
			Application.Current.Dispatcher.Invoke(() =>
			{
				m_MessageQueue.RemoveAt(index);

				if(prevUnreadMessageCount != UnreadMessageCount) NotifyPropertyChanged("UnreadMessageCount");
				if(prevPriorityLevel != HighestPriorityLevel) NotifyPropertyChanged("HighestPriorityLevel");
			});
		}

		public void MarkAllRead()
		{
			int prevUnreadMessageCount = UnreadMessageCount;
			PriorityLevel prevPriorityLevel = HighestPriorityLevel;
			// Runs on the calling thread. Read does not raise change events itself, so bindings
			// learn of the change only through the two aggregate notifications below.
			for (int i = 0; i < m_MessageQueue.Count(); i++)
				m_MessageQueue[i].Read = true;

			if (prevUnreadMessageCount != UnreadMessageCount) NotifyPropertyChanged("UnreadMessageCount");
			if (prevPriorityLevel != HighestPriorityLevel) NotifyPropertyChanged("HighestPriorityLevel");
		}

		public int UnreadMessageCount
		{
			// Recounted by a full scan on every read.
			get{ return m_MessageQueue.Where(x => x.Read == false ).Count();}
		}
		
		public PriorityLevel HighestPriorityLevel
		{
			get
			{
				// Starts at None, so an empty or fully read queue yields None. Otherwise it keeps
				// the largest unread level by the enum's ordering.
				PriorityLevel result = PriorityLevel.None;
				for (var i = 0; i < m_MessageQueue.Count; i++)
					if (!m_MessageQueue[i].Read && m_MessageQueue[i].Level > result)
						result = m_MessageQueue[i].Level;

				// Custom is reported as Low to consumers.
				if (result == PriorityLevel.Custom)
					return PriorityLevel.Low;

				return result; 
			}
		}

		NotificationSystemConfig m_NotificationSystemConfig = new NotificationSystemConfig();
		PriorityLevel m_LastPriorityLevel = PriorityLevel.None;
		/// <summary>
		/// Building the singleton also opens the incoming message channel.
		/// </summary>
		private NotificationSystemServer m_NotificationSystemServer = new NotificationSystemServer();

		private void ProcessMessage(string msg, PriorityLevel el, string filePath = null, BitmapSource thumbnail = null, bool isClip = false, bool isStill = false)
		{
			// With no application, the message is dropped and not logged.
			if (Application.Current == null) return;  // We are probably closing.

			m_LastPriorityLevel = el;

			// Invoke is synchronous, so the caller waits until the message is in the queue.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var oldPriorityLevel = HighestPriorityLevel;
				m_MessageQueue.Insert(0, new NotificationMessage(msg, el, filePath, thumbnail, isClip, isStill));
				// A new message is always unread, so the count always changes.
				NotifyPropertyChanged("UnreadMessageCount");
				// Priority is notified only when the new level is above the previous highest
				// unread level.
				if (oldPriorityLevel < el) NotifyPropertyChanged("HighestPriorityLevel");
			});

			// An empty or null text is still queued but produces no log line.
			var logMessage = string.IsNullOrEmpty(msg) ? null : GenerateLogMessage(msg, el);

			if (!string.IsNullOrEmpty(logMessage))
				FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(logMessage, "EFLSH");
		}

		private string GenerateLogMessage(string msg, PriorityLevel el)
		{
			lock (m_NotificationLock)
			{
				try
				{
					string level = "None";
					// None, or any unlisted level, logs as "None".
					switch (el)
					{
						case PriorityLevel.Custom:
							level = "Custom"; break;
						case PriorityLevel.High:
							level = "High"; break;
						case PriorityLevel.Medium:
							level = "Medium"; break;
						case PriorityLevel.Low:
							level = "Low"; break;
						default:
							break;
					}

					StringBuilder sb = new StringBuilder();
					// A line looks like "[<date> <hours>:<minutes>.<seconds> (High)] text"
					// followed by a newline. Note the period before the seconds.
					sb.Append("[" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm.ss"));
					sb.Append(" (" + level + ")] ");
					sb.Append(msg + "\n");
					return sb.ToString();
				}
				catch
				{
					return null;  // Eat it.
                }
			}
		}

		//Singleton Hookup:
		public static NotificationSystem Instance
		{
			get
			{
				// The outer check skips the lock once the instance exists; the inner check stops
				// two threads from each creating one.
				if (m_NotificationSystem == null)
				{
					lock (m_NotificationLock)
					{
						if (m_NotificationSystem == null)
							m_NotificationSystem = new NotificationSystem();
					}
				}
				return m_NotificationSystem;
			}
		}
	}

	/// <summary>
	/// Plain flag holder. The parameterless constructor leaves every flag false.
	/// </summary>
	public class NotificationSystemConfig
	{
		public bool HasDdr1 { get; set; }
		public bool HasDdr2 { get; set; }
		public bool HasDdr3 { get; set; }
		public bool HasDdr4 { get; set; }
		public bool HasGfx1 { get; set; }
		public bool HasGfx2 { get; set; }
		public bool HasGfx3 { get; set; }
		public bool HasGfx4 { get; set; }

		public  NotificationSystemConfig()
		{
		}

		public NotificationSystemConfig(bool hasDdr1, bool hasDdr2, bool hasDdr3, bool hasDdr4, bool hasGfx1, bool hasGfx2, bool hasGfx3, bool hasGfx4)
		{
			HasDdr1 = hasDdr1;
			HasDdr2 = hasDdr2;
			HasDdr3 = hasDdr3;
			HasDdr4 = hasDdr4;
			HasGfx1 = hasGfx1;
			HasGfx2 = hasGfx2;
			HasGfx3 = hasGfx3;
			HasGfx4 = hasGfx4;
		}
	}

	/// <summary>
	/// Registers under a fixed channel name. Each XML message received there arrives in ProcessXml.
	/// </summary>
	class NotificationSystemServer : CommunicationsServerInterface
	{
		private Server m_Server;

		public NotificationSystemServer()
		{
			// Create our server
			m_Server = new Server("ui:notification_messages", this);
		}

		public override void ProcessXml(Xml p_msg) // Process input from the server
		{
			// Expects one element with optional "message" and "priority_level" attributes.
			XElement entry = XElement.Parse(p_msg.GetDataString());
			string message = entry.Attribute("message")?.Value;
			PriorityLevel level = PriorityLevel.Low;
			// Matching is case-sensitive. A missing or unrecognised value, including "Low", stays
			// Low.
			switch (entry.Attribute("priority_level")?.Value)
			{
				case "Custom": level = PriorityLevel.Custom; break;
				case "High": level = PriorityLevel.High; break;
				case "Medium": level = PriorityLevel.Medium; break;
				case "None": level = PriorityLevel.None; break;
				default:
					break;
			}

			// A missing message attribute discards the entry, but an empty string is still added.
			if(message != null) NotificationSystem.Instance.AddMessage(message, level);
		}
	}
}
