/*
 * Runs the recording panel. Recorder counts and feature flags are read from settings once. At load
 * it builds one RecordRow with its recorder for each configured ISO, MP4, GPU, MP3 and NDI slot,
 * and it starts or stops them together from the panel, its buttons and shortcuts. Panel choices
 * and per-row settings go into the session XML on most changes and are read back when the panel
 * first loads, before the rows are created, so saved values can be applied to them. While
 * recording, timecode events turn chop requests into clips sent to a DDR playlist through
 * shortcuts, a 20-second timer checks the recording drives, and angle lists are written next to
 * the recorded files.
 */
extern alias QuickTime;
using System;
using System.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using Framework.UI;
using Net=Framework.UI.Video.Network;
using Framework.UI.Localization;
using FrameWork.Communication4.CLR;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.Switcher;
using Net_Out=FrameWork.Data.Network.Output;
using PRESETDOCK=Components.UI.VideoControls.PresetDock.PresetDock;
using FrameWork;
using System.Linq;
using QuickTime::Processing.QuickTime.CLR;
using Components.UI.DDR;
using System.Threading.Tasks;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Record.Interfaces;
using Components.UI.Record.Drives;
using System.Xml.Linq;
using Components.UI.Record.Models;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Record.Transcoding;
using ThumbnailGenerator = Components.UI.DDR.ThumbnailGenerator;

namespace Components.UI.Record
{		
	/// <summary>
	/// Interaction logic for RecordConfiguration.xaml
	/// </summary>
	public partial class RecordConfiguration : UserControl , IRecordService, INotifyPropertyChanged
	{
		/// <summary>
		/// Plain bound value with no change callback, so setting it never writes the session.
		/// </summary>
		public static DependencyProperty StorageGaugeProperty = DependencyProperty.Register("StorageGauge", typeof(double), typeof(RecordConfiguration));
		
		/// <summary>
		/// ShowReplayPanel and Comment both use DP_Changed, so every change calls Serialize. That
		/// call returns early until the panel is loaded and CreateRecorders has run.
		/// </summary>
		public static DependencyProperty ShowReplayPanelProperty = DependencyProperty.Register("ShowReplayPanel", typeof(bool), typeof(RecordConfiguration), new PropertyMetadata(true, DP_Changed));
		public static DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(RecordConfiguration), new PropertyMetadata("", DP_Changed));
		public static DependencyProperty RecordTimeCodeProperty = DependencyProperty.Register("RecordTimeCode", typeof(double), typeof(RecordConfiguration));
		/// <summary>
		/// Defaults to 30000/1001, about 29.97 frames per second. Recorder_TimecodeUpdated
		/// overwrites it with the first row's recorder rate.
		/// </summary>
		public static DependencyProperty FramerateProperty = DependencyProperty.Register("Framerate", typeof(double), typeof(RecordConfiguration), new PropertyMetadata(30000d / 1001d));
		public static DependencyProperty VULevelProperty = DependencyProperty.Register("VULevel", typeof(double), typeof(RecordConfiguration));
	    /// <summary>
	    /// Registered with a default of true. The static bool of the same name further down is
	    /// computed from settings and has no link to this property.
	    /// </summary>
	    public static DependencyProperty HasMP4RecordingProperty = DependencyProperty.Register("HasMP4Recording", typeof(bool), typeof(RecordConfiguration), new UIPropertyMetadata(true));

