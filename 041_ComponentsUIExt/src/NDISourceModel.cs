/*
 * Models a network video source, either found by discovery or created as a placeholder, and
 * fetches the device's capabilities lazily. Capability getters such as PTZ, SupportsAutoColor,
 * WebControlUrl and NDIModelName call RequestCapabilities the first time their (Name, URL) key is
 * seen. RequestCapabilities registers the model under that key and starts a background task, and
 * at most one CapabilitiesQuery is created per key. When XML comes back, a callback stores it and
 * pushes the parsed values into every model registered under the same key. The static dictionaries
 * keyed by (Name, URL) hold this shared state.
 */
using System;
using System.Xml.Linq;
using FrameWork.Data.RemoteSource;
using Components.UI.Config;
using System.IO;
using Processing.Ndi.Interop;
using FrameWork.Win32Utilities;
using Components.UI.Services.Interfaces.Entities;
using Utilities.ProtocolBuffers;
using System.Net;
using Framework.UI.Graphics;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Threading.Tasks;

namespace Components.UI.Ext
{
    public class NDISourceModel : ExternalSourceModel, IRemoteSource
    {
        /// <summary>
        /// m_CapQueryLock guards creation of entries in m_CapQueries, and m_QueriesRequestedLock
        /// guards registration in m_QueriesRequested. All three dictionaries are static and keyed
        /// by (Name, URL), so two models naming the same device share entries.
        /// </summary>
        protected static object m_CapQueryLock = new object();
        protected static object m_QueriesRequestedLock = new object();
        protected static Dictionary <Tuple <string, string>, CapabilitiesQuery > m_CapQueries
            = new Dictionary<Tuple<string,string>,CapabilitiesQuery>();
        protected static Dictionary<Tuple<string, string>, HashSet<NDISourceModel>> m_QueriesRequested
            = new Dictionary<Tuple<string, string>, HashSet<NDISourceModel>>();
        protected static Dictionary<Tuple<string, string>, XElement > m_CapabilitiesXmlDict
            = new Dictionary<Tuple<string, string>, XElement>();

        /// <summary>
        /// null means not looked up yet or no file was found, so the lookup repeats on the next
        /// read. An empty string, returned when no data directory exists or the lookup throws,
        /// stops further lookups.
        /// </summary>
        private string _ThumbnailPath = null;
        public NDISourceModel(identify_sources.Types.source_type source)
        {
            Label = Name = source.Description;
            Address = source.IpAddress;
            Port = source.PortNo;
            URL = source.Url;
            
            if (string.IsNullOrEmpty(URL))
            {
                var ipAddressStr = IPAddress.Parse(Address.ToString()).ToString();
                URL = string.Format(@"{0}:{1}", ipAddressStr, Port);
            }

            // The fallback above always produces a non-empty URL, so once this constructor
            // finishes, Online is true.
            Online = !string.IsNullOrEmpty(URL);

            InputSourceType = InputSourceType.NDISource;
            Type = TypeEnum.Network;
            // A value of -1 keeps the source eligible for ToXml, which skips any model with a
            // non-negative number.
            LocalHardwareInNumber = -1;
            ThumbnailFilename = Label;
        }
        /// <summary>
        /// Placeholder constructor: Disconnect and Silence get fixed names, Network uses the given
        /// name, and any other type leaves Name and Label null. URL is empty, so the capability
        /// getters return their defaults without querying. ToXml returns null for these models when
        /// Label is null and otherwise writes them.
        /// </summary>
        public NDISourceModel(TypeEnum type, String name = "")
        {
            Type = type;
            if (Type == TypeEnum.Disconnect)
            {
                Label = Name = "Black";
            }
            else if (Type == TypeEnum.Silence)
            {
                Label = Name = "Silence";
            }
            else if (Type == TypeEnum.Network)
            {
                Label = Name = name;
            }
            DisplayItemLabel = Name;

            InputSourceType = InputSourceType.NDISource;
            URL = string.Empty;
            LocalHardwareInNumber = -1;
            ThumbnailFilename = Label;
        }
        public String Label
        {
            get;
            private set;
        }
        public UInt32 Address
        {
            get;
            private set;
        }
        public UInt32 Port
        {
            get;
            private set;
        }
        public Boolean AlwaysOnline
        {
            get;
            private set;
        }

