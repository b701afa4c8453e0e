/*
 * Holds the state of one DSK on an output: its source, effect path, length, positioning, crop and
 * fade flags. These are kept as properties that call OnPropertyChanged only when a value actually
 * changes. DSKSource is a small value pair of source kind and instance number, compared by both
 * fields. Restore and Store move the same state to and from a "dsk" XML element, using the same
 * attribute names both ways, so a stored element can be restored. AsyncTbarUpdate may run off the
 * UI thread: it keeps the raw T-bar position and speed and hands the derived status to the
 * application dispatcher.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Identifies what feeds the DSK by kind and instance number; the default value is LiveCamera
    /// with instance 0, since both fields start at zero.
    /// </summary>
    public struct DSKSource
    {
        public enum TypeEnum { LiveCamera, Output, LowRezPlayback, NetInputs, FrameBuffer, Black } ;

        public DSKSource.TypeEnum Type;
        public int InstanceNum;

        public DSKSource(DSKSource.TypeEnum type, int instanceNum)
        {
            this.Type = type;
            this.InstanceNum = instanceNum;
        }

        /// <summary>
        /// Two sources are equal when both Type and InstanceNum match; the Source setter relies on
        /// this to skip notifying for an identical value.
        /// </summary>
        public static bool operator ==(DSKSource a, DSKSource b) 
        { 
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            return a.Type == b.Type && a.InstanceNum == b.InstanceNum;
        }
        public static bool operator !=(DSKSource a, DSKSource b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Any object that is not a boxed DSKSource returns false before the cast, so the unboxing
        /// cast cannot throw.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null, or not the same type, return false.
            if ((obj == null)   || !(obj.GetType() == typeof(DSKSource)))
            {
                return false;
            }

            return this == (DSKSource)obj;
        }
        /// <summary>
        /// XOR mixes both fields so equal values hash alike; distinct values can still collide,
        /// e.g. Output (1) with instance 1 gives 1^1 = 0, the same as LiveCamera (0) with instance
        /// 0.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Type.GetHashCode() ^ InstanceNum.GetHashCode();
        }

    }

    public class DSKModel : ObservableObject
    {
        #region DSK Buffer UI Bindings
        /// <summary>
        /// Base length, multiplied by m_length_multiplier to give Duration; set to 1.0 by the
        /// constructor and by Restore when the attribute is missing.
        /// </summary>
        private double m_default_length;
        private double m_length_multiplier;
        private DSKSource m_Source;
        private string m_FXPath = "";
        private bool m_EnablePositioning;
        private double m_OffsetX;
        private double m_OffsetY;
        /// <summary>
        /// Scale starts at 1.0, the same default Restore uses when a scale attribute is missing.
        /// </summary>
        private double m_ScaleX = 1.0;
        private double m_ScaleY = 1.0;
        private bool m_MaintainAspectRatio;
        private double m_CropLeft;
        private double m_CropRight;
        private double m_CropTop;
        private double m_CropBottom;
        private bool m_IsFadeOn;
        private bool m_EnableCrop;
        #endregion
        /// <summary>
        /// Created once per model and exposed read-only through Fader; Restore and Store carry its
        /// State as the "isTakeOn" attribute.
        /// </summary>
        private FaderData m_FaderData = new FaderData();
        /// <summary>
        /// Both lengths are set to 1.0 through their setters, so Duration reads 1.0 until they
        /// change or are restored.
        /// </summary>
        public DSKModel()
        {
            this.DefaultLength = 1.0;
            this.LengthMultiplier = 1.0;
        }
        /// <summary>
        /// OutputIndex and InstanceNum start equal; Overlays.Swap later moves OutputIndex to follow
        /// the slot, while InstanceNum keeps this value unless Restore reads another.
        /// </summary>
        public DSKModel(int outputIdx)
            : this()
        {
            OutputIndex = outputIdx;
            InstanceNum = outputIdx;
        }

        public int OutputIndex { get; set; }
        public int InstanceNum { get; private set; }

        /// <summary>
        /// A null assignment is stored as "", so the getter never returns null and assigning null
        /// over "" raises no notification.
        /// </summary>
        public string FXPath
        {
            get { return m_FXPath; }
            set
            {
                String newval = value == null ? "" : value;
                if (newval != m_FXPath)
                {
                    m_FXPath = newval;
                    OnPropertyChanged("FXPath");
                }
            }
        }
        /// <summary>
        /// Computed on each read, e.g. DefaultLength 2.0 and LengthMultiplier 1.5 give 3.0;
        /// changing either input raises no "Duration" notification.
        /// </summary>
        public double Duration
        {
            get
            {
                return this.DefaultLength * this.LengthMultiplier;
            }
        }
        public double DefaultLength
        {
            get
            {
                return m_default_length;
            }
            set
            {
                // Exact double comparison: only a different value is stored and announced; the
                // setters below follow the same pattern.
                if (value != this.m_default_length)
                {
                    this.m_default_length = value;
                    OnPropertyChanged("DefaultLength");
                }
            }
        }
        public double LengthMultiplier 
        {
            get
            {
                return m_length_multiplier;
            }
            set
            {
                if (value != this.m_length_multiplier)
                {
                    this.m_length_multiplier = value;
                    OnPropertyChanged("LengthMultiplier");
                }
            }
        }
        public bool EnablePositioning
        {
            get
            {
                return this.m_EnablePositioning;
            }
            set
            {
                if (value != this.m_EnablePositioning)
                {
                    this.m_EnablePositioning = value;
                    OnPropertyChanged("EnablePositioning");
                }
            }
        }
        public double OffsetX
        {
            get
            {
                return this.m_OffsetX;
            }
            set
            {
                if (value != this.m_OffsetX)
                {
                    this.m_OffsetX = value;
                    OnPropertyChanged("OffsetX");
                }
            }
        }
        public double OffsetY
        {
            get
            {
                return this.m_OffsetY;
            }
            set
            {
                if (value != this.m_OffsetY)
                {
                    this.m_OffsetY = value;
                    OnPropertyChanged("OffsetY");
                }
            }
        }
        public double ScaleX
        {
            get
            {
                return m_ScaleX;
            }
            set
            {
                if (value != this.m_ScaleX)
                {
                    m_ScaleX = value;
                    OnPropertyChanged("ScaleX");
                }
            }
        }
        public double ScaleY
        {
            get
            {
                return m_ScaleY;
            }
            set
            {
                if (value != this.m_ScaleY)
                {
                    m_ScaleY = value;
                    OnPropertyChanged("ScaleY");
                }
            }
        }
        public bool MaintainAspectRatio
        {
            get
            {
                return this.m_MaintainAspectRatio;
            }
            set
            {
                if (value != this.m_MaintainAspectRatio)
                {
                    this.m_MaintainAspectRatio = value;
                    OnPropertyChanged("MaintainAspectRatio");
                }
            }
        }
        public double CropLeft
        {
            get
            {
                return this.m_CropLeft;
            }
            set
            {
                if (value != this.m_CropLeft)
                {
                    this.m_CropLeft = value;
                    OnPropertyChanged("CropLeft");
                }
            }
        }
        public double CropRight
        {
            get
            {
                return this.m_CropRight;
            }
            set
            {
                if (value != this.m_CropRight)
                {
                    this.m_CropRight = value;
                    OnPropertyChanged("CropRight");
                }
            }
        }
        public double CropTop
        {
            get
            {
                return this.m_CropTop;
            }
            set
            {
                if (value != this.m_CropTop)
                {
                    this.m_CropTop = value;
                    OnPropertyChanged("CropTop");
                }
            }
        }
        public double CropBottom
        {
            get
            {
                return this.m_CropBottom;
            }
            set
            {
                if (value != this.m_CropBottom)
                {
                    this.m_CropBottom = value;
                    OnPropertyChanged("CropBottom");
                }
            }
        }
        public DSKSource Source
        {
            get
            {
                return this.m_Source;
            }
            set
            {
                // Uses DSKSource's operator, so assigning a source with the same kind and instance
                // raises nothing.
                if (value != this.m_Source)
                {
                    this.m_Source = value;
                    OnPropertyChanged("Source");
                }
            }
        }
        public bool IsFadeOn
        {
            get
            {
                return m_IsFadeOn;
            }
            set
            {
                if (value != this.m_IsFadeOn)
                {
                    this.m_IsFadeOn = value;
                    OnPropertyChanged("IsFadeOn");
                }
            }
        }
        public bool EnableCrop
        {
            get
            {
                return this.m_EnableCrop;
            }
            set
            {
                if (value != this.m_EnableCrop)
                {
                    this.m_EnableCrop = value;
                    OnPropertyChanged("EnableCrop");
                }
            }
        }
        /// <summary>
        /// Reads a "dsk" element back into the model. Missing attributes fall back to 1 for lengths
        /// and scales, 0 for offsets and crops, and false for flags; for instance numbers, source
        /// fields and fader state, the current value is kept. Returns true only when a
        /// "positioning" child exists, but the values read before that check are already applied
        /// when it returns false.
        /// </summary>
        public bool Restore(XElement xml)
        {
            if (xml == null)
                return false;

            if (xml.Attribute("dskInstanceNum") != null)
                this.InstanceNum = (int)xml.Attribute("dskInstanceNum");

            // The source is copied, edited and assigned through the property, so a changed source
            // raises "Source"; the fields written below are set directly and raise no
            // notification.
            DSKSource src = this.m_Source;
            if (xml.Attribute("src_type") != null)
                src.Type = (DSKSource.TypeEnum)Enum.Parse(typeof(DSKSource.TypeEnum), (string)xml.Attribute("src_type"));
            if (xml.Attribute("src_instance") != null)
                src.InstanceNum = (int)xml.Attribute("src_instance");
            this.Source = src;

            // Parsed ignoring case; a missing attribute leaves the fader state as it was.
            this.m_FaderData.State = xml.Attribute("isTakeOn") == null ? this.m_FaderData.State :
                        (FaderState)Enum.Parse(typeof(FaderState), (string)xml.Attribute("isTakeOn"), true);
            // An absent "isFadeOn" resets the flag to false rather than keeping the current value.
            this.m_IsFadeOn = xml.Attribute("isFadeOn") == null ? false : (bool)xml.Attribute("isFadeOn");

            // When absent, both lengths reset to 1, so Duration becomes 1 × 1 = 1.
            this.m_default_length = xml.Attribute("default_length") == null ? 1 : (double)xml.Attribute("default_length");
            this.m_length_multiplier = xml.Attribute("length_multiplier") == null ? 1 : (double)xml.Attribute("length_multiplier");
           
             // Positioning and crop fields are touched only when this child exists; otherwise
             // their current values stay.
             XElement positionXml = xml.Element("positioning");
            if (positionXml != null)
            {
                this.m_OffsetX = positionXml.Attribute("offsetX") == null ? 0 : (double)positionXml.Attribute("offsetX");
                this.m_OffsetY = positionXml.Attribute("offsetY") == null ? 0 : (double)positionXml.Attribute("offsetY");
                this.m_ScaleX = positionXml.Attribute("scaleX") == null ? 1 : (double)positionXml.Attribute("scaleX");
                this.m_ScaleY = positionXml.Attribute("scaleY") == null ? 1 : (double)positionXml.Attribute("scaleY");
                this.m_MaintainAspectRatio = positionXml.Attribute("keepAspectRatio") == null ? false : (bool)positionXml.Attribute("keepAspectRatio");
                this.m_EnablePositioning = positionXml.Attribute("isPositioningEnabled") == null ? false : (bool)positionXml.Attribute("isPositioningEnabled");
                this.m_CropLeft = positionXml.Attribute("cropLeft") == null ? 0 : (double)positionXml.Attribute("cropLeft");
                this.m_CropRight = positionXml.Attribute("cropRight") == null ? 0 : (double)positionXml.Attribute("cropRight");
                this.m_CropTop = positionXml.Attribute("cropTop") == null ? 0 : (double)positionXml.Attribute("cropTop");
                this.m_CropBottom = positionXml.Attribute("cropBottom") == null ? 0 : (double)positionXml.Attribute("cropBottom");
                this.m_EnableCrop = positionXml.Attribute("isCropEnabled") == null ? false : (bool)positionXml.Attribute("isCropEnabled");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Appends a new "dsk" child on each call, so storing twice into the same parent yields two
        /// elements. Enum values are written by name and bools as "true"/"false", which Restore's
        /// Enum.Parse and bool casts read back. Returns false only for a null parent.
        /// </summary>
        public bool Store(XElement xml)
        {
            if (xml == null)
                return false;

                XElement dskXml = new XElement("dsk",
                    new XElement("positioning",
                        new XAttribute("offsetX", this.m_OffsetX),
                        new XAttribute("offsetY", this.m_OffsetY),
                        new XAttribute("scaleX", this.m_ScaleX),
                        new XAttribute("scaleY", this.m_ScaleY),
                        new XAttribute("keepAspectRatio", this.m_MaintainAspectRatio),
                        new XAttribute("isPositioningEnabled", this.m_EnablePositioning),
                        new XAttribute("cropLeft", this.m_CropLeft),
                        new XAttribute("cropTop", this.m_CropTop),
                        new XAttribute("cropRight", this.m_CropRight),
                        new XAttribute("cropBottom", this.m_CropBottom),
                        new XAttribute("isCropEnabled", this.m_EnableCrop)
                        ),
                    new XAttribute("isTakeOn", this.m_FaderData.State),
                    new XAttribute("isFadeOn", this.m_IsFadeOn),
                    //<!--DefaultLength-->
                    new XAttribute("default_length", this.m_default_length),
                    new XAttribute("length_multiplier", this.m_length_multiplier),
                    new XAttribute("src_type",this.m_Source.Type),
                    new XAttribute("src_instance",this.m_Source.InstanceNum),
                    new XAttribute("dskInstanceNum",this.InstanceNum)
                    );

            xml.Add(dskXml);
            return true;
        }

        public FaderData Fader
        {
            get { return m_FaderData; }
        }

        /// <summary>
        /// Unknown is the first member, so it is also the initial value of m_tbarState.
        /// </summary>
        public enum TbarStatus { Unknown, Off, On, FadingOn, FadingOff };
        private double m_TbarPosn;
        private double m_TbarSpeed;
        private TbarStatus m_tbarState;
        public TbarStatus TbarState
        {
            get
            {
                return m_tbarState;
            }
            set
            {
                if (value != m_tbarState)
                {
                    m_tbarState = value;
                    OnPropertyChanged("TbarState");
                }
            }
        }

        /// <summary>
        /// Position 0 or 1 decides the state before speed does; in between, the sign of speed
        /// decides. For example, pos 0.4 with speed -0.1 gives FadingOff, and pos 0.4 with speed 0
        /// stays Unknown. A call repeating the last position and speed returns at once.
        /// </summary>
        public void AsyncTbarUpdate(double pos, double speed)
        {
            if (pos == m_TbarPosn && speed == m_TbarSpeed)
                return;

            TbarStatus state = TbarStatus.Unknown;
            if (pos == 0)
                state = TbarStatus.Off;
            else if (pos == 1)
                state = TbarStatus.On;
            else if (speed > 0)
                state = TbarStatus.FadingOn;
            else if (speed < 0)
                state = TbarStatus.FadingOff;

            // Position and speed are stored even when the state stays Unknown, so an identical
            // next call is dropped by the early check.
            m_TbarPosn = pos;
            m_TbarSpeed = speed;

            // notification occurs only if the status changes.
            if (state != TbarStatus.Unknown)
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate()
                {
                    TbarState = state;
                });
        }
    }
}
