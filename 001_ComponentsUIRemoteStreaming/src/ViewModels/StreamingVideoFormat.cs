/*
 * Extends VideoFormat with selection flags, video bitrate, audio bitrate and channel choices, a
 * codec profile and a quality value, and persists the bitrate and audio fields in a settings child
 * next to the base serialization. Every setter notifies only on an actual change. The
 * NotifyPropertyChanged override turns notifications into IsSelectedChanged for selection and
 * FormatPropertyChanged for everything else, the latter muted while IgnoreNotificationChanges is
 * set. VideoResolution is a bindable width and height pair that reports any change through
 * ResolutionChanged, and VideoResolutionCollection is a read-only list of six shared instances.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Components.UI.VideoControls;
using Framework.UI.Commands;
using Components.UI.Controls;

namespace Components.UI.RemoteStreaming.ViewModels
{
	public sealed class StreamingVideoFormat : VideoFormat, IEquatable<StreamingVideoFormat>
	{
		#region Events
		public event EventHandler IsSelectedChanged;
		public event EventHandler FormatPropertyChanged;
		#endregion

		#region Private Fields
		private bool _IsSelected;
		private bool _IsDefault;
		private bool _IsHidden;
		private bool IgnorePropertyChanges;
		private int _VideoBitrate;
		private Bitrate _SelectedAudioBitrate;
		private AudioChannelFormat _SelectedAudioChannelFormat;
		#endregion

		#region Public Properties
		/// <summary>
		/// While true, changes still raise PropertyChanged but not FormatPropertyChanged; selection
		/// events are unaffected.
		/// </summary>
		public bool IgnoreNotificationChanges { get; set; }
		public bool IsSelected
		{
			get
			{
				return _IsSelected;
			}
			set
			{
				if (IsSelected != value)
				{
					_IsSelected = value;
					NotifyPropertyChanged("IsSelected");
				}
			}
		}
		public bool IsDefault
		{
			get
			{
				return _IsDefault;
			}
			set
			{
				if (IsDefault != value)
				{
					_IsDefault = value;
					NotifyPropertyChanged("IsDefault");
				}
			}
		}
		public bool IsHidden
		{
			get
			{
				return _IsHidden;
			}
			set
			{
				if (IsHidden != value)
				{
					_IsHidden = value;
					NotifyPropertyChanged("IsHidden");
				}
			}
		}
		public int VideoBitrate
		{
			get
			{
				return _VideoBitrate;
			}
			set
			{
				if (VideoBitrate != value)
				{
					_VideoBitrate = value;
					NotifyPropertyChanged("VideoBitrate");
				}
			}
		}
		public AudioChannelFormat SelectedAudioChannelFormat
		{
			get
			{
				return _SelectedAudioChannelFormat;
			}
			set
			{
				if (SelectedAudioChannelFormat != value)
				{
					_SelectedAudioChannelFormat = value;
					NotifyPropertyChanged("SelectedAudioChannelFormat");
				}
			}
		}
		public Bitrate SelectedAudioBitrate
		{
			get
			{
				return _SelectedAudioBitrate;
			}
			set
			{
				if (SelectedAudioBitrate != value)
				{
					_SelectedAudioBitrate = value;
					NotifyPropertyChanged("SelectedAudioBitrate");
				}
			}
		}
		public H264Profile _SelectedProfile;
		public H264Profile SelectedProfile
		{
			get
			{
				return _SelectedProfile;
			}
			set
			{
				if (_SelectedProfile != value)
				{
					_SelectedProfile = value;
					NotifyPropertyChanged("SelectedProfile");
				}
			}
		}
		public double _StreamingQuality;
		public double StreamingQuality
		{
			get
			{
				return _StreamingQuality;
			}
			set
			{
				if (_StreamingQuality != value)
				{
					_StreamingQuality = value;
					NotifyPropertyChanged("StreamingQuality");
				}
			}
		}
		public AudioBitrates AudioBitrateCollection { get; private set; }
		public AudioChannelFormatCollection AudioChannelFormatCollection { get; private set; }
		#endregion

		#region Commands
		/// <summary>
		/// Can only select; the command never clears IsSelected.
		/// </summary>
		public System.Windows.Input.ICommand SelectCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					IsSelected = true;
				});
			}
		}

		#endregion

		#region Constructor
		public StreamingVideoFormat()
			: base()
		{
			IsDefault = false;
			IsHidden = false;
			IsSelected = false;
			AudioBitrateCollection = new AudioBitrates();
			AudioChannelFormatCollection = new AudioChannelFormatCollection();
			BroadcastFormat = BroadcastFormatType.NTSC;
			// Both collections need at least one entry, since their first items become the initial
			// audio choices. No events reach subscribers here, because none can be attached before
			// the constructor returns.
			SelectedAudioBitrate = AudioBitrateCollection[0];
			SelectedAudioChannelFormat = AudioChannelFormatCollection[0];
			XRes = 1280;
			YRes = 720;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// The base notification goes out first, so bindings update before either event fires.
		/// </summary>
		protected override void NotifyPropertyChanged(string propertyName)
		{
			base.NotifyPropertyChanged(propertyName);
			if (IgnorePropertyChanges)
			{
				return;
			}

			if (String.Compare("IsSelected", propertyName) == 0)
			{
				if (IsSelectedChanged != null)
				{
					IsSelectedChanged(this, EventArgs.Empty);
				}
			}
			else
			{

				IgnorePropertyChanges = true;
				IgnorePropertyChanges = false;

				if (!IgnoreNotificationChanges && FormatPropertyChanged != null)
				{
					FormatPropertyChanged(this, EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Starts from the current values and replaces each one only when its attribute parses, so
		/// a missing settings child or attribute keeps what is already set. The returned result
		/// comes from the base loader alone, and errors in this part are swallowed.
		/// </summary>
		public override bool TryLoadDataObject(XElement element)
		{
			int videorate = this.VideoBitrate;
			int audioRate = SelectedAudioBitrate.Value;
			int audioChannels = SelectedAudioChannelFormat.NumberOfChannels;
			
			try
			{
				XElement xSettings = element.Element("settings");
				if (xSettings != null && xSettings.HasAttributes)
				{
					{
						int video_rate;
						if (int.TryParse(xSettings.Attribute("bitrate")?.Value, out video_rate))
						{
							videorate = video_rate;
						}
					}

					{

						int audio_rate;
						if (int.TryParse(xSettings.Attribute("audio_rate")?.Value, out audio_rate))
						{
							audioRate = audio_rate;
						}
					}

					{

						int audio_channels;
						if (int.TryParse(xSettings.Attribute("audio_channels")?.Value, out audio_channels))
						{
							audioChannels = audio_channels;
						}
					}
				}

				// Each assignment that changes a value can raise FormatPropertyChanged unless
				// IgnoreNotificationChanges is set. An audio_rate of 192 with no 192 entry falls
				// back to the first bitrate, and an unknown channel count falls back the same way.
				this.VideoBitrate = videorate;
				this.SelectedAudioBitrate = AudioBitrateCollection.FirstOrDefault(item => item.Value == audioRate) ?? this.AudioBitrateCollection[0];
				this.SelectedAudioChannelFormat = this.AudioChannelFormatCollection.FirstOrDefault(item => item.NumberOfChannels == audioChannels) ?? this.AudioChannelFormatCollection[0];
			}
			catch
			{

			}
			return base.TryLoadDataObject(element);
		}
		/// <summary>
		/// Uses the same attribute names TryLoadDataObject reads, so a serialized format loads back
		/// with the same bitrate and audio choices while those audio values remain in the
		/// collections.
		/// </summary>
		public override XElement SerializeDataObject(string elementName = "video_format")
		{
			XElement element = base.SerializeDataObject(elementName);
			element.Add(new XElement("settings",
				new XAttribute("bitrate", VideoBitrate),
				new XAttribute("audio_rate", SelectedAudioBitrate.Value),
				new XAttribute("audio_channels", this.SelectedAudioChannelFormat.NumberOfChannels)));
			return element;
		}
		#endregion
		#region Equality
		/// <summary>
		/// Defers to VideoFormat. Callers holding a StreamingVideoFormat, and lookups through
		/// IEquatable, reach the typed overload below instead.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool bResult = false;
			if (obj == null)
			{
				return bResult;
			}
			if (obj.GetType() == typeof(VideoFormat))
			{
				bResult = base.Equals(obj);
			}
			else
			{
				bResult = base.Equals(obj);
			}
			return bResult;
		}
		/// <summary>
		/// Compares encoding parameters only; IsSelected, IsDefault, IsHidden and StreamingQuality
		/// are ignored, so a selected and an unselected copy of the same format are equal.
		/// </summary>
		public bool Equals(StreamingVideoFormat videoformat)
		{
			bool bResult = false;
			if (videoformat == null)
			{
				return bResult;
			}
			bResult = (
				BroadcastFormat == videoformat.BroadcastFormat &&
				Framerate.Equals(videoformat.Framerate) &&
				IsInterlaced == videoformat.IsInterlaced &&
				SelectedAudioBitrate.Equals(videoformat.SelectedAudioBitrate) &&
				SelectedAudioChannelFormat.Equals(videoformat.SelectedAudioChannelFormat) &&
				SelectedProfile == videoformat.SelectedProfile &&
				XRes == videoformat.XRes &&
				YRes == videoformat.YRes &&
				VideoBitrate == videoformat.VideoBitrate);
			return bResult;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
	public sealed class VideoResolution : DynamicBindableObject, IEquatable<VideoResolution>
	{
		public event EventHandler ResolutionChanged;
		#region Properties
		public int Width
		{
			get
			{
				return GetPropertyValue<int>();
			}
			set
			{
				SetPropertyValue(value);
			}
		}
		public int Height
		{
			get
			{
				return GetPropertyValue<int>();
			}
			set
			{
				SetPropertyValue(value);
			}
		}
		public bool IsEnabled { get; set; }
		public bool SupportsPAL { get; set; }
		public bool SupportsNTSC { get; set; }
		public string DisplayName
		{
			get
			{
				return String.Format("{0}x{1}", Width, Height);
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Defaults describe an enabled 720x576 resolution supporting both PAL and NTSC.
		/// </summary>
		public VideoResolution(int width = 720, int height = 576, bool isEnabled = true, bool supportsPAL = true, bool supportsNTSC = true)
		{
			Width = width;
			Height = height;
			IsEnabled = isEnabled;
			SupportsPAL = supportsPAL;
			SupportsNTSC = supportsNTSC;
		}
		#endregion
		#region
		public override bool Equals(object obj)
		{
			bool bResult = false;
			if (obj == null)
			{
				return bResult;
			}
			// Only an exact VideoResolution compares by size, so two separate 1280x720 instances
			// are equal; any other type falls back to the base comparison.
			if (obj.GetType() == typeof(VideoResolution))
			{
				bResult = this.Equals(obj as VideoResolution);
			}
			else
			{
				bResult = base.Equals(obj);
			}
			return bResult;
		}
		public bool Equals(VideoResolution resolution)
		{

			if (resolution == null)
			{
				return false;
			}
			return resolution.Width == Width && resolution.Height == Height;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Every property notification also announces DisplayName and raises ResolutionChanged with
		/// null arguments. Calling base directly for DisplayName keeps it from re-entering this
		/// override without end.
		/// </summary>
		protected override void NotifyPropertyChanged(string propertyName)
		{
			base.NotifyPropertyChanged(propertyName);
			base.NotifyPropertyChanged("DisplayName");
			if (this.ResolutionChanged != null)
			{
				ResolutionChanged(this, null);
			}
		}
		#endregion
	}
	public sealed class VideoResolutionCollection : ReadOnlyCollection<VideoResolution>
	{
		#region Static

		/// <summary>
		/// Arguments are width, height, enabled, PAL support and NTSC support, with omitted ones
		/// defaulting to true. So SD is NTSC only, SDPAL is PAL only, and QHD and UQHD start
		/// disabled.
		/// </summary>
		public static readonly VideoResolution SD = new VideoResolution(854, 480, true, false);
		public static readonly VideoResolution SDPAL = new VideoResolution(768, 576, true, true, false);
		public static readonly VideoResolution HD = new VideoResolution(1280, 720, true, true);
		public static readonly VideoResolution FHD = new VideoResolution(1920, 1080, true, true);
		public static readonly VideoResolution QHD = new VideoResolution(2560, 1440, false, true, true);
		public static readonly VideoResolution UQHD = new VideoResolution(3840, 2160, false, true, true);
		#endregion

		/// <summary>
		/// Every collection wraps the same static instances, so a change to one entry's Width or
		/// flags shows through all collections.
		/// </summary>
		public VideoResolutionCollection() : base(new[] { SD, SDPAL, HD, FHD, QHD, UQHD }) { }
	}
}
