/*
 * Holds thread-safe, change-notifying information about one media source. This covers in and out
 * points, frame position, framerate, duration, a derived clip duration, clip and still flags, an
 * error message, and two image sources. Every property reads and writes its field under
 * SyncContext and notifies only on a real change, or when ForceNotifications is set. Setting
 * Inpoint or Outpoint recomputes ClipDuration from the current values. Reload and Serialize
 * convert to and from a <media_info> element, with Reload rolling back on failure, and TryLoad
 * builds a fresh instance from such an element.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Framework.Publishing.Descriptors
{
	public sealed class MediaInfo : BaseNotifier
	{
		#region Members
		private double _Inpoint;
		private double _Outpoint;
		private double _Frameposition;
		private double _Framerate;
		private double _Duration;
		/// <summary>
		/// Derived value kept in step by the Inpoint and Outpoint setters and by Reload. It is not
		/// read from or written to XML.
		/// </summary>
		private double _ClipDuration;

		private bool _IsClip;
		private bool _ClipAsStill;

		private bool _HasError;

		private string _SourceLocation;
		private string _ErrorMessage;

		private ImageSource _Thumbnail;
		private ImageSource _CurrentFrame;
		#endregion

		#region Constructor
		public MediaInfo()
		{
			// Initialize information
			Inpoint = 0;
			// With Inpoint at 0 this assignment is a change, so ClipDuration is recomputed as -1 -
			// 0 = -1. The Inpoint assignment above is no change and triggers nothing, unless
			// notifications are forced.
			Outpoint = -1;
			Duration = 0;
			Frameposition = 0;
			Framerate = 0;
			IsClip = false;
			ClipAsStill = false;
			HasError = false;
			ErrorMessage = string.Empty;
			SourceLocation = string.Empty;

			// Initialize Sources
			Thumbnail = new WriteableBitmap(1, 1, 96.0, 96.0, PixelFormats.Bgra32, null);
			// 1×1 Bgra32 bitmaps at 96 DPI, so Thumbnail and CurrentFrame are never null on a new
			// instance.
			CurrentFrame = new WriteableBitmap(1, 1, 96.0, 96.0, PixelFormats.Bgra32, null);
		}//eom
		#endregion

		#region Properties
		public double Inpoint
		{
			get
			{
				double inpoint = 0;
				lock (SyncContext)
				{
					inpoint = _Inpoint;
				}

				return inpoint;
			}
			set
			{
				double inpoint = Inpoint;
				lock (SyncContext)
				{
					_Inpoint = value;
				}

				if (ForceNotifications || Inpoint != inpoint)
				{
					NotifyPropertyChanged("Inpoint");
					// As a still, the clip lasts one Framerate unit. Equal in and out points mean
					// the whole Duration, otherwise the span between them. Example: in 2 and out
					// 10 give 8; in 5, out 5 and Duration 30 give 30.
					ClipDuration = ClipAsStill ? Framerate : Outpoint == Inpoint ? Duration : Outpoint - Inpoint;
				}
			}
		}//eop

		public double Outpoint
		{
			get
			{
				double outpoint = 0;
				lock (SyncContext)
				{
					outpoint = _Outpoint;
				}

				return outpoint;
			}
			set
			{
				double outpoint = Outpoint;
				lock (SyncContext)
				{
					_Outpoint = value;
				}

				if (ForceNotifications || Outpoint != outpoint)
				{
					NotifyPropertyChanged("Outpoint");
					// Same formula as in the Inpoint setter, so either end point keeps
					// ClipDuration current.
					ClipDuration = ClipAsStill ? Framerate : Outpoint == Inpoint ? Duration : Outpoint - Inpoint;
				}
			}
		}//eop

		public double Frameposition
		{
			get
			{
				double frameposition = 0;
				lock (SyncContext)
				{
					frameposition = _Frameposition;
				}

				return frameposition;
			}
			set
			{
				double frameposition = Frameposition;
				lock (SyncContext)
				{
					_Frameposition = value;
				}

				if (ForceNotifications || Frameposition != frameposition)
				{
					NotifyPropertyChanged("Frameposition");
				}
			}
		}//eop

		public double Framerate
		{
			get
			{
				double framerate = 0;
				lock (SyncContext)
				{
					framerate = _Framerate;
				}

				return framerate;
			}
			set
			{
				double framerate = Framerate;
				lock (SyncContext)
				{
					_Framerate = value;
				}

				if (ForceNotifications || Framerate != framerate)
				{
					NotifyPropertyChanged("Framerate");
				}
			}
		}//eop

		public double Duration
		{
			get
			{
				double duration = 0;
				lock (SyncContext)
				{
					duration = _Duration;
				}

				return duration;
			}
			set
			{
				double duration = Duration;
				lock (SyncContext)
				{
					_Duration = value;
				}

				if (ForceNotifications || Duration != duration)
				{
					NotifyPropertyChanged("Duration");
				}
			}
		}//eop

		public double ClipDuration
		{
			get
			{
				double duration = Duration;
				lock (SyncContext)
				{
					duration = _ClipDuration;
				}

				return duration;
			}
			set
			{
				double duration = ClipDuration;
				lock (SyncContext)
				{
					_ClipDuration = value;
				}

				if (ForceNotifications || ClipDuration != duration)
				{
					NotifyPropertyChanged("ClipDuration");
				}
			}
		}//eop

		public bool IsClip
		{
			get
			{
				bool isClip = false;
				lock (SyncContext)
				{
					isClip = _IsClip;
				}

				return isClip;
			}
			set
			{
				bool isClip = IsClip;
				lock (SyncContext)
				{
					_IsClip = value;
				}

				if (ForceNotifications || IsClip != isClip)
				{
					NotifyPropertyChanged("IsClip");
				}
			}
		}//eop

		public bool ClipAsStill
		{
			get
			{
				bool clipAsStill = false;
				lock (SyncContext)
				{
					clipAsStill = _ClipAsStill;
				}

				return clipAsStill;
			}
			set
			{
				bool clipAsStill = ClipAsStill;
				lock (SyncContext)
				{
					_ClipAsStill = value;
				}

				if (ForceNotifications || ClipAsStill != clipAsStill)
				{
					NotifyPropertyChanged("ClipAsStill");
				}
			}
		}//eop

		public bool HasError
		{
			get
			{
				bool hasError = false;
				lock (SyncContext)
				{
					hasError = _HasError;
				}

				return hasError;
			}
			set
			{
				bool hasError = HasError;
				lock (SyncContext)
				{
					_HasError = value;
				}

				if (ForceNotifications || HasError != hasError)
				{
					NotifyPropertyChanged("HasError");
				}
			}
		}//eop

		public string SourceLocation
		{
			get
			{
				string sourceLocation = string.Empty;
				lock (SyncContext)
				{
					sourceLocation = _SourceLocation;
				}

				return sourceLocation;
			}
			set
			{
				string sourceLocation = SourceLocation;
				lock (SyncContext)
				{
					_SourceLocation = value;
				}

				if (ForceNotifications || SourceLocation != sourceLocation)
				{
					NotifyPropertyChanged("SourceLocation");
				}
			}
		}//eop

		public string ErrorMessage
		{
			get
			{
				string errorMessage = string.Empty;
				lock (SyncContext)
				{
					errorMessage = _ErrorMessage;
				}

				return errorMessage;
			}
			set
			{
				string errorMessage = ErrorMessage;
				lock (SyncContext)
				{
					_ErrorMessage = value;
				}

				if (ForceNotifications || ErrorMessage != errorMessage)
				{
					NotifyPropertyChanged("ErrorMessage");
				}
			}
		}//eop

		public ImageSource Thumbnail
		{
			get
			{
				ImageSource thumbnail = null;
				lock (SyncContext)
				{
					thumbnail = _Thumbnail;
				}

				return thumbnail;
			}
			set
			{
				ImageSource thumbnail = Thumbnail;
				lock (SyncContext)
				{
					_Thumbnail = value;
				}

				if (ForceNotifications || Thumbnail != thumbnail)
				{
					NotifyPropertyChanged("Thumbnail");
				}
			}
		}//eop

		public ImageSource CurrentFrame
		{
			get
			{
				ImageSource currentFrame = null;
				lock (SyncContext)
				{
					currentFrame = _CurrentFrame;
				}

				return currentFrame;
			}
			set
			{
				ImageSource currentFrame = CurrentFrame;
				lock (SyncContext)
				{
					_CurrentFrame = value;
				}

				if (ForceNotifications || CurrentFrame != currentFrame)
				{
					NotifyPropertyChanged("CurrentFrame");
				}
			}
		}//eop
		#endregion

		#region Methods
		public bool Reload(XElement element)
		{
			bool result = false;
			if (element == null)
				return result;

			// The name is compared lower-cased, so "Media_Info" is accepted as well.
			if (element.Name.LocalName.ToLower() != "media_info")
				return result;

			// Current values
			string currSourceLocation = SourceLocation;
			double currInpoint = Inpoint;
			double currOutpoint = Outpoint;
			double currFrameposition = Frameposition;
			double currFramerate = Framerate;
			double currDuration = Duration;
			bool currIsClip = IsClip;
			bool currHasError = HasError;
			string currErrorMessage = ErrorMessage;
			bool currClipAsStill = ClipAsStill;

			try
			{
				if (element.HasAttribute("source"))
				{
					SourceLocation = element.GetValueFromAttribute<string>("source");
				}

				if (element.HasAttribute("isclip"))
				{
					IsClip = element.GetValueFromAttribute<bool>("isclip");
					// Read whenever isclip is present. The clip-related attributes below are read
					// only in this branch.
					ClipAsStill = element.GetValueFromAttribute<bool>("asstill");

					if (element.HasAttribute("inpoint"))
					{
						Inpoint = element.GetValueFromAttribute<double>("inpoint");
					}

					if (element.HasAttribute("outpoint"))
					{
						Outpoint = element.GetValueFromAttribute<double>("outpoint");
					}

					if (element.HasAttribute("frameposition"))
					{
						Frameposition = element.GetValueFromAttribute<double>("frameposition");
					}

					if (element.HasAttribute("framerate"))
					{
						Framerate = element.GetValueFromAttribute<double>("framerate");
					}

					if (element.HasAttribute("duration"))
					{
						Duration = element.GetValueFromAttribute<double>("duration");
					}

					// Recomputed once all values are loaded. The Inpoint and Outpoint setters
					// above may have run while the other end point or Framerate still held old
					// values.
					ClipDuration = ClipAsStill ? Framerate : Outpoint == Inpoint ? Duration : Outpoint - Inpoint;
				}
				else
				{
					// Without isclip the item becomes a non-clip, and the clip attributes in the
					// element are ignored.
					IsClip = false;
				}

				// Only an <error> child sets HasError. Its absence does not clear an error already
				// present.
				if (element.HasElement("error"))
				{
					HasError = true;
					ErrorMessage = element.Element("error").Value;
				}

				result = true;
			}
			catch
			{
				// Each value is restored through its setter, so listeners see the rollback as
				// ordinary property changes.
				SourceLocation = currSourceLocation;
				Inpoint = currInpoint;
				Outpoint = currOutpoint;
				Frameposition = currFrameposition;
				Framerate = currFramerate;
				Duration = currDuration;
				IsClip = currIsClip;
				HasError = currHasError;
				ErrorMessage = currErrorMessage;
				ClipAsStill = currClipAsStill;
				result = false;
			}

			return result;
		}//eom

		public string Serialize(SaveOptions options)
		{
			return Serialize().ToString(options);
		}//eom

		public XElement Serialize()
		{
			XElement element = new XElement("media_info");

			if (!string.IsNullOrEmpty(SourceLocation))
			{
				element.Add(new XAttribute("source", SourceLocation));
			}

			// Clip attributes are written only for clips. Each numeric value is written only when
			// positive, so the default Outpoint of -1 and an Inpoint of 0 are left out.
			if (IsClip)
			{
				element.Add(new XAttribute("isclip", IsClip));
				element.Add(new XAttribute("asstill", ClipAsStill));

				if (Inpoint > 0 && IsClip)
				{
					element.Add(new XAttribute("inpoint", Inpoint.ToString()));
				}

				if (Outpoint > 0 && IsClip)
				{
					element.Add(new XAttribute("outpoint", Outpoint.ToString()));
				}

				if (Frameposition > 0 && IsClip)
				{
					element.Add(new XAttribute("frameposition", Frameposition.ToString()));
				}

				if (Framerate > 0 && IsClip)
				{
					element.Add(new XAttribute("framerate", Framerate.ToString()));
				}

				if (Duration > 0 && IsClip)
				{
					element.Add(new XAttribute("duration", Duration.ToString()));
				}
			}

			// The <error> child depends on ErrorMessage being non-empty, not on HasError.
			if (!string.IsNullOrEmpty(ErrorMessage))
			{
				element.Add(new XElement("error", ErrorMessage));
			}

			return element;
		}//eom

		/// <summary>
		/// mediaInfo is never null on return. When loading fails it holds the constructor defaults,
		/// or the values Reload rolled back to.
		/// </summary>
		public static bool TryLoad(XElement element, out MediaInfo mediaInfo)
		{
			mediaInfo = new MediaInfo();
			return mediaInfo.Reload(element);
		}//eom
		#endregion
	}
}
