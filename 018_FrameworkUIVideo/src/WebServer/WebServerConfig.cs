/*
 * Mirrors web server data in view models. ShortcutStateConfiguration and TimeCodeConfiguration
 * each bind an "EntriesList" to a thread-safe collection of entry view models. PageDictionary is a
 * non-blocking state store of pages keyed by URL. UpdatePage builds a timestamped entry, replaces
 * the first page with a matching URL or appends a new one, and repeats the edit until
 * ChangedAndSync returns true, all under a lock shared by every instance.
 */
using System;
using System.Linq;
using System.Windows;
using FrameWork.Communication4.CLR;
using FrameWork.Data.WebServer;

namespace Framework.UI.Video.WebServer
{
	public class ShortcutStateConfiguration : RootViewModel<FrameWork.Data.WebServer.ShortcutState.configuration.Builder>
	{
		public ShortcutStateConfiguration(string fcName)
			: base(fcName)
		{
		}

        private ThreadSafeObservableCollection<ShortcutEntry> _Entries;
        [VmBinding("EntriesList")]
        public ThreadSafeObservableCollection<ShortcutEntry> Entries
        {
			get { return _Entries; }
			set
			{
				if (value == _Entries) return;
				_Entries = value;
				NotifyPropertyChanged("Entries");
			}
		}
	}

	public class ShortcutEntry : ViewModel
	{
		public ShortcutEntry(RootViewModel owner, ViewModel parent)
			: base(owner, parent)
		{
		}

		private string _Name;
		/// <summary>
		/// The data field names are lowercase, and each string field here defaults to an empty
		/// string.
		/// </summary>
		[VmBinding("name")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
		public string Name
		{
			get { return _Name; }
			set
			{
				if (value == _Name) return;
				_Name = value;
				NotifyPropertyChanged("Name");
			}
		}

		private string _Sender;
		[VmBinding("sender")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
		public string Sender
		{
			get { return _Sender; }
			set
			{
				if (value == _Sender) return;
				_Sender = value;
				NotifyPropertyChanged("Sender");
			}
		}

		private string _Type;
		[VmBinding("type")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
		public string Type
		{
			get { return _Type; }
			set
			{
				if (value == _Type) return;
				_Type = value;
				NotifyPropertyChanged("Type");
			}
		}

		private string _Value;
		[VmBinding("value")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
		public string Value
		{
			get { return _Value; }
			set
			{
				if (value == _Value) return;
				_Value = value;
				NotifyPropertyChanged("Value");
			}
		}
	}

	public class TimeCodeConfiguration : RootViewModel<FrameWork.Data.WebServer.TimeCode.configuration.Builder>
	{
		public TimeCodeConfiguration(string fcName)
			: base(fcName)
		{
		}

		private ThreadSafeObservableCollection<TimecodeEntry> _Entries;
		[VmBinding("EntriesList")]
		public ThreadSafeObservableCollection<TimecodeEntry> Entries
		{
			get { return _Entries; }
			set
			{
				if (value == _Entries) return;
				_Entries = value;
				NotifyPropertyChanged("Entries");
			}
		}
	}

	public class TimecodeEntry : ViewModel
	{
		public TimecodeEntry(RootViewModel owner, ViewModel parent)
			: base(owner, parent)
		{
		}

		private int _TimerID;
		/// <summary>
		/// TimerID defaults to -1 rather than 0.
		/// </summary>
		[VmBinding("timerid")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -1)]
		public int TimerID
		{
			get { return _TimerID; }
			set
			{
				if (value == _TimerID) return;
				_TimerID = value;
				NotifyPropertyChanged("TimerID");
			}
		}

		private long _Timecode;
		[VmBinding("timecode")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0L)]
		public long Timecode
		{
			get { return _Timecode; }
			set
			{
				if (value == _Timecode) return;
				_Timecode = value;
				NotifyPropertyChanged("Timecode");
			}
		}

		private double _FrameRate;
		/// <summary>
		/// The frame rate defaults to 0.0, and no value range is enforced.
		/// </summary>
		[VmBinding("framerate")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0)]
		public double FrameRate
		{
			get { return _FrameRate; }
			set
			{
				if (value == _FrameRate) return;
				_FrameRate = value;
				NotifyPropertyChanged("FrameRate");
			}
		}
	}

	public class PageDictionary : StateDataNonblocking<FrameWork.Data.WebServer.dictionary.Builder>
	{
		public PageDictionary()
			: base("WebServer.page_dictionary", FrameWork.Data.WebServer.dictionary.CreateBuilder())
		{ }

		public PageDictionary(string name)
			: base(name, FrameWork.Data.WebServer.dictionary.CreateBuilder())
		{ }

		/// <summary>
		/// The lock is static, so updates from all PageDictionary instances wait on each other, not
		/// only updates to the same instance.
		/// </summary>
		static object m_updateLock = new object();
        public void UpdatePage(string url, string content)
        {
			lock (m_updateLock)
            {
				var newentry = FrameWork.Data.WebServer.dictionary.Types.entry.CreateBuilder();
				newentry.Url = url;
				newentry.Content = content;
				// Environment.TickCount counts milliseconds since system start in an int, so it
				// wraps to a negative value after about 24.9 days.
				newentry.Timestamp = Environment.TickCount;

                // Each pass re-reads GetData() and applies the entry again, so a retry works on
                // whatever data is current then; the loop ends only when ChangedAndSync returns
                // true.
                do
                {
    				var found = false;
					// The search stops at the first page with a matching URL, so any later
					// duplicates stay unchanged; Count() is evaluated again on every iteration.
					for (int i = 0; !found && i < GetData().PagesList.Count(); i++)
					{
						if (GetData().PagesList[i].Url == url)
						{
							GetData().SetPages(i, newentry);
							found = true;
						}
					}
					// A URL that is not already present is appended at the end of the list.
					if (!found)
						GetData().AddPages(newentry);
				} while (!ChangedAndSync());
			}
        }
	}
}