        /// <summary>
        /// An explicit number_of_iso_recordings wins. Without it, iso_recording set to "true" in
        /// any letter case gives 4, and anything else gives 0. A non-numeric count makes int.Parse
        /// throw while the type is being initialised.
        /// </summary>
        public static readonly int NumberOfISORecordings = string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_iso_recordings"))
                                                               ? (!string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/iso_recording")) && string.Compare(FrameWork.Versions.CLR.Access.Setting("/recording/iso_recording"), "true", true) == 0 ? 4 : 0)
                                                               : int.Parse(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_iso_recordings"));
	    /// <summary>
	    /// An explicit number_of_mp4_recordings wins. Otherwise the count is 1 when the mpeg
	    /// setting is "true" in any letter case, else 0.
	    /// </summary>
	    public static readonly int NumberOfMP4Recordings = !string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_mp4_recordings"))
           ? int.Parse(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_mp4_recordings"))
           : (!string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/mpeg")) && string.Compare(FrameWork.Versions.CLR.Access.Setting("/recording/mpeg"), "true", true) == 0 ? 1 : 0);
        /// <summary>
        /// Same rule as the MP4 count: the explicit number first, otherwise 1 when the mp3 flag is
        /// "true", else 0.
        /// </summary>
        public static readonly int NumberOfMP3Recordings = !string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_mp3_recordings"))
           ? int.Parse(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_mp3_recordings"))
           : (!string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/mp3")) && string.Compare(FrameWork.Versions.CLR.Access.Setting("/recording/mp3"), "true", true) == 0 ? 1 : 0);
        /// <summary>
        /// GPU recorders exist only when number_of_gpu_recordings is set; an empty or missing
        /// setting gives 0.
        /// </summary>
        public static readonly int NumberOfGPURecordings = string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_gpu_recordings"))
                                                               ? 0
                                                               : int.Parse(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_gpu_recordings"));
        /// <summary>
        /// NDI recorders exist only when number_of_ndi_recordings is set; an empty or missing
        /// setting gives 0.
        /// </summary>
        public static readonly int NumberOfNDIRecordings = string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_ndi_recordings"))
                                                               ? 0
                                                               : int.Parse(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_ndi_recordings"));
        /// <summary>
        /// Defaults to 4 when the setting is empty or missing.
        /// </summary>
        public static readonly int NumberOfNDIReplayButtons = string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_ndi_replay_buttons"))
                                                               ? 4
                                                               : int.Parse(FrameWork.Versions.CLR.Access.Setting("/recording/number_of_ndi_replay_buttons"));
	    /// <summary>
	    /// True only when the setting reads "true" ignoring case; "1" or "yes" count as false.
	    /// </summary>
	    public static readonly bool SupportsHEVC = !string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/hevc")) && string.Compare(FrameWork.Versions.CLR.Access.Setting("/recording/hevc"), "true", true) == 0;
	    public static readonly bool Supports8CHAudio = !string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/recording/audio_8ch")) && string.Compare(FrameWork.Versions.CLR.Access.Setting("/recording/audio_8ch"), "true", true) == 0;
	    /// <summary>
	    /// These flags are fixed for the process lifetime because the counts above are static
	    /// readonly.
	    /// </summary>
	    public static readonly bool HasISORecording = NumberOfISORecordings > 0;
	    public static readonly bool HasMP4Recording = NumberOfMP4Recordings > 0;
	    public static readonly bool HasMP3Recording = NumberOfMP3Recordings > 0;
	    public static readonly bool HasGPURecording = NumberOfGPURecordings > 0;
	    public static readonly bool HasNDIRecording = NumberOfNDIRecordings > 0;
	    /// <summary>
	    /// True when either count is positive, for example 0 MP4 and 2 GPU recorders gives true.
	    /// </summary>
	    public static readonly bool HasMP4_OR_GPURecording = (NumberOfMP4Recordings + NumberOfGPURecordings) > 0;
	    /// <summary>
	    /// Counts MP4, MP3 and GPU recorders but leaves NDI out, so a setup with only ISO and NDI
	    /// rows gives false.
	    /// </summary>
	    public static readonly bool HasNonISORecording = (NumberOfMP4Recordings + NumberOfMP3Recordings + NumberOfGPURecordings) > 0;
		/// <summary>
		/// Union removes duplicates, so each character that is invalid in either a file name or a
		/// path appears once.
		/// </summary>
		public static char[] InvalidChars = Path.GetInvalidFileNameChars().Union(Path.GetInvalidPathChars()).ToArray();

        /// <summary>
        /// Runs once per process, before the first instance or static member is used. It fixes
        /// MultiplePlaylist, empties the thumbnail cache that AddChop fills, and initialises
        /// transcoding.
        /// </summary>
        static RecordConfiguration()
        {
            // More than one column flagged as a user DDR with a non-negative AudioNum makes this
            // true. When it is false, the Loaded handler hides the add-to-playlist selector.
            MultiplePlaylist = ColumnList.GetColumnList().Where(x=>x.IsUserDdr && x.AudioNum >= 0).Count() > 1;
            try
            {
                // This is the folder AddChop writes chop thumbnails into. Any error, such as a
                // locked file, is swallowed so type initialisation still completes.
                string thumbspath = Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), "presets\\cache\\thumbnails");
                if (Directory.Exists(thumbspath)) Directory.Delete(thumbspath, true);
            }
            catch
            {
            }
            TranscodingServices.Initialize();
        }

		/// <summary>
		/// Ticks every 50 ms once Initialize has run, feeding Vutimer_Tick.
		/// </summary>
		private DispatcherTimer _vutimer;
        /// <summary>
        /// Keyed by the lower-cased drive such as "e:". A true entry stops the low-space warning
        /// from repeating. UpdateIsRecording clears it when recording stops, so the next run can
        /// warn again.
        /// </summary>
        private Dictionary<string, bool> _recordingDrivesWarningSent = new Dictionary<string, bool>();
		/// <summary>
		/// Binding source whose ColumnList indexer supplies the DDR names shown on the menu items
		/// and on the selector label.
		/// </summary>
		private ObjectDataProvider _columnListSource = new ObjectDataProvider { ObjectType = typeof(ColumnListSource) };		
		/// <summary>
		/// Holds rows in creation order: ISO, then MP4, GPU, MP3 and NDI. The row at index 0 is
		/// always checked.
		/// </summary>
		private ObservableCollection<RecordRow> _allRecordRows = new ObservableCollection<RecordRow>();
		/// <summary>
		/// Created in Initialize. It expands tokens in the comment and in base names that contain
		/// '%' before they are sent to a DDR.
		/// </summary>
		private DataLinkDataProvider _dataProvider;
		public const int UpdateTimeCodeInterval = 1000;
		/// <summary>
		/// Caches whether a clip file was found, keyed by file name. Entries are added only while
		/// recording and the cache is emptied by StopDashboardRecording.
		/// </summary>
		private SortedDictionary<string, bool> _fileExistsDic = new SortedDictionary<string, bool>();
		/// <summary>
		/// The saved recorder elements. Deserialize loads them, each Serialize refreshes them, and
		/// CreateRecorders looks them up by type and local index.
		/// </summary>
		private XElement[] _recordRowsSerialization;
		private IConfiguresAudioOutputs _audioMixer;
		/// <summary>
		/// Set at the end of CreateRecorders. Until then a non-forced Serialize returns, so
		/// property changes during start-up cannot overwrite the saved row settings with a
		/// half-built state.
		/// </summary>
		private bool _can_serialize;
		/// <summary>
		/// Loaded can fire again when the control re-enters the visual tree; this flag keeps the
		/// menus and rows from being built twice.
		/// </summary>
		private bool bRecordConfigAlreadyLoaded;
		/// <summary>
		/// Set under the lock below while a stop task is pushing disabled recorders to the output
		/// configuration, so repeated stops start at most one such task.
		/// </summary>
		private bool _stop_output_recording;
		private object _stop_output_recording_lock = new object();

        /// <summary>
        /// Reads false and ignores writes when the Export menu item was never created, which is the
        /// case when the share feature setting is off.
        /// </summary>
        public bool IsAddToShareEnabled
        {
            get { return addToShareQueueItem != null && addToShareQueueItem.IsChecked; }
            set { if (addToShareQueueItem != null) addToShareQueueItem.IsChecked = value; }
        }


		/// <summary>
		/// Raised by UpdateIsRecording only when the computed state flips.
		/// </summary>
		public event EventHandler IsRecordingChanged;
		protected void OnReachedToWarningLevel() { if (ReachedToWarningLevel != null) ReachedToWarningLevel(this, null); }
        protected void OnStoppedRecording() { if (StoppedRecording != null) StoppedRecording(this, null); }
        public event EventHandler ReachedToWarningLevel;
        public event EventHandler StoppedRecording;
		
	    public TeeManager TeeManager { get; set; }

        public SwitcherTeeSettings SwitcherTeeSettings { get; set; }

		/// <summary>
		/// Parallel arrays of "Add to DDR n" and "Add to DDR n and Show" items, indexed by DDR
		/// index and created in Initialize. Their check marks are the only store for AddToDDRIndex
		/// and InstantReplay.
		/// </summary>
		private MenuItem[] addToDDR;
	    private MenuItem[] addToDDRShow;
		private MenuItem addToShareQueueItem;
		
		/// <summary>
		/// The getter returns the first index whose plain or "and Show" item is checked. For
		/// example, with only addToDDRShow[1] checked it returns 1. It returns null before the
		/// menus exist or when nothing is checked.
		/// </summary>
		public int? AddToDDRIndex
		{
		    get
		    {
                if(addToDDR == null || addToDDRShow == null) return null;
		        for (int i = 0; i < Math.Min(addToDDR.Length, addToDDRShow.Length); ++i)
		        {
                    if (addToDDR[i].IsChecked || addToDDRShow[i].IsChecked) return i;
		        }
                return null;
		    }
		    // Clears every DDR item, then checks the item at the given index in the array that
		    // matches the current mode. A null or out-of-range value leaves everything unchecked.
		    // SetWhichDDR then saves and ChecksChanged relabels the selector.
		    set
		    {
                if (addToDDR == null || addToDDRShow == null) return;
		        // Read before the clearing loop, because clearing the items would make
		        // InstantReplay read as false.
		        bool instantReplay = InstantReplay;
                // Union skips duplicate items, and null slots are skipped before their check mark
                // is touched.
                foreach (MenuItem mi in addToDDR.Union(addToDDRShow)) if(mi != null) mi.IsChecked = false;
                if (value != null && value.Value >= 0 && value.Value < Math.Min(addToDDR.Length, addToDDRShow.Length))
                {
                    MenuItem[] arr = instantReplay ? addToDDRShow : addToDDR;
                    if (arr[value.Value] != null) arr[value.Value].IsChecked = true;
                }
                SetWhichDDR();
			    ChecksChanged();
		    }
		}

        /// <summary>
        /// True when any "and Show" item is checked. The setter moves the current target index
        /// between the plain array and the Show array.
        /// </summary>
        public bool InstantReplay
        {
            get
            {
                return addToDDRShow != null && addToDDRShow.Any(x => x.IsChecked);
            }
            set
            {
                if (addToDDRShow == null) return;
                // Captured before clearing because the getter derives the index from the check
                // marks being cleared.
                int? addToDDRIndex = AddToDDRIndex;
                foreach (MenuItem mi in addToDDR.Union(addToDDRShow)) if (mi != null) mi.IsChecked = false;
                if (addToDDRIndex.HasValue && addToDDRIndex.Value < Math.Min(addToDDR.Length, addToDDRShow.Length))
                {
                    MenuItem[] arr = value ? addToDDRShow : addToDDR;
                    if (arr[addToDDRIndex.Value] != null) arr[addToDDRIndex.Value].IsChecked = true;
                }
                // Reassigning runs the AddToDDRIndex setter, which re-checks the item for the new
                // mode, saves through SetWhichDDR and updates the label.
                AddToDDRIndex = addToDDRIndex;
            }
        }

        public bool ShowReplayPanel
        {
            get { return (bool)GetValue(ShowReplayPanelProperty); }
            set { SetValue(ShowReplayPanelProperty, value); }
        }

		/// <summary>
		/// Cached result that only UpdateIsRecording changes. Readers, including background tasks,
		/// see the last computed value.
		/// </summary>
		private bool _isRecording;

        public bool IsRecording
        {
			get { return _isRecording; }
        }

	    /// <summary>
	    /// Recomputes the recording state from the rows and acts only when it changes. It then
	    /// raises change events, mirrors the state to the record_toggle shortcut, and starts or
	    /// stops the drive check timer.
	    /// </summary>
	    private void UpdateIsRecording()
	    {
            // A remote-capable recorder counts only when it was started locally, so a recording
            // started on the remote side does not switch this panel into recording.
            bool isRecording = AllRecordRows.Any(x => x.Recorder != null && x.Recorder.IsRecording && (!(x.Recorder is IRemoteRecordSupporter) || (x.Recorder as IRemoteRecordSupporter).LocalyStarted));
		    if (isRecording == _isRecording) return;
			_isRecording = isRecording;
		    if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsRecording"));
		    // The handler runs through InvokeIfNecessary because this method is also reached from
		    // recorder events.
		    if (IsRecordingChanged != null) NetUtilities.InvokeIfNecessary(() => IsRecordingChanged(this, new EventArgs()));
		    if (isRecording)
		    {
		        Shortcuts.Shortcuts.GetShortcuts().SetState("record_toggle", 1);
		    }
		    else
		    {
		        Shortcuts.Shortcuts.GetShortcuts().SetState("record_toggle", 0);
		    }
		    if (isRecording)
		    {
                // Created once on first start at background priority on this control's dispatcher,
                // then reused. Each tick, every 20 seconds, runs UpdateDrivesHandler.
                if (_updateDrivesTimer == null) _updateDrivesTimer = new DispatcherTimer(TimeSpan.FromSeconds(20), DispatcherPriority.Background, UpdateDrivesHandler, Dispatcher);
                lock (_updateDrivesTimer) _updateDrivesTimer.Start();
            }
		    else
                if (!isRecording)
                {
                    if (_updateDrivesTimer != null)
                        lock (_updateDrivesTimer) _updateDrivesTimer.Stop();
                    // Clearing the sent flags lets each drive warn again during the next
                    // recording.
                    lock (_recordingDrivesWarningSent) _recordingDrivesWarningSent.Clear();
                }
	    }

		public string Comment
		{
			get { return (string)GetValue(CommentProperty); }
			set { SetValue(CommentProperty, value); }
		}

		public double StorageGauge 
		{
			get { return (double)GetValue(StorageGaugeProperty); }
			set { SetValue(StorageGaugeProperty, value); }
		}
		
		public double RecordTimeCode
		{
			get { return (double)GetValue(RecordTimeCodeProperty); }
			set { SetValue(RecordTimeCodeProperty, value); }
		}
 
		public double Framerate
		{
			get { return (double)GetValue(FramerateProperty); }
			set { SetValue(FramerateProperty, value); }
		}

		public double VULevel
		{
			get { return (double)GetValue(VULevelProperty); }
			set { SetValue(VULevelProperty, value); }
		}

        /// <summary>
        /// Both lists must be set before CreateRecorders runs. Each element is cast to
        /// Net.Output.Recorder there, so an element of another type throws.
        /// </summary>
        public IList NetworkOutputRecorders { get; set; }
        public IList NetworkInputRecorders { get; set; }
        public object OutputRecordViewModel { get; set; }

        /// <summary>
        /// Set once by the static constructor.
        /// </summary>
        public static bool MultiplePlaylist { get; private set; }

	    public ObservableCollection<RecordRow> AllRecordRows
	    {
            get { return _allRecordRows; }
	    }

	    /// <summary>
	    /// These typed arrays stay null until CreateRecorders fills them as filtered snapshots of
	    /// AllRecordRows.
	    /// </summary>
	    public RecordRow[] ISORecordRows { get; private set; }
	    public RecordRow[] MP4RecordRows { get; private set; }
	    public RecordRow[] MP3RecordRows { get; private set; }
	    public RecordRow[] GPURecordRows { get; private set; }
        public RecordRow[] NDIRecordRows { get; private set; }
	    /// <summary>
	    /// ISO rows first, then NDI rows. Chop shortcut indexes and the recorder_index sent to a
	    /// DDR count positions in this order.
	    /// </summary>
	    public RecordRow[] ReplayRecordRows { get; private set; }

	    public IConfiguresAudioOutputs AudioMixer
	    {
		    get { return _audioMixer; }
	        set { _audioMixer = value; }
	    }

	    public IOutputConfigPanel OutputConfigPanel { get; set; }

        /// <summary>
        /// Registers itself as the record service before anything else. The Loaded handler later
        /// builds rows on whichever instance the resolver returns.
        /// </summary>
        public RecordConfiguration()
		{					
			ServiceResolver.Register<IRecordService>(this);			

			InitializeComponent();
			// Menu item clicks bubble up to the selector, so any DDR or Export click also runs
			// SetWhichDDR.
			addToPlaylistComboBox.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(AddToPlaylistSelectionChanged));
			// The rows appear in the Destination panel through this ItemsControl, whose items
			// follow AllRecordRows as it is filled and cleared.
			Destination.Children.Add(new ItemsControl { ItemsSource = AllRecordRows });

		    // In the designer the constructor stops here, before touching the shortcut system.
		    if (DesignerProperties.GetIsInDesignMode(this)) return;

		    Shortcuts.Shortcuts.GetShortcuts().SetState("record_toggle", 0);
		}

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

	    /// <summary>
	    /// Builds the RecordConfig element with the panel attributes plus a recorders child holding
	    /// one element per row, and stores it in the session. A non-forced call does nothing until
	    /// the control is loaded and the rows exist. Any exception is swallowed, which leaves the
	    /// previous saved state in place.
	    /// </summary>
	    internal void Serialize(bool forced = false)
        {
            if(!forced)
                if (!IsLoaded || !_can_serialize) return;
            try
            {
                XElement elm = new XElement(typeof (RecordConfiguration).Namespace + ".RecordConfig",
                                            new XAttribute("add_to_share", addToShareQueueItem != null && addToShareQueueItem.IsChecked),
                                            new XAttribute("comment", Comment),
                                            new XAttribute("add_to_ddr_index", AddToDDRIndex != null ? AddToDDRIndex.Value : -1),
                                            new XAttribute("perform_instant_replay", InstantReplay),
                                            new XAttribute("add_clip_duration", FixedConvert.ToString(AddClipDurationSlider.Seconds)),
                                            new XAttribute("add_clip_speed", AddClipSpeedSlider.SelectedValue ?? "100"),
                                            new XAttribute("show_replay_panel", ShowReplayPanel)
                    );

                XElement recordRows = new XElement("recorders");
                // The session directory is lower-cased, its drive and colon are cut, and trailing
                // backslashes are trimmed. For example, "D:\Sessions\Show1\" becomes
                // "\sessions\show1", which each row folder is then searched for.
                string recordsPath = SessionHandler.GetSessionHandler().GetDirectory().ToLower();
                int index = recordsPath.IndexOf(":");
                if (index >= 0) recordsPath = recordsPath.Remove(0, index + 1);
                recordsPath = recordsPath.TrimEnd('\\');

                for (int i = 0; i < AllRecordRows.Count; i++)
                {
                    RecordRow row = AllRecordRows[i];
                    string folder = row.Folder ?? string.Empty;
                    // The search is case-insensitive but the replacement edits the original
                    // string. For example, "E:\Sessions\Show1\Clips" becomes "E:%session%\Clips",
                    // keeping its own drive letter, which CreateRecorders puts back.
                    int folderindex = folder.ToLower().IndexOf(recordsPath);
                    if (folderindex >= 0)
                    {
                        folder = folder.Remove(folderindex, recordsPath.Length);
                        folder = folder.Insert(folderindex, "%session%");
                    }                                               
                    XElement recordRow = new XElement("recorder", new XAttribute("type", row.RecordType), new XAttribute("index", row.LocalIndex), new XAttribute("checked", row.IsChecked),
                        new XAttribute("folder", folder), new XAttribute("base_name", row.BaseName ?? string.Empty),
                        new XAttribute("gain2", row.Gain), new XAttribute("agc", row.AGC)
                        );

                    // Recorder-specific options are stored in a nested options element only when
                    // the recorder provides any.
                    IEnumerable<XObject> xml = row.Recorder == null ? null : row.Recorder.XML;
                    if (xml != null) recordRow.Add(new XElement("options", xml));

                    recordRows.Add(recordRow);
                }
                elm.Add(recordRows);
                // Cached as well, so a later CreateRecorders applies exactly what was last
                // written.
                _recordRowsSerialization = recordRows.Elements("recorder").ToArray();
                SessionHandler.GetSessionHandler().SetXmlElement(elm);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Restores panel settings from the session and keeps the saved recorder elements for
        /// CreateRecorders. It needs the menu arrays, so it runs inside Initialize after they are
        /// built. Errors are swallowed, and the finally block makes sure at least one destination
        /// ends up checked.
        /// </summary>
        private void Deserialize()
        {
            try
            {
                XElement elm = SessionHandler.GetSessionHandler().GetXmlElement(typeof(RecordConfiguration).Namespace + ".RecordConfig");
                if (elm == null) return;
                if (elm.Attribute("comment") != null) Comment = elm.Attribute("comment").Value;
                if (elm.Attribute("add_to_share") != null && (bool)elm.Attribute("add_to_share") && addToShareQueueItem != null) addToShareQueueItem.IsChecked = true;
                // A missing attribute means plain mode. The setter keeps whatever DDR index is
                // checked at that moment and moves it into the chosen array.
                InstantReplay = elm.Attribute("perform_instant_replay") != null && (bool)elm.Attribute("perform_instant_replay");
                // A saved -1, which Serialize writes when no DDR was targeted, reaches the setter
                // and clears every DDR item.
                AddToDDRIndex = elm.Attribute("add_to_ddr_index") != null ? (int?)elm.Attribute("add_to_ddr_index") : null;
				// A missing attribute means the replay panel is shown.
				ShowReplayPanel = elm.Attribute("show_replay_panel") == null || (bool)elm.Attribute("show_replay_panel");
                if (elm.Attribute("add_clip_duration") != null)
                {
                    double val;
                    FixedConvert.ToDoubleTry(elm.Attribute("add_clip_duration").Value, out val);
                    AddClipDurationSlider.Seconds = (double)val;
                }
                if (elm.Attribute("add_clip_speed") != null)
                {
                    double val;
                    FixedConvert.ToDoubleTry(elm.Attribute("add_clip_speed").Value, out val);
                    // Speed is stored as a number but the selector holds whole-number strings, so
                    // a saved "75" or "75.0" becomes "75".
                    AddClipSpeedSlider.SelectedValue = ((int)val).ToString();
                }
                XElement recordRows = elm.Element("recorders");
                if (recordRows != null) _recordRowsSerialization = recordRows.Elements("recorder").ToArray();
            } catch
            {
                
            }
		    finally
		    {
                //fix invalid value
                if(!AnyDestinationIsChecked()) AddToDDRIndex = 0;
            }
        }

        /// <summary>
        /// Called for ShowReplayPanel and Comment changes. It relies on Serialize's own guard to
        /// skip saving before load.
        /// </summary>
        private static void DP_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RecordConfiguration).Serialize();
        }

		/// <summary>
		/// Runs its setup once per control. Initialize builds the menus, restores settings, creates
		/// the recorders and starts the VU timer. It runs at once when there is no TCHD service or
		/// the service already knows its replay DDRs; otherwise it waits for the service's
		/// ConfigProcessed event.
		/// </summary>
		private void RecordConfig_Loaded(object sender, RoutedEventArgs e)
		{
			// Repeat Loaded events and design-time loads stop here.
			if(bRecordConfigAlreadyLoaded || DesignerProperties.GetIsInDesignMode(this))
			    return;

			bRecordConfigAlreadyLoaded = true;	

			// Each lookup step yields null when the previous control is missing, so a layout
			// without the lower tab or DDR panels leaves these variables null instead of throwing.
			ContentControl lowerTabControl = Components.UI.Controls.ControlsHelper.FindChild<ContentControl>(Application.Current.MainWindow, "LowerTabContentControl");
			UserControl ddrSurface = lowerTabControl == null ? null : lowerTabControl.Template.FindName("LowerTabPane", lowerTabControl) as UserControl;
			UserControl ddruser1Panel = ddrSurface == null ? null : ddrSurface.FindName("DDR1") as UserControl;
			PRESETDOCK ddr1PresetDock = ddruser1Panel == null ? null : ddruser1Panel.FindName("Preset_Dock") as PRESETDOCK;
			UserControl ddruser2Panel = ddrSurface == null ? null : ddrSurface.FindName("DDR2") as UserControl;
			PRESETDOCK ddr2PresetDock = ddruser2Panel == null ? null : ddruser2Panel.FindName("Preset_Dock") as PRESETDOCK;

			// These collect plugin ids from the saved media_sites and still_media_sites elements
			// further down.
			var _SelectedItems = new List<string>();
			var _SelectedStillItems = new List<string>();
			var _service = ServiceResolver.ResolveService<ITCHDLiveService>();
			Action Initialize = () =>
				{
					_dataProvider = new DataLinkDataProvider();
					Comment_TextBox.DataProvider = _dataProvider;
					SwitcherTeeSettings = SwitcherTeeSettings.Instance;

					// With no service, or an empty list from it, DDRs 0 and 1 are offered.
					int[] replay_ddrs = _service != null ? _service.DDRIndeciesForReplay : null;
					if(replay_ddrs == null || replay_ddrs.Length < 1)
					    replay_ddrs = new[] { 0, 1 };
                    // The arrays are sized by the number of replay DDRs but filled at the DDR
                    // index itself, so the indexes must lie in 0..Length-1. For example, {0, 1}
                    // fills both slots.
                    this.addToDDR = new MenuItem[replay_ddrs.Length];
                    this.addToDDRShow = new MenuItem[replay_ddrs.Length];

                    foreach (int i in replay_ddrs)
			        {
                        // Plain items come first, and the first DDR starts checked so a fresh
                        // session has a target.
                        addToDDR[i] = addToPlaylistComboBox.AddMenuItem(string.Format("Add to DDR {0}", i + 1), null, false, null, null);
                        // The header follows the column's custom name through the binding. For
                        // example, index 1 binds "ColumnList[ddr2].CustomLongName" and shows "Add
                        // to " plus that name.
                        addToDDR[i].SetBinding(MenuItem.HeaderProperty, new Binding(string.Format("ColumnList[ddr{0}].CustomLongName", i + 1)) { Source = _columnListSource, Converter = new FormatConverter { FormatString = "Add to {0}" } });
                        if(i == 0) addToDDR[i].IsChecked = true;
                        addToDDR[i].Click += MenuItem_Clicked;
			        }
                    addToPlaylistComboBox.AddSeperator();
                    foreach (int i in replay_ddrs)
			        {
			            // The "and Show" items follow after a separator, in the same order as the
			            // plain items.
			            addToDDRShow[i] = addToPlaylistComboBox.AddMenuItem(string.Format("Add to DDR {0} and Show", i + 1), null, false, null, null);
                        addToDDRShow[i].SetBinding(MenuItem.HeaderProperty, new Binding(string.Format("ColumnList[ddr{0}].CustomLongName", i + 1)) { Source = _columnListSource, Converter = new FormatConverter { FormatString = "Add to {0} and Show" } });
                        addToDDRShow[i].Click += MenuItem_Clicked;
			        }
				// The Export item exists only when this feature setting is exactly "true"; this
				// comparison is case-sensitive, unlike the static flags.
				if (FrameWork.Versions.CLR.Access.Setting("/features/share_social_media").Equals("true"))
                {

                    addToPlaylistComboBox.AddSeperator();
                    
                    addToShareQueueItem = addToPlaylistComboBox.AddMenuItem("Add to Export", false);
                    addToShareQueueItem.IsCheckable = true;
                    addToShareQueueItem.Click += (s, args) => ChecksChanged();
                }
				
                // With one playlist there is nothing to choose, so the selector is hidden.
                if(!MultiplePlaylist)
			    {
				    ObjectDataProvider odp = (ObjectDataProvider)base.FindResource("TheColumnListSource");
				    addToPlaylistComboBox.Visibility = Visibility.Collapsed;
			    }
				
			    // Order matters here. Settings are restored first so _recordRowsSerialization is
			    // ready, then the rows are created and take their saved values, and finally one
			    // row is forced checked if none is.
			    Deserialize();
                var rcs = ServiceResolver.ResolveService<IRecordService>() as RecordConfiguration;
                if(rcs != null) rcs.CreateRecorders();
			    if (!AllRecordRows.Any(x => x.IsChecked)) AllRecordRows[0].IsChecked = true;

			    // These three shortcuts are attached here. The record start, stop and chop
			    // shortcuts need a call to AttachHandlersToShortcuts.
			    Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("record_chop_source", ChopSourceHandler);

			    Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("replay_clip_duration", ClipDurationHandler);
			    Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("replay_clip_speed", ClipSpeedHandler);

			    _vutimer = new DispatcherTimer();
			    _vutimer.Interval = TimeSpan.FromMilliseconds(50);
			    _vutimer.Tick += Vutimer_Tick;
			    _vutimer.Start();

                // The element is read again to restore the Export check and to collect the saved
                // media site plugin ids.
                var elm = SessionHandler.GetSessionHandler().GetXmlElement(typeof(RecordConfiguration).Namespace + ".RecordConfig");
                if (elm != null)
                {
                    if (elm.Attribute("add_to_share") != null && (bool)elm.Attribute("add_to_share") && addToShareQueueItem != null) addToShareQueueItem.IsChecked = true;
                    if (elm.Element("media_sites") != null && elm.Element("media_sites").Elements("site") != null)
                    {
                        ControlsHelper.ForEach(elm.Element("media_sites").Elements("site"), item =>
                        {
                            var _id = item.Attribute("plugin_id");
                            if(_id != null)
                                _SelectedItems.Add(_id.Value);
                        });
                    }

                    if (elm.Element("still_media_sites") != null && elm.Element("still_media_sites").Elements("site") != null)
                    {
                        ControlsHelper.ForEach(elm.Element("still_media_sites").Elements("site"), item =>
                        {
                            var _id = item.Attribute("plugin_id");
                            if (_id != null)
                                _SelectedStillItems.Add(_id.Value);
                        });
                    }
                }

                // Updates the selector label without saving, since nothing has changed from what
                // was just loaded.
                ChecksChanged(false);
		    };

			// A service whose replay DDRs are not yet known delays the whole setup until it
			// reports its configuration.
			if(_service == null || _service.DDRIndeciesForReplay != null) Initialize();
			else if (_service != null) _service.ConfigProcessed += (s, args) => Initialize();
		}

		/// <summary>
		/// Closes the popup that contains the button.
		/// </summary>
		private void Record_Continue_Click(object sender, RoutedEventArgs e)
		{
			ControlsHelper.FindSpecificParentAndDoAction<Popup>(sender as Button, pop =>
			{
				pop.IsOpen = false;
			});
		}

		/// <summary>
		/// Picks the first configured record directory (the audio list when audio is true), or a
		/// default Media path built from the session name when none exists. Then it swaps the
		/// drive: everything after the first colon, with leading slashes trimmed, is joined onto
		/// the upper-cased drive with Path.Combine.
		/// </summary>
		private string GenerateRecordFilePath(bool audio, string drive = "c:")
		{
		    string session = SessionHandler.GetSessionHandler().GetSessionName();
            string path = (audio ? DirectoryProperties.GetAllRecordDirectoriesForAudio(true) : DirectoryProperties.GetAllRecordDirectories(true)).FirstOrDefault();
		    if (string.IsNullOrEmpty(path)) path = string.Format("c:\\Media\\{0}\\{1}\\Capture", audio ? "Sound and Music" : "Clips", session);
		    int index = path.IndexOf(":");
		    // An empty drive argument, or a path without a colon, keeps the path unchanged.
		    if (index >= 0 && !string.IsNullOrEmpty(drive)) path = System.IO.Path.Combine(drive.ToUpper(), path.Remove(0, index + 1).TrimStart('\\', '/'));
			return path;
		}

		/// <summary>
		/// Polls the mixer's VU table for each row by the recorder's audio name. The panel level is
		/// the loudest checked row after gain, or, when no checked row matched, the value of the
		/// row with Index 0, or 0.
		/// </summary>
		private void Vutimer_Tick(object sender, EventArgs e)
		{
		    double? maxdb = null;

            double gl = 0;
            if (AudioMixer != null && AllRecordRows != null)
		    {
                foreach (RecordRow row in AllRecordRows.ToArray())
                {
                    if(row.Recorder == null) continue;
                    string aud_name = string.Empty;
                    if (row.Recorder != null) aud_name = row.Recorder.AudioName ?? string.Empty;
                    if (AudioMixer.VuLookup.ContainsKey(aud_name))
                    {
                        const double g = 10;
                        // The level is the mixer value converted to a ratio and scaled by 10. For
                        // example, a ratio of 0.5 gives a row level of 5, and with a row gain of
                        // 0.1 it gives 0.5 for the panel.
                        double db = AudioUtilities.DBToRatio(AudioMixer.VuLookup[aud_name]) * g;
                        row.VULevel = db;
                        db *= row.Gain;
                        if (row.Index == 0) gl = db;
                        if (row.IsChecked && (maxdb == null || db > maxdb)) maxdb = db;
                    }
                }
		    }
            // maxdb stays null when no checked row had a VU entry; the row 0 value (gl) is used
            // then.
            VULevel = maxdb ?? gl;
		}

		/// <summary>
		/// Adds a finished chop to the targets once its file is known to exist. A cached answer is
		/// used straight away; otherwise a background task checks the disk. A missing file raises
		/// an alert, and for NDI rows the alert adds a hint about sharing media folders on the
		/// remote system.
		/// </summary>
		private void AddClipToDDR(RecordRow replayItem, string base_name, string filename, double clipIn, double? chopOut, bool recording, string thumbnailPath, bool replay = false)
        {
            string errorString = string.Format("REPLAY : Could not open path!{0}",replayItem.RecordType == RecordTypeEnum.NDI?" Please enable 'Share Media Folders' on the remote system.":string.Empty);
            // A cached true goes straight to AddClipToDDRInternal and a cached false alerts, both
            // without touching the disk again.
            lock (_fileExistsDic)
                if (_fileExistsDic.ContainsKey(filename))
                {
                    if (_fileExistsDic[filename]) AddClipToDDRInternal(replayItem, base_name, filename, clipIn, chopOut, recording, thumbnailPath, replay);
                    else NotificationSystem.Instance.AddMessage(errorString, PriorityLevel.ALERT);
                    return;
                }
            // Runs on the thread pool. Exceptions are swallowed, and the playlist work is sent
            // back through InvokeIfNecessary.
            Task check_exists_task = new Task(() =>
            {
                try
                {
                    bool file_exist = new System.IO.FileInfo(filename).Exists;
                    // The cache is filled only while recording and keeps the first answer for a
                    // file.
                    if (IsRecording) lock (_fileExistsDic)
                            if (!_fileExistsDic.ContainsKey(filename))
                                _fileExistsDic[filename] = file_exist;
                    if (file_exist) NetUtilities.InvokeIfNecessary(() => AddClipToDDRInternal(replayItem, base_name, filename, clipIn, chopOut, recording, thumbnailPath, replay));
                    else NotificationSystem.Instance.AddMessage(errorString, PriorityLevel.ALERT);
                }
                catch
                { }
            });
            check_exists_task.Start();
        }

        /// <summary>
        /// Expands the comment and alias, then hands the clip to the share queue and to the DDR
        /// playlist through shortcuts. The alias is the token-expanded base name when that contains
        /// '%', otherwise the file name without extension; for example, "Cam1 0003.mov" gives "Cam1
        /// 0003".
        /// </summary>
        private void AddClipToDDRInternal(RecordRow replayItem, string base_name, string filename, double clipIn, double? chopOut, bool recording, string thumbnailPath, bool replay = false)
        {
            string comment = !string.IsNullOrEmpty(Comment) ? _dataProvider.GetFinalString(Comment) : "";
            string alias = !string.IsNullOrEmpty(base_name) && base_name.Contains("%") ? _dataProvider.GetFinalString(base_name) : Path.GetFileNameWithoutExtension(filename);

            // Add to share queue
            if (addToShareQueueItem != null && addToShareQueueItem.IsChecked)
            {
                var _s = Shortcuts.Shortcuts.GetShortcuts();
                var _args = new ShortcutEventArgs();
                _args.SetValue("filename", filename);
                _args.SetValue("inpoint", clipIn);
                if(chopOut.HasValue)
                    _args.SetValue("outpoint", chopOut.Value);
                if (!string.IsNullOrEmpty(alias))
                    _args.SetValue("title", alias);
                if (!string.IsNullOrEmpty(comment))
                    _args.SetValue("comment", comment);
                _s.TriggerShortcut("share_add", _args);
            }

            var addToDDRIndex = AddToDDRIndex;
            if (addToDDRIndex != null)
            {
                // Index 0 becomes the "ddr1" prefix, so the request goes to ddr1_add_to_playlist.
                string reqName = "ddr" + (AddToDDRIndex.Value + 1);
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = reqName + "_add_to_playlist";
                args.SetValue("filename", filename);
                args.SetValue("select", true);

                // The alias goes to the DDR only when the row has a base name, even though an
                // alias is always computed.
                if (!string.IsNullOrEmpty(base_name)) args.SetValue("alias", alias);
                if (!string.IsNullOrEmpty(comment)) args.SetValue("comment", comment);
                // The chop value and chop_index come from the row's ChopState as it is at this
                // call.
                if (replayItem.ChopState.chop != null) args.SetValue("chop", (double)replayItem.ChopState.chop);
                args.SetValue("chop_index", replayItem.ChopState.chop_index);
                
                args.SetValue("select", true);
                if (recording)
                {
                    args.SetValue("recording", true);
                    // The position is counted in ReplayRecordRows, so a row outside it, such as an
                    // MP4 row, yields -1.
                    args.SetValue("recorder_index", ((IList)ReplayRecordRows).IndexOf(replayItem));
                }
                args.SetValue("current", true);
                args.SetValue("inpoint", clipIn);
                if(chopOut.HasValue)
                    args.SetValue("outpoint", chopOut.Value);
                if (!string.IsNullOrEmpty(thumbnailPath)) args.SetValue("thumbnail_path", thumbnailPath);
                // Speed is sent as the selector's percentage, "100" when nothing is selected.
                args.SetValue("speed", FixedConvert.ToDouble((string)AddClipSpeedSlider.SelectedValue ?? "100"));
                if(replay) args.SetValue("replay", true);
            
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            }
        }

        /// <summary>
        /// Starts a background task that renders a thumbnail at the chop-in point and hands it to
        /// both DDRs. It also adds the clip to the target and sends its in/out timecodes.
        /// chop_index is copied now because later chops on the same row change it.
        /// </summary>
        private void AddChop(RecordRow replayItem, string filename, double chopIn, double? chopOut, bool replay = false)
        {
            // This folder is emptied by the static constructor, and each thumbnail gets a new GUID
            // name so concurrent chops never share a file.
            string thumbspath = Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), "presets\\cache\\thumbnails");
            if (!Directory.Exists(thumbspath)) Directory.CreateDirectory(thumbspath);
            string thpath = Path.Combine(thumbspath, string.Format("{0}.png", Guid.NewGuid()));
            int chop_index = replayItem.ChopState.chop_index;
            Task.Run(() =>
            {
                try
                {
                    using (var ri = new RecordingFileInfo(filename))
                    {
                        // The frame is the chop-in time times the average frame rate, capped at
                        // the last frame. For example, 300 frames over 10 s with chop-in at 4 s
                        // renders frame 120.
                        double frames_per_sec = ri.NumberOfFrames() / ri.Duration();
                        ri.RenderIcon(thpath, (int)Math.Min(ri.NumberOfFrames(), chopIn * frames_per_sec));
                        // Both DDRs get the thumbnail whatever the current target, matched by
                        // record file name and chop index.
                        foreach (string ddr in new[] { "ddr1", "ddr2" })
                        {
                            string reqName = ddr + "_set_clip_thumbnail";
                            ShortcutEventArgs args = new ShortcutEventArgs();
                            args.ShortcutName = reqName;
                            args.SetValue("record_filename", filename);
                            args.SetValue("thumbnail_filename", thpath);
                            args.SetValue("chop_index", chop_index);

                            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
                        }

                        // The thumbnail file is handed to the generator for later deletion once
                        // the DDRs have been told about it.
                        ThumbnailGenerator.Instance.DeferedDeleteThumbnail(thpath);
                    }
                }
                catch
                {
                }
            });

            // The thumbnail path is null here because the thumbnail arrives later through the
            // set_clip_thumbnail shortcut. recording is true, so recorder_index is sent.
            AddClipToDDR(replayItem, replayItem != null ? replayItem.BaseName : null, filename, chopIn, chopOut, true, null, replay);
            // chopOut is set by Recorder_TimecodeUpdated, this method's only caller in this class,
            // so the casts have a value.
            SendTimeCodeToDDR(filename, replayItem.ChopState.chop_index, (double) chopOut, chopIn, (double) chopOut);
        }

        /// <summary>
        /// Sends the updated timecode and marks for a clip to the target DDR on the UI thread. A
        /// call without marks is skipped for .mov files.
        /// </summary>
        private void SendTimeCodeToDDR(string filename, int chop_index, double timeCode, double? markin, double? markout)
        {
            if (!markin.HasValue && !markout.HasValue && string.Compare(Path.GetExtension(filename), ".mov", true) == 0) return;
            NetUtilities.InvokeIfNecessary(() =>
            {
                var addToDDRIndex = AddToDDRIndex;
                if (addToDDRIndex == null) return;
                string reqName = "ddr" + (addToDDRIndex.Value + 1);
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.SetValue("filename", filename);
                args.SetValue("timecode", timeCode);
                args.SetValue("chop_index", chop_index);
                if (markin.HasValue) args.SetValue("in", (double)markin);
                if (markout.HasValue) args.SetValue("out", (double)markout);

                args.ShortcutName = reqName + "_add_to_playlist_updated";
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            });
        }
        
        /// <summary>
        /// Schedules a clip on a replay row and increments its chop index. Without a pending
        /// chop-in, the clip ends at the current recorded time but not before duration + 1 s. For
        /// example, with duration 8, recorded time 5 gives out 9 and in 1, and recorded time 30
        /// gives out 30 and in 22. After record_reset the out is the current time and the in stays
        /// at the reset point.
        /// </summary>
        public void Chop(RecordRow replayItem, bool ignoreIn, bool replay = false)
        {
            if(replayItem.Recorder == null) return;
            //fix invalid value
            if(!AnyDestinationIsChecked()) AddToDDRIndex = 0;

            double duration = AddClipDurationSlider.Seconds;

            replayItem.ChopState.chop_index++;

            if (ignoreIn) replayItem.ChopState.hasChopIn = false;
            // chopOuts is shared with Recorder_TimecodeUpdated, which removes entries from
            // recorder event threads, so both sides lock it.
            lock (replayItem.ChopState.chopOuts)
            {
                double outpoint = replayItem.ChopState.hasChopIn
                           ? replayItem.Recorder.RecordedTimecode
                           : Math.Max(duration + 1.0, replayItem.Recorder.RecordedTimecode);
                if (!replayItem.ChopState.hasChopIn) replayItem.ChopState.chopIn = outpoint - duration;
                replayItem.ChopState.chopOuts.Add(outpoint);
            }
            // The pending chop-in is consumed either way, so the next chop falls back to the fixed
            // duration.
            replayItem.ChopState.hasChopIn = false;
            replayItem.ChopState.replay = replay;
            // StartRecording is called even when the row is already recording.
            replayItem.Recorder.StartRecording();
        }

		/// <summary>
		/// Chooses start or stop from the cached IsRecording value.
		/// </summary>
		public void ToggleRecord()
		{
            if(IsRecording)
                StopDashboardRecording();
            else
                StartDashboardRecording();
		}

        private void AddToDRRPlaylistCheckbox800_Click(object sender, RoutedEventArgs e)
        {
            SetWhichDDR();
        }

        /// <summary>
        /// When there is a target, posts the timewarp and shatner delegate shortcuts to the
        /// dispatcher for index 0 or 1. Other indexes post nothing, and saving happens in every
        /// case.
        /// </summary>
        public void SetWhichDDR(int? forceDDR = null)
        {
            var addToDDRIndex = AddToDDRIndex;
            if (addToDDRIndex != null)
            {
                var nddrindex = addToDDRIndex.Value;
                // forceDDR replaces only the index sent in the shortcuts; the checked target stays
                // as it is.
                if (forceDDR != null) nddrindex = forceDDR.Value;

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (nddrindex == 0)
                    {
                        var args = new ShortcutEventArgs("timewarp_delegate", "ddr1");
                        Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("timewarp_delegate", args);
                        args = new ShortcutEventArgs("shatner_delegate", "ddr1");
                        Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("shatner_delegate", args);
                    }
                    if (nddrindex == 1)
                    {
                        var args = new ShortcutEventArgs("timewarp_delegate", "ddr2");
                        Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("timewarp_delegate", args);
                        args = new ShortcutEventArgs("shatner_delegate", "ddr2");
                        Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut("shatner_delegate", args);
                    }
                }));
            }

            Serialize();
        }

