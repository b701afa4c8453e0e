/*
 * Holds the switcher's thumbnail settings as view models. ThumbnailSettings is the root bound to
 * "Switcher.thumbnail_settings", and it holds a thread-safe collection of Thumbnail items taken
 * from "ThumbnailsList". Each Thumbnail exposes its source type, row, resolution, aspect ratio,
 * file name, destination and event name, and raises PropertyChanged only when a value actually
 * changes.
 */
using System.Windows;
using FrameWork.Communication4.CLR;

namespace Framework.UI.Video.Switcher.Thumbnail
{
public class ThumbnailSettings : RootViewModel<FrameWork.Data.Switcher.thumbnail_settings.Builder>
{
	public ThumbnailSettings()
		: base("Switcher.thumbnail_settings")
	{ }

	private ThreadSafeObservableCollection<Thumbnail> _thumbnails;
	[VmBinding("ThumbnailsList")]
	public ThreadSafeObservableCollection<Thumbnail> Thumbnails
	{
		get { return _thumbnails; }
		set
		{
			if (value == _thumbnails) return;
			_thumbnails = value;
			NotifyPropertyChanged("Thumbnails");
		}
	}

}

public class Thumbnail : ViewModel<FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Builder>
{
	public Thumbnail(RootViewModel owner, ViewModel parent)
		: base(owner, parent)
	{ }

		/// <summary>
		/// Many names here share one numeric value; for example, ET_Processed, ME, CompIso, EFM, Me
		/// and VirtualClip all equal 6. Comparisons therefore treat them as the same value, and
		/// converting a value back to a name may return any of its aliases. The values 7 and 8 are
		/// not defined.
		/// </summary>
		public enum VideoSourceType
        {
			video_source_none = 0,
			video_source_output = 1,
			video_source_clean  = 2,
			video_source_main = 3,
	        video_source_preview = 4,
			video_source_physical = 5,
	        video_source_simulated = 6,
	        video_source_simulated_clean = 9,
			// The preset thumbnails' names: the main pane's whole (composite) output, an M/E's processed (not clean)
			// simulated input, which its comp presets and comp bins also snapshot, and the main program.
			WholePort = video_source_output,
			ET_Processed = video_source_simulated,
			Composite = video_source_output,
			ME = video_source_simulated,
			CompIso = video_source_simulated,
			EFM = video_source_simulated,
			MP = video_source_main,
			VideoSourceType_Main = video_source_main,
			// The names the grab configuration uses.
			Program = video_source_main,
			Preview = video_source_preview,
			Clean = video_source_clean,
			Input = video_source_physical,
			/// <summary>
			/// Me aliases ME, which itself aliases video_source_simulated.
			/// </summary>
			Me = ME,
			// The name the PTZ presets (032) use for a virtual input.
			VirtualClip = video_source_simulated,
			// The name the DDR's snapshot (030) uses for the switcher input its column is on.
			vstSwitcherConverter = video_source_physical,
		}

	private VideoSourceType _videoType;
	/// <summary>
	/// The attribute gives no data name, so its DataPropertyName is null.
	/// </summary>
	[VmBinding]
	public VideoSourceType VideoType
	{
		get { return _videoType; }
		set
		{
			if (value == _videoType) return;
			_videoType = value;
			NotifyPropertyChanged("VideoType");
		}
	}

	private int _videoRowNumber;
	[VmBinding]
	public int VideoRowNumber
	{
		get { return _videoRowNumber; }
		set
		{
			if (value == _videoRowNumber) return;
			_videoRowNumber = value;
			NotifyPropertyChanged("VideoRowNumber");
		}
	}

	private int _xres;
	/// <summary>
	/// The data names "Xres" and "Yres" differ in case from the XRes and YRes properties.
	/// </summary>
	[VmBinding("Xres")]
	public int XRes
	{
		get { return _xres; }
		set
		{
			if (value == _xres) return;
			_xres = value;
			NotifyPropertyChanged("XRes");
		}
	}

	private int _yres;
	[VmBinding("Yres")]
	public int YRes
	{
		get { return _yres; }
		set
		{
			if (value == _yres) return;
			_yres = value;
			NotifyPropertyChanged("YRes");
		}
	}

	private float _aspectRatio;
	[VmBinding]
	public float AspectRatio
	{
		get { return _aspectRatio; }
		set
		{
			if (value == _aspectRatio) return;
			_aspectRatio = value;
			NotifyPropertyChanged("AspectRatio");
		}
	}

	private string _filename;
	/// <summary>
	/// Path binds to the "Filename" data field, but its notification uses the property name "Path".
	/// </summary>
	[VmBinding("Filename")]
	public string Path
	{
		get { return _filename; }
		set
		{
			if (value == _filename) return;
			_filename = value;
			NotifyPropertyChanged("Path");
		}
	}

	private string _fc3_destination;
	/// <summary>
	/// The property FC3Destination binds to "Fc3Destination", and EventName below binds to
	/// "NamedEvent".
	/// </summary>
	[VmBinding("Fc3Destination")]
	public string FC3Destination
	{
		get { return _fc3_destination; }
		set
		{
			if (value == _fc3_destination) return;
			_fc3_destination = value;
			NotifyPropertyChanged("FC3Destination");
		}
	}

	private string _named_event;
	[VmBinding("NamedEvent")]
	public string EventName
	{
		get { return _named_event; }
		set
		{
			if (value == _named_event) return;
			_named_event = value;
			NotifyPropertyChanged("EventName");
		}
	}
}
}
