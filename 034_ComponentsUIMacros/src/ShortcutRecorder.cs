/*
 * Timestamps shortcut activity for whichever recorders are currently recording. Record adds the
 * instance to a static, lock-guarded list and Stop removes it. OnRecordShortcut serializes a
 * shortcut event to an XML string, and ProcessCommunications delivers it to a snapshot of that
 * list. Each recorder raises ShortcutRecorded with milliseconds from its own stopwatch, which
 * starts on the first delivered message, so that message is stamped 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using FrameWork.Communication3.CLR.Experimental;
using System.Threading;
using Components.UI.Shortcuts;
using System.Collections.Concurrent;
using System.Xml.Linq;

namespace Components.UI.Macros
{
	internal delegate void ShortcutRecorderEventHandler(double timeStamp, string message);

	internal sealed class ShortcutRecorder : BaseNotifier
	{
		#region Private Properties
		private bool _IsEnabled = false;

		private Stopwatch Timer;
		#endregion

		#region Static Properties
		/// <summary>
		/// Stopwatch ticks per millisecond. With a 10,000,000 Hz counter this is 10,000, so 25,000
		/// elapsed ticks give a 2.5 ms timestamp.
		/// </summary>
		static private double Frequency = (Stopwatch.Frequency / 1000.0);
		#endregion

		#region Public Properties
		public bool IsRecording
		{
			get
			{
				bool isRecording = false;

				lock(SyncContext)
				{
					// A recorder counts as recording exactly while it is in the shared list.
					isRecording = Recorders.Contains(this);
				}

				return isRecording;
			}
		}
		public bool IsEnabled
		{
			get
			{
				var enabled = false;
				lock(SyncObject)
				{
					enabled = _IsEnabled;
				}
				return enabled;
			}
			set
			{
				var previousValue = IsEnabled;
				lock(SyncObject)
				{
					_IsEnabled = value;
				}
				// Disabling a recording instance stops it before the change is announced.
				if(ForceNotification || IsEnabled != previousValue)
				{
					if(!IsEnabled && IsRecording)
						Stop();
					NotifyPropertyChanged(nameof(IsEnabled));
				}
			}
		}
        #endregion

        #region Static Properties
        /// <summary>
        /// Guards Recorders, which all instances share.
        /// </summary>
        static private object SyncContext;
		static private List<ShortcutRecorder> Recorders;
        #endregion

        #region Events
        public event ShortcutRecorderEventHandler ShortcutRecorded;
		#endregion

		#region Constructor
		static ShortcutRecorder()
		{
			SyncContext = new object();
			Recorders = new List<ShortcutRecorder>();
        }

		public ShortcutRecorder()
		{
			IsEnabled = true;
			Timer = new Stopwatch();
        }
		#endregion
        
        #region Public Methods
        public void Pause()
		{
			if (!IsRecording)
				return;

			Timer.Stop();
		}

		public void Resume()
		{
			// Starts the stopwatch unless this recorder is recording and the stopwatch is already
			// running.
			if (IsRecording && Timer.IsRunning)
				return;

			Timer.Start();
		}

		public void Stop()
		{
			if(!IsRecording)
				return;
			
			Timer.Stop();
			// Reset makes the next recording's timestamps begin again at zero.
			Timer.Reset();
            
			lock(SyncContext)
			{
				Recorders.Remove(this);
			}

            NotifyPropertyChanged(nameof(IsRecording));
        }

		public void Record()
		{
			if(IsRecording || !IsEnabled)
				return;

			lock(SyncContext)
			{
				Recorders.Add(this);
			}

            NotifyPropertyChanged(nameof(IsRecording));
        }

		private void TriggerRecordedEvent(CommunicationsMessageEventArgs e)
		{
			if(ShortcutRecorded == null)
				return;

			double timeStamp = (Timer.ElapsedTicks / Frequency);

			ShortcutRecorded(timeStamp, e.Message);

			if(!Timer.IsRunning)
				Timer.Start();
		}

		static private void ProcessCommunications(string messageElement)
		{
			List<ShortcutRecorder> recorders = null;

			lock(SyncContext)
			{
				// A copy is iterated, so handlers may call Stop or Record, which change Recorders,
				// without disturbing the loop or holding the lock.
				recorders = new List<ShortcutRecorder>(Recorders);
			}

			foreach (ShortcutRecorder shortcutRecorder in recorders)
			{
				shortcutRecorder.TriggerRecordedEvent(new CommunicationsMessageEventArgs(messageElement));
			}
		}

		public void OnRecordShortcut(object sender, ShortcutEventArgs eShortcut)
		{
			if(Recorders.Count < 1)
				return;

			var communication = new XElement("shortcut", new XAttribute("name", eShortcut.ShortcutName));

			// A dictionary value becomes one entry child per pair, with null values written as
			// empty strings. Any other non-null value becomes a single value attribute; for
			// example, a shortcut named Save with value 3 yields a shortcut element carrying name
			// and value attributes.
			if(eShortcut.Value != null && eShortcut.Value is Dictionary<string,object>)
			{
				var val = eShortcut.Value as Dictionary<string, object>;
				foreach(var kvp in val)
				{
					var entry = new XElement("entry",
						new XAttribute("key", kvp.Key),
						new XAttribute("value", (kvp.Value ?? "")));
					communication.Add(entry);
				}
			}
			else if(eShortcut.Value != null)
			{
				communication.Add(new XAttribute("value", eShortcut.Value));
			}

			
			ProcessCommunications(communication.ToString());
		}
		#endregion
	}
}