        /// <summary>
        /// Only the notification flag and message are used; the first argument has no effect.
        /// </summary>
        private void ShowWarning(bool bShowRecConfigWarning, string Message, bool bNotificationSystem, PriorityLevel errLvl)
        {
            if (bNotificationSystem)
                NotificationSystem.Instance.AddMessage(Message, errLvl);
        }
        
		/// <summary>
		/// Attaches the record control shortcuts. The Loaded handler attaches only the chop-source,
		/// clip duration and clip speed ones, so these stay inactive until this method is called.
		/// </summary>
		public void AttachHandlersToShortcuts()
		{
			var shortcutSys = Shortcuts.Shortcuts.GetShortcuts();
			
            shortcutSys.AttachToShortcut("record_toggle", OnRecordToggleShortcut);
            shortcutSys.AttachToShortcut("record_start", OnRecordStartShortcut);
            shortcutSys.AttachToShortcut("record_start_and_chop", OnRecordStartAndChopShortcut);           
            shortcutSys.AttachToShortcut("record_stop", OnRecordStopShortcut);
            shortcutSys.AttachToShortcut("record_stop_index", OnRecordStopIndexShortcut);
			shortcutSys.AttachToShortcut("record_reset", OnRecordResetShortcut);
			shortcutSys.AttachToShortcut("record_chop", OnRecordChopShortcut);
			shortcutSys.AttachToShortcut("timewarp_delegate", OnTimewarpDelegate);
            shortcutSys.AttachToShortcut("shatner_delegate", OnTimewarpDelegate);
			shortcutSys.AttachToShortcut("record_setting", OnRecordSettingShortcut);
            shortcutSys.AttachToShortcut("record_filename", BaseFilename_firstrow_ShortcutHandler);
            shortcutSys.AttachToShortcut("record_set_filename", BaseFilename_ShortcutHandler);
		}

