namespace Framework.UI.Video.RemoteSource
{
    using System.Linq;

    using FrameWork.Data.RemoteSource;
    using FrameWork.RemoteSource.IdentifySources.CLR;

    /// <summary>
    /// Describes details about a remote source type
    /// </summary>
    public class IdentifySources :
        RootViewModel<FrameWork.Data.RemoteSource.identify_sources.Builder>
    {
        public IdentifySources(string fcName)
            :
            base(fcName)
        {
        }

        private ThreadSafeObservableCollection<Source> _Sources;
        /// <summary>
        /// The list of sources on this machine
        /// </summary>
        [VmBinding("SourcesList")]
        public ThreadSafeObservableCollection<Source> Sources 
        {
            get { return this._Sources; }
            set
            {
                // Only a different collection instance counts as a change. Edits inside the same
                // collection raise no notification here.
                if ((object)this._Sources == (object)value) return;
                this._Sources = value;
                this.NotifyPropertyChanged("Sources");
            }
        }

#if REMOTE_SOURCE_TYPE_CATEGORIES
        // Left out of the build: these name source categories (Device, SourceServer, KempServer...)
        // that FrameWork.Data's source_category does not hold, and nothing calls them.
        /// <summary>
        /// Maps each managed type to the category with the matching meaning, and SRVOUT maps to
        /// Device. Any unlisted value falls back to the category enum's default.
        /// </summary>
        public static FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category ConvertToSourceCategory(
            FrameWork.RemoteSource.IdentifySources.CLR.RemoteSourceType managedSource)
        {
            if (managedSource == RemoteSourceType.SRVOUT)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.Device;
            if (managedSource == RemoteSourceType.SOURCESERVER)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.SourceServer;
            if (managedSource == RemoteSourceType.SOURCERECORDER)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.SourceRecorder;
            if (managedSource == RemoteSourceType.KEMPSERVER)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.KempServer;
            if (managedSource == RemoteSourceType.SWITCHER)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.Switcher;
            if (managedSource == RemoteSourceType.POWERCONNECT)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.PowerConnect;
            if (managedSource == RemoteSourceType.MATRIXROUTER)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.MatrixRouter;
            if (managedSource == RemoteSourceType.USBVIDEODEVICE)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.UsbVideoDevice;
            if (managedSource == RemoteSourceType.DSLIDECHECK)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.Dslidecheck;
            if (managedSource == RemoteSourceType.UNDEFINED)
                return FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category._Undefined;
            // For an unknown input, the result depends on which member has value 0 and may not be
            // _Undefined.
            return default(FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category);
        }

        /// <summary>
        /// Inverse of ConvertToSourceCategory, where Device maps back to SRVOUT. Any unlisted
        /// category returns the enum's default value.
        /// </summary>
        public static FrameWork.RemoteSource.IdentifySources.CLR.RemoteSourceType ConvertToRemoteSourceType(
            FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category unmanagedSource)
        {
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.Device)
                return RemoteSourceType.SRVOUT;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.SourceServer)
                return RemoteSourceType.SOURCESERVER;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.SourceRecorder)
                return RemoteSourceType.SOURCERECORDER;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.KempServer)
                return RemoteSourceType.KEMPSERVER;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.Switcher)
                return RemoteSourceType.SWITCHER;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.PowerConnect)
                return RemoteSourceType.POWERCONNECT;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.MatrixRouter)
                return RemoteSourceType.MATRIXROUTER;
            if (unmanagedSource == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.UsbVideoDevice)
                return RemoteSourceType.USBVIDEODEVICE;
            if (unmanagedSource ==FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.Dslidecheck)
                return RemoteSourceType.DSLIDECHECK;
            if (unmanagedSource ==FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category._Undefined)
                return RemoteSourceType.UNDEFINED;
            return default(FrameWork.RemoteSource.IdentifySources.CLR.RemoteSourceType);
        }
#endif

    }


    /// <summary>
    /// A plain data holder with no change notification, unlike Source.
    /// </summary>
    public class RemoteSourceDefinition : IRemoteSource
    {
        public string Description { get; set; }

        public FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category SourceType { get; set; }
            
        public uint IPAddress { get; set; }

    }

    /// <summary>
    /// Provide details about a remote sorce
    /// </summary>
    public class Source : ViewModel, IRemoteSource
    {
        public Source(RootViewModel owner, ViewModel parent)
            :
            base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        private FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category _SourceType;
        /// <summary>
        /// Identify what category the remote source belongs
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, default(identify_sources.Types.source_type.Types.source_category))]
        public identify_sources.Types.source_type.Types.source_category SourceType 
        {
            get { return this._SourceType; }
            set
            {
                if (this._SourceType == value) return;
                this._SourceType = value;
                this.NotifyPropertyChanged("SourceType");
            }
        }

        private string _Description;
        /// <summary>
        /// Identify the remote source
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
        public string Description 
        {
            get { return this._Description; }
            set
            {
                if (this._Description == value) return;
                this._Description = value;
                this.NotifyPropertyChanged("Description");
            }
        }

        private string _CompanyName;
        /// <summary>
        /// Identify the remote source
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
        public string CompanyName 
        {
            get { return this._CompanyName; }
            set
            {
                if (this._CompanyName == value) return;
                this._CompanyName = value;
                this.NotifyPropertyChanged("CompanyName");
            }
        }

        private uint _IpAddress;
        /// <summary>
        /// Get or set the source's IP Address.
        /// 0 if using direct connection via USB.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
        public uint IPAddress
        {
            get { return this._IpAddress; }
            set
            {
                if (this._IpAddress == value) return;
                this._IpAddress = value;
                this.NotifyPropertyChanged("IPAddress");
            }
        }

        private uint _PortNo;
        /// <summary>
        /// Get or set the source's Port No.
        /// This only applies if IPAddress is zero.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
        public uint PortNo
        {
            get { return this._PortNo; }
            set
            {
                if (this._PortNo == value) return;
                this._PortNo = value;
                this.NotifyPropertyChanged("PortNo");
            }
        }

        private string _URL;
        /// <summary>
        /// Get or set the source's URL
        /// Useful for identifying device from a list of USB devices.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
        public string URL
        {
            get { return this._URL; }
            set
            {
                if (this._URL == value) return;
                this._URL = value;
                this.NotifyPropertyChanged("URL");
            }
        }

        private bool _Available;
        /// <summary>
        /// Defines if the remote source is available
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Available 
        {
            get { return this._Available; }
            set
            {
                if (this._Available == value) return;
                this._Available = value;
                this.NotifyPropertyChanged("Available");
            }
        }

        /// <summary>
        /// With this flag, remote source will appear inside the list but user
        /// have to press a configuration button to be able to use it
        /// </summary>
        private bool _ConfigurationWindow;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool ConfigurationWindow
        {
            get { return this._ConfigurationWindow; }
            set
            {
                if (this._ConfigurationWindow == value) return;
                this._ConfigurationWindow = value;
                this.NotifyPropertyChanged("ConfigurationWindow");
            }
        }

        private bool _SupportsFc3Messages;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool SupportsFc3Messages
        {
            get { return this._SupportsFc3Messages; }
            set
            {
                if (this._SupportsFc3Messages == value) return;
                this._SupportsFc3Messages = value;
                this.NotifyPropertyChanged("SupportsFc3Messages");
            }
        }
    }
}
