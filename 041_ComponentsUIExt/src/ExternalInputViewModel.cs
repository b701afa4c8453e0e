/*
 * Keeps one thread-safe observable list of external input sources: the local ext video and audio
 * inputs described by the "ext.input" settings, plus NDI sources reported through the remote
 * "RemoteSource.identify_sources" state. The two Init methods create those state objects and
 * subscribe to their change events. Each handler does its work on a Task.Run thread, and NDI
 * rebuilds are serialized by one lock. An NDI rebuild inserts newly seen sources after the fixed
 * and ext/media entries and drops the ones no longer reported. It then raises events and publishes
 * an XML page of the NDI entries through the PageDictionary. Setting NDISourceListFreeze suspends
 * rebuilds, and clearing it runs a catch-up rebuild.
 */
using Components.UI.Program;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.Input;
using Framework.UI.Video.Network.Output;
using Components.UI.VideoControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using FrameWork.Data.RemoteSource;
using Framework.UI.Video.External;
using System.Windows;
using Framework.UI.Video.WebServer;
using FrameWork.Win32Utilities;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;
using FrameWork.Versions.CLR;
using Components.UI.Config;

namespace Components.UI.Ext
{
    public class ExternalInputViewModel : IDisposable
    {
        #region Data Members

        /// <summary>
        /// Entries are ordered so that fixed entries and ext/media inputs come first and NDI
        /// sources follow, which is the layout AllRemoteSources_DataChanged assumes when it picks
        /// insert positions.
        /// </summary>
        private ThreadSafeObservableCollection<ExternalSourceModel> m_ExtInSourceList;
        private VmStateData<identify_sources.Builder> m_RemoteIdentifySources;
        private Framework.UI.Video.External.InputSettings m_ExtInputSettings;
        /// <summary>
        /// Snapshot of the list size taken in InitRemoteIdentifySources, used as the base offset
        /// for NDI insert positions.
        /// </summary>
        private int m_NumInputsAlwaysOnline;

        /// <summary>
        /// While true, AllRemoteSources_DataChanged returns at once, so the NDI list stays
        /// untouched.
        /// </summary>
        private bool m_NDISourceListFreeze;

        private IExtApp m_App;
        
        private bool _Disposed;

