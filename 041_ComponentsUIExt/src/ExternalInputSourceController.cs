/*
 * Binds one switcher video input or mixer audio input to a chosen source: network, external
 * hardware, media file, follow, or local black or silence. It saves that choice in the session and
 * routes it through NetworkInputControl, the shortcuts and the IP source notifier. The first
 * instance builds a static ExternalInputViewModel, and its source list and the static
 * m_ActiveNDISources list are shared by every controller. The constructor restores or defaults the
 * saved entry, selects it, then subscribes to the view model's list events so that sources
 * arriving later can be matched by name. Setting CurrentExternalSource raises PropertyChanged,
 * which the instance handles itself and which leads through OnSelectedSourceChanged to
 * HandleSelectedSourceChanged, where saving, routing and FC3 destinations are updated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using FrameWork.Win32Utilities;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.External;
using Framework.UI.Video.Playback;

namespace Components.UI.Ext
{
    /// <summary>
    /// Each instance serves one mapping index (m_SwitcherIn) and one model type. Disposing removes
    /// the view model subscriptions and releases the NetworkInputControl, but the shared view model
    /// and the static saved-source list outlive the instance.
    /// </summary>
    public class ExternalInputSourceController : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Upper bound on the follow entries created by PopulateFollowSources, whatever the channel
        /// count works out to.
        /// </summary>
        public static readonly int FollowOptionsMax = 16;
        /// <summary>
        /// Filled with a 1-based number, so hardware input index 2 is looked up as "Input 3" in the
        /// default-source and line-input methods.
        /// </summary>
        private static readonly string HardwareInputFormatStr = "Input {0}";
        /// <summary>
        /// Takes the 1-based channel and a letter; SetDefaultMatroxVideoSources builds "IP In ch 3
        /// on SFP B" from it for switcher input 2.
        /// </summary>
        private static readonly string MatroxInputNameFormatStr = "IP In ch {0} on SFP {1}";
        /// <summary>
        /// FC3 destination strings keyed by the 0-based switcher input, e.g.
        /// "ip_input_from_hw|video|2:frame" for input 2. The same string is added and removed
        /// across external inputs and playback players, so the add and remove paths must format it
        /// identically.
        /// </summary>
        private static readonly string NetworkInputVideoFormatStr = "ip_input_from_hw|video|{0}:frame";
        private static readonly string NetworkInputAudioFormatStr = "ip_input_from_hw|audio|{0}:frame";

        /// <summary>
        /// Feature flags read once when the type is first used. Only a setting equal to "true", in
        /// any letter case, turns a flag on; any other value leaves it false.
        /// </summary>
        public static bool SupportExtSources = FrameWork.Versions.CLR.Access.Setting("/features/supports_ext_sources").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool SupportVideoLatency = FrameWork.Versions.CLR.Access.Setting("/features/supports_video_latency").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool SupportAudioLatency = FrameWork.Versions.CLR.Access.Setting("/features/supports_audio_latency").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool SupportMediaPlayback = FrameWork.Versions.CLR.Access.Setting("/features/supports_media_playback").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool HasNDIMonitor = FrameWork.Versions.CLR.Access.Setting("/features/has_program_return").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool SupportsSmpte2110Sources = FrameWork.Versions.CLR.Access.Setting("/features/supports_smpte_2110").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool SupportOverlays = FrameWork.Versions.CLR.Access.Setting("/features/supports_overlays").Equals("true", StringComparison.OrdinalIgnoreCase);
        public static bool EnableZennoNiaSourcesIn = FrameWork.Versions.CLR.Access.Setting("/features/enable_zennonia_sources_in").Equals("true", StringComparison.OrdinalIgnoreCase);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The controller subscribes to its own PropertyChanged in the constructor, so each
        /// notification raised here also runs OnExternalInputSourceControllerPropertyChanged
        /// synchronously before this call returns.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// SelectedSourceChanged is raised from OnSelectedSourceChanged after the selection has
        /// been processed, with empty event args. FollowedSourceChanged is raised only by audio
        /// controllers when a follow selection is added.
        /// </summary>
        public event EventHandler<DependencyPropertyChangedEventArgs> SelectedSourceChanged;
        public event EventHandler FollowedSourceChanged;

        // ExternalInput source list common to all External Input controls
        private static ExternalInputViewModel m_ExtInputVM = null;
        /// <summary>
        /// Disposing a controller does not clear this static instance, so it stays available to
        /// every other controller and keeps its list.
        /// </summary>
        public ExternalInputViewModel ExtInputVM
        {
            get { return m_ExtInputVM; }
        }

        /// <summary>
        /// Returned by GetTeeInIDForVideo and GetTeeInIDForAudio while no source is selected; they
        /// start at the NONE values.
        /// </summary>
        private TeeInID_Video m_lastSelectedTeeVideoIn = TeeInID_Video.TI_NONE;
        private TeeInID_Audio m_lastSelectedTeeAudioIn = TeeInID_Audio.TIA_NONE;

        /// <summary>
        /// Each pair of names shares one value, so EXT_IN_VIDEO and iVideo equal Video. A ModelType
        /// saved under any of the names parses back to the same value in AddSerializedSources.
        /// </summary>
        public enum ExtInModelType
        {
            Video,
            Audio,
            EXT_IN_VIDEO = Video,
            EXT_IN_AUDIO = Audio,
            iVideo = Video,
            iAudio = Audio
        }

        /// <summary>
        /// Created per controller from the optional inputID. It routes the selected source and the
        /// latency for m_SwitcherIn and is released in Dispose.
        /// </summary>
        private NetworkInputControl m_NetworkInputControl;

        /// <summary>
        /// The order of steps matters. The shared model must exist before saved entries are
        /// matched. Latency is loaded before this instance listens to its own PropertyChanged, so
        /// loading does not push latency to NetworkInputControl. AddSerializedSources must fill
        /// m_ActiveNDISources before PopulateInitialOfflineSources looks up the entry. The
        /// self-subscription is already in place for that lookup, so a source found there goes
        /// through OnSelectedSourceChanged.
        /// </summary>
        public ExternalInputSourceController(IExtApp theApp, int input_no, string saveName, ExtInModelType modelType,
            bool enableFollowSrc = true, bool setDefaultAudio = false, bool enableNDIOnly = false, string inputID = null)
        {
            m_App = theApp;
            m_SwitcherIn = input_no;
            m_SaveName = saveName;
            m_ModelType = modelType;
            m_EnableFollowSrc = enableFollowSrc;
            m_SetDefaultAudio = setDefaultAudio;
            m_ShowNDISourcesOnly = enableNDIOnly;
            m_NetworkInputControl = new NetworkInputControl(inputID);

            PopulateExternalInputSources();

            LoadLatencySettings();

            // Only video controllers whose index lies inside the priority list get an
            // InputPriority entry. Otherwise SwitcherInputPriority stays null and the
            // force-low-bandwidth shortcut does nothing.
            if ((m_ModelType == ExtInModelType.Video) && (m_SwitcherIn >= 0) && (SwitcherIn < m_App.SwitcherInputPriority.Inputs.Count))
            {
                m_switcherInputPriority = m_App.SwitcherInputPriority.Inputs[m_SwitcherIn];
            }

            PropertyChanged += OnExternalInputSourceControllerPropertyChanged;

            // Always add in our master sources
            AddSerializedSources();
            
            PopulateInitialOfflineSources();

            // These four view model handlers are the ones Dispose removes again.
            m_ExtInputVM.NDISourceListUpdated += OnNDISourceListUpdated;
            m_ExtInputVM.NDISourceAppearedEvent += DeserializedNDISourceAppearedEvent;
            m_ExtInputVM.NDISourceOffline += NDISourceOfflineEvent;
            m_ExtInputVM.ExtInputSourceUpdated += OnExtInputSourceUpdated;
            FollowedSourceSelections.CollectionChanged += OnFollowedSourceSelectionsCollectionChanged;
            
            // Odd 0-based indices (1, 3, ...) can act as alpha for the input just below them. This
            // must be set before AttachToShortcuts, which attaches the act-as-alpha shortcut only
            // when it is true.
            HasActAsAlpha = (SwitcherIn % 2) != 0;

            AttachToShortcuts();

            // The view groups the shared list by DisplayCategory. It has to exist before
            // FilterExternalInputSources, which writes its predicate into this view.
            m_IPSourceView = new System.Windows.Data.ListCollectionView(ExternalSources);
            m_IPSourceView.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("DisplayCategory"));

            FilterExternalInputSources();
        }
        
        /// <summary>
        /// The same controller as a source menu shows it: whether the menu offers a refresh button, whether it hides
        /// the choice of the last selected source (the set_last_selected_source pseudo source), and the menu's title.
        /// </summary>
        public ExternalInputSourceController(IExtApp theApp, int input_no, string saveName, ExtInModelType modelType,
            bool supportsRefreshButton, bool hideLastSourceChoice, string dropdownTitle = null)
            : this(theApp, input_no, saveName, modelType)
        {
            m_SupportsRefreshButton = supportsRefreshButton;
            m_HideLastSourceChoice = hideLastSourceChoice;
            m_DropdownTitle = dropdownTitle;

            // The last selected source is chosen through its shortcut; a controller that hides the choice leaves it.
            if (m_HideLastSourceChoice && (ModelType == ExtInModelType.Video))
            {
                Shortcuts.Shortcuts.GetShortcuts().RemoveFromShortcut(string.Format("input{0}_set_last_selected_source", m_SwitcherIn + 1), HandleLastSelectedNonMediaSource);
            }
        }

        private bool m_SupportsRefreshButton;
        public bool SupportsRefreshButton
        {
            get { return m_SupportsRefreshButton; }
        }

        private bool m_HideLastSourceChoice;
        public bool HideLastSourceChoice
        {
            get { return m_HideLastSourceChoice; }
        }

        private string m_DropdownTitle;
        public string DropdownTitle
        {
            get { return m_DropdownTitle; }
        }

        // input number for this control's input mapping
        private int m_SwitcherIn;
        public int SwitcherIn
        {
            get { return m_SwitcherIn; }
        }

        /// <summary>
        /// Stays null for audio controllers and for indices outside the priority list;
        /// HandleVideoForceLowBandwidth checks it before writing ForceLowBandwidth.
        /// </summary>
        private Framework.UI.Video.Switcher.InputPriority.Input m_switcherInputPriority = null;
        public Framework.UI.Video.Switcher.InputPriority.Input SwitcherInputPriority
        {
            get { return m_switcherInputPriority; }
        }

        // video delay value
        private float m_VideoDelay;
        /// <summary>
        /// A different value raises VideoDelay, which the self-handler turns into
        /// ProcessLatencyChanges(true). Assigning an equal value raises nothing and sends nothing.
        /// </summary>
        public float VideoDelay
        {
            get
            {
                return m_VideoDelay;
            }
            set
            {
                if (m_VideoDelay == value)
                    return;

                m_VideoDelay = value;
                NotifyPropertyChanged("VideoDelay");
            }
        }

        // audio delay value
        private float m_AudioDelay;
        /// <summary>
        /// Same pattern as VideoDelay; a change raises AudioDelay and leads to
        /// ProcessLatencyChanges(false) for the mixer input.
        /// </summary>
        public float AudioDelay
        {
            get
            {
                return m_AudioDelay;
            }
            set
            {
                if (m_AudioDelay == value)
                    return;

                m_AudioDelay = value;
                NotifyPropertyChanged("AudioDelay");
            }
        }

        // name of the selected input source
        private string m_SelectedSourceDisplayName = "Unknown";
        /// <summary>
        /// Set when a default or saved entry is created and each time HandleSelectedSourceChanged
        /// saves a selection. For network models it holds the Label, because that is what gets
        /// saved.
        /// </summary>
        public string SelectedSourceDisplayName
        {
            get
            {
                return m_SelectedSourceDisplayName;
            }
            set
            {
                if (m_SelectedSourceDisplayName == value)
                    return;

                m_SelectedSourceDisplayName = value;
                NotifyPropertyChanged("SelectedSourceDisplayName");
            }
        }

        // the last selected source, and the last video selection that wasn't the playback (used for shortcuts when a media source is loaded)
        public object LastSelectedSource { get; set; }
        /// <summary>
        /// Assigned only in ProcessVideoSourceSelectionChanges for network and external input
        /// selections, not for media files, so the last-selected-source shortcut can return from a
        /// media file to it.
        /// </summary>
        public ExternalSourceModel LastSelectedNonPlaybackVideoSource { get; set; }

        private object m_CurrentExternalSource;
        /// <summary>
        /// Assigning the same reference does nothing. Otherwise the NdiCapabilitiesChanged handler
        /// moves from the old network model to the new one, so only the current source's capability
        /// changes are forwarded. PropertyChanged then runs the selection chain synchronously. Only
        /// after that is the notifier registered for m_SaveName given the new source, which is null
        /// for a type that is not ISourceBase.
        /// </summary>
        public object CurrentExternalSource
        {
            get { return m_CurrentExternalSource; }
            set
            {
                object oldSource = m_CurrentExternalSource;
                if (oldSource == value)
                    return;

                if ((oldSource != null) && (oldSource is NDISourceModel))
                    (oldSource as NDISourceModel).NdiCapabilitiesChanged -= OnCurrentSourceCapabilitiesChanged;

                m_CurrentExternalSource = value;

                if ((m_CurrentExternalSource != null) && (m_CurrentExternalSource is NDISourceModel))
                    (m_CurrentExternalSource as NDISourceModel).NdiCapabilitiesChanged += OnCurrentSourceCapabilitiesChanged;

                NotifyPropertyChanged("CurrentExternalSource");

                IPSourceNotifier notifier = IPSourceService.Singleton.GetNotifierForExternalInputViewModel(m_SaveName) as IPSourceNotifier;
                if (notifier != null)
                    notifier.SetSource(this, m_CurrentExternalSource as ISourceBase);
            }
        }

        private bool m_hasActAsAlpha;
        public bool HasActAsAlpha
        {
            get { return m_hasActAsAlpha; }
            set
            {
                if (m_hasActAsAlpha == value)
                    return;

                m_hasActAsAlpha = value;
                NotifyPropertyChanged("HasActAsAlpha");
            }
        }

        private bool m_alphaMatteBool;
        /// <summary>
        /// Does not raise PropertyChanged. Turning it on caches this input's
        /// CombineVideoConfiguration entry and turning it off drops the cache;
        /// HandleActAsAlphaShortcut acts only while it is on.
        /// </summary>
        public bool ActAsAlphaBool
        {
            get { return m_alphaMatteBool; }
            set
            {
                if (m_alphaMatteBool != value)
                {
                    m_alphaMatteBool = value;
                    if (m_alphaMatteBool)
                        m_CombineVideoInput = m_App.CombineVideoConfiguration.Inputs[SwitcherIn];
                    else
                        m_CombineVideoInput = null;
                }
            }
        }

        private bool m_hasForceLowBandwidth;
        /// <summary>
        /// Set true when a network source is chosen, appears or is followed, and false for
        /// external, media or empty selections. It gates the force-low-bandwidth shortcut.
        /// </summary>
        public bool HasForceLowBandwidth
        {
            get { return m_hasForceLowBandwidth; }
            set
            {
                if (m_hasForceLowBandwidth == value)
                    return;

                m_hasForceLowBandwidth = value;
                NotifyPropertyChanged("HasForceLowBandwidth");
            }
        }

        private bool m_BlockIPSourceListChanges;
        /// <summary>
        /// Forwards to NDISourceListFreeze on the shared view model, so freezing from one
        /// controller affects the list that every controller shows.
        /// </summary>
        public bool BlockIPSourceListChanges
        {
            get { return m_BlockIPSourceListChanges; }
            set
            {
                if (m_BlockIPSourceListChanges == value)
                    return;

                m_BlockIPSourceListChanges = value;
                m_ExtInputVM.NDISourceListFreeze = m_BlockIPSourceListChanges;
                NotifyPropertyChanged("BlockIPSourceListChanges");
            }
        }

        /// <summary>
        /// Chooses which audio filter is used (with or without follow entries) and, in
        /// SetDefaultAudioSource, whether the audio default is the follow source or silence.
        /// </summary>
        private bool m_EnableFollowSrc = true;
        /// <summary>
        /// Audio controllers read the first element as the video source to follow; only additions
        /// to the collection are acted on.
        /// </summary>
        private ObservableCollection<object> m_FollowedSourceSelections = new ObservableCollection<object>();
        public ObservableCollection<object> FollowedSourceSelections
        {
            get { return m_FollowedSourceSelections; }
            set
            {
                if (Equals(value, m_FollowedSourceSelections))
                    return;
                m_FollowedSourceSelections = value;
            }
        }

        // list of active NDI sources for all input mapping models
        private static List<SerializedObject> m_ActiveNDISources;

        /// <summary>
        /// A convenience method for determining what type of source the user has selected.
        /// </summary>
        /// <returns></returns>
        public InputSourceType GetSelectedSourceType()
        {
            if (CurrentExternalSource == null)
                return InputSourceType.None;

            // Types are compared exactly, so a subclass of one of these models falls through to
            // None.
            if (CurrentExternalSource.GetType() == typeof (NDISourceModel))
                return InputSourceType.NDISource;
            if (CurrentExternalSource.GetType() == typeof (ExternalInputModel))
                return InputSourceType.ExtSource;
            if (CurrentExternalSource.GetType() == typeof (MediaFileModel))
                return InputSourceType.MediaSource;
            if (CurrentExternalSource.GetType() == typeof (FollowInputModel))
                return InputSourceType.FollowSource;

            return InputSourceType.None;
        }

        public bool ShowNDISourcesOnly
        {
            get { return m_ShowNDISourcesOnly; }
        }
        public ExtInModelType ModelType
        {
            get { return m_ModelType; }
        }

        /// <summary>
        /// Returns the shared list itself, not a per-controller copy; each controller sees it only
        /// through its own filtered IPSourceView.
        /// </summary>
        public Framework.UI.Video.ThreadSafeObservableCollection<ExternalSourceModel> ExternalSources
        {
            get
            {
                if (m_ExtInputVM == null)
                    return null;

                return m_ExtInputVM.ExtInSourceList;
            }
        }

        public int NumInputsAlwaysOnline
        {
            get { return m_ExtInputVM.NumInputsAlwaysOnline; }
        }

        private System.Windows.Data.ListCollectionView m_IPSourceView;
        public System.Windows.Data.ListCollectionView IPSourceView
        {
            get { return m_IPSourceView; }
        }

        private bool m_SetDefaultAudio;

        private Framework.UI.Video.CombineVideo.Input m_CombineVideoInput = null;
        /// <summary>
        /// Fetched lazily only while ActAsAlphaBool is on; otherwise the cached value is returned
        /// as it stands, which is null after turning the flag off.
        /// </summary>
        public Framework.UI.Video.CombineVideo.Input CombineVideoInput
        {
            get
            {
                if (m_alphaMatteBool && (m_CombineVideoInput == null))
                    m_CombineVideoInput = m_App.CombineVideoConfiguration.Inputs[SwitcherIn];

                return m_CombineVideoInput;
            }
        }

        /// <summary>
        /// Set from enableNDIOnly. It switches the video filter to online sources plus Black and
        /// keeps UpdatePlaybackPlayers from touching the players.
        /// </summary>
        private bool m_ShowNDISourcesOnly = false;

        /// <summary>
        /// The first four mapping indices are treated as SMPTE 2110 inputs. When that feature is
        /// on, AddSerializedSources ignores their saved choices, and SetDefaultMatroxVideoSources
        /// gives indices from 4 up Black.
        /// </summary>
        private const int NUM_SMPTE_IN_SOURCES = 4;

        #region Private Methods
        /// <summary>
        /// Subscribed only on the current network model by the CurrentExternalSource setter; it
        /// forwards the change to the notifier for m_SaveName with the current source.
        /// </summary>
        private void OnCurrentSourceCapabilitiesChanged(object sender, object args)
        {
            IPSourceNotifier notifier = IPSourceService.Singleton.GetNotifierForExternalInputViewModel(m_SaveName) as IPSourceNotifier;
            if (notifier != null)
                notifier.OnNdiCapabilitiesChanged(this, CurrentExternalSource as ISourceBase);
        }

        // handle selecting a new source
        private void OnExternalInputSourceControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentExternalSource")
            {
                if (CurrentExternalSource != null)
                {
                    // The chain runs only for ExternalSourceModel types, and only when the name
                    // differs from the saved entry or nothing has been selected before. After the
                    // first selection, reselecting a source whose Name already equals the saved
                    // name does nothing here.
                    if ((typeof(ExternalSourceModel).IsAssignableFrom(CurrentExternalSource.GetType())) &&
                        ((((ExternalSourceModel)CurrentExternalSource).Name != GetSerializedObject().Name) || (LastSelectedSource == null)))
                        OnSelectedSourceChanged();
                }
            }
            else if (e.PropertyName == "VideoDelay" || e.PropertyName == "AudioDelay")
            {
                // Each controller loads only the delay of its own model type, so a video
                // controller normally reaches this with VideoDelay and an audio one with
                // AudioDelay.
                ProcessLatencyChanges(e.PropertyName == "VideoDelay");
            }
        }



        // notification that an expected NDI source is now online
        private void DeserializedNDISourceAppearedEvent(object sender, NDISourceAppearedArgs e)
        {
            if (e == null || string.IsNullOrEmpty(e.Name))
                return;

            // Saved network entries for this model type and index are compared by name with the
            // source that appeared. On a match the source is routed at once and the low-bandwidth
            // flag is set, but CurrentExternalSource is left unchanged.
            List<SerializedObject> serializedObjects = (m_ModelType == ExtInModelType.Video)
                ? m_ActiveNDISources.Where(src => (src.ModelType == ExtInModelType.Video) && (src.MappingIndex == m_SwitcherIn) && (src.SrcType == InputSourceType.NDISource)).ToList()
                : m_ActiveNDISources.Where(src => (src.ModelType == ExtInModelType.Audio) && (src.MappingIndex == m_SwitcherIn) && (src.SrcType == InputSourceType.NDISource)).ToList();

            for (int i = 0; i < serializedObjects.Count; i++)
            {
                if (serializedObjects[i].Name == e.Name)
                {
                    NDISourceModel newSource = e.Source;
                    if (newSource != null)
                    {
                        HasForceLowBandwidth = true;
                        SendXML(m_SwitcherIn, newSource);
                    }
                }
            }
        }

        private void NDISourceOfflineEvent(object sender, NDISourceOfflineArgs e)
        {
            NDISourceModel currentClassSrc = CurrentExternalSource as NDISourceModel;
            if (currentClassSrc == null)
                return;

            // A network source counts as the current one only when address, port and label all
            // match. The notifier is then told there is no source, while CurrentExternalSource
            // keeps its model.
            if ((currentClassSrc.Address == e.Source.IpAddress) && (currentClassSrc.Port == e.Source.PortNo) && (currentClassSrc.Label == e.Source.Description))
            {
                IPSourceNotifier notifier = IPSourceService.Singleton.GetNotifierForExternalInputViewModel(m_SaveName) as IPSourceNotifier;
                if (notifier != null)
                    notifier.SetSource(this, null);
            }
        }

        // the NDI list changed (0.5 seconds after an event) so check to see if the serialized NDI name exists.
        private void OnNDISourceListUpdated(object sender, EventArgs e)
        {
            if (m_ActiveNDISources == null)
                return;

            if (ExternalSources == null)
                return;

            // The matching is queued through NetUtilities.BeginInvokeIfNecessary, so it may run
            // after this handler has returned.
            NetUtilities.BeginInvokeIfNecessary(() =>
            {
                if (m_SwitcherIn >= 0 && m_SwitcherIn < m_ActiveNDISources.Count)
                {
                    SerializedObject src = GetSerializedObject();
                    for (var i = 0; i < ExternalSources.Count; i++)
                    {
                        if (ExternalSources[i] == null)
                            continue;
                        if (ExternalSources[i].GetType() != typeof(NDISourceModel))
                            continue;
                        NDISourceModel ndiSrc = ExternalSources[i] as NDISourceModel;
                        if (ndiSrc == null)
                            continue;
                        // The first network model whose Label equals the saved Name becomes
                        // current. m_send_xml is cleared around the assignment so
                        // HandleSelectedSourceChanged neither saves nor routes again, and it is
                        // restored before returning.
                        if (ndiSrc.Label == src.Name)
                        {
                            m_send_xml = false;
                            CurrentExternalSource = ExternalSources[i];
                            m_send_xml = true;
                            return;
                        }
                    }
                }
            });
        }

        // the external input list changed (0.5 seconds after an event) so check to see if the serialized name exists.
        private void OnExtInputSourceUpdated(object sender, EventArgs e)
        {
            if (m_ActiveNDISources == null) return;
            if (ExternalSources == null) return;

            // Runs on each external input list update, so a saved external input that is listed
            // late is still selected once it shows up.
            SetExternalInputSerializedSources();
        }

        // got a new follow selection, so update the associated input
        private void OnFollowedSourceSelectionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Video controllers stop here. For audio, only the first added item is applied and
            // only while a follow model is current, but FollowedSourceChanged is raised for any
            // addition once a source is set. Removals leave NewItems null and are ignored.
            if (CurrentExternalSource == null) return;

            if (m_ModelType == ExtInModelType.Video)
                return;

            if (e.NewItems != null)
            {
                if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
                {
                    FollowInputModel followInput = CurrentExternalSource as FollowInputModel;
                    object obj = e.NewItems[0];
                    SetFollowVideoSource(obj, followInput);
                }
                if (FollowedSourceChanged != null)
                    FollowedSourceChanged(this, System.EventArgs.Empty);
            }
        }

        private void OnExtInputFormatNoChanged(object sender, EventArgs e)
        {
            // The sender is the Input whose FormatNo changed; its new format name is saved under
            // this controller's session section.
            Input extInput = sender as Input;
            if (extInput == null)
                return;

            SetFormatNameSettings(extInput);
        }

        #endregion

        #region Internal Source Mappings

        // called once for the master list of all input source objects
        private void PopulateExternalInputSources()
        {
            // Every controller after the first returns at once, because the view model is static.
            // The steps fix the list order: black, silence, follow entries, remote identify and
            // external inputs, then media files. The media files read are the ones saved under the
            // creating controller's index.
            if (m_ExtInputVM != null)
                return;

            m_ExtInputVM = new ExternalInputViewModel(m_App);

            PopulateBlackSource();

            PopulateSilenceSource();

            PopulateFollowSources();

            m_ExtInputVM.InitRemoteIdentifySources();

            m_ExtInputVM.InitExtInputSources();

            PopulateMediaSources();
        }

        // active NDI source model
        SerializedObject GetSerializedObject()
        {
            // Filters the static list by this model type and index and returns the last match.
            // With no match it returns a new SerializedObject that is not in the list, so writing
            // to it changes nothing shared.
            List<SerializedObject> sources = new List<SerializedObject>();
            sources = m_ModelType == ExtInModelType.Video
                ? m_ActiveNDISources.Where(src => (src.ModelType == ExtInModelType.Video) && (src.MappingIndex == m_SwitcherIn)).ToList()
                : m_ActiveNDISources.Where(src => (src.ModelType == ExtInModelType.Audio) && (src.MappingIndex == m_SwitcherIn)).ToList();

            if (sources.Count == 0)
            {
                return new SerializedObject();
            }

            return sources.Last();
        }
        #endregion


        #region Source Filter and Default Source
        private void FilterExternalInputSources()
        {
            if (ModelType == ExtInModelType.Video)
            {
                if (m_ShowNDISourcesOnly)
                {
                    // Video, network-only: keeps online models other than follow entries, plus any
                    // item named Black whatever its online state.
                    m_IPSourceView.Filter = (object item) =>
                    {
                        return ((item != null) && (item is ExternalSourceModel) && (item as ExternalSourceModel).Online && (item.GetType() != typeof(FollowInputModel))) ||
                            ((item != null) && ((item as ExternalSourceModel).Name == "Black"));
                    };
                }
                else
                {
                    // Video: keeps every video source, online or not, and any online item.
                    m_IPSourceView.Filter = (object item) =>
                    {
                        return (item != null) && (item is ExternalSourceModel) && (item as ExternalSourceModel).IsVideoSource ||
                            (item != null) && (item as ExternalSourceModel).Online;
                    };
                }
            }
            else if (m_EnableFollowSrc)
            {
                // Audio with follow: the follow entry for this index only, the silence entry,
                // external inputs that have an audio input, and any online item.
                m_IPSourceView.Filter = (object item) =>
                {
                    return ((item != null) && (item is ExternalSourceModel) && (item is FollowInputModel) && ((item as FollowInputModel).FollowingIndex == m_SwitcherIn))
                        || ((item != null) && ((item as ExternalSourceModel).Type == ExternalSourceModel.TypeEnum.Silence))
                        || ((item != null) && (item is ExternalInputModel) && ((item as ExternalInputModel).CurrentAudioInput != null))
                        || ((item != null) && (item as ExternalSourceModel).Online);
                };
            }
            else
            {
                // Audio without follow: non-follow network-type models, the silence entry and
                // external inputs with an audio input; the online state is not checked in this
                // filter.
                m_IPSourceView.Filter = (object item) =>
                {
                    return ((item != null) && (item is ExternalSourceModel) && ((item as ExternalSourceModel).Type == ExternalSourceModel.TypeEnum.Network) && (item.GetType() != typeof(FollowInputModel))) ||
                            ((item != null) && ((item as ExternalSourceModel).Type == ExternalSourceModel.TypeEnum.Silence)) ||
                            ((item != null) && (item is ExternalInputModel) && ((item as ExternalInputModel).CurrentAudioInput != null));
                };
            }
            m_IPSourceView.IsLiveFiltering = true;
        }

        private void AttachToShortcuts()
        {
            // Shortcut names use the 1-based input number, so index 0 gives input1_video_source.
            // All three audio trim names go to one handler, which tells them apart by suffix.
            string shortcutPrefix = string.Format("input{0}", m_SwitcherIn + 1);

            Shortcuts.Shortcuts sc = Shortcuts.Shortcuts.GetShortcuts();
            if (ModelType == ExtInModelType.Video)
            {
                sc.AttachToShortcut(shortcutPrefix + "_video_source", HandleVideoSourceShortcut);
                sc.AttachToShortcut(shortcutPrefix + "_video_format", HandleVideoFormatShortcut);
                sc.AttachToShortcut(shortcutPrefix + "_force_low_bandwidth", HandleVideoForceLowBandwidth);
                sc.AttachToShortcut(shortcutPrefix + "_set_last_selected_source", HandleLastSelectedNonMediaSource);

                if (HasActAsAlpha)
                {
                    sc.AttachToShortcut(shortcutPrefix + "_video_act_as_alpha", HandleActAsAlphaShortcut);
                }
            }
            else
            {
                sc.AttachToShortcut(shortcutPrefix + "_audio_source", HandleAudioSourceShortcut);
                sc.AttachToShortcut(shortcutPrefix + "_audio_format", HandleAudioFormatShortcut);
                sc.AttachToShortcut(shortcutPrefix + "_audio_trim", HandleAudioTrimShortcut);
                sc.AttachToShortcut(shortcutPrefix + "_audio_trim_left", HandleAudioTrimShortcut);
                sc.AttachToShortcut(shortcutPrefix + "_audio_trim_right", HandleAudioTrimShortcut);
            }
        }

        /// <summary>
        /// Special handling for the pseudo NDI source 'set_last_selected_selected'. This allows 
        /// switching away from the currently selected media file to the previously selected 
        /// real source. If there is no previously selected real source it will select the 
        /// 'Black' source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleLastSelectedNonMediaSource(object sender, ShortcutEventArgs e)
        {
            if (e == null || CurrentExternalSource == null)
                return;

            // Acts only while a media file is current. Because the earlier source is found again
            // by name, it is reselected only if an entry with that name is still in the shared
            // list.
            if (CurrentExternalSource.GetType() == typeof(MediaFileModel))
            {
                ExternalSourceModel ndi = LastSelectedNonPlaybackVideoSource;
                if (ndi != null)
                {
                    SetInputSourceName(ndi.Name, true);
                }
                else
                {
                    SetInputSourceName("Black", true);
                }
            }
        }

        private void HandleAudioTrimShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null || e.Value == null || CurrentExternalSource == null)
                return;

            // Network sources are skipped. The trim value must arrive boxed as a double, and only
            // a current audio input that is an AudioInput is changed.
            if (CurrentExternalSource.GetType() == typeof(NDISourceModel))
                return;

            var trim = e.Value as double?;
            if (trim.HasValue)
            {
                var externalSourceModel = CurrentExternalSource as ExternalSourceModel;
                if (externalSourceModel != null)
                {
                    var audioInput = externalSourceModel.CurrentAudioInput as AudioInput;
                    if (audioInput == null)
                        return;
                   
                    // The suffix picks the channel: input2_audio_trim_left with 3.0 sets
                    // AudioGainDbLeft to 3, while plain input2_audio_trim sets AudioGainDb.
                    if (e.ShortcutName.EndsWith("_left"))
                        audioInput.AudioGainDbLeft = (float)trim.Value;
                    else if(e.ShortcutName.EndsWith("_right"))
                        audioInput.AudioGainDbRight = (float)trim.Value;
                    else 
                        audioInput.AudioGainDb = (float)trim.Value;
                }
            }
        }

        private void HandleVideoForceLowBandwidth(object sender, ShortcutEventArgs e)
        {
            if (e == null || e.Value == null || m_switcherInputPriority == null)
                return;

            // Ignored unless the current selection enabled force low bandwidth; the value must
            // arrive boxed as a bool.
            if (HasForceLowBandwidth)
            {
                var enableFlb = e.Value as bool?;
                if (enableFlb.HasValue && enableFlb.HasValue)
                    m_switcherInputPriority.ForceLowBandwidth = enableFlb.Value;
            }
        }

        public void SetActAsAlpha(bool actAsAlpha)
        {
            // True points this input's ActAsAlphaFor at the input below it (index 3 gives 2);
            // false writes -1. The write is repeated inside the change block until ChangedAndSync
            // returns true.
            int newVal = actAsAlpha ? SwitcherIn - 1 : -1;
            using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_App.CombineVideoConfiguration))
            {
                do
                {
                    CombineVideoInput.ActAsAlphaFor = newVal;
                } while (!m_App.CombineVideoConfiguration.Owner.ChangedAndSync(change));

            }
        }

        private void HandleActAsAlphaShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null || e.Value == null)
                return;

            // Requires both an odd index and ActAsAlphaBool on. The value is saved under the
            // 0-based key, e.g. Input3_ActAsAlpha with "True", unlike the 1-based shortcut names.
            if (HasActAsAlpha && (m_alphaMatteBool))
            {
                bool? actAsAlpha = e.Value as bool?;
                if (actAsAlpha.HasValue && (actAsAlpha.HasValue))
                {
                    SetActAsAlpha((bool)actAsAlpha);

                    string key = string.Format("Input{0}_ActAsAlpha", m_SwitcherIn);
                    SessionHandler.GetSessionHandler().SetAttribute(key, actAsAlpha.ToString(), true);
                }
            }
        }

        void HandleVideoSourceShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null) return;

            // A missing or empty source_name is ignored; the video and audio handlers differ only
            // in the isVideoSrc flag passed on.
            string name = string.Empty;
            if (e.HasValue("source_name"))
                name = (string)e.GetValue("source_name");

            if (string.IsNullOrEmpty(name))
                return;

            SetInputSourceName(name, true);
        }

        void HandleAudioSourceShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null) return;

            string name = string.Empty;
            if (e.HasValue("source_name"))
                name = (string)e.GetValue("source_name");

            if (string.IsNullOrEmpty(name))
                return;

            SetInputSourceName(name, false);
        }

        /// <summary>
        /// Names compare case-insensitively and the first accepted entry wins. Network models are
        /// accepted for either model type; follow models only for audio and only the one following
        /// this index; any other type only when IsVideoSource equals isVideoSrc. No match leaves
        /// the selection unchanged.
        /// </summary>
        private void SetInputSourceName(string sourceName, bool isVideoSrc)
        {
            for (int i = 0; i < m_ExtInputVM.ExtInSourceList.Count; i++)
            {
                if (string.Equals(sourceName, m_ExtInputVM.ExtInSourceList[i].Name, StringComparison.OrdinalIgnoreCase))
                {
                    if (m_ExtInputVM.ExtInSourceList[i].GetType() == typeof(NDISourceModel))
                    {
                        CurrentExternalSource = m_ExtInputVM.ExtInSourceList[i];
                        break;
                    }
                    else if (!isVideoSrc && m_ExtInputVM.ExtInSourceList[i].GetType() == typeof(FollowInputModel))
                    {
                        if (m_SwitcherIn == ((FollowInputModel)m_ExtInputVM.ExtInSourceList[i]).FollowingIndex)
                        {
                            CurrentExternalSource = m_ExtInputVM.ExtInSourceList[i];
                            break;
                        }
                    }
                    else if (isVideoSrc == m_ExtInputVM.ExtInSourceList[i].IsVideoSource)
                    {
                        CurrentExternalSource = m_ExtInputVM.ExtInSourceList[i];
                        break;
                    }
                }
            }
        }

        void HandleVideoFormatShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null) return;

            string formatName = string.Empty;
            if (e.HasValue("format_name"))
                formatName = (string)e.GetValue("format_name");

            if (string.IsNullOrEmpty(formatName))
                return;

            // Both format shortcuts go to SetInputFormatName, which acts on the current external
            // input or follow input whatever the model type.
            SetInputFormatName(formatName);
        }

        void HandleAudioFormatShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null) return;

            string formatName = string.Empty;
            if (e.HasValue("format_name"))
                formatName = (string)e.GetValue("format_name");

            if (string.IsNullOrEmpty(formatName))
                return;

            SetInputFormatName(formatName);
        }

        /// <summary>
        /// Finds the external Input either directly from an external model or through a follow
        /// model that follows this index and currently carries an external audio input. FormatNo
        /// becomes the index of the first case-insensitive match: list [1080i50, 720p50] and
        /// "720P50" give 1. No match leaves FormatNo as it was.
        /// </summary>
        private void SetInputFormatName(string formatName)
        {
            if (CurrentExternalSource == null)
                return;

            Input extInput = null;
            if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
            {
                extInput = ((ExternalInputModel)CurrentExternalSource).ExtInput;
            }
            else if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
            {
                FollowInputModel followInput = CurrentExternalSource as FollowInputModel;
                if ((followInput != null) && (followInput.CurrentAudioInput != null) && (followInput.InputSourceType == InputSourceType.ExtSource) && (followInput.FollowingIndex == m_SwitcherIn))
                    extInput = followInput.CurrentAudioInput as Input;
            }

            if (extInput != null)
            {
                for (int i = 0; i < extInput.FormatNamesList.Count; i++)
                {
                    if (string.Equals(formatName, extInput.FormatNamesList[i], StringComparison.OrdinalIgnoreCase))
                    {
                        extInput.FormatNo = i;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Serialization and Active Sources

        /// <summary>
        /// A null source clears force low bandwidth, and a source equal to LastSelectedSource is
        /// ignored. Model-specific processing runs before SelectedSourceChanged is raised.
        /// LastSelectedSource is updated only afterwards, and the selected-sources page is rebuilt
        /// in the background last.
        /// </summary>
        private void OnSelectedSourceChanged()
        {
            if (m_CurrentExternalSource == null)
            {
                HasForceLowBandwidth = false;
                return;
            }

            if (m_CurrentExternalSource == LastSelectedSource)
                return;

            if (ModelType == ExtInModelType.Video)
                ProcessVideoSourceSelectionChanges();
            else if (ModelType == ExtInModelType.Audio)
                ProcessAudioSourceSelectionChanges();

            if (SelectedSourceChanged != null)
                SelectedSourceChanged(this, new DependencyPropertyChangedEventArgs());      // retained for any external customizations

            LastSelectedSource = m_CurrentExternalSource;

            UpdateSelectedSourcesPage();
        }

        /// <summary>
        /// An out-of-range FormatNo saves an empty name. The section is ExternalInputs plus
        /// m_SaveName plus the index, e.g. ExternalInputsMain_2 for save name Main and input 2.
        /// </summary>
        private void SetFormatNameSettings(Input extInput)
        {
            string currentFormatName = string.Empty;
            if (extInput.FormatNo >= 0 && extInput.FormatNo < extInput.FormatNamesList.Count())
            {
                currentFormatName = extInput.FormatNamesList[extInput.FormatNo];
            }

            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
            string saveName = string.Format("{0}_{1}", FullSaveName, m_SwitcherIn);
            sessionHandler.SetAttribute("FormatName", currentFormatName, saveName, true);
        }

        /// <summary>
        /// Delays are stored per index under VideoLatencySetting_N or AudioLatencySetting_N with
        /// attribute Delay. They are parsed with the invariant culture, so "12.5" reads the same
        /// under any locale, and an empty value gives 0.
        /// </summary>
        private void LoadLatencySettings()
        {
            if (m_ModelType == ExtInModelType.Video)
            {
                string videoLatencyKey = "VideoLatencySetting_" + m_SwitcherIn.ToString();
                SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
                string delayString = sessionHandler.GetAttribute("Delay", videoLatencyKey);
                VideoDelay = !string.IsNullOrEmpty(delayString) ?
                    float.Parse(delayString, CultureInfo.InvariantCulture) : 0.0f;
            }
            else if (m_ModelType == ExtInModelType.Audio)
            {
                string audioLatencyKey = "AudioLatencySetting_" + m_SwitcherIn.ToString();
                SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
                string delayString = sessionHandler.GetAttribute("Delay", audioLatencyKey);
                AudioDelay = !string.IsNullOrEmpty(delayString) ?
                    float.Parse(delayString, CultureInfo.InvariantCulture) : 0.0f;
            }
        }

        /// <summary>
        /// Network and external selections become the return target for the last-selected-source
        /// shortcut; media files do not. FC3 destinations are cleared for network and media
        /// selections, while an external selection rewires them in UpdateExtInputFC3. Network
        /// models of other types are not saved. UpdatePlaybackPlayers runs for every type.
        /// </summary>
        private void ProcessVideoSourceSelectionChanges()
        {
            if (CurrentExternalSource.GetType() == typeof(NDISourceModel))
            {
                LastSelectedNonPlaybackVideoSource = CurrentExternalSource as ExternalSourceModel;
                ClearAllExtFC3Destination();
                NDISourceModel selectedNDI = CurrentExternalSource as NDISourceModel;
                if (selectedNDI.Type == ExternalSourceModel.TypeEnum.Network ||
                    selectedNDI.Type == ExternalSourceModel.TypeEnum.Disconnect ||
                    selectedNDI.Type == ExternalSourceModel.TypeEnum.Silence ||
                    selectedNDI.Type == ExternalSourceModel.TypeEnum.Hardware)
                {
                    HandleSelectedSourceChanged(InputSourceType.NDISource);
                }
            }
            else if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
            {
                LastSelectedNonPlaybackVideoSource = CurrentExternalSource as ExternalSourceModel;
                HandleSelectedSourceChanged(InputSourceType.ExtSource);
            }
            else if (CurrentExternalSource.GetType() == typeof(MediaFileModel))
            {
                ClearAllExtFC3Destination();
                HandleSelectedSourceChanged(InputSourceType.MediaSource);
            }

            UpdatePlaybackPlayers();
        }

        /// <summary>
        /// Follows the video path, but follow models take the place of media files, no player is
        /// touched and no return target is recorded.
        /// </summary>
        private void ProcessAudioSourceSelectionChanges()
        {
            if (CurrentExternalSource.GetType() == typeof(NDISourceModel))
            {
                ClearAllExtFC3Destination();
                NDISourceModel selectedNDI = CurrentExternalSource as NDISourceModel;
                if (selectedNDI.Type == ExternalSourceModel.TypeEnum.Network ||
                    selectedNDI.Type == ExternalSourceModel.TypeEnum.Disconnect ||
                    selectedNDI.Type == ExternalSourceModel.TypeEnum.Silence ||
                    selectedNDI.Type == ExternalSourceModel.TypeEnum.Hardware)
                {
                    HandleSelectedSourceChanged(InputSourceType.NDISource);
                }
            }
            else if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
            {
                HandleSelectedSourceChanged(InputSourceType.ExtSource);
            }
            else if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
            {
                ClearAllExtFC3Destination();
                HandleSelectedSourceChanged(InputSourceType.FollowSource);
            }
        }

        // save the list of all locally hosted sources
        public void SerializeMediaSources()
        {
            // Count includes every non-follow media-type entry, but paths are written only for
            // MediaFileModel items, at their position in that filtered list. An entry of another
            // type at 0 and a file at 1 write Count 2 and only MediaPath1; PopulateMediaSources
            // skips a path that reads back empty.
            string mediaFilesSectionKey = "Media_Files_" + m_SwitcherIn;
            List<ExternalSourceModel> mediaModels =
                 m_ExtInputVM.ExtInSourceList.Where(
                     x => x != null &&
                          x.InputSourceType == InputSourceType.MediaSource &&
                         !x.IsFollow).ToList();
            SessionHandler.GetSessionHandler().SetAttribute("Count", mediaModels.Count.ToString(), mediaFilesSectionKey, true);
            for (int i = 0; i < mediaModels.Count; i++)
            {
                if (mediaModels[i].GetType() == typeof(MediaFileModel))
                {
                    SessionHandler.GetSessionHandler().SetAttribute(
                        string.Format("MediaPath{0}", i),
                        ((MediaFileModel)mediaModels[i]).Path,
                        mediaFilesSectionKey,
                        true);
                }
            }
        }

        // select the serialized external input source once the external input list is known
        private void SetExternalInputSerializedSources()
        {
            // Only a saved ExtSource entry is acted on. The first external model of the matching
            // video or audio kind with the same name is selected, and its saved format is
            // reapplied.
            if (m_ActiveNDISources == null) m_ActiveNDISources = new List<SerializedObject>();


            SerializedObject source = GetSerializedObject();
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("SetExternalInputSerializedSources for switcher in {0}", m_SwitcherIn), "FILT");
            string serializedName = source.Name;
            InputSourceType serializedType = source.SrcType;
            string serializedFormatName = source.FormatName;

            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("Found serialized source for switcher in {0}.  Name={1} Type={2}", m_SwitcherIn, serializedName, serializedType), "FILT");

            if (serializedType == InputSourceType.ExtSource)
            {
                List<ExternalSourceModel> extInputSources = new List<ExternalSourceModel>();
                if (m_ModelType == ExtInModelType.Video)
                    extInputSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow && x.IsVideoSource).ToList();
                else
                    extInputSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow && !x.IsVideoSource).ToList();
                bool knownExtInSrcFound = false;

                foreach (var item in extInputSources)
                {
                    ExternalInputModel extInputModel = item as ExternalInputModel;

                    if ((extInputModel != null) && (extInputModel.Name == serializedName))
                    {
                        knownExtInSrcFound = true;
                        CurrentExternalSource = extInputModel;

                        if (!string.IsNullOrEmpty(serializedFormatName))
                            SetInputFormatName(serializedFormatName);

                        break;
                    }
                }

                // If nothing was found, SMPTE 2110 is not supported and no source is selected, default to black (video) or follow (audio).
                if (!knownExtInSrcFound && !SupportsSmpte2110Sources && (CurrentExternalSource == null))
                {
                    // When an entry exists, source is the static list's own object, so this
                    // rewrites the saved entry in place before the forced selection.
                    source.Name = source.ModelType == ExtInModelType.Video ? "Black" : LocalizedString.GetStringResource("FollowVideoSource");
                    source.SrcType = InputSourceType.NDISource;
                    if (source.ModelType == ExtInModelType.Video)
                        ForceSetToBlack();
                    else
                        ForceSetToSilence(false);
                }
            }
        }

        // called once to populate the list of active sources while the streams are enumerating
        private void PopulateInitialOfflineSources()
        {

            if (m_ExtInputVM.DeserializedNDISources == null) m_ExtInputVM.DeserializedNDISources = new List<string>();

            SerializedObject source = GetSerializedObject();
            // A null Name means there is nothing to restore for this index.
            if (source.Name == null)
                return;

            string serialName = source.Name;
            InputSourceType srcType = source.SrcType;
            string formatName = source.FormatName;
            if (srcType == InputSourceType.NDISource)
            {
                // At this point only local network models (those not of Network type) can match by
                // name; a match is selected and ends the method. Otherwise, if nothing is
                // selected, routing is requested by name, and the name is recorded once in
                // DeserializedNDISources.
                foreach (ExternalSourceModel item in m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.NDISource && !x.IsFollow && ((x as NDISourceModel).Type != ExternalSourceModel.TypeEnum.Network)).ToList())
                {
                    if ((item as NDISourceModel).Name == serialName)
                    {
                        CurrentExternalSource = item;
                        return;
                    }

                }
                if (CurrentExternalSource == null)
                {
                    ConnectNDIInputsOnStartup(serialName);
                }
                if (!m_ExtInputVM.DeserializedNDISources.Contains(serialName))
                {
                    m_ExtInputVM.DeserializedNDISources.Add(serialName);
                }
            }
            else if (srcType == InputSourceType.ExtSource)
            {
                List<ExternalSourceModel> extInputSources = new List<ExternalSourceModel>();
                if (m_ModelType == ExtInModelType.Video)
                    extInputSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow && x.IsVideoSource).ToList();
                else
                    extInputSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow && !x.IsVideoSource).ToList();

                foreach (var item in extInputSources)
                {
                    ExternalInputModel extInputModel = item as ExternalInputModel;

                    if ((extInputModel != null) && (extInputModel.Name == serialName))
                    {
                        CurrentExternalSource = extInputModel;

                        if (!string.IsNullOrEmpty(formatName))
                            SetInputFormatName(formatName);

                        break;
                    }
                }
            }
            else if (srcType == InputSourceType.MediaSource)
            {
                for (int i = 0; i < m_ExtInputVM.ExtInSourceList.Count; i++)
                {
                    if (m_ExtInputVM.ExtInSourceList[i].GetType() == typeof(MediaFileModel))
                    {
                        string serialPath = source.FilePath;
                        MediaFileModel model = m_ExtInputVM.ExtInSourceList[i] as MediaFileModel;
                        // A media file must match both the saved name and the saved path.
                        if ((serialName == model.Name) && (serialPath == model.Path))
                        {
                            CurrentExternalSource = model;
                            break;
                        }
                    }
                }
            }
            else if (srcType == InputSourceType.FollowSource)
            {
                for (int i = 0; i < m_ExtInputVM.ExtInSourceList.Count; i++)
                {
                    if (m_ExtInputVM.ExtInSourceList[i].GetType() == typeof(FollowInputModel))
                    {
                        FollowInputModel followSource = m_ExtInputVM.ExtInSourceList[i] as FollowInputModel;
                        // The scan stops at the first FollowInputModel that is not a follow entry.
                        if (followSource == null || !followSource.IsFollow)
                        {
                            break;
                        }
                        // Accepts the model's name or the fixed form with the 1-based number
                        // (input 0 gives "Follow Video Source 1"), and only for the entry that
                        // follows this index.
                        if ((serialName == followSource.Name || serialName == string.Format("Follow Video Source {0}", m_SwitcherIn + 1)) && m_SwitcherIn == followSource.FollowingIndex)
                        {
                            CurrentExternalSource = m_ExtInputVM.ExtInSourceList[i];
                            if (!string.IsNullOrEmpty(formatName))
                                SetInputFormatName(formatName);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a temporary Network model from the saved name and routes it before the real model
        /// is listed. The pattern matches a bracketed, quoted or parenthesised part: a Label of
        /// "HOST (Cam 1)" gives category HOST and item label Cam 1. Brackets and parentheses are
        /// stripped from the item label, but quotes are kept.
        /// </summary>
        private void ConnectNDIInputsOnStartup(string serializedNDIsource)
        {
            if (!string.IsNullOrEmpty(serializedNDIsource))
            {
                NDISourceModel ndi = new NDISourceModel(ExternalSourceModel.TypeEnum.Network, serializedNDIsource);
                string categoryPat = @"(\[.*\])|("".*"")|('.*')|(\(.*\))";
                ndi.DisplayCategory = Regex.Replace(ndi.Label, categoryPat, "").Trim();
                ndi.DisplayItemLabel = Regex.Match(ndi.Label, categoryPat).Value.Replace("[", "").Replace("]", "")
                    .Replace("(", "").Replace(")", "");
                SendXML(m_SwitcherIn, ndi);
            }
        }


        // creates local sources for this mapper object
        private void PopulateBlackSource()
        {
            // Both local entries get the Local category. The Disconnect-type one is marked as a
            // video source and the Silence-type one is not, which is how the video and audio
            // filters separate them.
            ExternalSourceModel.TypeEnum noSignal = ExternalSourceModel.TypeEnum.Disconnect;
            m_ExtInputVM.ExtInSourceList.Add(new NDISourceModel(noSignal, "") { DisplayCategory = LocalizedString.GetStringResource("Local"), IsVideoSource = true });
        }
        private void PopulateSilenceSource()
        {
            ExternalSourceModel.TypeEnum noSignal = ExternalSourceModel.TypeEnum.Silence;
            m_ExtInputVM.ExtInSourceList.Add(new NDISourceModel(noSignal, "") { DisplayCategory = LocalizedString.GetStringResource("Local"), IsVideoSource = false });
        }
        private void PopulateFollowSources()
        {
            // Adds one follow entry per index up to the channel count, plus overlay inputs when
            // supported, plus one when HasNDIMonitor, capped at 16. For example, 4 channels, 2
            // overlays and the monitor give follow indices 0 to 6.
            for (int i = 0; i < FollowOptionsMax; i++)
            {
                // within range of inputs which exist
                if ((m_App.GetNumTotalIOChannels() + (SupportOverlays ? m_App.NumOverlayInputs : 0) + (HasNDIMonitor ? 1 : 0)) > i)
                {
                    m_ExtInputVM.ExtInSourceList.Add(new FollowInputModel(LocalizedString.GetStringResource("FollowVideoSource"), i, InputSourceType.FollowSource) { DisplayCategory = LocalizedString.GetStringResource("Follow"), DisplayItemLabel = LocalizedString.GetStringResource("VideoSource"), IsVideoSource = false });
                }
            }
        }
        private void PopulateMediaSources()
        {
            // A missing or unparsable Count leaves 0 and adds nothing; each non-empty MediaPathN
            // becomes a video MediaFileModel appended to the shared list.
            int fileCount = 0;
            string mediaFilesSectionKey = "Media_Files_" + m_SwitcherIn;
            string fileCountAttribute = SessionHandler.GetSessionHandler().GetAttribute("Count", mediaFilesSectionKey);

            if (!string.IsNullOrEmpty(fileCountAttribute))
            {
                Int32.TryParse(fileCountAttribute, out fileCount);
            }

            if (fileCount > 0)
            {
                for (int i = 0; i < fileCount; i++)
                {
                    string mediaPath = SessionHandler.GetSessionHandler().GetAttribute(
                        string.Format("MediaPath{0}", i),
                        mediaFilesSectionKey);

                    if (!string.IsNullOrEmpty(mediaPath))
                    {
                        m_ExtInputVM.ExtInSourceList.Add(new MediaFileModel(mediaPath) { IsVideoSource = true });
                    }
                }
            }
        }

        // called when the NDI stream list is populated and a live or deserialized NDI was selected via the UI
        private void HandleSelectedSourceChanged(InputSourceType srcType)
        {
            // Does nothing while m_send_xml is false, which SetNDISource and
            // OnNDISourceListUpdated use to select without saving. Otherwise the notifier is told
            // asynchronously that the source is changing, a new entry replaces this input's slot
            // in the static list, the session section is rewritten and the type-specific routing
            // follows.
            SerializedObject source = GetSerializedObject();
            // -1 when this input has no persisted entry; one is then appended below before the
            // writes at sIdx.
            int sIdx = m_ActiveNDISources.IndexOf(source);
            if ((m_send_xml) && (m_SwitcherIn >= 0) && (CurrentExternalSource != null))
            {
                NetUtilities.BeginInvokeIfNecessary(() =>
                {
                    IPSourceNotifier _notifier = IPSourceService.Singleton.GetNotifierForExternalInputViewModel(m_SaveName) as IPSourceNotifier;
                    if (_notifier != null)
                        _notifier.SourceIsChanging(this);
                });
                if (sIdx < 0)
                {
                    m_ActiveNDISources.Add(new SerializedObject());
                    sIdx = m_ActiveNDISources.Count - 1;
                }
                while (m_ActiveNDISources.Count <= sIdx) m_ActiveNDISources.Add(new SerializedObject());

                SerializedObject currentObj = new SerializedObject();

                // Network entries save the model's Label, the others their Name; media files also
                // keep the path so both can be matched on restore.
                if (srcType == InputSourceType.NDISource)
                {
                    currentObj.Name = (CurrentExternalSource as NDISourceModel).Label;
                }
                else if (srcType == InputSourceType.ExtSource)
                {
                    currentObj.Name = (CurrentExternalSource as ExternalInputModel).Name;
                }
                else if (srcType == InputSourceType.MediaSource)
                {
                    currentObj.Name = (CurrentExternalSource as MediaFileModel).Name;
                    currentObj.FilePath = (CurrentExternalSource as MediaFileModel).Path;
                }
                else if (srcType == InputSourceType.FollowSource)
                {
                    currentObj.Name = (CurrentExternalSource as FollowInputModel).Name;
                }

                currentObj.SrcType = srcType;
                currentObj.ModelType = m_ModelType;
                currentObj.MappingIndex = m_SwitcherIn;
                m_ActiveNDISources[sIdx] = currentObj;

                // These attributes, in a section such as ExternalInputsMain_2, are exactly what
                // AddSerializedSources reads back on the next start.
                SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
                string sessionSaveName = string.Format("{0}_{1}", FullSaveName, m_SwitcherIn);
                sessionHandler.SetAttribute("SourceName", m_ActiveNDISources[sIdx].Name, sessionSaveName, true);
                sessionHandler.SetAttribute("SourceType", srcType.ToString(), sessionSaveName, true);
                sessionHandler.SetAttribute("ModelType", m_ModelType.ToString(), sessionSaveName, true);
                sessionHandler.SetAttribute("MappingIn", m_SwitcherIn.ToString(), sessionSaveName, true);
                sessionHandler.SetAttribute("MediaPath", m_ActiveNDISources[sIdx].FilePath, sessionSaveName, true);
                SelectedSourceDisplayName = currentObj.Name;

                if (srcType == InputSourceType.NDISource)
                {
                    HasForceLowBandwidth = true;

                    // update the active NDI for this mapper
                    List<ExternalSourceModel> currentNDISrcs = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.NDISource && !x.IsFollow).ToList();
                    for (int i = 0; i < currentNDISrcs.Count; i++)
                    {
                        // Routing happens only when the current model is in the list and its Label
                        // equals the entry just stored, through SetNDISource for this index.
                        if (CurrentExternalSource == currentNDISrcs[i])
                        {
                            if (m_ActiveNDISources[sIdx].Name == (currentNDISrcs[i] as NDISourceModel).Label)
                            {
                                if (sIdx < m_ActiveNDISources.Count)
                                {
                                    SetNDISource(currentObj.MappingIndex, currentNDISrcs[i] as NDISourceModel);
                                }
                            }
                        }
                    }
                }
                else if (srcType == InputSourceType.ExtSource)
                {
                    // External selections clear the low-bandwidth flag and wire FC3 destinations
                    // only for the model that is current.
                    HasForceLowBandwidth = false;
                    List<ExternalSourceModel> currentExtSrcs = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow).ToList();

                    for (int i = 0; i < currentExtSrcs.Count; i++)
                    {
                        // update the active NDI for this mapper
                        ExternalInputModel externalInput = currentExtSrcs[i] as ExternalInputModel;
                        if (CurrentExternalSource == externalInput)
                        {
                            if (m_ActiveNDISources[sIdx].Name == externalInput.Name)
                            {
                                // The FormatNoChanged subscription keeps the saved format name in
                                // step with later format changes on this input.
                                externalInput.ExtInput.FormatNoChanged += OnExtInputFormatNoChanged;
                                UpdateExtInputFC3(externalInput);
                            }
                        }
                    }
                }
                else if (srcType == InputSourceType.MediaSource)
                {
                    HasForceLowBandwidth = false;
                    List<ExternalSourceModel> currentMediaFileNames = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.MediaSource && !x.IsFollow).ToList();
                    for (int i = 0; i < currentMediaFileNames.Count; i++)
                    {
                        // update the active media for this mapper
                        MediaFileModel mediaFileName = (currentMediaFileNames[i] as MediaFileModel);
                        if (CurrentExternalSource == mediaFileName)
                        {
                            if (m_ActiveNDISources[sIdx].Name == mediaFileName.Name)
                            {
                                if (m_ActiveNDISources[sIdx].FilePath == mediaFileName.Path)
                                {
                                    // Players are indexed by switcher input; a null player ends
                                    // the method before destinations and the file name are set.
                                    Player player = m_App.PlaybackSettings.Players[m_SwitcherIn];
                                    if (player == null)
                                        return;

                                    UpdateVideoPlaybackDestinations(player);
                                    mediaFileName.SetPlayerFileName(player);

                                }
                            }
                        }
                    }
                }
                else if (srcType == InputSourceType.FollowSource)
                {
                    // The first followed selection is used. With none, SetFollowVideoSource
                    // returns at once and the follow source has no target.
                    object selectedVideoSourceForFollowInput = m_FollowedSourceSelections.Count > 0 ? m_FollowedSourceSelections[0] : null;

                    List<ExternalSourceModel> currentFollowSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.GetType() == typeof(FollowInputModel) && x.IsFollow).ToList();


                    for (int i = 0; i < currentFollowSources.Count; i++)
                    {
                        // update the active Follow for this mapper
                        FollowInputModel currentFollowSource = currentFollowSources[i] as FollowInputModel;
                        if ((CurrentExternalSource == currentFollowSource) && (currentFollowSource.FollowingIndex == m_SwitcherIn))
                        {
                            if (m_ActiveNDISources[sIdx].Name == currentFollowSource.Name)
                            {
                                SetFollowVideoSource(selectedVideoSourceForFollowInput, currentFollowSource);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread and swallows any exception. Each entry of this model type is
        /// written with its position i in the shared list, which need not be its mapping index:
        /// Black at 0 and Cam at 1 give state "0|Black;1|Cam" and input_name input1 and input2.
        /// Black and Silence, in any case, are left out of the ndi page.
        /// </summary>
        protected void UpdateSelectedSourcesPage()
        {
            Task.Run(() =>
            {
                try
                {
                    String modelType = (ModelType == ExtInModelType.Audio) ? "audio" : "video";
                    string pageType = string.Format("input_{0}_selected_sources", modelType);
                    string pageType_ndi = string.Format("ndi_{0}_selected_sources", modelType);

                    XElement page = new XElement(pageType);
                    XElement page_ndi = new XElement(pageType_ndi);

                    StringBuilder g_data = new StringBuilder("");

                    int numSources = m_ActiveNDISources.Count();
                    for (int i = 0; i < numSources; i++)
                    {
                        string selectedSource = m_ActiveNDISources[i].Name;
                        string srcType = m_ActiveNDISources[i].SrcType.Name().ToLower();
                        string sourceModelType = (m_ActiveNDISources[i].ModelType == ExtInModelType.Video) ? "video" : "audio";

                        // is this the correct type of page for this tab?
                        if (modelType == sourceModelType)
                        {
                            if (g_data.Length > 0)
                                g_data.Append(";");
                            g_data.Append(i.ToString());
                            g_data.Append("|");
                            g_data.Append(selectedSource);

                            XElement source = new XElement("input_selection",
                                new XAttribute("input_index", i),
                                new XAttribute("input_name", "input" + (i + 1).ToString()),
                                new XAttribute("selected_source", selectedSource),
                                new XAttribute("source_type", srcType));
                            page.Add(source);

                            if (!(string.Equals(selectedSource, "Black", StringComparison.OrdinalIgnoreCase) || string.Equals(selectedSource, "Silence", StringComparison.OrdinalIgnoreCase)))
                            {
                                XElement ndi_sources = new XElement("input_selection",
                                    new XAttribute("input_index", i),
                                    new XAttribute("selected_source", selectedSource));
                                page_ndi.Add(ndi_sources);
                            }
                        }
                    }
                    if (m_ExtInputVM != null)
                    {
                        m_ExtInputVM.PageDictionary.UpdatePage(pageType, page.ToString());
                        m_ExtInputVM.PageDictionary.UpdatePage(pageType_ndi, page_ndi.ToString());
                    }
                    Shortcuts.Shortcuts.GetShortcuts().SetState(pageType, g_data.ToString());
                }
                catch 
                { 
                }
            });
        }

        /// <summary>
        /// Applies only to a follow model for this index. A network target routes that source to
        /// this mixer input and drops the audio input. An external target takes the audio input of
        /// the non-video external model with the same name and restores or saves its format. A
        /// media target adds this input to the player's audio destinations.
        /// </summary>
        void SetFollowVideoSource(object selectedVideoSource, FollowInputModel followInput)
        {
            if (selectedVideoSource == null || (followInput == null) || !followInput.IsFollow || (followInput.FollowingIndex != m_SwitcherIn))
            {
                return;
            }

            if (selectedVideoSource.GetType() == typeof(NDISourceModel))
            {
                HasForceLowBandwidth = true;
                ClearAllExtFC3Destination();
                NDISourceModel followVideonSourceAsNDI = selectedVideoSource as NDISourceModel;
                if (followVideonSourceAsNDI != null)
                {
                    followInput.InputSourceType = InputSourceType.NDISource;
                    followInput.Type = followVideonSourceAsNDI.Type;
                    // The hardware number is copied only for Hardware-type sources; any other type
                    // stores -1.
                    followInput.LocalHardwareInNumber = (followVideonSourceAsNDI.Type == ExternalSourceModel.TypeEnum.Hardware) ? followVideonSourceAsNDI.LocalHardwareInNumber : -1;
                    SendXML(m_SwitcherIn, followVideonSourceAsNDI);
                }

                followInput.CurrentAudioInput = null;
            }
            else if (selectedVideoSource.GetType() == typeof(ExternalInputModel))
            {
                HasForceLowBandwidth = false;
                followInput.InputSourceType = InputSourceType.ExtSource;
                ExternalInputModel followVideonSourceAsExt = selectedVideoSource as ExternalInputModel;
                if (followVideonSourceAsExt == null)
                {
                    return;
                }

                // The external list is filled on demand before it is searched for a model with the
                // target's name.
                m_ExtInputVM.PopulateExtInputSourcesIfNecessary();
                ClearAllExtFC3Destination();

                List<ExternalSourceModel> extInputSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow && !x.IsVideoSource).ToList();
                for (int i = 0; i < extInputSources.Count; i++)
                {
                    if (extInputSources[i].GetType() != typeof(ExternalInputModel))
                    {
                        continue;
                    }
                    ExternalInputModel extInputSource = extInputSources[i] as ExternalInputModel;

                    if (extInputSource == null)
                        continue;

                    if (extInputSource.Name == followVideonSourceAsExt.Name)
                    {
                        followInput.CurrentAudioInput = extInputSources[i].CurrentAudioInput;
                        extInputSource.ExtInput.FormatNoChanged += OnExtInputFormatNoChanged;

                        // restore the saved format name, otherwise save the current one
                        string saveName = string.Format("{0}_{1}", FullSaveName, m_SwitcherIn);
                        string defaultFormatName = SessionHandler.GetSessionHandler().GetAttribute("FormatName", saveName);
                        if (!string.IsNullOrEmpty(defaultFormatName) && extInputSource.ExtInput.FormatNamesList.Contains(defaultFormatName))
                            SetInputFormatName(defaultFormatName);
                        else
                            SetFormatNameSettings(extInputSource.ExtInput);
                        UpdateExtInputFC3(extInputSources[i] as ExternalInputModel);
                    }
                }
                if (followInput.CurrentAudioInput == null)
                {
                    followInput.CurrentAudioInput = extInputSources.Count > 1 ? extInputSources[0].CurrentAudioInput : null;
                }
            }
            else if (selectedVideoSource.GetType() == typeof(MediaFileModel))
            {
                HasForceLowBandwidth = false;
                ClearAllExtFC3Destination();
                followInput.InputSourceType = InputSourceType.MediaSource;
                // A null player ends the method after FC3 was cleared, leaving the earlier
                // CurrentAudioInput in place.
                Player player = m_App.PlaybackSettings.Players[m_SwitcherIn];
                if (player == null)
                    return;

                UpdateAudioPlaybackDestinations(player);
                followInput.CurrentAudioInput = null;
            }
        }

        // NDI source model
        private bool m_send_xml = true;
        /// <summary>
        /// For this controller's own index, the model is assigned with m_send_xml cleared, so the
        /// property chain does not route or save again. Routing then happens once through SendXML,
        /// and the notifier is updated asynchronously. Other indices are only routed.
        /// </summary>
        private void SetNDISource(int switcherIn, NDISourceModel source)
        {
            if (switcherIn == m_SwitcherIn)
            {
                m_send_xml = false;
                if (CurrentExternalSource != source)
                {
                    CurrentExternalSource = source;
                }
                m_send_xml = true;
            }

            SendXML(switcherIn, source);
            NetUtilities.BeginInvokeIfNecessary(() =>
            {
                IPSourceNotifier _notifier = IPSourceService.Singleton.GetNotifierForExternalInputViewModel(m_SaveName) as IPSourceNotifier;
                if (_notifier != null)
                    _notifier.SetSource(this, source);
            });
        }

        private void SendXML(int switcherIn, NDISourceModel ndiSource)
        {
            // Nothing is sent while m_send_xml is false, for a negative index or for a null model.
            // Audio controllers route to the mixer input and video ones to the switcher input.
            if (m_send_xml && (switcherIn >= 0) && (ndiSource != null))
            {
                if (ModelType == ExtInModelType.Audio)
                    m_NetworkInputControl.SetMixerInputSource(switcherIn, ndiSource);
                else
                    m_NetworkInputControl.SetSwitcherInputSource(switcherIn, ndiSource);
            }
        }

        /// <summary>
        /// When a video input moves to a network or external source, its player is stopped and its
        /// file name cleared if one was loaded. This is skipped without playback support or in
        /// network-only mode, and the edit repeats until ChangedAndSync returns true.
        /// </summary>
        private void UpdatePlaybackPlayers()
        {
            if (CurrentExternalSource == null)
                return;

            if (!SupportMediaPlayback || m_ShowNDISourcesOnly)
                return;

            if (CurrentExternalSource.GetType() == typeof(NDISourceModel) || CurrentExternalSource.GetType() == typeof(ExternalInputModel))
            {
                using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_App.PlaybackSettings))
                {
                    do
                    {
                        if (!string.IsNullOrEmpty(m_App.PlaybackSettings.Players[m_SwitcherIn].FileName))
                        {
                            m_App.PlaybackSettings.Players[m_SwitcherIn].Stop = true;
                            m_App.PlaybackSettings.Players[m_SwitcherIn].FileName = string.Empty;
                        }
                    } while (!m_App.PlaybackSettings.Owner.ChangedAndSync(change));

                }
            }
        }


        /// <summary>
        /// Removes this input's destination string from every external input. Video inputs keep
        /// Fc3DestinationList and SwitcherRowsList index-aligned, so the row at the same position
        /// is removed too; audio inputs have only the destination list.
        /// </summary>
        private void ClearAllExtFC3Destination()
        {
            string networkInputFormatStr = (m_ModelType == ExtInModelType.Video) ?
                string.Format(NetworkInputVideoFormatStr, m_SwitcherIn) :
                string.Format(NetworkInputAudioFormatStr, m_SwitcherIn);

            using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_ExtInputVM.ExtInputSettings))
            {
                do
                {
                    if (m_ModelType == ExtInModelType.Video)
                    {
                        foreach (VideoInput input in m_ExtInputVM.ExtInputSettings.VideoInputs)
                        {
                            if (input.Fc3DestinationList.Contains(networkInputFormatStr))
                            {
                                int i = input.Fc3DestinationList.IndexOf(networkInputFormatStr);
                                if (i >= 0 && i < input.Fc3DestinationList.Count)
                                {
                                    input.Fc3DestinationList.RemoveAt(i);
                                }

                                if (i >= 0 && i < input.SwitcherRowsList.Count)
                                {
                                    input.SwitcherRowsList.RemoveAt(i);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (AudioInput input in m_ExtInputVM.ExtInputSettings.AudioInputs)
                        {
                            if (input.Fc3DestinationList.Contains(networkInputFormatStr))
                            {
                                input.Fc3DestinationList.Remove(networkInputFormatStr);
                            }
                        }

                    }
                } while (!m_ExtInputVM.ExtInputSettings.Owner.ChangedAndSync(change));

            }
        }

        // ext input source model
        private void UpdateExtInputFC3(ExternalInputModel model)
        {
            // Adds the destination to the chosen model's video or audio input if it is not there
            // yet, and removes it from each other input. The Contains checks make the body
            // repeatable inside the ChangedAndSync loop. Afterwards the network input is pointed
            // at its own index through the int overload, and the notifier is given the external
            // model.
            string networkInputFormatStr = (m_ModelType == ExtInModelType.Video) ?
                string.Format(NetworkInputVideoFormatStr, m_SwitcherIn) :
                string.Format(NetworkInputAudioFormatStr, m_SwitcherIn);

            object currentInput = (m_ModelType == ExtInModelType.Video) ? (object)model.CurrentVideoInput : model.CurrentAudioInput;

            using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_ExtInputVM.ExtInputSettings))
            {
                do
                {
                    if (m_ModelType == ExtInModelType.Video)
                    {
                        foreach (VideoInput input in m_ExtInputVM.ExtInputSettings.VideoInputs)
                        {
                            if (input == currentInput)
                            {
                                if (!input.Fc3DestinationList.Contains(networkInputFormatStr))
                                {
                                    input.Fc3DestinationList.Add(networkInputFormatStr);
                                    input.SwitcherRowsList.Add(m_SwitcherIn);
                                }
                            }
                            else
                            {
                                if (input.Fc3DestinationList.Contains(networkInputFormatStr))
                                {
                                    int i = input.Fc3DestinationList.IndexOf(networkInputFormatStr);
                                    if (i >= 0 && i < input.Fc3DestinationList.Count)
                                    {
                                        input.Fc3DestinationList.RemoveAt(i);
                                    }

                                    if (i >= 0 && i < input.SwitcherRowsList.Count)
                                    {
                                        input.SwitcherRowsList.RemoveAt(i);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (AudioInput input in m_ExtInputVM.ExtInputSettings.AudioInputs)
                        {
                            if (input == currentInput)
                            {
                                if (!input.Fc3DestinationList.Contains(networkInputFormatStr))
                                    input.Fc3DestinationList.Add(networkInputFormatStr);
                            }
                            else
                            {
                                if (input.Fc3DestinationList.Contains(networkInputFormatStr))
                                    input.Fc3DestinationList.Remove(networkInputFormatStr);
                            }
                        }
                    }

                } while (!m_ExtInputVM.ExtInputSettings.Owner.ChangedAndSync(change));
            }

            if (m_ModelType == ExtInModelType.Video)
                m_NetworkInputControl.SetSwitcherInputSource(m_SwitcherIn, m_SwitcherIn);
            else
                m_NetworkInputControl.SetMixerInputSource(m_SwitcherIn, m_SwitcherIn);

            IPSourceNotifier notifier = IPSourceService.Singleton.GetNotifierForExternalInputViewModel(m_SaveName) as IPSourceNotifier;
            if (notifier != null)
                notifier.SetSource(this, model);
        }

        // audio source model
        private void UpdateAudioPlaybackDestinations(Player playerItem)
        {
            // Needs a TeeConfig. It adds this input's audio destination string to the given player
            // once, inside a change block, then routes the mixer input to its own index.
            if (m_App.TeeConfig == null)
                return;

            string networkInputStr = string.Format(NetworkInputAudioFormatStr, m_SwitcherIn);

            Player currentPlayer = playerItem;
            foreach (Player player in m_App.PlaybackSettings.Players)
            {
                if (player == currentPlayer)
                {
                    using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_App.PlaybackSettings))
                    {
                        do
                        {
                            if (!player.AudioDestinations.Contains(networkInputStr))
                            {
                                player.AudioDestinations.Add(networkInputStr);
                            }
                        } while (!m_App.PlaybackSettings.Owner.ChangedAndSync(change));

                    }
                }
            }

            m_NetworkInputControl.SetMixerInputSource(m_SwitcherIn, m_SwitcherIn);
        }

        private void UpdateVideoPlaybackDestinations(Player playerItem)
        {
            // Video counterpart: adds this input's video destination string to the given player
            // once, then routes the switcher input to its own index.
            if (m_App.TeeConfig == null)
                return;

            string networkInputStr = string.Format(NetworkInputVideoFormatStr, m_SwitcherIn);

            Player currentPlayer = playerItem;
            foreach (Player player in m_App.PlaybackSettings.Players)
            {
                if (player == currentPlayer)
                {
                    using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_App.PlaybackSettings))
                    {
                        do
                        {
                            if (!player.VideoDestinations.Contains(networkInputStr))
                            {
                                player.VideoDestinations.Add(networkInputStr);
                            }
                        } while (!m_App.PlaybackSettings.Owner.ChangedAndSync(change));

                    }
                }
            }

            m_NetworkInputControl.SetSwitcherInputSource(m_SwitcherIn, m_SwitcherIn);
        }

        public TeeInID_Audio GetTeeInIDForAudio()
        {
            // With a source selected, the ID comes from TeeConfig for this index; otherwise the
            // stored last value is returned, which starts at TIA_NONE.
            if (CurrentExternalSource == null)
                return m_lastSelectedTeeAudioIn;

            return m_App.TeeConfig.IndexToAudInID_NDI(m_SwitcherIn);
        }

        public TeeInID_Video GetTeeInIDForVideo()
        {
            if (CurrentExternalSource == null)
                return m_lastSelectedTeeVideoIn;

            return m_App.TeeConfig.IndexToVidInID_NDI(m_SwitcherIn);
        }

        #endregion

        #region Public Interface
        /// <summary>
        /// Convenience function for getting all Hardward External Sources.
        /// </summary>
        /// <param name="sourceType" type="Nullable<InputSourceType>>:  Nullable Parameter.  If Both Nullable Parameters are submitted it will return a filtered list of
        /// all hardware sources.</param>
        /// <param name="type" type="Nullable<ExternalSourceModel.TypeEnum>>  Nullable Parameter.  If Both Nullable Parameters are submitted it will return a filtered list
        /// of all hardware sources.</param>
        /// <returns>IEnumberable<ExternalSouceModel></returns>
        public IEnumerable<ExternalSourceModel> GetHWSourceList(InputSourceType? sourceType = null, ExternalSourceModel.TypeEnum? type = null)
        {
            // Filtering needs both arguments; with only one or neither, the whole shared list is
            // returned unfiltered.
            if (sourceType.HasValue && type.HasValue)
                return m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == sourceType.Value && x.Type == type.Value);

            return m_ExtInputVM.ExtInSourceList.AsEnumerable();
        }

        public void ForceSetToBlack()
        {
            // Looks among Disconnect-type network models for one named Black. With several matches
            // the last one ends up current; with none the selection is unchanged.
            List<ExternalSourceModel> currentNDISrcs = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.NDISource && !x.IsFollow && (x as NDISourceModel).Type == ExternalSourceModel.TypeEnum.Disconnect).ToList();
            for (int i = 0; i < currentNDISrcs.Count; i++)
            {
                if (currentNDISrcs[i].Name == "Black")
                {
                    CurrentExternalSource = currentNDISrcs[i];
                }
            }
        }

        public void ForceSetToSilence(bool set)
        {
            // Setting silence does nothing before any source is selected; the follow default can
            // still be set as an initial source.
            if (set && (CurrentExternalSource == null))
                return;

            // Only audio controllers react to either form of the call.
            if (m_ModelType != ExtInModelType.Audio)
                return;

            if (set)
            {
                // True selects the Silence-type entry whose name equals the localized Silence
                // string; the last such match ends up current.
                List<ExternalSourceModel> currentSilenceSrcs = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.NDISource && !x.IsFollow && (x as NDISourceModel).Type == ExternalSourceModel.TypeEnum.Silence).ToList();
                for(int i = 0; i < currentSilenceSrcs.Count; i++)
                {
                    if (currentSilenceSrcs[i].Name == LocalizedString.GetStringResource("Silence"))
                    {
                        CurrentExternalSource = currentSilenceSrcs[i];
                    }
                }
                return;
            }

            // False selects the follow entry that follows this index, and this works even before
            // any source has been selected.
            List<ExternalSourceModel> currentFollowSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.GetType() == typeof(FollowInputModel) && x.IsFollow).ToList();
            for (int i = 0; i < currentFollowSources.Count; i++)
            {
                if ((currentFollowSources[i] as FollowInputModel).FollowingIndex == m_SwitcherIn)
                {
                    CurrentExternalSource = currentFollowSources[i];
                }
            }

        }

        public void ForceSetHardwareInputToLine(int timeCodeInput, string formatName)
        {
            // timeCodeInput is 0-based, so 2 looks for "Input 3" case-insensitively among external
            // audio inputs. The first match becomes current and takes the given format; video
            // controllers ignore the call.
            string hwFormatStr = string.Format(HardwareInputFormatStr, timeCodeInput + 1);
            if(ModelType == ExtInModelType.Audio)
            {
                try
                {
                    List<ExternalSourceModel> extInputSources = m_ExtInputVM.ExtInSourceList.Where(x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow && !x.IsVideoSource).ToList();
                    for (int i = 0; i < extInputSources.Count; i++)
                    {
                        if (extInputSources[i].GetType() != typeof(ExternalInputModel))
                        {
                            continue;
                        }
                        ExternalInputModel extInputSource = extInputSources[i] as ExternalInputModel;
                        if (extInputSource == null)
                            return;

                        // Only ZennoNia hardware inputs named like "Input 3" (for timeCodeInput 2)
                        // are eligible; exceptions are swallowed.
                        if (extInputSource.ExtInput != null && extInputSource.ExtInput.Manufacturer == "ZennoNia")
                        {
                            if (string.Equals(hwFormatStr, extInputSource.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                CurrentExternalSource = extInputSources[i];
                                SetInputFormatName(formatName);
                                break;
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// When inputs of the fixed manufacturer exist, an index below their count looks for "Input
        /// N+1", and an index at or above it gets Black (two such inputs and index 3 give Black).
        /// Any case that leaves the name empty, including having no such inputs, falls back to
        /// "Input N+1" as an external source. The entry is appended to the static list.
        /// </summary>
        private void SetDefaultVideoSource()
        {
            SerializedObject source = new SerializedObject();
            var videoInputs = m_ExtInputVM.ExtInputSettings.VideoInputs.Where(x => x != null && x.Manufacturer == "ZennoNia").ToList();
            string hwFormatStr = string.Format(HardwareInputFormatStr, m_SwitcherIn + 1);
            if(videoInputs.Count > 0)
            {
                if (m_SwitcherIn < videoInputs.Count)
                {
                    for (int i = 0; i < videoInputs.Count; i++)
                    {
                        if (string.Equals(hwFormatStr, videoInputs[i].Name, StringComparison.OrdinalIgnoreCase))
                        {
                            source.Name = videoInputs[i].Name;
                            source.SrcType = InputSourceType.ExtSource;
                            break;
                        }
                    }
                }
                else
                {
                    source.Name = "Black";
                    source.SrcType = InputSourceType.NDISource;
                }
            }
            if (string.IsNullOrEmpty(source.Name))
            {
                source.Name = hwFormatStr;
                source.SrcType = InputSourceType.ExtSource;
            }

            source.ModelType = ExtInModelType.Video;
            source.MappingIndex = m_SwitcherIn;
            SelectedSourceDisplayName = source.Name;
            m_ActiveNDISources.Add(source);
        }

        /// <summary>
        /// Index 2 yields the default "IP In ch 3 on SFP B", with SFP A for the first two indices.
        /// The first video input of the fixed manufacturer whose name contains that default
        /// replaces it, and indices from 4 up get Black. The saved format name is carried into the
        /// entry.
        /// </summary>
        private void SetDefaultMatroxVideoSources()
        {
            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
            string sessionSaveName = string.Format("{0}_{1}", FullSaveName, m_SwitcherIn);
            string formatName = sessionHandler.GetAttribute("FormatName", sessionSaveName);
            var videoInputs = m_ExtInputVM.ExtInputSettings.VideoInputs.Where(x => x != null && x.Manufacturer == "Matrox").ToList();
            int sfp = m_SwitcherIn + 1;
            string defaultName = string.Format(MatroxInputNameFormatStr, sfp, (sfp <= 2 ? "A" : "B"));

            SerializedObject source = new SerializedObject();
            source.Name = defaultName;
            source.SrcType = InputSourceType.ExtSource;

            for (int i = 0; i < videoInputs.Count; i++)
            {
                if (videoInputs[i].Name.Contains(defaultName))
                {
                    source.Name = videoInputs[i].Name;
                    source.SrcType = InputSourceType.ExtSource;
                    break;
                }
            }
            if (m_SwitcherIn >= NUM_SMPTE_IN_SOURCES)
            {
                source.Name = "Black";
                source.SrcType = InputSourceType.NDISource;
            }

            source.ModelType = ExtInModelType.Video;
            source.MappingIndex = m_SwitcherIn;
            source.FormatName = formatName;
            SelectedSourceDisplayName = source.Name;
            m_ActiveNDISources.Add(source);
        }

        /// <summary>
        /// With m_SetDefaultAudio, the last audio input whose name contains "(Default)" is used;
        /// otherwise follow or silence, depending on m_EnableFollowSrc. An empty result falls back
        /// to silence.
        /// </summary>
        private void SetDefaultAudioSource()
        {
            SerializedObject source = new SerializedObject();

            if (m_SetDefaultAudio)
            {
                for (int i = 0; i < m_ExtInputVM.ExtInputSettings.AudioInputs.Count; i++)
                {
                    if (m_ExtInputVM.ExtInputSettings.AudioInputs[i].Name.Contains("(Default)"))
                    {
                        source.Name = m_ExtInputVM.ExtInputSettings.AudioInputs[i].Name;
                        source.SrcType = InputSourceType.ExtSource;
                    }
                }
            }
            else
            {
                source.Name = m_EnableFollowSrc ? LocalizedString.GetStringResource("FollowVideoSource") : LocalizedString.GetStringResource("Silence");
                source.SrcType = m_EnableFollowSrc ? InputSourceType.FollowSource : InputSourceType.NDISource;
            }

            if (string.IsNullOrEmpty(source.Name))
            {
                source.Name = LocalizedString.GetStringResource("Silence");
                source.SrcType = InputSourceType.NDISource;
            }

            source.ModelType = ExtInModelType.Audio;
            source.MappingIndex = m_SwitcherIn;
            SelectedSourceDisplayName = source.Name;
            m_ActiveNDISources.Add(source);
        }

        private void SetDefaultVideoSourceForTS()
        {
            SerializedObject source = new SerializedObject();
            var videoInputs = m_ExtInputVM.ExtInputSettings.VideoInputs.Where(x => x != null && x.Manufacturer == "ZennoNia").ToList();
            if (videoInputs.Count > 0)
            {
                // Indices past NumInputs wrap to the start: with 4 inputs, index 5 and index 1
                // both look for "Input 2". No match gives Black.
                string hwFormatStr = string.Format(HardwareInputFormatStr, (m_SwitcherIn >= m_App.NumInputs) ? (m_SwitcherIn - m_App.NumInputs + 1) : (m_SwitcherIn + 1));
                for (int i = 0; i < videoInputs.Count; i++)
                {
                    if (string.Equals(hwFormatStr, videoInputs[i].Name, StringComparison.OrdinalIgnoreCase))
                    {
                        source.Name = videoInputs[i].Name;
                        source.SrcType = InputSourceType.ExtSource;
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(source.Name))
            {
                source.Name = "Black";
                source.SrcType = InputSourceType.NDISource;
            }
            source.ModelType = ExtInModelType.Video;
            source.MappingIndex = m_SwitcherIn;
            SelectedSourceDisplayName = source.Name;
            m_ActiveNDISources.Add(source);
        }

        /// <summary>
        /// A saved entry is used only when name, type, model and index are all present and the
        /// input is not one of the SMPTE 2110 inputs. Otherwise video defaults depend on the
        /// channel count versus NumInputs, and nothing is added when there are fewer channels than
        /// inputs; audio uses SetDefaultAudioSource. A parse failure is swallowed before Add,
        /// leaving no entry for this input.
        /// </summary>
        private void AddSerializedSources()
        {
            try
            {
                if (m_ActiveNDISources == null) m_ActiveNDISources = new List<SerializedObject>();

                SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
                string sessionSaveName = string.Format("{0}_{1}", FullSaveName, m_SwitcherIn);
                string lastSourceName = sessionHandler.GetAttribute("SourceName", sessionSaveName);
                string sourceType = sessionHandler.GetAttribute("SourceType", sessionSaveName);
                string modelType = sessionHandler.GetAttribute("ModelType", sessionSaveName);
                string mappingIn =  sessionHandler.GetAttribute("MappingIn", sessionSaveName);
                string formatName = sessionHandler.GetAttribute("FormatName", sessionSaveName);
                string lastMediaPath = sessionHandler.GetAttribute("MediaPath", sessionSaveName);

                SerializedObject source = new SerializedObject();

                bool IsSMPTE2110 = SupportsSmpte2110Sources && (m_SwitcherIn < NUM_SMPTE_IN_SOURCES);
                if (!string.IsNullOrEmpty(lastSourceName) &&
                    !string.IsNullOrEmpty(sourceType) &&
                    !string.IsNullOrEmpty(modelType) &&
                    !string.IsNullOrEmpty(mappingIn) &&
                    !IsSMPTE2110)
                {
                    source.Name = lastSourceName;
                    source.SrcType = (InputSourceType)Enum.Parse(typeof(InputSourceType), sourceType);
                    source.ModelType = (ExtInModelType)Enum.Parse(typeof(ExtInModelType), modelType);
                    source.MappingIndex = int.Parse(mappingIn);
                    source.FormatName = formatName;
                    source.FilePath = lastMediaPath;

                    SelectedSourceDisplayName = source.Name;
                    m_ActiveNDISources.Add(source);
                }
                else if (ModelType == ExtInModelType.Video)
                {
                    int numInputs = m_App.NumInputs;
                    int numFBDevices = m_App.GetNumTotalIOChannels();
                    if (numFBDevices == numInputs)
                    {
                        if (!SupportsSmpte2110Sources)
                        {
                            SetDefaultVideoSource();
                        }
                        else
                        {
                            SetDefaultMatroxVideoSources();
                        }
                    }
                    else if (numFBDevices > numInputs)
                    {
                        SetDefaultVideoSourceForTS();
                    }
                }
                else
                {
                    SetDefaultAudioSource();
                }
            }
            catch { }
        }
        /// <summary>
        /// Null is treated as video. Negative delays are not sent; other delays are scaled by
        /// 0.001, so a stored 40 goes out as 0.04.
        /// </summary>
        public void ProcessLatencyChanges(bool? isVideoDelay)
        {
            if (m_NetworkInputControl == null)
                return;

            if (isVideoDelay ?? true)
            {
                if (VideoDelay >= 0d)
                    m_NetworkInputControl.SetSwitcherInputLatency(m_SwitcherIn, (VideoDelay * 0.001f));
            }
            else
            {
                if (AudioDelay >= 0d)
                    m_NetworkInputControl.SetMixerInputLatency(m_SwitcherIn, (AudioDelay * 0.001f));
            }
        }
        #endregion
        #region Private Members
        /// <summary>
        /// Prefix of every session section: save name Main gives ExternalInputsMain, and with an
        /// index appended, ExternalInputsMain_2.
        /// </summary>
        private string FullSaveName
        {
            get { return "ExternalInputs" + m_SaveName; }
        }
        #endregion

        #region IDispose Implementation

        protected virtual void Dispose(bool disposing)
        {
            // The body runs once; later calls find _Disposed set and do nothing.
            if (!_Disposed)
            {
                if (disposing)
                {
                    // The shared view model subscriptions made in the constructor are removed and
                    // the network input control is released.
                    if (null != m_ExtInputVM)
                    {
                        m_ExtInputVM.NDISourceListUpdated -= OnNDISourceListUpdated;
                        m_ExtInputVM.NDISourceAppearedEvent -= DeserializedNDISourceAppearedEvent;
                        m_ExtInputVM.NDISourceOffline -= NDISourceOfflineEvent;
                        m_ExtInputVM.ExtInputSourceUpdated -= OnExtInputSourceUpdated;
                    }
                    if (null != m_NetworkInputControl)
                    {
                        m_NetworkInputControl.Dispose();
                        m_NetworkInputControl = null;
                    }
                }
                _Disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        private ExtInModelType m_ModelType;
        
        private IExtApp m_App;

        private string m_SaveName = "";

        private bool _Disposed = false;
    }
}