        public Boolean IsDante { get; set; }

        public event EventHandler NdiCapabilitiesChanged;

        /// <summary>
        /// Once a file path is known, a new BitmapImage is built on every read. Without a path, the
        /// shared default image is returned.
        /// </summary>
        public override ImageSource Thumbnail
        {
            get
            {
                
                if(_ThumbnailPath == null)
                {
                    _ThumbnailPath = GetNdiThumbnailPath();
                }

                if (string.IsNullOrEmpty(_ThumbnailPath))
                {
                    return DefaultThumbnail;
                }
                else
                {
                    return new BitmapImage(new Uri(_ThumbnailPath, UriKind.Absolute));
                }

            }
        }
        /// <summary>
        /// The capability backing fields are nullable, and null means no reply has set them. PTZ
        /// and AllowsSettingRecordPath read null as false, while SupportsAutoColor reads null as
        /// true.
        /// </summary>
        private bool? _ptz;
        public bool PTZ
        {
            get
            {
                if (string.IsNullOrEmpty(URL)
                    || string.IsNullOrEmpty(Name))
                {
                    return false;
                }

                // Reading the property is what starts the query. The first read for a key triggers
                // RequestCapabilities, and later reads just return the field, whose setter raises
                // PropertyChanged when the reply arrives.
                var key = new Tuple<string, string>(Name, URL);
                if (!m_QueriesRequested.ContainsKey(key))
                {
                    RequestCapabilities();
                }

                return _ptz == true;

            }
            set
            {
                if (_ptz != value)
                {
                    _ptz = value;
                    NotifyPropertyChanged("PTZ");
                }
            }

        }
        private bool? _AllowsSettingRecordPath;
        public bool AllowsSettingRecordPath
        {
            get
            {
                if (string.IsNullOrEmpty(URL)
                    || string.IsNullOrEmpty(Name))
                {
                    return false;
                }

                var key = new Tuple<string, string>(Name, URL);
                if (!m_QueriesRequested.ContainsKey(key))
                {
                    RequestCapabilities();
                }

                return _AllowsSettingRecordPath == true;

            }
            set
            {
                if (_AllowsSettingRecordPath != value)
                {
                    _AllowsSettingRecordPath = value;
                    NotifyPropertyChanged("AllowsSettingRecordPath");
                }
            }

        }

        private bool? _SupportsAutoColor;
        public override bool SupportsAutoColor
        {
            get
            {
                if (string.IsNullOrEmpty(URL)
                   || string.IsNullOrEmpty(Name))
                {
                    return false;
                }

                var key = new Tuple<string, string>(Name, URL);
                if (!m_QueriesRequested.ContainsKey(key))
                {
                    RequestCapabilities();
                }

                // Stays true until something sets the field. For example, a reply whose ndi_type
                // lacks the checked substring leaves the field null, so this still reads true.
                return _SupportsAutoColor == null || (_SupportsAutoColor == true);

            }
            set
            {
                if (_SupportsAutoColor != value)
                {
                    _SupportsAutoColor = value;
                    NotifyPropertyChanged("SupportsAutoColor");
                }
            }


        }

        private string _WebControlUrl;
        public override string WebControlUrl
        {
            get
            {
                if (string.IsNullOrEmpty(URL)
                    || string.IsNullOrEmpty(Name))
                {
                    return null;
                }

                var key = new Tuple<string, string>(Name, URL);
                if (!m_QueriesRequested.ContainsKey(key))
                {
                    RequestCapabilities();
                }

                // Null until a reply arrives. A reply without a web_control attribute sets an
                // empty string, so callers see both null and empty.
                return _WebControlUrl;
            }
            set
            {
                if (_WebControlUrl != value)
                {
                    _WebControlUrl = value;
                    NotifyPropertyChanged("WebControlUrl");
                }
            }
        }

