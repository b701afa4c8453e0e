/*
 * Holds one playable clip with its timecode range, audio settings and per-input aliases, and a
 * named list of such clips that saves to and loads from a show's state store as XML. A clip either
 * points to an imported file (track number -1) or marks a range on a recorded track. That choice
 * decides how its end timecode, its saved form and its published element are built. The InTC,
 * OutTC and Duration setters only store the raw value and raise a flag. The IDataErrorInfo indexer
 * later clamps the value when the binding asks for errors, so the setter must run before the
 * indexer for the same name. The list copies its own ID onto each clip as ParentID, sets Modified
 * when aliases are edited, and writes clips through Clip.Save and Clip.Publish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using System.ComponentModel;

using Components.UI.Config;
using Components.UI.Config.Config2;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using FileBrowserHelper = Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.WindowedControls;

using Framework.Publishing;

using Framework.UI;

using Modules2.ListMedia;


namespace Modules2.Replay.WPF
{
	[Serializable]
	public partial class Clip : INotifyPropertyChanged, IDataErrorInfo
	{
		#region INotifyPropertyChanged Members

		[field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string info)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		#endregion

		#region UI event
		
		/// <summary>
		/// The boolean passed in the arguments is true for scrubbing (SignalScrubEvent) and false
		/// for a committed value (SignalParamSetEvent). Handlers are not serialized, so a
		/// deserialized clip starts with no listeners.
		/// </summary>
		[field:NonSerialized]
		public event EventHandler<UIChangedParamEventArgs> UIChangedParamEvent;

		public void SignalScrubEvent(string param_name)
		{
			if(UIChangedParamEvent != null)
			{
				UIChangedParamEvent.Invoke(this,new UIChangedParamEventArgs(param_name,true));
			}
		}

		public void SignalParamSetEvent(string param_name)
		{
			if(UIChangedParamEvent != null)
			{
				UIChangedParamEvent.Invoke(this,new UIChangedParamEventArgs(param_name,false));
			}
		}
		#endregion UI event

		#region PlaybackSource Members

		/// <summary>
		/// Stays -1 until assigned; ClipsModel.ReSyncID numbers clips in list order.
		/// </summary>
		private int m_id = -1;
		public int ID
		{
			get
			{
				return m_id;
			}

			set
			{
				if(m_id != value)
				{
					m_id = value;
					NotifyPropertyChanged("ID");
				}
			}
		}

		/// <summary>
		/// ClipsModel sets this to its own ID when the clip is inserted or replaced. Publish joins
		/// it with ID, so parent 3 and ID 7 give the id "3-7".
		/// </summary>
		private int m_parent_id = -1;
		public int ParentID
		{
			get
			{
				return m_parent_id;
			}

			set
			{
				if(m_parent_id != value)
				{
					m_parent_id = value;
					NotifyPropertyChanged("ParentID");
				}
			}
		}
		#endregion

		#region File Members

		/// <summary>
		/// Only the imported-file constructors and Load set this. Recorded-track clips leave it
		/// null, which IsNative reports as true.
		/// </summary>
		private string m_file_path;

		public string FilePath
		{
			get
			{
				// Read only.
				return m_file_path;
			}
		}

		/// <summary>
		/// The value -1 marks an imported file. Any other value is a recorded track number, and
		/// GetEndTC, RefreshOutsForPlayback, Publish, Save and Load branch on it.
		/// </summary>
		private int m_track_no = -1;
		public int TrackNo
		{
			get
			{
				return m_track_no;
			}
		}

		public bool IsNative
		{
			get
			{
				return String.IsNullOrEmpty(m_file_path);
			}
		}

		/// <summary>
		/// Publish passes this to TimeCodeUtilities to turn in and out seconds into timecode
		/// strings. Unlike the audio properties, setting it raises no notification.
		/// </summary>
		private double m_frame_rate;
		public double FrameRate
		{
			get
			{
				return m_frame_rate;
			}
			set
			{
				m_frame_rate = value;
			}
		}

		/// <summary>
		/// Both audio setters raise PropertyChanged and a param-set UI event only on a real change,
		/// so writing back the same value triggers nothing.
		/// </summary>
		private double m_audio_level;
		public double AudioLevel
		{
			set
			{
				if(m_audio_level != value)
				{
					m_audio_level = value;
					NotifyPropertyChanged("AudioLevel");
					SignalParamSetEvent("AudioLevel");
				}
			}
			get
			{
				return m_audio_level;
			}
		}

		private bool m_b_audio;
		public bool AudioEnabled
		{
			set
			{
				if(m_b_audio != value)
				{
					m_b_audio = value;
					NotifyPropertyChanged("AudioEnabled");
					SignalParamSetEvent("AudioEnabled");
				}
			}
			get
			{
				return m_b_audio;
			}
		}

		#endregion

		#region IDataErrorInfo

		/// <summary>
		/// WPF binding validation calls this after a setter. A branch runs only if its setter
		/// raised the matching flag; it clears the flag, clamps the value, re-notifies and returns
		/// an error text or null. Example: with start 10, setting InTC to 5 resets in to 10,
		/// returns the before-start message, and Duration becomes out minus 10.
		/// </summary>
		public string this[string name]
		{
			get
			{
				string sError = null;

				if(name == "InTC")
				{
					if(m_b_validate_in)
					{
						m_b_validate_in = false;

						if(m_in_tc < m_start_tc)
						{
							m_in_tc = m_start_tc;
							sError = "In point before start timecode.";
						}
						else if(m_in_tc > m_out_tc)
						{
							m_in_tc = m_out_tc;
							sError = "In point after out point.";
						}

						// Notified even when the value was valid, because the setter itself raised
						// no change notification.
						NotifyPropertyChanged("InTC");

						double dDurTemp = m_out_tc - m_in_tc;
						if(dDurTemp != m_duration)
						{
							m_duration = dDurTemp;
							NotifyPropertyChanged("Duration");
						}
					}
				}
				else if(name == "OutTC")
				{
					if(m_b_validate_out)
					{
						m_b_validate_out = false;

						// Out is clamped against GetEndTC, not m_end_tc, so for a recorded track
						// the limit is the live track end from the model.
						double end = GetEndTC();
						if(m_out_tc > end)
						{
							m_out_tc = end;
							sError = "Out point after end timecode.";
						}
						else if(m_out_tc < m_in_tc)
						{
							m_out_tc = m_in_tc;
							sError = "Out point before in point.";
						}

						NotifyPropertyChanged("OutTC");

						double dDurTemp = m_out_tc - m_in_tc;
						if(dDurTemp != m_duration)
						{
							m_duration = dDurTemp;
							NotifyPropertyChanged("Duration");
						}
					}
				}
				else if(name == "Duration")
				{
					if(m_b_validate_duration)
					{
						m_b_validate_duration = false;

						// A duration of zero or less collapses out onto in and forces the duration
						// to zero. A positive duration first moves out by the difference; any
						// overshoot past the end is then taken from in, clamped at start. Example:
						// start 8, in 10, out 20, end 25 and a new duration of 20 give out 30,
						// then out 25 and in 5, clamped to 8 with an error, so the duration
						// becomes 17.
						if(m_duration <= 0)
						{
							// revert the duration value
							if(m_out_tc != m_in_tc)
							{
								m_out_tc = m_in_tc;
								NotifyPropertyChanged("OutTC");
							}
							m_duration = 0;
							sError = "Negative duration.";
						}
						else
						{
							double dDuraTemp = m_out_tc - m_in_tc;
							double excess = m_duration - dDuraTemp;

							if(excess != 0)
							{
								double out_old = m_out_tc;
								double end = GetEndTC();
								m_out_tc += excess;
								if(m_out_tc > end)
								{
									double in_old = m_in_tc;
									excess = m_out_tc - end;
									m_out_tc = end;
									m_in_tc -= excess;
									if(m_in_tc < m_start_tc)
									{
										m_in_tc = m_start_tc;
										sError = "Duration greater then max.";
									}
									if(in_old != m_in_tc)
									{
										NotifyPropertyChanged("InTC");
									}

								}
								if(out_old != m_out_tc)
								{
									NotifyPropertyChanged("OutTC");
								}
								// Duration is recomputed only when a limit was hit; otherwise out
								// minus in already equals the requested value.
								if(sError != null)
								{
									m_duration = m_out_tc - m_in_tc;
								}
							}
						}

						// Notified in every branch so the binding rereads a duration that may have
						// changed.
						NotifyPropertyChanged("Duration");
					}
				}

				return sError;
			}
		}

		/// <summary>
		/// No error is reported for the whole object; validation happens per property through the
		/// indexer.
		/// </summary>
		public string Error
		{
			get
			{
				return null;
			}
		}

		#endregion

		// Clip.
		#region Fields

		private bool m_b_completed;

		/// <summary>
		/// False only for clips created while recording is still open. Until Complete runs, the
		/// InTC, OutTC and Duration setters ignore every write.
		/// </summary>
		public bool Completed
		{
			get
			{
				return m_b_completed;
			}
		}

		private double m_start_tc;

		/// <summary>
		/// Holds double.MaxValue while an open recording clip has no known end;
		/// RefreshOutsForPlayback replaces it with the track end.
		/// </summary>
		private double m_end_tc;

		private double m_in_tc;
		private bool m_b_validate_in;
		/// <summary>
		/// The setter only stores the value and raises the flag; clamping and the change
		/// notification come later from the indexer for "InTC".
		/// </summary>
		public double InTC
		{
			get
			{
				return m_in_tc;
			}

			set
			{
				if(m_b_completed && m_in_tc != value)
				{
					m_in_tc = value;
					m_b_validate_in = true;
				}
			}
		}

		private double m_out_tc;
		private bool m_b_validate_out;
		public double OutTC
		{
			get
			{
				return m_out_tc;
			}

			set
			{
				if(m_b_completed && m_out_tc != value)
				{
					m_out_tc = value;
					m_b_validate_out = true;
				}
			}
		}

		private double m_duration;
		private bool m_b_validate_duration;
		/// <summary>
		/// Uses the same deferred pattern: the indexer for "Duration" moves out, or in, to make the
		/// range fit.
		/// </summary>
		public double Duration
		{
			get
			{
				return m_duration;
			}

			set
			{
				if(m_b_completed && m_duration != value)
				{
					m_duration = value;
					m_b_validate_duration = true;
				}
			}
		}

		public double StartTC
		{
			get
			{
				return m_start_tc;
			}
		}

		public double EndTC
		{
			get
			{
				return m_end_tc;
			}
		}

		/// <summary>
		/// For an open clip the end is double.MaxValue, so this value is huge.
		/// </summary>
		public double MaxDuration
		{
			get
			{
				return m_end_tc - m_start_tc;
			}
		}

		/// <summary>
		/// The constructors fill this with one alias per input. It is exposed as an observable
		/// collection so ClipsModel can watch it for edits.
		/// </summary>
		private ClipAliasCollection m_aliases;
		public ObservableCollection<string> Aliases
		{
			get
			{
				return m_aliases;
			}
		}

		/// <summary>
		/// A bit set. The low bits mark outputs the clip plays on (see IsOnOutput); higher bits
		/// come from the static missing-input and missing-file masks. It is not serialized and is
		/// rebuilt on load.
		/// </summary>
		[NonSerialized]
		private int m_state;
		[NonSerializedProperty]
		public int State
		{
			set
			{
				if(value != m_state)
				{
					m_state = value;
					NotifyPropertyChanged("State");
				}
			}
			get
			{
				return m_state;
			}
		}

		/// <summary>
		/// Tests the bit numbered by output; for example, output 1 checks mask 2.
		/// </summary>
		public bool IsOnOutput(int output)
		{
			int mask = 1 << output;
			return (m_state & mask) != 0;
		}

		static public readonly int ms_max_inputs = 8;
		#endregion Fields

		#region Construction/Destruction

		/// <summary>
		/// Start and end are set to the given in and out, so the whole range is selected at first.
		/// The single alias is copied into every input slot.
		/// </summary>
		public Clip(
			string file_path,
			double frame_rate,
			double in_point,
			double out_point,
			string alias)
		{

			m_file_path = file_path;
			m_frame_rate = frame_rate;
			m_audio_level = 0.0;
			m_b_audio = true;
	
			m_in_tc = m_start_tc = in_point;
			m_out_tc = m_end_tc = out_point;
			m_duration = m_out_tc - m_in_tc;

			m_b_completed = true;

			m_aliases = new ClipAliasCollection();
			for(int i = 0;i < ms_max_inputs;i++)
			{
				m_aliases.Add(alias);
			}
		}

		public Clip(
			string file_path,
			double frame_rate,
			double start_timecode,
			double end_timecode,
			double in_timecode,
			double out_timecode,
			string alias)
		{
			m_file_path = file_path;
			m_frame_rate = frame_rate;
			m_audio_level = 0.0;
			m_b_audio = true;
			m_start_tc = start_timecode;
			m_end_tc = end_timecode;
			m_in_tc = in_timecode;
			m_out_tc = out_timecode;
			m_duration = m_out_tc - m_in_tc;

			m_b_completed = true;

			m_aliases = new ClipAliasCollection();
			for(int i = 0;i < ms_max_inputs;i++)
			{
				m_aliases.Add(alias);
			}
		}

		/// <summary>
		/// Finished recorded-track clip. The audio level starts at the model's recorded offset, and
		/// the state starts with the cached cameras-missing bits.
		/// </summary>
		public Clip(
			int track_no, 
			double frame_rate,
			double start_timecode,
			double end_timecode,
			double in_timecode,
			double out_timecode)
		{
			m_track_no = track_no;
			m_frame_rate = frame_rate;
			m_audio_level = MainModel.RecordedAudioLevelOffset;
			m_b_audio = true;
			m_start_tc = start_timecode;
			m_end_tc = end_timecode;
			m_in_tc = in_timecode;
			m_out_tc = out_timecode;
			m_duration = m_out_tc - m_in_tc;

			m_b_completed = true;

			m_aliases = new ClipAliasCollection();
			for(int i = 0;i < ms_max_inputs;i++)
			{
				m_aliases.Add("");
			}

			m_state |= GetCamerasMissingMask(null);
		}

		/// <summary>
		/// Open recorded clip: out, end and duration are double.MaxValue, and Completed stays false
		/// until Complete or RefreshOutsForPlayback supplies an end.
		/// </summary>
		public Clip(
			int track_no, 
			double frame_rate,
			double start_timecode,
			double in_timecode)
		{
			m_track_no = track_no;
			m_frame_rate = frame_rate;
			m_audio_level = MainModel.RecordedAudioLevelOffset;
			m_b_audio = true;
			m_start_tc = start_timecode;
			m_in_tc = in_timecode;
			m_out_tc = m_end_tc = m_duration = double.MaxValue;

			m_b_completed = false;

			m_aliases = new ClipAliasCollection();
			for(int i = 0;i < ms_max_inputs;i++)
			{
				m_aliases.Add("");
			}

			m_state |= GetCamerasMissingMask(null);
		}

		public Clip(
			int track_no, 
			double frame_rate,
			double start_timecode,
			double in_timecode,
			bool temporary)
		{
			m_track_no = track_no;
			m_frame_rate = frame_rate;
			m_audio_level = MainModel.RecordedAudioLevelOffset;
			m_b_audio = true;
			m_start_tc = start_timecode;
			m_in_tc = in_timecode;
			m_out_tc = m_end_tc = m_duration = double.MaxValue;

			m_b_completed = false;

			m_aliases = new ClipAliasCollection();
			for(int i = 0;i < ms_max_inputs;i++)
			{
				m_aliases.Add("");
			}

			m_state |= GetCamerasMissingMask(null);
		}

		// Copy Constructor
		public Clip(Clip rhs)
		{
			// State is not copied; it starts again from the cameras-missing mask. The alias list
			// is a new collection, so edits on the copy do not reach rhs.
			m_id = rhs.m_id;
			m_file_path = rhs.m_file_path;
			m_track_no = rhs.m_track_no;
			m_frame_rate = rhs.m_frame_rate;
			m_audio_level = rhs.m_audio_level;
			m_b_audio = rhs.m_b_audio;
			m_b_completed = rhs.m_b_completed;
			m_start_tc = rhs.m_start_tc;
			m_end_tc = rhs.m_end_tc;
			m_in_tc = rhs.m_in_tc;
			m_out_tc = rhs.m_out_tc;
			m_duration = rhs.m_duration;

			m_aliases = new ClipAliasCollection();
			foreach(string alias in rhs.m_aliases)
			{
				m_aliases.Add(alias);
			}

			m_state |= GetCamerasMissingMask(null);
		}

		/// <summary>
		/// Recorded clips ask the application model for the track's current end, which can grow
		/// during recording; imported clips use the stored end.
		/// </summary>
		protected double GetEndTC()
		{
			if(-1 != m_track_no)
			{
				double dStart = 0.0;// No need for start. (not used to clamp).
				double dEnd = 0.0;
				((App)System.Windows.Application.Current).Model.GetTrackInfo(m_track_no, out dStart, out dEnd);
				return dEnd;
			}
			return m_end_tc;
		}

		/// <summary>
		/// Returns false only when the clip's track is the one still being recorded, whose end is
		/// not yet valid. A recorded clip with an unknown end otherwise takes the track end and is
		/// completed if open. Clips with a known end, and imported clips, return their stored
		/// values with true.
		/// </summary>
		public bool RefreshOutsForPlayback(out double pb_out, out double pb_end)
		{
			// Maybe update the length of this clip.
			// Should be after the stop record has been issued when not recording.

			bool dirty = true;
			pb_out = OutTC;
			pb_end = EndTC;
			if(-1 != m_track_no && double.MaxValue == pb_end)
			{
				MainModel model = ((App)System.Windows.Application.Current).Model;

				// The current recording is not valid and cannot be used.
				if(!model.Recording || m_track_no < model.TrackNo)
				{
					double dStart; // No need for start. (not used to clamp).
					model.GetTrackInfo(m_track_no, out dStart, out pb_end);
					m_end_tc = pb_end;
					if(!Completed)
					{
						// Drop into Completed.
						// It is important to complete the clip for MH and the publish module.
						Complete(pb_end, false);
						pb_out = OutTC; // Complete has adjusted the out point.
					}
				}
				else
				{
					dirty = false;
				}
			}
			return dirty;
		}

		/// <summary>
		/// On a completed clip, an in point past out is ignored. On an open clip any value is
		/// accepted, and the duration stays double.MaxValue.
		/// </summary>
		public void UpdateIn(double in_timecode, bool b_signal_param_set)
		{
			if(m_b_completed && in_timecode > m_out_tc)
			{
				return;
			}

			m_in_tc = in_timecode;
			NotifyPropertyChanged("InTC");
			if(m_b_completed)
			{
				m_duration = m_out_tc - m_in_tc;
				NotifyPropertyChanged("Duration");
			}
			if(b_signal_param_set)
			{
				SignalParamSetEvent("In");
			}
		}

		/// <summary>
		/// Out is raised to in if it is earlier, which gives a zero-length clip. For example, in 12
		/// and out 10 give out 12 and duration 0.
		/// </summary>
		public void Complete(double out_timecode, bool b_signal_param_set)
		{
			out_timecode = Math.Max(out_timecode,m_in_tc);
			m_b_completed = true;
			m_out_tc = out_timecode;
			m_duration = m_out_tc - m_in_tc;
			NotifyPropertyChanged("OutTC");
			NotifyPropertyChanged("Duration");
			NotifyPropertyChanged("Completed");
			if(b_signal_param_set)
			{
				SignalParamSetEvent("Out");
			}
		}

		/// <summary>
		/// Unlike UpdateIn, this check applies whether or not the clip is completed. This method
		/// never sets Completed.
		/// </summary>
		public void UpdateOut(double out_timecode, bool b_signal_param_set)
		{
			if(out_timecode < m_in_tc)
			{
				return;
			}
			m_out_tc = out_timecode;
			m_duration = m_out_tc - m_in_tc;
			NotifyPropertyChanged("OutTC");
			NotifyPropertyChanged("Duration");
			if(b_signal_param_set)
			{
				SignalParamSetEvent("Out");
			}
		}

		/// <summary>
		/// An imported clip publishes one import element. A recorded clip publishes a mark holding
		/// one camera element per alias; its angle is the zero-based index, and its path comes from
		/// the show for input number index plus one.
		/// </summary>
		public void Publish(Show show, XElement parent)
		{
			XElement iter = null;
			
			if(-1 == m_track_no)
			{
				iter = new XElement("import");
				iter.SetAttributeValue("id", string.Format("{0}-{1}",ParentID,ID));					
				iter.SetAttributeValue("tag",m_aliases[0]);
				iter.SetAttributeValue("path",m_file_path);
				iter.SetAttributeValue("in",Framework.UI.TimeCodeUtilities.ConvertSecondsToString(m_in_tc,m_frame_rate));
				iter.SetAttributeValue("out",Framework.UI.TimeCodeUtilities.ConvertSecondsToString(m_out_tc,m_frame_rate));
			}
			else
			{					
				iter = new XElement("mark");
				iter.SetAttributeValue("id", string.Format("{0}-{1}",ParentID,ID));					
				iter.SetAttributeValue("in",Framework.UI.TimeCodeUtilities.ConvertSecondsToString(m_in_tc,m_frame_rate));
				iter.SetAttributeValue("out",Framework.UI.TimeCodeUtilities.ConvertSecondsToString(m_out_tc,m_frame_rate));
				for(var i = 0;i < m_aliases.Count;i++)
				{
					var cam = new XElement("camera");					
					cam.SetAttributeValue("angle",i);
					cam.SetAttributeValue("tag",m_aliases[i]);
					cam.SetAttributeValue("path",show.ToNativePath(i+1,m_track_no));						
					iter.Add(cam);
				}
			}
			parent.Add(iter);
		}
		#endregion Construction/Destruction

		#region Clip Persistence

		/// <summary>
		/// Attributes hold raw seconds, not timecode strings. The path is written only for imported
		/// clips, converted by the show when one is given.
		/// </summary>
		public void Save(Show show, XElement clip_elt)
		{
			clip_elt.SetAttributeValue("id", m_id);
			clip_elt.SetAttributeValue("frame_rate", m_frame_rate);
			clip_elt.SetAttributeValue("audio_level", m_audio_level);
			clip_elt.SetAttributeValue("audio_enabled", m_b_audio);
			clip_elt.SetAttributeValue("start", m_start_tc);
			clip_elt.SetAttributeValue("end", m_end_tc);
			clip_elt.SetAttributeValue("in", m_in_tc);
			clip_elt.SetAttributeValue("out", m_out_tc);
			clip_elt.SetAttributeValue("track", m_track_no);
			if(-1 == m_track_no)
			{
				clip_elt.SetAttributeValue("path", (null != show) ? show.ToSerializePath(m_file_path) : m_file_path);
			}

			// Save the alias in a element so that additional information can be saved in the future.
			for(int i = 0;i < m_aliases.Count;i++)
			{
				XElement alias = new XElement("setting");
				alias.SetAttributeValue("alias", m_aliases[i]);
				clip_elt.Add(alias);
			}
		}

		/// <summary>
		/// Missing attributes fall back to defaults: frame rate 1.0, track -1, timecodes 0. An
		/// imported clip gets the file-missing bits when the show reports the file absent. A
		/// recorded clip gets the cameras-missing bits and, if no audio level was stored, the
		/// recorded offset.
		/// </summary>
		public static Clip Load(Show show, XElement clip_elt)
		{
			Clip clip = new Clip();

			clip.m_id = (int?) clip_elt.Attribute("id") ?? 0;
			clip.m_frame_rate = (double?) clip_elt.Attribute("frame_rate") ?? 1.0;
			clip.m_audio_level = (double?) clip_elt.Attribute("audio_level") ?? 0.0;
			clip.m_b_audio = (bool?) clip_elt.Attribute("audio_enabled") ?? true;
			clip.m_start_tc = (double?) clip_elt.Attribute("start") ?? 0.0;
			clip.m_end_tc = (double?) clip_elt.Attribute("end") ?? 0.0;
			clip.m_in_tc = (double?) clip_elt.Attribute("in") ?? 0.0;
			clip.m_out_tc = (double?) clip_elt.Attribute("out") ?? 0.0;
			clip.m_duration = clip.m_out_tc - clip.m_in_tc;
			clip.m_track_no = (int?) clip_elt.Attribute("track") ?? -1;
			if(-1 == clip.m_track_no)
			{
				bool file_missing = false;
				clip.m_file_path = show.ToNativePath((string) clip_elt.Attribute("path"), out file_missing);
				if(file_missing)
				{
					clip.m_state |= GetFileMissingMask();
				}
			}
			else
			{
				clip.m_state |= GetCamerasMissingMask(show);
				// Update clip on load.
				double? audio_level = (double?) clip_elt.Attribute("audio_level");
				if(!audio_level.HasValue)
				{
					// Upgrade the file but just setting the audio level to the offset.
					clip.m_audio_level = MainModel.RecordedAudioLevelOffset;
					clip.m_b_audio = true;
				}
			}


			var setting_elts = clip_elt.Elements("setting");

			// Load the clip aliases.
			int index = 0;
			// Settings fill the aliases in order. Extras beyond the slot count are ignored,
			// missing ones keep the empty strings from the private constructor, and a setting
			// without an alias attribute stores null.
			foreach(var setting_elt in setting_elts)
			{
				clip.m_aliases[index] = (string)setting_elt.Attribute("alias");
				if(++index == clip.m_aliases.Count)
				{
					break;
				}
			}

			return clip;
		}

		// Note everyone outside of the media hub may deserialize the file.
		public static Clip Load(XElement clip_elt)
		{
			// Works like the overload that takes a show, but the path is used as stored and no
			// missing bits are added to State.
			Clip clip = new Clip();

			clip.m_id = (int?) clip_elt.Attribute("id") ?? 0;
			clip.m_frame_rate = (double?) clip_elt.Attribute("frame_rate") ?? 1.0;
			clip.m_audio_level = (double?) clip_elt.Attribute("audio_level") ?? 0.0;
			clip.m_b_audio = (bool?) clip_elt.Attribute("audio_enabled") ?? true;
			clip.m_start_tc = (double?) clip_elt.Attribute("start") ?? 0.0;
			clip.m_end_tc = (double?) clip_elt.Attribute("end") ?? 0.0;
			clip.m_in_tc = (double?) clip_elt.Attribute("in") ?? 0.0;
			clip.m_out_tc = (double?) clip_elt.Attribute("out") ?? 0.0;
			clip.m_duration = clip.m_out_tc - clip.m_in_tc;
			clip.m_track_no = (int?) clip_elt.Attribute("track") ?? -1;
			if(-1 == clip.m_track_no)
			{
				clip.m_file_path = (string) clip_elt.Attribute("path");
			}
			else
			{
				// Update clip on load.
				double? audio_level = (double?) clip_elt.Attribute("audio_level");
				if(!audio_level.HasValue)
				{
					// Upgrade the file but just setting the audio level to the offset.
					clip.m_audio_level = MainModel.RecordedAudioLevelOffset;
					clip.m_b_audio = true;
				}
			}


			var setting_elts = clip_elt.Elements("setting");

			// Load the clip aliases.
			int index = 0;
			foreach(var setting_elt in setting_elts)
			{
				clip.m_aliases[index] = (string)setting_elt.Attribute("alias");
				if(++index == clip.m_aliases.Count)
				{
					break;
				}
			}

			return clip;
		}

		/// <summary>
		/// Used by both Load overloads; starts completed with empty aliases so the fields can be
		/// filled afterwards.
		/// </summary>
		private Clip()
		{	
			m_b_completed = true;

			m_aliases = new ClipAliasCollection();
			for(int i = 0;i < ms_max_inputs;i++)
			{
				m_aliases.Add("");
			}
		}
		#endregion Clip Persistence

		#region Clip Mask

		/// <summary>
		/// Each mask is computed on first use and shared by all clips; -1 means not yet computed.
		/// The first call fixes the value for the process, so a first call without a show caches 0.
		/// </summary>
		private static int ms_cameras_missing_mask = -1;
		private static int ms_num_outputs = -1;
		private static int ms_file_missing_mask = -1;

		public static int GetCamerasMissingMask(Show show)
		{
			if(-1 == ms_cameras_missing_mask)
			{
				ms_cameras_missing_mask = 0;
				if(null != show)
				{
					MainModel model = ((App)System.Windows.Application.Current).Model;
					if(null != model)
					{
						int num_outputs = model.NumOutputs;
						foreach(int input_no in show.GetRecordedInputsMissingDrives())
						{
							// The + operator binds tighter than <<, so the shift is num_outputs +
							// input_no - 1; with 2 outputs, input 1 sets bit 2.
							ms_cameras_missing_mask |= 1 << num_outputs + input_no - 1;
						}
					}
				}
			}
			return ms_cameras_missing_mask;
		}

		public static int GetInputMissingMask(int input_no)
		{
			if(-1 == ms_num_outputs)
			{
				ms_num_outputs = 0;
				MainModel model = ((App)System.Windows.Application.Current).Model;
				if(null != model)
				{
					ms_num_outputs = model.NumOutputs;
				}
			}
			// The shift is num_outputs + input_no; with 2 outputs, input 0 gives bit 2.
			return 1 << ms_num_outputs + input_no;
		}

		public static int GetFileMissingMask()
		{
			if(-1 == ms_file_missing_mask)
			{
				ms_file_missing_mask = 0;
				MainModel model = ((App)System.Windows.Application.Current).Model;
				if(null != model)
				{
					int num_inputs = model.NumInputs;
					int num_outputs = model.NumOutputs;
					for(int i = 0;i < num_inputs;i++)
					{
						// Sets one bit per input above the output bits; 2 outputs and 3 inputs set
						// bits 2 to 4, giving the value 28.
						ms_file_missing_mask |= 1 << num_outputs + i;
					}
				}
			}
			return ms_file_missing_mask;
		}
		#endregion Clip Mask
	} // Clip

	/// <summary>
	/// A playable list of clips. It copies its ID into each added clip's ParentID and keeps the
	/// show and key it needs to persist itself.
	/// </summary>
	[Serializable]
	public class ClipsModel : PlayableCollection<Clip>
	{
		/// <summary>
		/// SaveToDiskAndWebpage rebuilds this from Publish output; it is not serialized.
		/// </summary>
		[NonSerialized]
		private XElement m_webpage_xml = new XElement("clips");

		#region Public members and functions

		private string m_name;

		public string Name
		{
			get
			{
				return m_name;
			}

			set
			{
				if(m_name != value)
				{
					m_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		private int m_id;
		public int ID
		{
			get
			{
				return m_id;
			}
		}

		// empty clips model - used in replay control(recording)
		public ClipsModel()
		{
			m_name = "Default Clips List";

			InitPlayStateIndicators();
		}

		// create favorite clip list
		public ClipsModel(string name)
		{
			m_name = name;

			InitPlayStateIndicators();
		}

		// create clips favorite clip list
		public ClipsModel(string name,int id)
		{
			m_name = name;
			m_id = id;

			InitPlayStateIndicators();
		}

		// create saved clip list
		public ClipsModel(string name, int id, Show show, string serialize_id)
		{
			m_name = name;
			m_id = id;
			m_show = show;
			m_serialize_id = serialize_id;

			InitPlayStateIndicators();
		}

		~ClipsModel()
		{
			m_controller = null;
		}

		[NonSerialized]
		private ImportController m_controller = null;

		/// <summary>
		/// Both overloads share one ImportController, created on first use and bound to this list.
		/// </summary>
		public void import_clips(System.Collections.ArrayList paths, bool boostAudioLevel)
		{
			if(null == m_controller)
			{
				m_controller = new ImportController(this);
			}
			m_controller.import_clips(paths, boostAudioLevel);
		}

		public void import_clips(List<FileBrowserHelper.Asset> assets, bool boostAudioLevel)
		{
			if(null == m_controller)
			{
				m_controller = new ImportController(this);
			}
			m_controller.import_clips(assets, boostAudioLevel);
		}
		#endregion Public members and functions

		#region Collection redirection

		protected override void InsertItem(int index, Clip item)
		{
			base.InsertItem(index, item);
			// Keeps ParentID matched to this list's ID for clips that are added or replaced.
			item.ParentID = m_id;
		}

		protected override void SetItem(int index, Clip item)
		{
			base.SetItem(index, item);
			item.ParentID = m_id;
		}

		// Notify the model when the alias sets are changed.
		protected override void AddRef(Clip item)
		{
			base.AddRef(item);
			// An alias edit on any clip in the list marks the list Modified so it gets saved.
			item.Aliases.CollectionChanged += OnAliasesCollectionChanged;
		}

		// Redundant safety.
		protected override void ReleaseRef(Clip item)
		{
			base.ReleaseRef(item);
			// Unhooks the handler so a removed clip no longer marks this list modified.
			item.Aliases.CollectionChanged -= OnAliasesCollectionChanged;
		}

		private void OnAliasesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Modified = true;
		}
		#endregion

		#region ID synchronization

		/// <summary>
		/// Renumbers numClips clips from syncPos so they continue from the previous clip's ID, or
		/// from 0 at the front. It then raises later IDs only where needed to keep them strictly
		/// increasing. Example: IDs 0,1,1,2 with syncPos 2 become 0,1,2,2 and then 0,1,2,3. syncPos
		/// must not exceed Count.
		/// </summary>
		public void ReSyncID(int syncPos, int numClips = 1)
		{
			int startid;
			if(syncPos == 0)
			{
				startid = 0;
			}
			else
			{
				startid = this[syncPos - 1].ID + 1;
			}

			for(int i=0; i<numClips; i++)
			{
				// Positions past the end are skipped, so numClips may exceed the number of clips
				// left.
				if(syncPos < this.Count)
				{
					this[syncPos].ID = startid;
					++syncPos;
					++startid;
				}
			}

			// any ID removed from earlier would require further resync of clip IDs.
			for(int i=syncPos; i<this.Count; i++)
			{
				if(this[i].ID <= this[i-1].ID)
				{
					this[i].ID = this[i-1].ID + 1;
				}
			}
		}
		#endregion

		#region Play state indicators

		private void InitPlayStateIndicators()
		{
			// Adds two output flags, both false, to the inherited IsOnOutput list.
			for(int i=0; i<2; ++i)
			{
				IsOnOutput.Add(false);
			}
		}
		#endregion

		#region Persistence

		[NonSerialized]
		private Show m_show;
		[NonSerialized]
		private string m_serialize_id;

		/// <summary>
		/// Works once per instance and returns false if a show is already attached. The
		/// cameras-missing mask is primed with the show before any clip loads. The show and key are
		/// kept even when nothing was saved yet, so a later SaveToDisk writes under the same key.
		/// </summary>
		public bool LoadFromDisk(Show show, string serialize_id)
		{
			if(null != m_show)
			{
				return false;
			}

			Clip.GetCamerasMissingMask(show);

			m_show = show;
			m_serialize_id = serialize_id;

			XElement xml = show.LoadState(serialize_id);
			if(null == xml)
			{
				// Normal for clips that haven't been saved.
				return false;
			}
			
			// Note: Name may changed during reload.
			string name = (string)xml.Attribute("name");
			// A stored default name is not applied, so the current name stays.
			if(name != "Default Clips List") // Not internationalized.
			{
				m_name = name;
			}

			// Create a list of clips.
			this.Clear();
			foreach(var clip_elt in xml.Elements("clip"))
			{
				this.Add(Clip.Load(show, clip_elt));
			}
			return true;
		}

		public bool SaveToDisk(ListMediaController mediaPublisher)
		{
			// Modified is cleared even when no show is attached and nothing gets written. The
			// publisher receives the same XML before it is saved to the show.
			Modified = false;

			if(null != m_show)
			{
				var xml = new XElement("clip_list");
				xml.SetAttributeValue("name", m_name);
				for(int i = 0;i < this.Count;i++)
				{
					var xml_child = new XElement("clip");
					this[i].Save(m_show, xml_child);
					xml.Add(xml_child);
				}

				if(null != mediaPublisher)
				{
					mediaPublisher.ClipListChanged(m_serialize_id, xml);
				}

				return m_show.SaveState(m_serialize_id, xml);
			}
			return false;
		}

		public void RemoveFromDisk()
		{
			if(null != m_show)
			{
				m_show.RemoveState(m_serialize_id);
			}
		}

		/// <summary>
		/// Writes the same clip XML as SaveToDisk but also rebuilds WebpageXML from each clip's
		/// Publish output; no media publisher is notified.
		/// </summary>
		public bool SaveToDiskAndWebpage()
		{
			Modified = false;

			if(null != m_show)
			{
				var xml = new XElement("clip_list");
				xml.SetAttributeValue("name", m_name);

				// Copy the name.
				m_webpage_xml.SetAttributeValue("name", m_name);
				// Save the clips.
				m_webpage_xml.RemoveNodes();

				for(int i = 0;i < this.Count;i++)
				{
					var xml_child = new XElement("clip");
					this[i].Save(m_show, xml_child);
					xml.Add(xml_child);
					this[i].Publish(m_show, m_webpage_xml);
				}
				return m_show.SaveState(m_serialize_id, xml);
			}
			return false;
		}

		public XElement WebpageXML
		{
			get
			{
				// Returns the live element, so callers see later rebuilds.
				return m_webpage_xml;
			}
		}
		#endregion
	}
}
