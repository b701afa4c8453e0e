/*
 * Models a video signal format (resolution, scan mode, framerate, broadcast standard and aspect
 * ratio) as a bindable object and round-trips it through XML. Each setter writes its backing field
 * and calls one of the Process*Changes methods, which raise PropertyChanged for that property and
 * for the derived properties that read it, such as ShortTag, IsHD or ColorSpace. TryLoadDataObject
 * reads the XML into locals first and then applies them together, and SerializeDataObject writes
 * the same attribute names back. VideoFramerate is an immutable numerator/denominator pair with
 * value equality, and VideoFramerateCollection is a read-only list of eight preset rates used for
 * lookups.
 */
namespace Components.UI.VideoControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Defaults describe 1920x1080 interlaced NTSC at 16:9 with no framerate, so ShortTag is empty
    /// until Framerate is set.
    /// </summary>
    public class VideoFormat : INotifyPropertyChanged
    {
        protected int _XRes = 1920;
        protected int _YRes = 1080;
        protected bool _IsInterlaced = true;
        protected bool _IsPsf = false;
        protected VideoFramerate _Framerate = null;
        /// <summary>
        /// Each instance holds its own collection with all eight presets; this one is exposed
        /// read-only and is not filtered.
        /// </summary>
        protected readonly VideoFramerateCollection _SupportedFramerates = new VideoFramerateCollection();
        /// <summary>
        /// Built once per instance at construction. When the switcher properties are set, only
        /// presets whose DecimalValue is at most the switcher framerate are kept; for example, a
        /// limit of 30 keeps 23.976, 24, 25, 29.97 and 30 and drops 50, 59.94 and 60. Otherwise all
        /// eight presets remain.
        /// </summary>
        protected readonly VideoFramerateCollection _SessionFramerates = new VideoFramerateCollection(new VideoFramerateCollection().Where(item => Config.SwitcherProperties.PropertiesSet ? item.DecimalValue <= Config.SwitcherProperties.Framerate : true).ToList());
        protected BroadcastFormatType _BroadcastFormat = BroadcastFormatType.NTSC;
        protected string _Name;
        protected AspectRatioType _AspectRatioType = AspectRatioType.SixteenByNine;

        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event;
        /// NotifyPropertyChanged invokes it.
        /// </summary>
        protected PropertyChangedEventHandler _PropertyChanged;
        /// <summary>
        /// Raised by the matching Process*Changes method after its PropertyChanged notifications
        /// have gone out.
        /// </summary>
        private event EventHandler BroadcastFormatChanged;
        private event EventHandler IsInterlacedChanged;
        private event EventHandler FramerateChanged;
        private event EventHandler ResolutionChanged;

        #region INotifyPropertyChanged

        /// <summary>
        /// Implemented explicitly, so subscribers must attach through the INotifyPropertyChanged
        /// interface, as WPF binding does.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }
        #endregion // INotifyPropertyChanged

        #region Object Properties

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Rounds the framerate to whole frames, doubled for interlaced to give fields per second.
        /// For example, 1080 lines at 30000/1001 interlaced gives 29.97 × 2 = 59.94, which rounds
        /// to "1080/60i"; 720 lines at 60000/1001 progressive gives "720/60p". A missing or
        /// non-positive framerate gives an empty string.
        /// </summary>
        public string ShortTag
        {
            get
            {
                if (Framerate == null || Framerate.Denominator <= 0 || Framerate.Numerator <= 0)
                    return "";
                else
                    return string.Format("{0}/{1}{2}", YRes.ToString(), (int)System.Math.Round((float)Framerate.Numerator / (float)Framerate.Denominator * (IsInterlaced ? 2d : 1d)), IsInterlaced ? "i" : "p");
            }
        }

        /// <summary>
        /// Follows IsHD, so the result switches whenever XRes crosses 720.
        /// </summary>
        public string ColorSpace
        {
            get
            {
                if(!IsHD)
                    return "ccir_601";
                else
                    return "ccir_709";
            }
        }
        /// <summary>
        /// The scan letter comes from IsNTSC rather than IsInterlaced: any format with the NTSC or
        /// NTSCJ flag gives, for example, "1080i", and any other format gives "1080p".
        /// </summary>
        public string SignalType
        {
            get
            {
                return string.Format("{0}{1}", YRes, IsNTSC ? "i" : "p");
            }
        }

        /// <summary>
        /// Only a real change notifies; ProcessResolutionChanges then refreshes every property
        /// derived from the frame size.
        /// </summary>
        public virtual int XRes { 
            get
            {
                return _XRes;
            } 
            set
            {
                if (value != _XRes)
                {
                    _XRes = value;
                    ProcessResolutionChanges();
                }
            }
        }
        public virtual int YRes
        {
            get
            {
                return _YRes;
            }
            set
            {
                if (value != _YRes)
                {
                    _YRes = value;
                    ProcessResolutionChanges();
                }
            }
        }
        /// <summary>
        /// The switch on IsHD returns 3 when XRes is at least 720 and 0 otherwise.
        /// </summary>
        public int AudioLatency
        {
            get
            {
                switch(IsHD)
                {
                    default:
                        return 3;
                    case false:
                        return 0;
                }
            }
        }
        /// <summary>
        /// SquarePixels derives the ratio from the resolution, so 1920/1080 gives about 1.778, and
        /// it returns 0 if either dimension is zero. The default branch treats any other enum value
        /// as 16:9.
        /// </summary>
        public double AspectRatio
        {
            get
            {
                switch (_AspectRatioType)
                {
                    default:
                        return (double)16.0 / 9.0;
                    case AspectRatioType.FourByThree:
                        return (double)4.0 / 3.0;
                    case AspectRatioType.SixteenByNine:
                        return (double)16.0 / 9.0;
                    case AspectRatioType.SquarePixels:
                        if (XRes == 0 || YRes == 0) return 0.0;
                        else
                            return (double)XRes / (double)YRes;
                }
            }
        }
        /// <summary>
        /// These strings match what SerializeDataObject writes and TryLoadDataObject reads for
        /// aspect_ratio_type.
        /// </summary>
        public string AspectRatioString
        {
            get
            {
                switch (_AspectRatioType)
                {
                    default:
                        return "16:9";
                    case AspectRatioType.FourByThree:
                        return "4:3";
                    case AspectRatioType.SixteenByNine:
                        return "16:9";
                    case AspectRatioType.SquarePixels:
                        return "square_pixels";
                }
            }
        }
        /// <summary>
        /// Width alone decides: a width of 720 or more counts as HD, whatever the height.
        /// </summary>
        public bool IsHD
        {
            get
            {
                return XRes >= 720;
            }
        }
        /// <summary>
        /// Unlike the resolution setters, this notifies on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsInterlaced
        {
            get
            {
                return _IsInterlaced;
            }
            set
            {
                _IsInterlaced = value;
                ProcessInterlacedChanges();

            }
        }
        /// <summary>
        /// Shares ProcessInterlacedChanges with IsInterlaced, so a change to either one refreshes
        /// both and ShortTag.
        /// </summary>
        public bool IsPsf
        {
            get
            {
                return _IsPsf;
            }
            set
            {
                _IsPsf = value;
                ProcessInterlacedChanges();

            }
        }
        public virtual bool IsPAL
        {
            get
            {
                return BroadcastFormat.HasFlag(BroadcastFormatType.PAL);
            }
            set
            {
            }
        }
        /// <summary>
        /// True when either the NTSC flag or the NTSCJ flag is set in BroadcastFormat.
        /// </summary>
        public virtual bool IsNTSC
        {
            get
            {
                return BroadcastFormat.HasFlag(BroadcastFormatType.NTSC) || BroadcastFormat.HasFlag(BroadcastFormatType.NTSCJ);
            }
            set
            {
            }
        }
        /// <summary>
        /// Null is accepted. ShortTag then returns an empty string and SerializeDataObject leaves
        /// out the framerate attributes.
        /// </summary>
        public VideoFramerate Framerate
        {
            get
            {
                return _Framerate;
            }
            set
            {
                _Framerate = value;
                ProcessFramerateChanges();
            }
        }
        public BroadcastFormatType BroadcastFormat
        {
            get
            {
                return _BroadcastFormat;
            }
            set
            {
                _BroadcastFormat = value;
                ProcessBroadcastFormatChanges();
            }
        }
        /// <summary>
        /// Also raises AspectRatio, because that property switches on this value.
        /// </summary>
        public AspectRatioType AspectRatioType
        {
            get
            {
                return _AspectRatioType;
            }
            set
            {
                _AspectRatioType = value;
                NotifyPropertyChanged("AspectRatioType");
                NotifyPropertyChanged("AspectRatioString");
                NotifyPropertyChanged("AspectRatio");
            }
        }
        public VideoFramerateCollection SupportedFramerates
        {
            get { return _SupportedFramerates; }
        }
        public VideoFramerateCollection SessionFramerates
        {
            get { return _SessionFramerates; }
        }
        #endregion // Object Properties
        #region Constructor
        public VideoFormat()
        { }

        #endregion // Constructor

        #region Serialization
        /// <summary>
        /// Every value starts from the current state, so a missing or unparseable attribute leaves
        /// that property as it was. Returns false for a null element or when any step throws;
        /// otherwise returns true, even if no attribute was recognized.
        /// </summary>
        public virtual bool TryLoadDataObject(XElement element)
        {
            bool success = false;

            if (element == null)
                return success;

            try
            {
                string new_name = Name;
                BroadcastFormatType new_broadcast_format = BroadcastFormat;
                AspectRatioType new_aspectratio_type = _AspectRatioType;
                int new_xres = XRes;
                int new_yres = YRes;
                bool new_interlace = IsInterlaced;
                bool new_psf = IsPsf;
                int new_framerate_num = 0;
                int new_framerate_den = 0;

                // With no current framerate the fallback is 0/0, and it lasts to the end if the
                // XML gives no framerate.
                if (Framerate != null)
                {
                    new_framerate_den = Framerate.Denominator;
                    new_framerate_num = Framerate.Numerator;
                }

                if (element.HasAttribute("name"))
                    new_name = element.Attribute("name").Value;

                // Enum.TryParse expects the enum name, which is the form SerializeDataObject
                // writes with Enum.GetName; an unknown name keeps the current format.
                if (element.HasAttribute("broadcast_format"))
                {
                    BroadcastFormatType new_format = BroadcastFormatType.NTSC;

                    if (Enum.TryParse(element.Attribute("broadcast_format").Value, out new_format))
                        new_broadcast_format = new_format;
                }

                // The properties child is read only when the element has child elements, and each
                // attribute on it is optional.
                if (element.HasElements)
                {
                    XElement properties = element.Element("properties");

                    if (properties != null && properties.HasAttributes)
                    {
                        if (properties.HasAttribute("aspect_ratio_type"))
                        {
                            // Any value other than "16:9" or "4:3", including "square_pixels",
                            // loads as SquarePixels.
                            switch (properties.Attribute("aspect_ratio_type").Value)
                            {
                                default:
                                    new_aspectratio_type = AspectRatioType.SquarePixels;
                                    break;
                                case "16:9":
                                    new_aspectratio_type = AspectRatioType.SixteenByNine;
                                    break;
                                case "4:3":
                                    new_aspectratio_type = AspectRatioType.FourByThree;
                                    break;
                            }
                        }

                        if (properties.HasAttribute("width"))
                        {
                            int new_val = 0;

                            if (int.TryParse(properties.Attribute("width").Value, out new_val))
                                new_xres = new_val;
                        }

                        if (properties.HasAttribute("height"))
                        {
                            int new_val = 0;

                            if (int.TryParse(properties.Attribute("height").Value, out new_val))
                                new_yres = new_val;
                        }

                        if (properties.HasAttribute("interlaced"))
                        {
                            bool new_val = false;

                            // bool.TryParse ignores case, so the lowercase "true" and "false"
                            // written by SerializeDataObject parse back.
                            if (bool.TryParse(properties.Attribute("interlaced").Value, out new_val))
                                new_interlace = new_val;
                        }

                        if (properties.HasAttribute("is_psf"))
                        {
                            bool new_val = false;

                            if (bool.TryParse(properties.Attribute("is_psf").Value, out new_val))
                                new_psf = new_val;
                        }

                        // Numerator and denominator are read independently, so a file that has
                        // only one of them keeps the other from the current framerate.
                        if (properties.HasAttribute("framerate_n"))
                        {
                            int new_val = 0;

                            if (int.TryParse(properties.Attribute("framerate_n").Value, out new_val))
                                new_framerate_num = new_val;
                        }

                        if (properties.HasAttribute("framerate_d"))
                        {
                            int new_val = 0;

                            if (int.TryParse(properties.Attribute("framerate_d").Value, out new_val))
                                new_framerate_den = new_val;
                        }
                    }
                }

                // Name and BroadcastFormat go through their setters and notify. The aspect ratio,
                // resolution and interlace fields are written directly, so a single
                // ProcessResolutionChanges call covers them. The interlace and aspect ratio type
                // notifications are raised right after that call.
                Name = new_name;
                BroadcastFormat = new_broadcast_format;
                _AspectRatioType = new_aspectratio_type;
                _XRes = new_xres;
                _YRes = new_yres;
                _IsInterlaced = new_interlace;
                _IsPsf = new_psf;
                ProcessResolutionChanges();
                ProcessInterlacedChanges();
                // AspectRatio itself is raised by ProcessResolutionChanges, so only the type and
                // the string are notified here.
                NotifyPropertyChanged("AspectRatioType");
                NotifyPropertyChanged("AspectRatioString");

                bool framerate_set = false;

                // Matching needs the exact numerator and denominator, so 25/1 would not match the
                // 30000/1200 preset.
                foreach (VideoFramerate fr in new VideoFramerateCollection())
                {
                    if (fr.Numerator == new_framerate_num && fr.Denominator == new_framerate_den)
                    {
                        Framerate = fr;

                        framerate_set = true;

                        break;
                    }
                }

                // Unmatched pairs, including 0/0, still become the Framerate, so Framerate is
                // non-null after any successful load.
                if (!framerate_set)
                    Framerate = new VideoFramerate(new_framerate_num, new_framerate_den);

                success = true;
            }
            catch { }

            return success;
        }
        /// <summary>
        /// Returns null for a null or empty element name.
        /// </summary>
        public virtual System.Xml.Linq.XElement SerializeDataObject(string elementName = "video_format")
        {
            if (string.IsNullOrEmpty(elementName))
                return null;

            XElement element = new XElement(elementName);

            if (!string.IsNullOrEmpty(Name))
                element.Add(new XAttribute("name", Name));

            string aspect_ratio_type = "square_pixels";

            switch (_AspectRatioType)
            {
                case AspectRatioType.SixteenByNine:
                    aspect_ratio_type = "16:9";
                    break;
                case AspectRatioType.FourByThree:
                    aspect_ratio_type = "4:3";
                    break;
                default:
                    aspect_ratio_type = "square_pixels";
                    break;
            }

            element.Add(new XAttribute("broadcast_format", Enum.GetName(typeof(BroadcastFormatType), BroadcastFormat)));

            XElement properties = new XElement("properties");
            properties.Add(new XAttribute("aspect_ratio_type", aspect_ratio_type));

            // Size and scan attributes are written only when both dimensions are positive;
            // otherwise they are left out, and a later load keeps its current values for them.
            if (XRes > 0 && YRes > 0)
            {
                properties.Add(new XAttribute("width", XRes));
                properties.Add(new XAttribute("height", YRes));
                properties.Add(new XAttribute("interlaced", IsInterlaced.ToString().ToLower()));
                properties.Add(new XAttribute("is_psf", IsPsf.ToString().ToLower()));
            }

            // The framerate is written only when both parts are positive, which drops any 0/0 that
            // a load may have produced.
            if (Framerate != null && Framerate.Numerator > 0 && Framerate.Denominator > 0)
            {
                properties.Add(new XAttribute("framerate_n", Framerate.Numerator));
                properties.Add(new XAttribute("framerate_d", Framerate.Denominator));
            }

            // aspect_ratio_type is always added above, so this condition always holds and
            // properties is always appended.
            if (properties.HasAttributes)
                element.Add(properties);

            return element;
        }
        #endregion

        /// <summary>
        /// Skips empty names and the case with no subscribers; handlers run synchronously on the
        /// calling thread.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || _PropertyChanged == null)
                return;

            _PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Refreshes the properties derived from BroadcastFormat, including SignalType, and then
        /// raises the private BroadcastFormatChanged event.
        /// </summary>
        protected virtual void ProcessBroadcastFormatChanges()
        {
            NotifyPropertyChanged("BroadcastFormat");
            NotifyPropertyChanged("IsNTSC");
            NotifyPropertyChanged("IsPAL");
            NotifyPropertyChanged("IsMultiformat");
            NotifyPropertyChanged("SignalType");

            if (BroadcastFormatChanged != null)
                BroadcastFormatChanged(this, EventArgs.Empty);
        }
        protected virtual void ProcessInterlacedChanges()
        {
            NotifyPropertyChanged("IsInterlaced");
            NotifyPropertyChanged("IsPsf");
            NotifyPropertyChanged("ShortTag");

            if (IsInterlacedChanged != null)
                IsInterlacedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lists the properties whose getters read XRes or YRes; a new size-derived property must
        /// be added here or bindings to it go stale.
        /// </summary>
        protected virtual void ProcessResolutionChanges()
        {
            NotifyPropertyChanged("XRes");
            NotifyPropertyChanged("YRes");
            NotifyPropertyChanged("IsHD");
            NotifyPropertyChanged("AspectRatio");
            NotifyPropertyChanged("ShortTag");
            NotifyPropertyChanged("AudioLatency");
            NotifyPropertyChanged("ColorSpace");
            NotifyPropertyChanged("SignalType");

            if (ResolutionChanged != null)
                ResolutionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// ShortTag also depends on Framerate and is notified here.
        /// </summary>
        protected virtual void ProcessFramerateChanges()
        {
            NotifyPropertyChanged("Framerate");
            NotifyPropertyChanged("ShortTag");

            if (FramerateChanged != null)
                FramerateChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Immutable rational framerate. Equality and hashing compare the raw numerator and
    /// denominator, not the reduced value, so 30/1 and 30000/1000 are different.
    /// </summary>
    public sealed class VideoFramerate : IEquatable<VideoFramerate>
    {
        public int Numerator
        {
            get; private set;
        }
        public int Denominator
        {
            get; private set;
        }
        /// <summary>
        /// Formats with up to two decimals: 24000/1001 gives "23.98 fps" and 30000/1200 gives "25
        /// fps"; a zero part gives "0.0" without the suffix.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Numerator == 0 || Denominator == 0)
                    return "0.0";
                else
                    return string.Format("{0:0.##} fps", (float)Numerator / (float)Denominator);
            }
        }
        /// <summary>
        /// Used to compare rates numerically, as the session framerate filter does.
        /// </summary>
        public double DecimalValue
        {
            get
            {
                return (double)Numerator / (double)Denominator;
            }
        }

        public VideoFramerate(int numerator, int denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }
        /// <summary>
        /// Objects of other types fall back to base reference equality, which cannot match an
        /// object of a different type.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isEqual = false;

            if (obj == null)
                return isEqual;

            if (obj is VideoFramerate)
                isEqual = Equals(obj as VideoFramerate);
            else
                isEqual = base.Equals(obj);

            return isEqual;
        }

        public bool Equals(VideoFramerate format)
        {
            return Denominator == format.Denominator && Numerator == format.Numerator;
        }

        /// <summary>
        /// unchecked lets the multiplication wrap instead of throwing in a checked context; equal
        /// pairs always give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked((Numerator * 397) ^ Denominator);
        }
    }
    /// <summary>
    /// Each static preset property builds a new instance on every call, so presets must be compared
    /// with Equals rather than by reference.
    /// </summary>
    public sealed class VideoFramerateCollection : System.Collections.ObjectModel.ReadOnlyCollection<VideoFramerate>
    {
        public static VideoFramerate PAL_FILM
        {
            get
            {
                return new VideoFramerate(24000, 1000);
            }
        }
        public static VideoFramerate NTSC_FILM
        {
            get
            {
                return new VideoFramerate(24000, 1001);
            }
        }
        /// <summary>
        /// 30000/1200 is exactly 25 fps, and PAL50 below, at 60000/1200, is exactly 50 fps.
        /// </summary>
        public static VideoFramerate PAL
        {
            get
            {
                return new VideoFramerate(30000, 1200);
            }
        }
        public static VideoFramerate NTSC
        {
            get
            {
                return new VideoFramerate(30000, 1001);
            }
        }
        public static VideoFramerate Streaming
        {
            get
            {
                return new VideoFramerate(30000, 1000);
            }
        }
        public static VideoFramerate PAL50
        {
            get
            {
                return new VideoFramerate(60000, 1200);
            }
        }
        public static VideoFramerate NTSC60
        {
            get
            {
                return new VideoFramerate(60000, 1001);
            }
        }
        public static VideoFramerate Streaming60
        {
            get
            {
                return new VideoFramerate(60000, 1000);
            }
        }

        /// <summary>
        /// The default list holds eight presets in this order: 23.976, 24, 25, 29.97, 30, 50, 59.94
        /// and 60 fps.
        /// </summary>
        public VideoFramerateCollection()
            : base(new List<VideoFramerate>() { NTSC_FILM, PAL_FILM, PAL, NTSC, Streaming, PAL50, NTSC60, Streaming60 })
        { }
        /// <summary>
        /// Used for filtered subsets such as the session framerates.
        /// </summary>
        public VideoFramerateCollection(List<VideoFramerate> list)
            : base(list)
        { }
    }

}