        /// <summary>
        /// Uses the first data directory that exists, then tries ThumbnailFilename with .jpg, .jpeg
        /// and .png in that order. For example, with only Cam1.png present, a filename of Cam1
        /// returns that png path. Returns null when no file matches, and empty when no directory
        /// exists or anything throws.
        /// </summary>
        private string GetNdiThumbnailPath()
        {
            try
            {
                string localThumbnailDir = string.Empty;

                foreach (string dir in DirectoryProperties.GetDirectories(DirectoryProperties.ShortcutType.DataDir))
                {
                    if (System.IO.Directory.Exists(dir))
                    {
                        localThumbnailDir = dir;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(localThumbnailDir))
                    return string.Empty;

                string path = null;
                
                foreach(string potentialPath in new string[]{ "{0}.jpg","{0}.jpeg","{0}.png" })
                {
                    var testPath = Path.Combine(localThumbnailDir, string.Format(potentialPath,ThumbnailFilename));

                    if (File.Exists(testPath))
                    {
                        path = testPath;
                        break;
                    }
                }

                return path;

            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Reads one attribute from the stored capabilities element. Returns empty when nothing is
        /// stored yet for this (Name, URL) or the attribute is absent, and it never starts a query
        /// itself.
        /// </summary>
        public String GetCaps(String cap)
        {
            var key = new Tuple<string, string>(Name, URL);
            if(!m_CapabilitiesXmlDict.ContainsKey(key))
            {
                return string.Empty;
            }

            XElement xml = m_CapabilitiesXmlDict[key];
            
            if (xml.Attribute(cap) == null) 
            { 
                return string.Empty;
            }
            return xml.Attribute(cap).Value;

        }
        private String _NDIModelName;
        public string NDIModelName {
            get {
                if (string.IsNullOrEmpty(URL)
                    || string.IsNullOrEmpty(Name))
                {
                    return "";
                }

                var key = new Tuple<string, string>(Name, URL);
                if (!m_QueriesRequested.ContainsKey(key))
                {
                    RequestCapabilities();
                }

                // Filled only by a reply whose root element is ndi_product with a model_name
                // attribute; until then the getter returns an empty string.
                return _NDIModelName ?? "";
                
            }
            set {
                if (_NDIModelName != value)
                {
                    _NDIModelName = value;
                    NotifyPropertyChanged("NDIModelName");
                }
            }
        }
        
        /// <summary>
        /// Returns at once without a name or URL. Otherwise it adds this model to the set for its
        /// key, so the callback will update it when a reply is parsed.
        /// </summary>
        public void RequestCapabilities()
        {
            if (string.IsNullOrEmpty(URL)
                || string.IsNullOrEmpty(Name))
            {
                return;
            }

            var capQueryKey = new Tuple<string, string>(Name, URL);
            // Computed before taking the lock. A task is started only when the key has neither a
            // query nor a registration yet.
            bool requestCapabilities = !m_CapQueries.ContainsKey(capQueryKey) && !m_QueriesRequested.ContainsKey(capQueryKey);
            lock (m_QueriesRequestedLock)
            {
                if (!m_QueriesRequested.ContainsKey(capQueryKey))
                {
                    m_QueriesRequested[capQueryKey] = new HashSet<NDISourceModel>();
                }
                m_QueriesRequested[capQueryKey].Add(this);
            }
            if (requestCapabilities)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Request Capabilities.", "ACQUERY");
                // The query is created on a thread-pool thread. The setters called by the callback
                // raise PropertyChanged on whichever thread invokes it, which need not be the UI
                // thread.
                Task.Run(() =>
                {
                    Action<String> addToCapQueryDict = (String xml) =>
                    {
                        try
                        {
                            using (var strReader = new StringReader(xml))
                            using (var xmlReader = new System.Xml.XmlTextReader(strReader))
                            {
                                var capabilities = System.Xml.Linq.XElement.Load(xmlReader);
                                // A root name containing this text is treated as a capabilities
                                // reply; the ndi_product shape is handled separately below.
                                if (capabilities.Name.LocalName.Contains("capabil"))
                                {   
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Writing to capabilities dictionary for " + capQueryKey.Item1 + " " + capQueryKey.Item2, "ACQUERY");
                                    m_CapabilitiesXmlDict[capQueryKey] = capabilities;
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Finished writing to capabilities dictionary for " + capQueryKey.Item1 + " " + capQueryKey.Item2, "ACQUERY");
                                    foreach (var sourceModel in m_QueriesRequested[capQueryKey])
                                    {
                                        
                                        // Values are compared with "true" ignoring case. A missing
                                        // attribute casts to null and counts as false.
                                        sourceModel.PTZ = string.Equals((string)capabilities.Attribute("ntk_ptz"), "true", StringComparison.OrdinalIgnoreCase);
                                        sourceModel.AllowsSettingRecordPath = string.Equals((string)capabilities.Attribute("ntk_record_path"), "true", StringComparison.OrdinalIgnoreCase);
                                        sourceModel.WebControlUrl = (string)capabilities.Attribute("web_control") ?? "";

                                        var ndi_type = (string)capabilities.Attribute("ndi_type");
                                        if (!string.IsNullOrEmpty(ndi_type))
                                        {
                                            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Ndi Type Found.", "ACQUERY");
                                            // Only sources whose type contains this substring have
                                            // auto color changed. The feature setting "true" turns
                                            // it off and "false" turns it on. Any other value lets
                                            // it through only when a primary display with an
                                            // adapter name exists and that name lacks the checked
                                            // text.
                                            if (ndi_type.ToLowerInvariant().Contains("ndi|hx"))
                                            {
                                                var forceH264CompressionSetting = FrameWork.Versions.CLR.Access.Setting("/features/ndi_compressed_h264");
                                                if (string.Equals(forceH264CompressionSetting, "true", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    sourceModel._SupportsAutoColor = false;
                                                }
                                                else if (string.Equals(forceH264CompressionSetting, "false", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    sourceModel._SupportsAutoColor = true; ;
                                                }
                                                else
                                                {
                                                    bool noPrimaryDisplay = DisplayManager.PrimaryDisplay == null || DisplayManager.PrimaryDisplay.AdapterName == null;
                                                    bool videoCardCannnotEncodeH264 = !noPrimaryDisplay && DisplayManager.PrimaryDisplay.AdapterName.ToLowerInvariant().Contains("nvidia");
                                                    sourceModel._SupportsAutoColor = !noPrimaryDisplay && !videoCardCannnotEncodeH264;

                                                }
                                            }

                                            // Fires only when ndi_type is present and non-empty.
                                            // Other replies still update the properties through
                                            // their own PropertyChanged.
                                            if (sourceModel.NdiCapabilitiesChanged != null)
                                            {
                                                sourceModel.NdiCapabilitiesChanged(this, EventArgs.Empty);
                                            }
                                        }

                                    }
                                }

                                // Checked independently of the capabilities branch, against the
                                // same parsed root element.
                                if (capabilities.Name.LocalName == "ndi_product" && capabilities.Attribute("model_name") != null)
                                {
                                    foreach (var sourceModel in m_QueriesRequested[capQueryKey])
                                    {
                                        sourceModel.NDIModelName = capabilities.Attribute("model_name").Value;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // A parse failure is logged and swallowed. The cached values stay as
                            // they were and the key stays registered, so the getters do not ask
                            // again.
                            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("UI Failed to parse NDI capabilities.");
                        }
                    };
                    // Checked again under the lock, so concurrent tasks for one key create a
                    // single query. The callback passed in writes its results back under this key.
                    lock (m_CapQueryLock)
                    {
                        if (!m_CapQueries.ContainsKey(capQueryKey))
                        {
                            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("*New Capabilities*: "+ capQueryKey.Item1 + " " + capQueryKey.Item2, "ACQUERY");
                            m_CapQueries[capQueryKey] = new CapabilitiesQuery(Name, URL, addToCapQueryDict);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Writes the source as an ndi_source element with name, url and is_online attributes.
        /// Returns null when label or URL is null, and for models with a non-negative hardware
        /// number, IsFollow or IsDante.
        /// </summary>
        public XElement ToXml()
        {
            var label = Label;
            var url = URL;
            if(label == null || url == null)
            {
                return null;
            }
            if (LocalHardwareInNumber >= 0 || IsFollow || IsDante)
            {
                return null;
            }

            return new XElement("ndi_source", new XAttribute("name", label), new XAttribute("url", url), new XAttribute("is_online", Online));
        }

    }
}