        /// <summary>
        /// Acts only on shortcuts whose sender is "external". "ddr1" selects index 0 and "ddr2"
        /// selects index 1, and any other value is ignored.
        /// </summary>
        private void OnTimewarpDelegate(object sender, ShortcutEventArgs e)
        {
            if(e.SenderName == "external")
            {
                if(e.Value.ToString() == "ddr1") {
                    AddToDDRIndex = 0;
                    SetWhichDDR(0);
                }
                if (e.Value.ToString() == "ddr2")
                {
                    AddToDDRIndex = 1;
                    SetWhichDDR(1);
                }
            }
        }

        private void AddToPlaylistSelectionChanged(object sender, RoutedEventArgs e)
        {
             SetWhichDDR();
        }

        /// <summary>
        /// Needs both menu arrays, so it is valid only after Initialize has built them. The Export
        /// item counts as a destination too.
        /// </summary>
        private bool AnyDestinationIsChecked()
        {
            return addToDDR.Union(addToDDRShow).Union(new[]{ addToShareQueueItem }).Any(x => x != null && x.IsChecked);
        }

		/// <summary>
		/// An int value of 1 starts recording, and any other int stops it. A non-int or missing
		/// value toggles. For example, a value of 0 stops.
		/// </summary>
		private void OnRecordToggleShortcut(object sender, ShortcutEventArgs e)
		{
		    if (e.Value != null && e.Value.GetType() == typeof (int))
		    {
                if (e.Value as int? == 1)
                {
                    if (IsRecording)
                    {
                        Shortcuts.Shortcuts.GetShortcuts().SetState("record_toggle", 1);
                        // When already recording, the shortcut state is set to 1 and then 3, and
                        // recording is not restarted.
                        Shortcuts.Shortcuts.GetShortcuts().SetState("record_toggle", 3);
                        return;
                    }
                    StartDashboardRecording();
                }
                else
                    StopDashboardRecording();
            }
            else ToggleRecord();
        }