        /// <summary>
        /// Read once per process, and true only when the setting equals "true" in any letter case;
        /// IsMyAddress uses it to let local sources through.
        /// </summary>
        public static bool supportsExtLocalSources = Access.Setting("/features/supports_ext_local_sources").Equals("true", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Static, so every instance shares the same pending label list.
        /// AllRemoteSources_DataChanged removes each label when its source comes online.
        /// </summary>
        private static List<string> m_DeserializedNDISources = null;
        
        #endregion Data Members

        /// <summary>
        /// Serializes AllRemoteSources_DataChanged between the change handler and the unfreeze
        /// path, both of which run on pool threads.
        /// </summary>
        private object m_RemoteSourcesChangedLock = new Object();
        protected PageDictionary m_PageDictionary = new PageDictionary();

        #region Constructor

        public ExternalInputViewModel(IExtApp app)
        {
            m_App = app;
            m_ExtInSourceList = new ThreadSafeObservableCollection<ExternalSourceModel>();
        }

        #endregion Constructor

        #region Public Functions

        public void InitRemoteIdentifySources()
        {
            // Anything already in the list at this point counts as always online. The order of
            // calls relative to InitExtInputSources therefore shifts where NDI sources are
            // inserted.
            m_NumInputsAlwaysOnline =m_ExtInSourceList.Count();

            // Guards against double subscription, because repeated calls only refresh the count
            // above.
            if (m_RemoteIdentifySources == null)
            {
                m_RemoteIdentifySources = new VmStateData<identify_sources.Builder>("RemoteSource.identify_sources");
                m_RemoteIdentifySources.DataChanged += OnRemoteIdentifySourcesDataChanged;

                Task.Run(() =>
                {
                    // Publishes an empty ndi_list page in the background so the page exists before
                    // the first rebuild.
                    m_PageDictionary.UpdatePage("ndi_sources", new XElement("ndi_list").ToString().ToString());
                });
            }
            
        }

        public void InitExtInputSources()
        {
            if (m_ExtInputSettings == null)
            {
                m_ExtInputSettings = new Framework.UI.Video.External.InputSettings("ext.input");
                m_ExtInputSettings.DataChanged += OnExtInputSettingsDataChanged;
            }
            // Runs even when the settings already existed, so a repeated call still adds any
            // inputs that have become available since.
            PopulateExtInputSourcesIfNecessary();
        }

        #endregion Public Functions

        #region Public Properties

        public ThreadSafeObservableCollection<ExternalSourceModel> ExtInSourceList
        {
            get { return m_ExtInSourceList; }
        }

        public Framework.UI.Video.External.InputSettings ExtInputSettings
        {
            get { return m_ExtInputSettings; }
        }

        public int NumInputsAlwaysOnline
        {
            get { return m_NumInputsAlwaysOnline; }
        }

        public bool NDISourceListFreeze
        {
            set
            {
                // Ignoring an unchanged value keeps repeated writes of false from queuing
                // redundant rebuilds.
                if (m_NDISourceListFreeze == value)
                    return;

                m_NDISourceListFreeze = value;

                // Updates that arrived while frozen were dropped, so unfreezing rebuilds once from
                // the current remote state.
                if (m_NDISourceListFreeze == false)
                {
                    Task.Run(() =>
                    {
                        lock (m_RemoteSourcesChangedLock)
                        {
                            this.AllRemoteSources_DataChanged();
                        }
                    });
                }
            }
            get { return m_NDISourceListFreeze; }
        }

        public List<string> DeserializedNDISources
        {
            get
            {
                return m_DeserializedNDISources;
            }
            set
            {
                if (m_DeserializedNDISources == value)
                    return;

                m_DeserializedNDISources = value;
            }
        }

        public PageDictionary PageDictionary
        {
            get
            {
                return m_PageDictionary;
            }
        }

        #endregion Public Properties

        #region Private Functions

        private void OnRemoteIdentifySourcesDataChanged(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                lock (m_RemoteSourcesChangedLock)
                {
                    this.AllRemoteSources_DataChanged();
                }
            });
        }

