/*
 * Models one H.264/AAC streaming profile as a bindable view model and moves it between three
 * forms. Save writes a "profile" element and TryLoad reads it back. GenerateStreamElement builds a
 * "streaming_profile" element from the same values plus fixed encoder option strings. TryLoad
 * validates and clamps into locals first, so an element that fails validation leaves the profile
 * unchanged. The accept and cancel commands hand the profile to StreamingConfiguration, which also
 * supplies the shared frame size list and the QuickSync switch.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.VideoControls;
using Framework.UI.Commands;

namespace Components.UI.RemoteStreaming.ViewModels
{
	public sealed class StreamingProfile : DynamicBindableObject
	{

		#region Properties
		/// <summary>
		/// Setting the name also raises CanApplyChanges, because that property has no storage of
		/// its own and is computed from DisplayName.
		/// </summary>
		public string DisplayName
		{
			get { return GetPropertyValue<string>(); }
			set
			{
				SetPropertyValue(value);
				NotifyPropertyChanged("CanApplyChanges");

			}
		}
		public Guid Identifier { get { return GetPropertyValue<Guid>(); } set { SetPropertyValue(value); } }        
		public string Level { get { return GetPropertyValue<string>(); } set { SetPropertyValue(value); } }
		public string AudioOption { get { return "-strict -2 -c:a aac"; } }
		/// <summary>
		/// The option string is worked out on every read, so toggling
		/// StreamingConfiguration.UseQuickSync changes the next generated stream element without
		/// touching the profile.
		/// </summary>
		public string VideoOption {
			get
			{
				if (!StreamingConfiguration.UseQuickSync)
				{
					return @"-pix_fmt yuv420p -preset fast";
				}
				else
				{
					return @"-pix_fmt nv12 -preset faster -bf 0 -trellis:v off -look_ahead:v 0";
				}
			}
		}
		public int AudioBitrate { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		public int SampleRate { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		public int VideoBitrate { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		public int KeyInterval { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		public int MaxChannelInstances { get { return GetPropertyValue<int>(); } set { SetPropertyValue(value); } }
		public VideoFramerate Framerate { get { return GetPropertyValue<VideoFramerate>(); } set { SetPropertyValue(value); } }
		public bool IsCustom { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
		public bool IsProgressive { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
		public bool IsSelected { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
		public bool IsDefault { get { return GetPropertyValue<bool>(); } set { SetPropertyValue(value); } }
		/// <summary>
		/// Accept is allowed only once a name exists; null and empty both count as missing.
		/// </summary>
		public bool CanApplyChanges { get { return !String.IsNullOrEmpty(DisplayName); } }
		public H264Profile Profile { get { return GetPropertyValue<H264Profile>(); } set { SetPropertyValue(value); } }
		public BroadcastFormat BroadcastFormat { get { return GetPropertyValue<BroadcastFormat>(); } set { SetPropertyValue(value); } }
		public Framesize Framesize { get { return GetPropertyValue<Framesize>(); } set { SetPropertyValue(value); } }
		public event EventHandler RequestSelectionChange;
		public ICommand ChangeSelectionCommand { get { return new DelegateCommand(ChangeSelection); } }
		public ICommand AcceptCommand { get { return new DelegateCommand(AcceptChanges); } }
		public ICommand CancelCommand { get { return new DelegateCommand(CancelChanges); } }
		/// <summary>
		/// Comes from StreamingConfiguration; the constructor, SetToDefaults and TryLoad all take
		/// frame sizes from this list.
		/// </summary>
		public ObservableCollection<Framesize> DefaultFramesizes
		{
			get
			{
				return StreamingConfiguration.DefaultFramesizes;
			}
		}
		/// <summary>
		/// Fixed choice list built once in the constructor. As an auto-property it lives outside
		/// the base property store, so Clone leaves each copy with its own list.
		/// </summary>
		public ObservableCollection<VideoFramerate> AvailableFramerates { get; private set; }
		#endregion

		#region Constructor
		public StreamingProfile()
		{
			DisplayName = string.Empty;
			// 30000/1001 is about 29.97 frames per second.
			Framerate = new VideoFramerate(30000, 1001);
			IsCustom = true;
			IsProgressive = true;
			IsSelected = false;
			AudioBitrate = 128;
			KeyInterval = 2;
			Level = "3.1";
			Profile = H264Profile.Main;
			SampleRate = 44100;
			VideoBitrate = 4308;
			Identifier = Guid.NewGuid();
			BroadcastFormat = BroadcastFormat.Custom;
			// First throws if the shared frame size list is empty, so construction needs at least
			// one entry.
			Framesize = DefaultFramesizes.First();
			AvailableFramerates = new ObservableCollection<VideoFramerate>()
			{
				new VideoFramerate(24000, 1000),
				new VideoFramerate(25000, 1000),
				new VideoFramerate(30000, 1001),
				new VideoFramerate(48000, 1000),
				new VideoFramerate(50000, 1000),
				new VideoFramerate(60000, 1001)
			};
		}
		#endregion

		#region public methods
		/// <summary>
		/// Resets only the name, codec profile, frame size, video bitrate, frame rate and format.
		/// Audio settings, level, key interval, the progressive flag and Identifier keep their
		/// current values.
		/// </summary>
		public void SetToDefaults()
		{
			DisplayName = "Custom Profile";
			Profile = H264Profile.Main;
			Framesize = DefaultFramesizes.First();
			IsCustom = true;
			VideoBitrate = 4308;
			Framerate = new VideoFramerate(30000, 1001);
			BroadcastFormat = BroadcastFormat.Custom;
		}
		public XElement GenerateStreamElement()
		{
			XElement xStream = new XElement("streaming_profile");
			XElement xSettings = new XElement("settings");

			// frame_rate uses invariant culture with at most two decimals, so 29.97002997 is
			// written as 29.97 on any locale. The profile value is the enum member name as
			// declared.
			XElement xVideo = new XElement("video",
				new XElement("codec", "H.264"),
				new XElement("options", VideoOption),
				new XElement("resolution", Framesize.DisplayName),
				new XElement("frame_rate", String.Format(CultureInfo.InvariantCulture, "{0:#.##}", Framerate.DecimalValue)),
				new XElement("progressive", (IsProgressive ? "true" : "false")),
				new XElement("bitrate", VideoBitrate),
				new XElement("profile", Enum.GetName(typeof(H264Profile), Profile)),
				new XElement("level", Level),
				new XElement("keyframe_frequency", KeyInterval));
			XElement xAudio = new XElement("audio",
				new XElement("codec", "AAC"),
				new XElement("options", AudioOption),
				new XElement("channels", "2"),
				new XElement("sample_rate", SampleRate),
				new XElement("bitrate", AudioBitrate));

			xSettings.Add(xVideo);
			xSettings.Add(xAudio);
			xStream.Add(xSettings);
			return xStream;
		}
		/// <summary>
		/// Succeeds only when there is a name, a non-empty id, a positive width and height and
		/// positive frame rate terms, and returns true only then. Anything thrown is swallowed and
		/// reported as false.
		/// </summary>
		public bool TryLoad(XElement element)
		{

			bool bResult = false;

			// The element name check is case-sensitive.
			if (element == null || String.Compare(element.Name.LocalName, "profile") != 0)
			{
				return bResult;
			}
			try
			{
				string name = String.Empty;
				Guid identifier = new Guid();
				int height = 0, width = 0, max = -1;
				bool progressive = true, bdefault = false;
				int audioRate = 128, keyInterval = 2;
				string level = "3.1";
				H264Profile profile = H264Profile.Baseline;
				BroadcastFormat type = BroadcastFormat.NTSC;
				int sampleRate = 44100, videoRate = 640;
				int framerateN = 0, framerateD = 0;

				// A failed TryParse writes the type's default into its out variable. A missing or
				// bad id, width, height or rate term therefore becomes empty or zero and fails
				// validation below. A missing progressive value becomes false, not the initial
				// true.
				name = element.Attribute("name")?.Value;
				Guid.TryParse(element.Attribute("id")?.Value, out identifier);
				int.TryParse(element.Attribute("width")?.Value, out width);
				int.TryParse(element.Attribute("height")?.Value, out height);
				int.TryParse(element.Attribute("framerate_numerator")?.Value, out framerateN);
				int.TryParse(element.Attribute("framerate_denominator")?.Value, out framerateD);
				bool.TryParse(element.Attribute("progressive")?.Value, out progressive);
				if (!Enum.TryParse<BroadcastFormat>(element.Attribute("type")?.Value, out type))
				{
					type = BroadcastFormat.NTSC;
				}
				if (!int.TryParse(element.Attribute("max")?.Value, out max)) // Default uses -1
				{
					max = -1;
				}
				if (!bool.TryParse(element.Attribute("default")?.Value, out bdefault))
				{
					bdefault = false;
				}

				// Only the first settings child is read; without one the local defaults above
				// apply, e.g. videorate 640 and Baseline.
				var xSettings = element.Elements("settings");
				if (xSettings != null && xSettings.Count() > 0)
				{
					var xSetting = xSettings.FirstOrDefault();
					if (xSetting != null)
					{
						try
						{
							// A present but unparseable audiorate or videorate becomes 0, because
							// TryParse overwrites the default on failure.
							if (xSetting.Attribute("audiorate") != null)
							{
								int.TryParse(xSetting.Attribute("audiorate").Value, out audioRate);
							}
							if (xSetting.Attribute("videorate") != null)
							{
								int.TryParse(xSetting.Attribute("videorate").Value, out videoRate);
							}
							if (xSetting.Attribute("samplerate") != null)
							{
								// Only a parsed value is clamped to 8000..96000, e.g. 4000 becomes
								// 8000 and 192000 becomes 96000. An unparseable value stays 0.
								if (int.TryParse(xSetting.Attribute("samplerate").Value, out sampleRate))
								{
									if (sampleRate < 8000)
									{
										sampleRate = 8000;
									}
									else if (sampleRate > 96000)
									{
										sampleRate = 96000;
									}
								}
							}
							if (xSetting.Attribute("key_interval") != null)
							{
								// Intervals below 1 revert to 2, but only after a successful
								// parse; an unparseable value stays 0.
								if (int.TryParse(xSetting.Attribute("key_interval").Value, out keyInterval))
								{
									if (keyInterval < 1)
										keyInterval = 2;
								}
							}
							if (xSetting.Attribute("profile") != null)
							{
								// Matching ignores case, which lets Save's lower-case form, e.g.
								// "main", load back. Unknown names fall back to Baseline.
								if (!Enum.TryParse<H264Profile>(xSetting.Attribute("profile").Value, true, out profile))
								{
									profile = H264Profile.Baseline;
								}
							}
							if (xSetting.Attribute("level") != null)
							{
								level = xSetting.Attribute("level").Value;
								// Any level outside the five accepted strings becomes 3.1.
								if (String.Compare(level, "3.0") != 0 &&
									String.Compare(level, "3.1") != 0 &&
									String.Compare(level, "4.0") != 0 &&
									String.Compare(level, "4.1") != 0 &&
									String.Compare(level, "4.2") != 0)
								{
									level = "3.1";
								}
							}
						}
						catch
						{
							// Use defaults if property errors
						}
					}
				}
				if (!String.IsNullOrEmpty(name))
				{
					if (identifier != default(Guid) &&
						width > 0 && height > 0 &&
						framerateN > 0 && framerateD > 0)
					{
						DisplayName = name;
						Identifier = identifier;
						Framerate = new VideoFramerate(framerateN, framerateD);
						// Reuses a shared default with the same dimensions when one exists, e.g.
						// 1280 by 720 matches a listed 1280x720 entry. Otherwise a new Framesize
						// is made for the size.
						Framesize = DefaultFramesizes
							.Where(fs => { return fs.FrameHeight == height && fs.FrameWidth == width; })
							.FirstOrDefault();
						if (Framesize == null)
						{
							Framesize = new Framesize
							{
								FrameHeight = height,
								FrameWidth = width
							};
						}
						IsProgressive = progressive;
						IsDefault = bdefault;
						AudioBitrate = audioRate;
						KeyInterval = keyInterval;
						Level = level;
						Profile = profile;
						SampleRate = sampleRate;
						VideoBitrate = videoRate;
						BroadcastFormat = type;
						MaxChannelInstances = max;
						bResult = true;
					}
				}
			}
			catch
			{
				// Use defaults
			}
			return bResult;
		}
		/// <summary>
		/// Writes the form TryLoad reads, the broadcast format ("type"), default flag and maximum
		/// instances ("max") included.
		/// </summary>
		public XElement Save()
		{
			string level = this.Level;
			// Lower-cased here; TryLoad parses it case-insensitively.
			string profile = this.Profile.ToString().ToLower();

			// Same level list as TryLoad, so a saved element always carries one of the five
			// accepted levels.
			if (String.Compare(level, "3.0") != 0 &&
				String.Compare(level, "3.1") != 0 &&
				String.Compare(level, "4.0") != 0 &&
				String.Compare(level, "4.1") != 0 &&
				String.Compare(level, "4.2") != 0)
			{
				level = "3.1";
			}
			XElement xElement = new XElement("profile",
				new XAttribute("name", DisplayName),
				new XAttribute("id", Identifier),
				new XAttribute("width", Framesize.FrameWidth),
				new XAttribute("height", Framesize.FrameHeight),
				new XAttribute("framerate_numerator", Framerate.Numerator.ToString()),
				new XAttribute("framerate_denominator", Framerate.Denominator.ToString()),
				new XAttribute("progressive", IsProgressive.ToString().ToLower()),
				new XAttribute("type", BroadcastFormat),
				new XAttribute("default", IsDefault.ToString().ToLower()),
				new XAttribute("max", MaxChannelInstances),
				new XElement("settings",
						new XAttribute("audiorate", AudioBitrate),
						new XAttribute("videorate", VideoBitrate),
						new XAttribute("samplerate", SampleRate),
						new XAttribute("key_interval", KeyInterval),
						new XAttribute("profile", profile),
						new XAttribute("level", level))
				);
			return xElement;
		}
		/// <summary>
		/// Raises RequestSelectionChange with this profile as sender; with no subscribers it does
		/// nothing.
		/// </summary>
		public void ChangeSelection()
		{
			if (RequestSelectionChange != null)
			{
				RequestSelectionChange(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Copies every entry of the base store m_DictonaryValues onto a freshly constructed
		/// profile, replacing what the constructor stored under the same keys, and raises no change
		/// notifications on the copy.
		/// </summary>
		public StreamingProfile Clone()
		{
			StreamingProfile profile = new StreamingProfile();
			foreach (var item in m_DictonaryValues)
			{
				profile.m_DictonaryValues.AddOrUpdate(item.Key, item.Value);
			}
			return profile;
		}
		/// <summary>
		/// Copies entries from the argument into this instance, not the other way round, and raises
		/// a notification per key so bindings refresh. Passing the same instance returns at once.
		/// </summary>
		public void Clone(ref StreamingProfile profile)
		{
			if (this == profile)
			{
				return;
			}
			foreach (var item in profile.m_DictonaryValues)
			{
				m_DictonaryValues.AddOrUpdate(item.Key, item.Value);
				NotifyPropertyChanged(item.Key);
			}
		}
		#endregion

		#region Commands 
		private void AcceptChanges()
		{
			StreamingConfiguration.ApplyStreamingProfileChanges(this);
		}
		/// <summary>
		/// Cancel removes this profile through StreamingConfiguration rather than restoring earlier
		/// values.
		/// </summary>
		private void CancelChanges()
		{
			StreamingConfiguration.RemoveProfile(this);
		}
		#endregion
	}

	/// <summary>
	/// Both setters raise DisplayName, which is derived from width and height, e.g. 1920 and 1080
	/// give "1920x1080"; GenerateStreamElement writes that text as the resolution.
	/// </summary>
	public class Framesize : DynamicBindableObject
	{
		public int FrameWidth
		{
			get
			{
				return GetPropertyValue<int>();
			}
			set
			{
				SetPropertyValue(value);
				NotifyPropertyChanged("DisplayName");

			}
		}
		public int FrameHeight
		{
			get
			{
				return GetPropertyValue<int>();
			}
			set
			{
				SetPropertyValue(value);
				NotifyPropertyChanged("DisplayName");
			}
		}

		public string DisplayName
		{
			get
			{
				return String.Format("{0}x{1}", FrameWidth, FrameHeight);
			}
		}
	}
}