        private void OnRecordStartShortcut(object sender, ShortcutEventArgs e)
        {
            StartDashboardRecording();
        }

        /// <summary>
        /// Starts recording if needed and then chops the row named by the value, using the full
        /// replay row list.
        /// </summary>
        private void OnRecordStartAndChopShortcut(object sender, ShortcutEventArgs e)
        {
            ChopShortcutHandler(true, false, e);
        }

        /// <summary>
        /// The row is picked by position among replay rows that have a recorder and are checked.
        /// For example, with ISO1 unchecked, ISO2 checked and NDI1 checked, index 1 picks NDI1.
        /// This shortcut never starts recording, and an index out of range does nothing.
        /// </summary>
        private void OnRecordChopShortcut(object sender, ShortcutEventArgs e)
        {
            bool ignore_inpoint = false;
            int index = 0;
            try
            {
                // An int "index" value wins over a plain int Value. Any conversion error leaves
                // index 0 and ignore_inpoint false.
                if (e.HasValue("index") && e.GetValue("index") is int) index = (int)e.GetValue("index");
                else if (e.Value is int) index = Convert.ToInt32(e.Value);
                ignore_inpoint = e.HasValue("ignore_inpoint") && e.GetValue("ignore_inpoint") is bool ? (bool)e.GetValue("ignore_inpoint") : false;
            }
            catch
            {
            }
            RecordRow[] rows = ReplayRecordRows.Where(r => r.Recorder != null && r.IsChecked).ToArray();
            if (index >= 0 && index < rows.Length) Chop(rows[index], ignore_inpoint, InstantReplay);
        }

        /// <summary>
        /// Unlike record_chop, the row index here counts all of ReplayRecordRows, whether checked
        /// or not. A value that does not convert leaves the index null, so recording may still
        /// start but nothing is chopped.
        /// </summary>
        private void ChopShortcutHandler(bool start, bool ignoreIn, ShortcutEventArgs e)
        {
            int? rowIndex = null;
            try
            {
                rowIndex = Convert.ToInt32(e.Value);
            }
            catch
            {
            }
            RecordRow[] chops = ReplayRecordRows;
            // With no replay rows, chops becomes a single-element array that may hold null, so the
            // length check below does not stop the start; a null row is not chopped.
            if (chops.Length < 1 && start)
            {
                var fist_availalble = ReplayRecordRows.FirstOrDefault(r=>!RecordSource.IsEmpty(r.Source));
                if (fist_availalble != null) fist_availalble.IsChecked = true;
                chops = new []{fist_availalble};
            }
            if (chops.Length < 1) return;
            // Without start, a chop request while idle is dropped.
            if (!IsRecording)
            {
                if (start) StartDashboardRecording();
                else return;
            }
            if (rowIndex != null && rowIndex >= 0 && rowIndex < chops.Length && chops[(int)rowIndex] != null) Chop(chops[(int)rowIndex], ignoreIn, InstantReplay);
        }

        private void OnRecordStopShortcut(object sender, ShortcutEventArgs e)
        {
            StopDashboardRecording();
        }