        private void AllRemoteSources_DataChanged()
        {
            // Sync() returning false also aborts, leaving the list and the published page as they
            // were.
            if (m_NDISourceListFreeze
                || !m_RemoteIdentifySources.Sync())
                return;

            // Example: 2 always-online entries, 1 non-follow ext input and 0 media entries put the
            // first NDI insert position at 3.
            int numInputs = m_NumInputsAlwaysOnline;

            numInputs += m_ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && x.IsFollow == false).ToList().Count;
            numInputs += m_ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.MediaSource && x.IsFollow == false).ToList().Count;

            bool changed = false;

            List<ExternalSourceModel> sourcesFoundInNewList = new List<ExternalSourceModel>();
            int index = numInputs;

            for (int i = 0; i < m_RemoteIdentifySources.GetData().SourcesCount; i++)
            {
                var source = m_RemoteIdentifySources.GetData().GetSources(i);

                if (!source.Available)
                {
                    // Unavailable sources only raise NDISourceOffline. They are not added to
                    // sourcesFoundInNewList, so a matching existing entry is removed further down.
                    if (NDISourceOffline != null)
                        NDISourceOffline(this, new NDISourceOfflineArgs() { Source = source });

                    continue;
                }

                if (source.SourceType != identify_sources.Types.source_type.Types.source_category.NDI
                    && source.SourceType != identify_sources.Types.source_type.Types.source_category.NDI_HX)
                    continue;

                // Skips announcements that come from this host itself, unless IsMyAddress lets
                // them through.
                if (IsMyAddress(source.IpAddress, source.PortNo))
                    continue;

                NDISourceModel newSrc = null;

                // Matching is by label against the announced description, ignoring case, so two
                // announcements with the same description map to one entry.
                var existingSrc = m_ExtInSourceList.Where(src => src is NDISourceModel
                                                            && string.Equals((src as NDISourceModel).Label, source.Description, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                if (existingSrc == null)
                {
                    newSrc = new NDISourceModel(source);

                    // Strips the bracketed, quoted or parenthesised parts for the category and
                    // keeps the first such part as the item label. For example, "HOST (Cam 1)"
                    // gives category "HOST" and item "Cam 1"; quote marks are not removed from the
                    // item label.
                    string nameRegex = @"(\[.*\])|("".*"")|('.*')|(\(.*\))";
                    newSrc.DisplayCategory = Regex.Replace(newSrc.Label, nameRegex, "").Trim();
                    newSrc.DisplayItemLabel = Regex.Match(newSrc.Label, nameRegex).Value.Replace("[", "").Replace("]", "").Replace("(", "").Replace(")", "");

                    // Inserting at the running index keeps new sources in announcement order. Once
                    // the index passes the end of the list, sources are appended and the index
                    // tracks the new end.
                    if (index < m_ExtInSourceList.Count)
                    {
                        m_ExtInSourceList.Insert(index, newSrc);
                        index++;
                    }
                    else
                    {
                        m_ExtInSourceList.Add(newSrc);
                        index = m_ExtInSourceList.Count();
                    }

                    sourcesFoundInNewList.Add(newSrc);
                }
                else
                {
                    // An already listed source moves the insert point to just after itself, so new
                    // neighbours land next to it.
                    index = m_ExtInSourceList.IndexOf(existingSrc) + 1;
                    sourcesFoundInNewList.Add(existingSrc);
                }

                //Is the source in the serialized list
                if (m_DeserializedNDISources != null && newSrc != null)
                {
                    // The counter advances only when nothing is removed, because RemoveAt shifts
                    // the next label into slot d. Every duplicate of the label is consumed, and
                    // each one raises the event.
                    for (int d = 0; d < m_DeserializedNDISources.Count;)
                    {
                        if (newSrc.Label == m_DeserializedNDISources[d] && newSrc.Online == true)
                        {
                            string label = m_DeserializedNDISources[d];
                            m_DeserializedNDISources.RemoveAt(d);
                            if (NDISourceAppearedEvent != null)
                                NDISourceAppearedEvent(this, new NDISourceAppearedArgs(label, newSrc));
                        }
                        else
                        {
                            d++;
                        }
                    }
                }

                // Runs for existing sources too, so changed becomes true whenever at least one
                // available NDI source is reported.
                numInputs++;
                changed = true;
            }

            //Remove NDI sources that didn't receive an announce message last time we get remote source identify
            foreach (var src in m_ExtInSourceList.Where(src => src is NDISourceModel && sourcesFoundInNewList.Contains(src) == false).ToList())
            {
                // Entries with the Disconnect or Silence type are never removed here, even when
                // they are missing from the announcement.
                if (src.Type == ExternalSourceModel.TypeEnum.Disconnect || src.Type == ExternalSourceModel.TypeEnum.Silence)
                    continue; //If this is a "silence" or "disconnect" source, don't remove

                m_ExtInSourceList.Remove(src);
                changed = true;
            }

            if (changed && NDISourceListUpdated != null)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("The RSID has triggered", "RSID");
                NDISourceListUpdated(this, EventArgs.Empty);

                // The list is copied before the background task runs, so later edits do not affect
                // the XML being built.
                var ndiSourceList = m_ExtInSourceList.ToList();
                Task.Run(delegate()
                {
                    try
                    {
                        XElement ndiSources = new XElement("ndi_list");
                        foreach (ExternalSourceModel s in ndiSourceList)
                        {
                            NDISourceModel ndi = s as NDISourceModel;
                            if (ndi != null)
                            {
                                XElement ndiTag = ndi.ToXml();
                                if (ndiTag != null)
                                    ndiSources.Add(ndiTag);
                            }
                        }

                        m_PageDictionary.UpdatePage("ndi_sources", ndiSources.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Serialization failures become error notifications instead of escaping
                        // the pool thread.
                        NotificationSystem.Instance.AddMessage(ex.Message, PriorityLevel.Error);
                    }
                });
            }
        }

        private bool IsMyAddress(uint ipAddress, uint portNo)
        {
            Framework.UI.Video.Network.Output.Configuration config = m_App.NetworkOutputConfiguration;

            // Turns the announced numeric address into an IPAddress so it can be compared with
            // each IPv4 address of the local host.
            IPAddress parsedIPAddress = IPAddress.Parse(ipAddress.ToString());

            IPAddress[] parsedHostIPAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            foreach (IPAddress parsedHostIPAddress in parsedHostIPAddresses)
            {
                if (parsedHostIPAddress.AddressFamily == AddressFamily.InterNetwork
                    && Object.Equals(parsedIPAddress, parsedHostIPAddress) == true)
                {
                    // With local sources supported, a match on a host address still counts as
                    // foreign unless an enabled network output uses the same port.
                    if (supportsExtLocalSources 
                        && !config.Outputs.Any(x => x != null 
                                                    && x.IsEnabled == true 
                                                    && x.PortNum == portNo))
                        //Some special case above because we want to override this setting for the ext. if we have a local output source which has
                        //a deselected network settings panel. So we just say that if we have supportLocalSources, make sure portNo also matches a local network output
                        //enabled source
                        continue;
                    return true;
                }
            }
            return false;
        }

        private void OnExtInputSettingsDataChanged(object sender, EventArgs e)
        {
            // Runs off the event thread. The population itself dispatches the list additions
            // through NetUtilities.InvokeIfNecessary.
            Task.Run(() =>
            {
                PopulateExtInputSourcesIfNecessary();
            });
        }

        /// <summary>
        /// Adds one ExternalInputModel per available input that has no non-follow ExtSource entry
        /// yet, so repeated calls never duplicate an input. Inputs that are not available are
        /// skipped, and nothing is removed here.
        /// </summary>
        public void PopulateExtInputSourcesIfNecessary()
        {
            bool changed = false;
            for (int i = 0; i < m_ExtInputSettings.VideoInputs.Count; i++)
            {
                List<ExternalSourceModel> videoSources = m_ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && x.IsFollow == false && (x as ExternalInputModel).ExtInput == m_ExtInputSettings.VideoInputs[i]).ToList();
                if (videoSources.Count == 0 && m_ExtInputSettings.VideoInputs[i].Available == true)
                {
                    NetUtilities.InvokeIfNecessary(delegate()
                    {
                        // The true constructor argument together with IsVideoSource marks the
                        // entry as video; the audio loop passes false.
                        m_ExtInSourceList.Add(new ExternalInputModel(m_ExtInputSettings.VideoInputs[i].Name, true, m_ExtInputSettings.VideoInputs[i]) { IsVideoSource = true });
                        changed = true;

                    });
                }
            }
            for (int i = 0; i < m_ExtInputSettings.AudioInputs.Count; i++)
            {
                List<ExternalSourceModel> audioSources = m_ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && x.IsFollow == false && (x as ExternalInputModel).ExtInput == m_ExtInputSettings.AudioInputs[i]).ToList();
                if (audioSources.Count == 0 && m_ExtInputSettings.AudioInputs[i].Available == true)
                {
                    NetUtilities.InvokeIfNecessary(delegate()
                    {
                        m_ExtInSourceList.Add(new ExternalInputModel(m_ExtInputSettings.AudioInputs[i].Name, false, m_ExtInputSettings.AudioInputs[i]) { IsVideoSource = false });
                        changed = true; ;
                    });
                }
            }
            // The update event fires at most once per call, and only if an entry was added.
            if (changed && ExtInputSourceUpdated != null)
                ExtInputSourceUpdated(this, EventArgs.Empty);
        }
        #endregion Private Functions

        #region Events

        public event EventHandler<EventArgs> NDISourceListUpdated;
        public event EventHandler<EventArgs> ExtInputSourceUpdated;

        public event EventHandler<NDISourceAppearedArgs> NDISourceAppearedEvent;
        public event EventHandler<NDISourceOfflineArgs> NDISourceOffline;

        #endregion Events

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _Disposed flag makes repeated calls harmless. The PageDictionary is disposed only on
        /// the explicit path and is then set to null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing && m_PageDictionary != null)
                {
                    m_PageDictionary.Dispose();
                    m_PageDictionary = null;
                }

                _Disposed = true;
            }
        }
    }
}
