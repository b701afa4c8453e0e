/*
 * Base class for the selectable source models. It holds their shared descriptive state: name,
 * labels, category, source kind, and the current audio and video input objects. It raises
 * PropertyChanged for most of these, and most setters compare with the stored value and return
 * early, so bindings see a notification only on a real change. Subclasses must supply Thumbnail
 * and may override WebControlUrl and SupportsAutoColor. The static images here are the shared
 * pictures subclasses return.
 */
using System;
using System.ComponentModel;

namespace Components.UI.Ext
{
    public abstract class ExternalSourceModel : Services.Interfaces.Entities.ISourceBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Every name after Silence is an alias equal to Network or Hardware, so comparisons and
        /// switch statements cannot tell them apart. Enum.ToString on such a value may give either
        /// name.
        /// </summary>
        public enum TypeEnum
        {
            None,
            Network,
            Hardware,
            Disconnect,
            Silence,
            // Remote capture's names: a standard or software NDI source is a network source, a
            // local NDI hardware source a hardware one.
            Standard = Network,
            NDISoftwareSource = Network,
            NDIHardwareSourceAg = Hardware,
            Local = Hardware
        }

        #region Fields

        private InputSourceType m_InputSourceType;
        private string m_Name;
        private string m_DisplayCategory;
        private string m_DisplayItemLabel;
        private bool m_IsFollow;
        private object m_CurrentAudioInput;
        private object m_CurrentVideoInput;
        private TypeEnum m_Type;
        private string _ThumbnailFilename;
        private bool m_IsVideoSource;

        /// <summary>
        /// Created once per process and shared by all subclasses. Nothing here assigns them to a
        /// source; each subclass picks one in its Thumbnail getter.
        /// </summary>
        protected static readonly System.Windows.Media.ImageSource VideoThumbnail = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/Video.bmp"));
        protected static readonly System.Windows.Media.ImageSource AudioThumbnail = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/Audio.bmp"));
        protected static readonly System.Windows.Media.ImageSource StillThumbnail = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/Still.bmp"));
        protected static readonly System.Windows.Media.ImageSource DefaultThumbnail = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/DefaultNdiThumbnail.png"));
        protected static readonly System.Windows.Media.ImageSource HardwareThumbnail = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/NDI_Hardware_Icon.png"));

        #endregion


        #region "INotifyPropertyChanged" Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event synchronously on the calling thread, so handlers run before the setter
        /// that called this returns.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        /// <summary>
        /// Each subclass decides how its picture is produced, whether it comes from a fixed image,
        /// a lookup or a generated thumbnail.
        /// </summary>
        public abstract System.Windows.Media.ImageSource Thumbnail { get; }
        private ComboFormatType m_ComboFormatType = ComboFormatType.None;
        /// <summary>
        /// Starts every model as InputSourceType.None. Subclass constructor bodies run after this
        /// one and overwrite the value, and because the value differs, that write raises a
        /// notification.
        /// </summary>
        public ExternalSourceModel()
        {
            InputSourceType = InputSourceType.None;
        }
        #region "accessors"

        public InputSourceType InputSourceType
        {
            get { return m_InputSourceType; }
            set
            {
                if (m_InputSourceType == value)
                    return;
                m_InputSourceType = value;
                NotifyPropertyChanged("InputSourceType");
            }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name == value)
                    return;
                m_Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string DisplayCategory
        {
            get { return m_DisplayCategory; }
            set
            {
                if (m_DisplayCategory == value)
                    return;
                m_DisplayCategory = value;
                NotifyPropertyChanged("DisplayCategory");
            }
        }

        public string DisplayItemLabel
        {
            get { return m_DisplayItemLabel; }
            set
            {
                if (m_DisplayItemLabel == value)
                    return;
                m_DisplayItemLabel = value;
                NotifyPropertyChanged("DisplayItemLabel");
            }
        }

        
        public bool IsFollow
        {
            get { return m_IsFollow; }
            set
            {
                if (m_IsFollow == value)
                    return;
                m_IsFollow = value;
                NotifyPropertyChanged("IsFollow");
            }
        }

        /// <summary>
        /// The base versions ignore writes: WebControlUrl always reads null and SupportsAutoColor
        /// always reads true, unless a subclass overrides them.
        /// </summary>
        public virtual string WebControlUrl
        {
            get
            {
                return null;
            }

            set
            {

            }
        }

        public virtual bool SupportsAutoColor
        {
            get
            {
                return true;
            }

            set
            {

            }
        }

        /// <summary>
        /// LocalHardwareInNumber and URL are plain auto-properties with no change notification, so
        /// bindings to them won't refresh when they are reassigned.
        /// </summary>
        public Int32 LocalHardwareInNumber
        {
            get;
            set;
        }



        public string URL      { 
            get;
            set;
        }
        /// <summary>
        /// Typed as object so any kind of input fits. The comparison is reference equality, so
        /// assigning a different object that describes the same input still notifies.
        /// </summary>
        public object CurrentAudioInput
        {
            get { return m_CurrentAudioInput; }
            set
            {
                if (m_CurrentAudioInput == value)
                    return;
                m_CurrentAudioInput = value;
                NotifyPropertyChanged("CurrentAudioInput");
            }
        }

        public object CurrentVideoInput
        {
            get { return m_CurrentVideoInput; }
            set
            {
                if (m_CurrentVideoInput == value)
                    return;
                m_CurrentVideoInput = value;
                NotifyPropertyChanged("CurrentVideoInput");
            }
        }

        public TypeEnum Type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                    return;
                m_Type = value;
                NotifyPropertyChanged("Type");
            }
        }
        /// <summary>
        /// Unlike the other named properties, this raises no notification. NDISourceModel reads it
        /// as the base file name when it looks for a thumbnail on disk.
        /// </summary>
        public string ThumbnailFilename 
        { 
            get {
                return _ThumbnailFilename;
            }
            set {
                _ThumbnailFilename = value;
            }
        }

        /// <summary>
        /// Starts at ComboFormatType.None from its field initializer.
        /// </summary>
        public ComboFormatType ComboFormatType
        {
            get { return m_ComboFormatType; }
            set
            {
                if (m_ComboFormatType == value)
                    return;
                m_ComboFormatType = value;
                NotifyPropertyChanged("ComboFormatType");
            }
        }

        public bool IsVideoSource
        {
            get { return m_IsVideoSource; }
            set
            {
                if (m_IsVideoSource == value)
                    return;
                m_IsVideoSource = value;
                NotifyPropertyChanged("IsVideoSource");
            }
        }

        /// <summary>
        /// Online raises no notification, so readers see a new value only the next time they query
        /// it.
        /// </summary>
        public bool Online
        {
            get;
            set;
        }
    
        #endregion

    }
}