        /// <summary>
        /// Stops the replay row at the given position with true as the argument, unlike the
        /// dashboard stop. A bad index or a missing recorder is swallowed.
        /// </summary>
        private void OnRecordStopIndexShortcut(object sender, ShortcutEventArgs e)
        {
            try
            {
                int index = Convert.ToInt32(e.Value);
                ReplayRecordRows[index].Recorder.StopRecording(true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the current recorded time as chop-in on every replay row that is recording,
        /// starting the dashboard first if needed. The next Chop on such a row uses this point as
        /// the in and the chop time as the out.
        /// </summary>
        private void OnRecordResetShortcut(object sender, ShortcutEventArgs e)
        {
            RecordRow[] chops = ReplayRecordRows;
            if (chops.Length < 1) return;
            if (!IsRecording)
            {
                StartDashboardRecording();
            }
            foreach (RecordRow row in chops)
            {
				if (row.Recorder != null && row.Recorder.IsRecording)
				{
					row.ChopState.hasChopIn = true;
					row.ChopState.chopIn = row.Recorder.RecordedTimecode;
				}
            }
        }

		/// <summary>
		/// The value is a 1-based position in ReplayRecordRows. The row must be checked and have a
		/// recorder, and it is chopped only while recording, always with the fixed duration.
		/// </summary>
		private void ChopSourceHandler(object sender, ShortcutEventArgs e)
		{
			int sindex = ((int) e.Value) - 1;
			RecordRow row = sindex >= 0 && sindex < ReplayRecordRows.Length ? ReplayRecordRows[sindex] : null;
			if(row == null || !row.IsChecked || row.Recorder == null) return;
			if(row.Recorder.IsRecording)
			{
			    bool replay = false;
			    // InstantReplay reads menu check marks, so it is read through InvokeIfNecessary.
			    NetUtilities.InvokeIfNecessary(() => { replay = InstantReplay; });
			    Chop(row, true, replay);
			}
		}
		
		private void ClipDurationHandler(object sender, ShortcutEventArgs e)
		{
		    // Only floating types are accepted; an int duration is ignored.
		    if (e.Value is double || e.Value is float || e.Value is decimal)
		    {
                double dur = Convert.ToDouble(e.Value);
                AddClipDurationSlider.Seconds = dur;
		    }
		}

        /// <summary>
        /// Tries the requested percentage. If the selector has no such entry, SelectedValue comes
        /// back null and the previous value is restored; for example, 150 with no 150 entry leaves
        /// the speed unchanged.
        /// </summary>
        private void ClipSpeedHandler(object sender, ShortcutEventArgs e)
        {
            if(e.Value is int)
            {
                int speed = (int)e.Value;
                var val = AddClipSpeedSlider.SelectedValue;
                AddClipSpeedSlider.SelectedValue = speed.ToString();
                if (AddClipSpeedSlider.SelectedValue == null) AddClipSpeedSlider.SelectedValue = val;
            }
        }

        /// <summary>
        /// Sets the base name of the first ISO row and saves even before the panel has loaded. No
        /// ISO rows, or a null value, is swallowed.
        /// </summary>
        private void BaseFilename_firstrow_ShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                ISORecordRows[0].BaseName = e.Value.ToString();
                Serialize(true);
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Needs a "filename" value. An optional "row_index" picks the ISO row, default 0, and an
        /// out-of-range index is ignored.
        /// </summary>
        private void BaseFilename_ShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                if (!e.HasValue("filename")) return;
                int row_index = 0;
                if (e.HasValue("row_index")) row_index = int.Parse(e.GetValue("row_index").ToString());
                if (row_index >= 0 && row_index < ISORecordRows.Length)
                {
                    ISORecordRows[row_index].BaseName = e.GetValue("filename").ToString();
                    Serialize(true);
                }
            }
            catch
            {
            }
        }
		
		/// <summary>
		/// Applies a macro setting of the form row_&lt;n&gt;_&lt;name&gt; while not recording, with
		/// n as a 1-based position in AllRecordRows. For example, "row_2_basename" with "Cam" sets
		/// AllRecordRows[1].BaseName. The format matches what RecordRowPropertyChanged and
		/// ShowRecordOptionsClicked send, so recorded macros replay into the same rows.
		/// </summary>
		private void OnRecordSettingShortcut(object sender, ShortcutEventArgs e)
		{
			if (IsRecording) return;
			try
			{
				// Both setting and value must be non-empty strings; anything else is ignored.
				if (!e.HasValue("setting") || !(e.GetValue("setting") is string) || string.IsNullOrEmpty(e.GetValue("setting") as string)
					 || !e.HasValue("value") || !(e.GetValue("value") is string) || string.IsNullOrEmpty(e.GetValue("value") as string)) return;
				string key = e.GetValue("setting") as string;
				string value = e.GetValue("value") as string;
				if (key.StartsWith("row_"))
				{
					// Finds the underscore after the number. For "row_12_folder" it is at 6, so
					// Substring(4, 2) gives "12" and the rest gives "folder".
					int index = key.IndexOf('_', 4);
					if (index < 0) return;
					int num;
					// Row numbers outside 1..Count, or ones that do not parse, are ignored.
					if (!int.TryParse(key.Substring(4, index - 4), out num) || num < 1 || num > AllRecordRows.Count) return;
					num--;
					string key2 = key.Substring(index + 1).ToLower();
					if (string.IsNullOrEmpty(key2)) return;
					RecordRow row = AllRecordRows[num];
					switch(key2)
					{
						case "ischecked":
							bool bchecked;
							if (!bool.TryParse(value, out bchecked)) break;
							row.IsChecked = bchecked;
							break;
						case "source":
						    // Source names match without regard to case; an unknown name ends the
						    // handler without a change.
						    IRecordSource src = row.Recorder != null ? row.Recorder.Sources.FirstOrDefault(s => string.Compare(value, s.Name, true) == 0) : null;
						    if(src == null) return;
						    row.SourceIndex = row.Recorder.Sources.IndexOf(src);
							break;
						case "folder":
							row.Folder = value;
							break;
						case "basename":
							row.BaseName = value;
							break;
						case "agc":
							bool bagc = false;
							if (!bool.TryParse(value, out bagc)) break;
							row.AGC = bagc;
							break;
						case "gain":
							double gain = 0;
							if (!double.TryParse(value, out gain)) break;
							// Macros carry gain in dB, converted back to the ratio the row stores.
							row.Gain = AudioUtilities.DBToRatio(gain);
							break;
						default:
						    // Anything after "options_" goes to the recorder with the value
						    // lower-cased. For example, "row_3_options_bitrate" passes "bitrate".
						    if(key2.StartsWith("options_") && row.Recorder != null)
						    {
						        string param = key2.Substring("options_".Length);
						        row.Recorder.ApplyMacorCommand(param, value.ToLower());
						    }
					        break;
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Keeps at least one destination and sets the selector label. With none checked it sets
		/// AddToDDRIndex to 0 and returns, because that setter calls back into this method and
		/// relabels. The label is "[Multiple]" for a DDR plus Export, the DDR name with " and Show"
		/// in replay mode, "Add to Export", or "Select Target".
		/// </summary>
		private void ChecksChanged(bool serialize = true)
		{
            if (!IsLoaded) return;

			//fix invalid value
            if(!AnyDestinationIsChecked()) { AddToDDRIndex = 0; return; }

            // Counts targets: a DDR and Export together make 2, which gives the Multiple label.
            if ((AddToDDRIndex != null ? 1 : 0) + (addToShareQueueItem != null && addToShareQueueItem.IsChecked ? 1 : 0) > 1)
			{
                addToPlaylistComboBox.FormatString = "Add to [Multiple]";
			}
			else
			{
                if (AddToDDRIndex != null)
				{
                    // The label is bound instead of set so it follows renames of the DDR column.
                    addToPlaylistComboBox.SetBinding(HierarchicalCombo.FormatStringProperty, new Binding(string.Format("ColumnList[ddr{0}].CustomLongName", AddToDDRIndex.Value + 1)) { Source = _columnListSource, Converter = new Switcher.FormatConverter { FormatString = "Add to {0}" + (InstantReplay ? " and Show" : "")} });
				}
                else if (addToShareQueueItem != null && addToShareQueueItem.IsChecked)
                {
                    addToPlaylistComboBox.FormatString = "Add to Export";
                }
                else
				{
                    addToPlaylistComboBox.FormatString = "Select Target";
				}
			}
            if(serialize) Serialize();
		}

		/// <summary>
		/// Makes the DDR items act as one group. Checking a plain or "and Show" item unchecks every
		/// other DDR item, while the Export item is left alone.
		/// </summary>
		private void MenuItem_Clicked(object sender, RoutedEventArgs e)
		{
            if(sender is MenuItem)
            {
                MenuItem mi = (MenuItem) sender;
                if (mi.IsChecked)
                {
                    var mis = addToDDR.Union(addToDDRShow).ToList();
                    if (mis.Contains(mi))
                    {
                        foreach (MenuItem mcl in mis) if(mcl != mi) mcl.IsChecked = false;
                    }
                }
	        }
		    // Runs after every click, including unchecks, so a click that leaves nothing checked
		    // is turned back into DDR 0.
		    ChecksChanged();
		}

        private void AddClipDurationChanged(object sender, EventArgs e)
        {
            Serialize();
            // The new duration is also sent to the macro recorder so a recorded macro can replay
            // it.
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("replay_clip_duration", AddClipDurationSlider.Seconds);
        }

	    private void AddClipSpeedChanged(object sender, EventArgs e)
	    {
            Serialize();
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("replay_clip_speed", AddClipSpeedSlider.SelectedValue ?? "100");
	    }

		/// <summary>
		/// These attached property accessors store nothing, and the getter returns null.
		/// </summary>
		public static void SetRecordPanel(UIElement element, RecordConfiguration value) { }
		public static RecordConfiguration GetRecordPanel(UIElement element) { return default(RecordConfiguration); }

		/// <summary>
		/// Lets the user pick a row's record folder. An existing folder setting is created first so
		/// the dialog can preselect it, and creation errors are ignored. The popup is kept open
		/// during the modal dialog, since a popup with StaysOpen false closes when focus moves
		/// away.
		/// </summary>
		private void RecordRowBrowseFolderClicked(object sender, EventArgs e)
		{
            RecordRow row = (sender as FrameworkElement).DataContext as RecordRow;
            if (row == null) return;
            var folderBrowser1 = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser1.Description = "Select the directory that you want to use for recording.";
            folderBrowser1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            if (row.Recorder != null && !string.IsNullOrEmpty(row.Folder))
            {
                try
                {
                    if (!Directory.Exists(row.Folder)) Directory.CreateDirectory(row.Folder);
                }
                catch { }
                folderBrowser1.SelectedPath = row.Folder;
            }
            Popup pop = ControlsHelper.FindSpecificParent<Popup>(this);
            // Restored to false after the dialog whatever the result; Cancel leaves the folder
            // unchanged.
            if (pop != null) pop.StaysOpen = true;
            System.Windows.Forms.DialogResult result = folderBrowser1.ShowDialog();
            if (pop != null) pop.StaysOpen = false;
            if (result == System.Windows.Forms.DialogResult.OK) row.Folder = folderBrowser1.SelectedPath;
		}

		private void GainValueChanged(object sender, EventArgs e)
		{
            Serialize();
		}

		/// <summary>
		/// Adds a recorded file to the session's session_recordings list when its folder is not one
		/// of the record directories, compared without regard to case. A path already listed, also
		/// compared without regard to case, is not added twice.
		/// </summary>
		internal static void AddRecordPathToSession(string value)
		{
			string recordFolder = System.IO.Path.GetDirectoryName(value).ToLower();
			// Files inside the standard record directories are not listed, since those directories
			// are already known.
			if (!DirectoryProperties.GetAllRecordDirectories(true).Any(dir => dir.ToLower() == recordFolder))
			{
                XElement elm = SessionHandler.GetSessionHandler().GetXmlElement("session_recordings") ?? new XElement("session_recordings");
			    if (!elm.Elements("file").Any(@file => @file.Attribute("path") != null && @file.Attribute("path").Value.ToLower() == value.ToLower()))
				{
					elm.Add(new XElement("file", new XAttribute("path", value)));
					SessionHandler.GetSessionHandler().SetXmlElement(elm, true);
				}
			}
		}
        
		/// <summary>
		/// Opens the recorder's options dialog next to the clicked element and compares a clone
		/// taken beforehand with the result. On OK it saves and sends each changed option as a
		/// record_setting macro.
		/// </summary>
		private void ShowRecordOptionsClicked(object sender, EventArgs e)
		{
            FrameworkElement elm = sender as FrameworkElement; 
            IRecordRow row = elm.DataContext as IRecordRow;
            if (row == null || row.Recorder == null || !row.Recorder.HasOptions) return;
            DialogModel optsrc = row.Recorder.Options;
            if (optsrc == null) return;
            Popup popup = Components.UI.Controls.ControlsHelper.FindSpecificParent<Popup>(this);
            if(popup != null) popup.StaysOpen = true;
		    Point pt = elm.PointToScreen(new Point(elm.ActualWidth, elm.ActualHeight));
            // The clone keeps the old values, because the dialog edits optsrc in place.
            DialogModel before = optsrc.Clone() as DialogModel;
            row.Recorder.Options = DialogModel.OpenDialog(optsrc, Application.Current.MainWindow, ClickAwayMode.DISMISS_ON_LEAVE, pt);
            // The OK check is read from the original model, not from the one the dialog returned.
            if(optsrc.DialogResult == true)
            {
                Serialize();
                var settings = row.Recorder.GetChangesForMacroRecording(before, row.Recorder.Options);
                if(settings != null)
                {
                    foreach (KeyValuePair<string, string> kvp in settings)
                    {
                        if(!string.IsNullOrEmpty(kvp.Key))
                        {
                            ShortcutEventArgs args = new ShortcutEventArgs();
                            args.ShortcutName = "record_setting";
                            // Uses 1-based row numbers with an options_ prefix so
                            // OnRecordSettingShortcut routes the value back to the recorder.
                            args.SetValue("setting", string.Format("row_{0}_options_{1}", row.Index + 1, kvp.Key));
                            args.SetValue("value", kvp.Value ?? string.Empty);
                            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
                        }
                    }
                }
            }
            // StaysOpen is reset after a 50 ms delay through the dispatcher, so the popup does not
            // close on the click that ended the dialog.
            if (popup != null) Task.Run(() =>
            {
                System.Threading.Thread.Sleep(50);
                Dispatcher.BeginInvoke(new Action(() => popup.StaysOpen = false));
            });
		}

        private DispatcherTimer _updateDrivesTimer;

        /// <summary>
        /// Timer tick that checks the drives of all running recorders. It stops the timer when
        /// nothing is recording. Depending on the drive restriction it raises a critical warning,
        /// stops the recorders on a failing or unready drive, or warns once per drive about space.
        /// </summary>
        private void UpdateDrivesHandler(object sender, EventArgs e)
		{
		    IRecorder[] recorders = AllRecordRows.Where(r => r.Recorder != null && r.Recorder.IsRecording).Select(r => r.Recorder).ToArray();

            // Stopping here also covers recorders that ended on their own without a dashboard
            // stop.
            if (recorders.Length < 1 && _updateDrivesTimer != null)
            {
                lock (_updateDrivesTimer) _updateDrivesTimer.Stop();
                return;
            }
		    // Only local paths with a drive letter count; "E:\Media\cam.mov" contributes "E:",
		    // while UNC and relative paths are skipped.
		    string[] reocording_drives = recorders.Where(x => !string.IsNullOrEmpty(x.RecordPath) && !IoPathUtilities.PathIsUNC(x.RecordPath) && x.RecordPath.Length > 1 && x.RecordPath[1] == ':').Select(x => x.RecordPath.Substring(0, 2)).ToArray();
		    string warningDrive = null;
            DriveRestriction restriction = DriveManager.Singleton.GetDrviesRestriction(reocording_drives, out warningDrive);
		    // Lower-cased so it matches the lower-cased record paths below and the warning
		    // dictionary keys.
		    if(warningDrive != null) warningDrive = warningDrive.ToLower();

            switch(restriction)
            {
                case DriveRestriction.PreFatal:
                    ShowWarning(true,
                        string.Format(Strings.DrivePreFatalMessage, warningDrive),
                        true, PriorityLevel.CRITICAL);
                    break;
                // Each recorder whose path starts with the failing drive is stopped with false,
                // and its position is kept for the message.
                case DriveRestriction.Fatal:
		        case DriveRestriction.NotReady:
                    List<int> recordersToStop = new List<int>();
                    for(int i = 0; i < recorders.Length; i++)
                        if(!string.IsNullOrEmpty(recorders[i].RecordPath) && recorders[i].RecordPath.ToLower().StartsWith(warningDrive))
                        {
                            recordersToStop.Add(i);
                            recorders[i].StopRecording(false);
                        }
                    if (recordersToStop.Count > 0)
                    {
                        // Positions are 1-based within the recording recorders, not row numbers.
                        // For example, recorders 0 and 2 give "1,3".
                        ShowWarning(true, string.Format(restriction == DriveRestriction.NotReady ? Strings.DriveNotReadyMessage : Strings.DriveFatalErrorMessage, warningDrive.ToUpper(), recordersToStop.Aggregate("", (r,v)=> r+(r.Length>0?",":"") + (v+1) )),
                            true, PriorityLevel.CRITICAL);
                    }
                    break;
                // Warns once per drive until the flags are cleared when recording stops.
                case DriveRestriction.Warning:
                    lock (_recordingDrivesWarningSent)
                        if (!_recordingDrivesWarningSent.ContainsKey(warningDrive) || !_recordingDrivesWarningSent[warningDrive])
                        {
                            ShowWarning(true,
                                string.Format(Strings.DriveSpaceWarning, warningDrive),
                                true, PriorityLevel.ALERT);
                            _recordingDrivesWarningSent[warningDrive] = true;
                        }
                    break;
            }
		}

        /// <summary>
        /// Saves after changes to the listed row settings, then echoes the setting as a
        /// record_setting macro in the row_&lt;n&gt;_&lt;name&gt; form that OnRecordSettingShortcut
        /// reads. A canreplay change on an ISO or NDI row is passed on as a ReplayRecordRows change
        /// for bindings.
        /// </summary>
        private void RecordRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string prop = e.PropertyName.ToLower();
            // Gain is not in this list, so gain changes are saved through GainValueChanged
            // instead.
            if (prop == "ischecked" || prop == "sourceindex" || prop == "basename" || prop == "folder" || prop == "agc") Serialize();
            
            RecordRow row = sender as RecordRow;
            if (row == null) return;
            
            object value = null;
            switch (prop)
            {
                case "source":
                    value = !RecordSource.IsEmpty(row.Source) ? row.Source.Name : null;
			        break;
		        case "ischecked":
                    value = row.IsChecked.ToString();
			        break;
		        case "basename":
                    value = row.BaseName;
			        break;
		        case "folder":
                    value = row.Folder;
			        break;
		        case "agc":
                    value = row.AGC.ToString();
			        break;
                case "gain":
			        // Gain goes to the macro in dB, matching the conversion back to a ratio when
			        // replayed.
			        value = AudioUtilities.RatioToDB(row.Gain).ToString();
			        break;
            }

            if (value != null)
			{
				ShortcutEventArgs args = new ShortcutEventArgs();
				args.ShortcutName = "record_setting";
                args.SetValue("setting", string.Format("row_{0}_{1}", row.Index + 1, prop));
                args.SetValue("value", value);
                Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
			}

            // Only ISO and NDI rows make up the replay list, so only their canreplay changes
            // matter.
            if (ISORecordRows.Contains<object>(sender) || NDIRecordRows.Contains<object>(sender))
            {
                if (prop == "canreplay")
                    OnPropertyChanged("ReplayRecordRows");
            }

        }
            
        /// <summary>
        /// Fills in default paths for network recorders that have none. It then builds all rows in
        /// a fixed type order, applies saved settings to each, and publishes the typed row arrays.
        /// Serialize is enabled at the end so saving starts once the rows exist.
        /// </summary>
        private void CreateRecorders()
        {
            int index = 0;
            
            // Output recorders come before input recorders, and both lists are cast and copied
            // into one array first.
            foreach (var recorder in NetworkOutputRecorders.Cast<Net.Output.Recorder>().Concat(NetworkInputRecorders.Cast<Net.Output.Recorder>()).ToArray())
            {
                if (string.IsNullOrEmpty(recorder.Path))
                {
                    // The drive is picked by index modulo the number of managed drives.
                    var driveIndex = index % (DriveManager.Drives.Count);
                    recorder.Path = GenerateRecordFilePath(false, DriveManager.Drives[driveIndex].Drive);
                }
            }

            index = 0;

            // index counts rows across all types and becomes row.Index, while localIndex counts
            // within one type and is the key for saved settings. Row 0 overall is always checked.
            // ISO, MP4, MP3 and GPU rows start at -20 dB gain and NDI rows at 0 dB.
            Action<RecordTypeEnum, int> createRow = (rtype, localIndex) =>
            {
                RecordRow row = new RecordRow(this, rtype, index, localIndex);
                if (index == 0)
                {
                    row.IsAlwaysChecked = true;
                    row.IsChecked = true;
                }
                IRecorder recorder = null;
                switch(rtype)
                {
                    case RecordTypeEnum.ISO:
                        row.Headroom = -20;
                        row.Gain = AudioUtilities.DBToRatio(-20);
                        recorder = new ISORecorder(this, _dataProvider, row);
                        break;
                    case RecordTypeEnum.MP4:
                    case RecordTypeEnum.MP3:
                        row.Headroom = -20;
                        row.Gain = AudioUtilities.DBToRatio(-20);
                        recorder = new TeeRecorder(this, _dataProvider, AudioMixer, row);
                        break;
                    case RecordTypeEnum.GPU:
                        row.Headroom = -20;
                        row.Gain = AudioUtilities.DBToRatio(-20);
                        recorder = new GPURecorder(this, _dataProvider, AudioMixer, row);
                        break;
                    case RecordTypeEnum.NDI:
                        row.Headroom = 0;
                        row.Gain = AudioUtilities.DBToRatio(0);
                        recorder = new NDIRecorder(this, _dataProvider, row);
                        break;
                }
			    if(recorder != null)
			    {
			        recorder.StartedRecording += Recorder_StartedRecording;
                    recorder.StoppedRecording += Recorder_StoppedRecording;
			        recorder.TimecodeUpdated += Recorder_TimecodeUpdated;
			        recorder.PropertyChanged += Recorder_PropertyChanged;
			    }

                row.Recorder = recorder;
                AllRecordRows.Add(row);

                IEnumerable<XObject> xml = null;
                // A saved element matches on type name and local index. For example, <recorder
                // type="MP4" index="0"> applies to the first MP4 row whatever its overall
                // position.
                XElement elm = _recordRowsSerialization == null ? null : _recordRowsSerialization.FirstOrDefault(elm2 => elm2.Attribute("type") != null && elm2.Attribute("index") != null
                    && rtype == (RecordTypeEnum)System.Enum.Parse(typeof(RecordTypeEnum), elm2.Attribute("type").Value) && localIndex == (int)elm2.Attribute("index"));
                if (elm != null)
                {
                    if (elm.Attribute("source_index") != null) row.SourceIndex = (int)elm.Attribute("source_index");
                    if (elm.Attribute("checked") != null) row.IsChecked = (bool)elm.Attribute("checked");
                    // gain2 is what Serialize writes; gain is read only when gain2 is absent.
                    if (elm.Attribute("gain2") != null) row.Gain = (double)(double)elm.Attribute("gain2");
                    else if (elm.Attribute("gain") != null) row.Gain = (double)(double)elm.Attribute("gain");
                    if (elm.Attribute("agc") != null) row.AGC = (bool)elm.Attribute("agc");
                    if (elm.Attribute("folder") != null)
                    {
                        string folder = elm.Attribute("folder").Value;
                        // Puts the session path back in with its original case. For example,
                        // "E:%session%\Clips" with session "D:\Sessions\Show1\" becomes
                        // "E:\Sessions\Show1\Clips".
                        if(!string.IsNullOrEmpty(folder) && folder.Contains("%session%"))
                        {
                            string recordsPath = SessionHandler.GetSessionHandler().GetDirectory();
                            int folderindex = recordsPath.IndexOf(":");
                            if (folderindex >= 0) recordsPath = recordsPath.Remove(0, folderindex + 1);
                            recordsPath = recordsPath.TrimEnd('\\');
                            folder = folder.Replace("%session%", recordsPath);
                        }
                        row.Folder = folder;
                    }
                    if (elm.Attribute("base_name") != null) row.BaseName = elm.Attribute("base_name").Value;

                    XElement optselm = elm.Element("options");
                    if (optselm != null) xml = optselm.Attributes().Cast<XObject>().Concat(optselm.Elements()).ToArray();
                }

                // Set even when null, so a recorder without saved options gets null.
                if(recorder != null) recorder.XML = xml;

                // Rows without a folder are spread over the managed drives by overall index. For
                // example, with 2 drives, rows 0, 2 and 4 use the first and rows 1 and 3 the
                // second. MP3 rows use the audio directories.
                if (string.IsNullOrEmpty(row.Folder))
                {
                    var driveIndex = index % (DriveManager.Drives.Count);
                    row.Folder = GenerateRecordFilePath(row.RecordType == RecordTypeEnum.MP3, DriveManager.Drives[driveIndex].Drive);
                }

                // Attached last, so restoring saved values neither re-saves nor sends them to the
                // macro recorder.
                row.PropertyChanged += RecordRowPropertyChanged;  
                
                index++;
            };

		    // Rows from an earlier call are dropped, though their recorders keep the handlers
		    // already attached.
		    AllRecordRows.Clear();
            
            // This order fixes each row's Index and which row is always checked: the first ISO row
            // when there is one, otherwise the first MP4 row, and so on.
            for (int i = 0; i < NumberOfISORecordings; i++) createRow(RecordTypeEnum.ISO, i);
            for (int i = 0; i < NumberOfMP4Recordings; i++) createRow(RecordTypeEnum.MP4, i);
            for (int i = 0; i < NumberOfGPURecordings; i++) createRow(RecordTypeEnum.GPU, i);
            for (int i = 0; i < NumberOfMP3Recordings; i++) createRow(RecordTypeEnum.MP3, i);
            for (int i = 0; i < NumberOfNDIRecordings; i++) createRow(RecordTypeEnum.NDI, i);

		    ISORecordRows = AllRecordRows.Where(r => r.RecordType == RecordTypeEnum.ISO).ToArray();
		    MP4RecordRows = AllRecordRows.Where(r => r.RecordType == RecordTypeEnum.MP4).ToArray();
		    MP3RecordRows = AllRecordRows.Where(r => r.RecordType == RecordTypeEnum.MP3).ToArray();
		    GPURecordRows = AllRecordRows.Where(r => r.RecordType == RecordTypeEnum.GPU).ToArray();
		    NDIRecordRows = AllRecordRows.Where(r => r.RecordType == RecordTypeEnum.NDI).ToArray();
		    // Replay rows are the ISO rows followed by the NDI rows, the order every replay index
		    // refers to.
		    ReplayRecordRows = ISORecordRows.Concat(NDIRecordRows).ToArray();

            OnPropertyChanged("ISORecordRows");
            OnPropertyChanged("MP4RecordRows");
            OnPropertyChanged("MP3RecordRows");
            OnPropertyChanged("GPURecordRows");
            OnPropertyChanged("NDIRecordRows");
            OnPropertyChanged("ReplayRecordRows");

		    // From here on, non-forced Serialize calls write the session.
		    _can_serialize = true;
		}

	    /// <summary>
	    /// Ensures a checked row, forcing the first ISO row if none is checked. It pushes the
	    /// checked ISO rows' setup into the shared output record configuration, starts every
	    /// checked recordable row, resets the panel timecode and updates the recording state.
	    /// </summary>
	    public void StartDashboardRecording()
		{
			if (!AllRecordRows.Any(x => x.IsChecked)) ISORecordRows[0].IsChecked = true;
            if (!AllRecordRows.Any(x => x.IsChecked)) return;
		    if (ISORecordRows != null)
		    {
                if (ISORecordRows.Any(x => x.IsChecked && x.Recorder != null && x.Source != null && x.Source.CanRecord))
                {
                    DateTime start = DateTime.Now;
                    Net_Out.record.Builder recordConfig = Net_Out.record.CreateBuilder();
                    // Busy loop on the calling thread: it syncs when needed, reapplies each
                    // checked ISO row's setup, and ends when a change has been synced or after 4
                    // seconds.
                    using (var state = new StateDataNonblocking<Net_Out.record.Builder>("Network.Output.Record.configuration", recordConfig))
                        while (true)
                        {
                            if (state.SyncNeeded()) state.Sync();
                            foreach (var row in ISORecordRows)
                            {
                                if (row.IsChecked && row.Recorder != null && row.Source != null && row.Source.CanRecord) ((ISORecorder) row.Recorder).SetupRecording(recordConfig);
                            }
                            if (state.ChangedAndSync()) break;
                            if((DateTime.Now - start).TotalSeconds >= 4) break;
                        }
                }
		    }

            // CONTROL rows and rows whose source cannot record are skipped, even when checked.
            foreach(var row in AllRecordRows.Where(row => row.IsChecked && row.Recorder != null && row.RecordType != RecordTypeEnum.CONTROL && row.Source != null && row.Source.CanRecord).ToArray()) row.Recorder.StartRecording();
		    RecordTimeCode = 0;
            UpdateIsRecording();
		}
        
		/// <summary>
		/// Stops every row's recorder. Then, once at a time, a background task clears the enabled
		/// flag of each recorder in the shared output record configuration and retries for up to 4
		/// seconds. Afterwards it updates the recording state on the UI thread and empties the
		/// file-exists cache.
		/// </summary>
		public void StopDashboardRecording()
		{
            foreach (var row in AllRecordRows.Where(x=>x.Recorder != null).ToArray()) row.Recorder.StopRecording(false);
            lock (_stop_output_recording_lock)
            {
                // A stop during a running stop task does not start another; the flag is cleared
                // when the task finishes.
                if(!_stop_output_recording)
                {
                    _stop_output_recording = true;
                    Task send_stop_for_outputs = new Task(() =>
                    {
                        DateTime start = DateTime.Now;
                        Net_Out.record.Builder recordConfig = Net_Out.record.CreateBuilder();
                        using (var state = new StateDataNonblocking<Net_Out.record.Builder>("Network.Output.Record.configuration", recordConfig))
                            while (true)
                            {
                                if (state.SyncNeeded()) state.Sync();
                                for(int i = 0; i < recordConfig.RecordersList.Count; i++)
                                {
                                    Net_Out.record.Types.recorder_type recorder_sett = recordConfig.GetRecorders(i);
                                    if (recorder_sett.Enabled)
                                    {
                                        Net_Out.record.Types.recorder_type.Builder recorder_sett_builder = recorder_sett.ToBuilder();
                                        recorder_sett_builder.Enabled = false;
                                        recordConfig.SetRecorders(i, recorder_sett_builder.Build());
                                    }
                                }
                                if (state.ChangedAndSync()) break;
                                if((DateTime.Now - start).TotalSeconds >= 4) break;
                            }

                        lock (_stop_output_recording_lock) _stop_output_recording = false;
                        NetUtilities.InvokeIfNecessary(UpdateIsRecording);
                    });
                    send_stop_for_outputs.Start();
                }
            }
            UpdateIsRecording();
            lock(_fileExistsDic)
            _fileExistsDic.Clear();
        }

        /// <summary>
        /// Per recording row, at most every 50 ms, it checks whether the oldest pending chop-out
        /// has been reached and turns it into a clip through AddChop. It then publishes the panel
        /// timecode and frame rate from the longest-running checked row, and writes the angle info
        /// once the recorder is past 0.5 s.
        /// </summary>
        private void Recorder_TimecodeUpdated(object sender, EventArgs e)
        {
            IRecorder recorder = sender as IRecorder;
            if (recorder == null || !recorder.IsRecording) return;
            RecordRow replayItem = recorder.Row as RecordRow;
            if (replayItem != null)
            {
                if((DateTime.Now - replayItem.ChopState.lastTimecodeUpdate).TotalMilliseconds >= 50)
                {
                    try
                    {
                        bool doChop;
                        double chopIn = 0;
                        bool replay = false;
                        double? chopOut = null;
                        lock (replayItem.ChopState.chopOuts)
                        {
                            // With chopOuts [9, 20] and a recorded time of 9.03, the clip runs
                            // from chopIn to 9, and 20 stays pending.
                            doChop = replayItem.ChopState.chopOuts != null && replayItem.ChopState.chopOuts.Count > 0 && recorder.RecordedTimecode >= replayItem.ChopState.chopOuts[0];
                            if (doChop)
                            {
                                chopIn = replayItem.ChopState.chopIn;
                                chopOut = replayItem.ChopState.chopOuts[0];
                                replayItem.ChopState.chopOuts.RemoveAt(0);
                            }
                        }
                        // The replay flag is read after the lock, from the state Chop last set.
                        replay = replayItem.ChopState.replay;
                        if (doChop)
                        {
                            // ChopState.Reset runs before AddChop is queued, so AddChop reads the
                            // row's chop state after the reset.
                            replayItem.ChopState.Reset();
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                //fix invalid value
                                if (!AnyDestinationIsChecked()) AddToDDRIndex = 0;
                            });
                            NetUtilities.InvokeIfNecessary(() => AddChop(replayItem, recorder.RecordPath, chopIn, chopOut, replay));
                        }
                    }
                    finally
                    {
                        // Stamped even after an exception, so the throttle keeps working.
                        replayItem.ChopState.lastTimecodeUpdate = DateTime.Now;
                    }
                }
            }

		    // Sorted by timecode in ascending order, so the last row is the one that has recorded
		    // longest.
		    var activeRows = AllRecordRows.Where(r => r.Recorder != null && r.Recorder.IsRecording && r.IsChecked).ToList().OrderBy(r => r.Recorder.Timecode);
            double framerate = AllRecordRows.Count > 0 && AllRecordRows[0].Recorder != null? AllRecordRows[0].Recorder.Framerate : 0;
		    double timecode = 0;
            if (activeRows.Count() > 0)
		    {
                var longestRow = activeRows.Last();
                if (framerate == 0) framerate = longestRow.Recorder.Framerate;
                timecode = longestRow.Recorder.Timecode;
            }
		    NetUtilities.BeginInvokeIfNecessary(() =>
		    {
                Framerate = framerate;
                RecordTimeCode = timecode;
            });

            // A sender with no RecordRow passes null, which CreateAngles ignores.
            if (recorder.IsRecording && recorder.Timecode > 0.5) CreateAngles(replayItem);
        }

        /// <summary>
        /// Rows waiting for their angle list to be written; a single background worker drains it.
        /// </summary>
        private List<RecordRow> _angle_list = new List<RecordRow>();

        private Object _creatingAnglesInfoLock = new Object();
        private bool _creatingAnglesInfo;
        /// <summary>
        /// Writes, next to a row's recording, an XML list of all checked rows with a record path:
        /// their index, file name and title. At most every 500 ms it compares the checked rows'
        /// paths with the cached ones and forces a rewrite when they differ. Without force it skips
        /// rows already written, rows with no other checked row, and rows with no path or source.
        /// </summary>
        private void CreateAngles(RecordRow angle_row, bool force = false)
        {
            if (angle_row == null || angle_row.Recorder == null || !(angle_row.Recorder is IAnglesSupporter)) return;
            // The worker uses the snapshot taken by the call that started it, so rows queued while
            // it runs are written with that earlier list.
            var angleRows = ((IEnumerable<RecordRow>)AllRecordRows ?? new RecordRow[0]).Where(r => r.Recorder != null && r.IsChecked).ToArray();
            lock (_creatingAnglesInfoLock)
            {
                if ((DateTime.Now - _last_angle_check).TotalMilliseconds > 500)
                {
                    bool check = false;
                    if (_angle_paths == null || _angle_paths.Length != angleRows.Length) check = true;
                    else
                    {
                        for (int i = 0; i < _angle_paths.Length; i++)
                        {
                            if (angleRows[i] != null && angleRows[i].Recorder != null && _angle_paths[i] != angleRows[i].Recorder.RecordPath)
                            {
                                check = true;
                                break;
                            }
                        }
                    }
                    if (check)
                    {
                        _angle_paths = angleRows.Select(x => x == null || x.Recorder == null ? string.Empty : x.Recorder.RecordPath).ToArray();
                        force = true;
                    }
                    _last_angle_check = DateTime.Now;
                }
            }
            if(!force && ((IAnglesSupporter)angle_row.Recorder).InfoCreated) return;
            if(angleRows.Where(x=>x != angle_row).Count() <= 0
                || string.IsNullOrEmpty(angle_row.Recorder.RecordPath)
                || angle_row.Source == null) return;
            lock (_creatingAnglesInfoLock)
            {
                if(!_angle_list.Contains(angle_row)) _angle_list.Add(angle_row);

                // If a worker is already running, the row just queued is picked up by that worker.
                if (_creatingAnglesInfo) return;
                _creatingAnglesInfo = true;
            }
            Task.Run(() =>
            {
                while (true)
                {
                    RecordRow row_to_upd = null;
                    lock (_creatingAnglesInfoLock)
                    {
                        if (_angle_list.Count > 0)
                        {
                            row_to_upd = _angle_list[0];
                            _angle_list.RemoveAt(0);
                        }
                        // The empty check and the flag reset happen under the same lock as
                        // queuing. A row added at the same moment is either taken by this worker
                        // or starts a new one.
                        if (row_to_upd == null) 
                        {
                             _creatingAnglesInfo = false;
                             break;
                        }
                    }
                    // A file not yet on disk is skipped without re-queuing; InfoCreated stays
                    // false, so a later timecode update tries again.
                    if (File.Exists(row_to_upd.Recorder.RecordPath))
                    {
                        XElement angles = new XElement("angles",
                                    angleRows.Where(x => !string.IsNullOrEmpty(x.Recorder.RecordPath)).Select(x =>
                                    new XElement("angle",
                                        new XAttribute("index", AllRecordRows.IndexOf(x)),
                                        new XAttribute("filename", x.Recorder.RecordPath),
                                        new XAttribute("title", string.IsNullOrEmpty(x.BaseName) ? x.Source.Title : x.BaseName
                                    ))));
                        string rpath = row_to_upd.Recorder.RecordPath;
                        DateTime st = DateTime.Now;
                        try
                        {
                            bool sbek = false;
                            // The named stream is tried only on local NTFS drives; UNC and network
                            // paths go straight to the side file.
                            if (!IoPathUtilities.PathIsUNC(rpath)
                                && new DriveInfo(rpath).DriveType != DriveType.Network
                                && IoPathUtilities.DriveIsNTFS(rpath, true))
                            {
                                // The "path:name" form opens a named NTFS stream, keeping the list
                                // attached to the recording itself; FileMode.Create replaces any
                                // earlier list.
                                using (FileStream strm = API.NativeMethods.CreateFileStream(rpath + ":WELLEDEX_RecordedAngles", FileAccess.Write, FileMode.Create, FileShare.None))
                                {
                                    byte[] bts = Encoding.UTF8.GetBytes(angles.ToString());
                                    strm.Write(bts, 0, bts.Length);
                                    sbek = true;
                                }
                            }
                            // Side file fallback, for example "cam1.mov.Angles" beside "cam1.mov".
                            if(!sbek)
                            {
                                using(FileStream strm = API.NativeMethods.CreateFileStream(rpath + ".Angles", FileAccess.Write, FileMode.Create, FileShare.None))
                                {
                                    byte[] bts = Encoding.UTF8.GetBytes(angles.ToString());
                                    strm.Write(bts, 0, bts.Length);
                                    sbek = true;
                                }
                            }
                            ((IAnglesSupporter)row_to_upd.Recorder).InfoCreated = sbek;
                        }
                        catch
                        {
                            ((IAnglesSupporter)row_to_upd.Recorder).InfoCreated = true;
                        }
                        finally
                        {
                            // A write that took over 200 ms is marked done whatever its outcome,
                            // so slow drives are not retried without force.
                            if ((DateTime.Now - st).TotalMilliseconds > 200)
                                ((IAnglesSupporter)row_to_upd.Recorder).InfoCreated = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The record paths of the checked rows at the last check, compared every 500 ms to detect
        /// changes.
        /// </summary>
        string[] _angle_paths;
        DateTime _last_angle_check = DateTime.MinValue;

        /// <summary>
        /// Any recorder's new path forces a rewrite for every recording row, so each row's list
        /// names the current files.
        /// </summary>
        private void Recorder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "RecordPath")
            {
                foreach (RecordRow row in AllRecordRows)
                {
                    if (row.Recorder != null && row.Recorder.IsRecording)
                        CreateAngles(row, true);
                }
            }
        }

        /// <summary>
        /// Writes the angle list at once, without waiting for the first timecode past 0.5 s.
        /// </summary>
        private void Recorder_StartedRecording(object sender, EventArgs e)
        {
            UpdateIsRecording();
            if (sender is IRecorder) CreateAngles((sender as IRecorder).Row as RecordRow, true);
        }

        /// <summary>
        /// Tells the target DDR that the file is finished, then resets the row's chop state,
        /// updates the recording state and forces a final angle list write.
        /// </summary>
        private void Recorder_StoppedRecording(object sender, EventArgs e)
        {
            IRecorder ireco = sender as IRecorder;
            if (ireco == null) return;

            // Add to DDR Target
            int? addToDDRIndex = null;
            // The target is read through InvokeIfNecessary because it comes from menu item check
            // marks.
            NetUtilities.InvokeIfNecessary(() => addToDDRIndex = AddToDDRIndex);
            if (addToDDRIndex != null)
            {
                string reqName = "ddr" + (addToDDRIndex.Value + 1);
                var args = new ShortcutEventArgs();
                args.ShortcutName = reqName + "_add_to_playlist_finished";
                args.SetValue("filename", ireco.RecordPath);
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(args.ShortcutName, args);
            }

            RecordRow uc = ireco.Row as RecordRow;
            if (uc == null) return;
            uc.ChopState.Reset();

            UpdateIsRecording();

            CreateAngles(uc, true);
        }
    }
}
