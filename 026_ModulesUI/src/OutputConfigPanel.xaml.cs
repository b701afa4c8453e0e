/*
 * Builds and drives a WPF panel that routes video and audio sources to mix outputs, streaming
 * encoders, displays and case displays. Settings read once at type load decide how many rows of
 * each kind exist. Assigning AudioOutputMgr runs InitRows, which builds the source list and the
 * rows, restores saved state from the session and pushes every row's configuration inside one
 * batch. Row Changed events, shortcut handlers, color-source events and switcher refresh events
 * then funnel into UpdateVideoSource, UpdateAudioSource and ConfigureHardwareOutput, which send
 * XML commands or write the shared switcher record. Serialize saves row state back to the session,
 * and output XML goes either straight out or into the static batch dictionary opened by
 * BeginConfigOutputBatch.
 */
using Components.UI.Config;
using Components.UI.Controls;

using Components.UI.DDR;
using Components.UI.IsoMonitors;
using Components.UI.Record;
using Components.UI.Services.Helpers;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Entities;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Meters;
using Components.UI.Switcher.Processing;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Modules.UI.Audio;
using Framework.UI.Video;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video.HardwareCodecs.Switcher;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;
using Framework.UI;
using System.Windows.Threading;
using Components.UI.AudioMixer;
using Components.UI.Switcher.Meters.FrameBuffer;
using Components.UI.Switcher.Meters.MediaPlayer;
using Framework.UI.Localization;
using System.Text.RegularExpressions;
using Output = Framework.UI.Video.Network.Output.Output;

namespace Modules.UI
{
    /// <summary>
    /// Interaction logic for OutputConfigPanel.xaml
    /// </summary>
	public partial class OutputConfigPanel : UserControl, Components.UI.Services.Interfaces.Entities.IOutputConfigPanel
	{
        /// <summary>
        /// Display counts are read once, when the type is first used; an empty or missing setting
        /// gives 0, which suppresses the matching block of rows in InitRows.
        /// </summary>
        public static int NumberOfDisplays = string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_displays")) ? 0 : int.Parse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_displays"));
        public static int NumberOfCaseDisplays = string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_case_displays")) ? 0 : int.Parse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_case_displays"));
        public static int NumStandardOutputs = Components.UI.VideoControls.Interfaces.Constants.NumStandardOutputs;
        public static int NumberOfHdmiOutputs = Components.UI.VideoControls.Interfaces.Constants.NumStandardHdmiOutputs;
        /// <summary>
        /// 1 when the setting is "true" in any letter case, else 0; it is added to the configured
        /// encoder count on the next line.
        /// </summary>
        public static int ExtraConfigurableEncoders = string.Equals(FrameWork.Versions.CLR.Access.Setting("/streaming/add_an_extra_configurable_encoder"), "true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        /// <summary>
        /// Number of streaming rows, capped at MaxNumberOfStreamings; for example the extra-encoder
        /// flag set and num_configurable_encoders "3" give Math.Min(2, 1 + 3) = 2.
        /// </summary>
        public static int NumberOfStreamings = Math.Min(MaxNumberOfStreamings, ExtraConfigurableEncoders + (string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/streaming/num_configurable_encoders")) ? 0 : int.Parse(FrameWork.Versions.CLR.Access.Setting("/streaming/num_configurable_encoders"))));
        public static bool HDMIOnly = string.Equals(FrameWork.Versions.CLR.Access.Setting("/hardware/hdmi_only"), "true", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Defaults to true when the setting is absent; only an explicit value other than "true"
        /// turns it off.
        /// </summary>
        public static bool SupportsInterlacedSD = FrameWork.Versions.CLR.Access.Setting("/hardware/supports_interlaced_sd") == null || FrameWork.Versions.CLR.Access.Setting("/hardware/supports_interlaced_sd").Equals("true", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Compared case-sensitively, unlike HDMIOnly; an HDMI-only unit also counts as SDI-only
        /// here.
        /// </summary>
        public static bool SDIOnly = string.Equals(FrameWork.Versions.CLR.Access.Setting("/hardware/sdi_only"), "true") || HDMIOnly;
        public static readonly bool IsHLC = FrameWork.Versions.CLR.Access.ProductType() == ProductType.HLC;
        public static int NumberOfNetworkOutputs = Components.UI.VideoControls.Interfaces.Constants.NumberOfNetworkOutputs;
        public static bool IsVMC1 = FrameWork.Versions.CLR.Access.ProductType() == ProductType.VMC1;
        /// <summary>
        /// Genlock and failsafe support both also require OutputHardwareExists, which is evaluated
        /// from settings at this point.
        /// </summary>
        public static bool SupportsGenlock = string.Equals(FrameWork.Versions.CLR.Access.Setting("/output_hw/genlock"), "true") && OutputHardwareExists;
        public static bool SupportsFailsafe = string.Equals(FrameWork.Versions.CLR.Access.Setting("/output_hw/fail_safe"), "true") && OutputHardwareExists;
        /// <summary>
        /// Any vertical resolution above 576 lines counts as HD.
        /// </summary>
        public static bool IsSwitcherHD = SwitcherProperties.YRes > 576;
        /// <summary>
        /// Built once from the machine name at type load.
        /// </summary>
        public static string NewtworkAddress = "http://" + NetworkUtilities.GetComputerName() + ":49480/TCXD.mpg";

        /// <summary>
        /// A change of this value recomputes ShowGenlockDesyncWarning through
        /// UpdateShowGenlockDesyncWarning.
        /// </summary>
        public static readonly DependencyProperty IsGenlockFrameLockedProperty =
            DependencyProperty.Register("IsGenlockFrameLocked", typeof(bool), typeof(OutputConfigPanel),
             new PropertyMetadata(false, UpdateShowGenlockDesyncWarning));

        public static readonly DependencyProperty ShowGenlockDesyncWarningProperty =
            DependencyProperty.Register("ShowGenlockDesyncWarning", typeof(bool), typeof(OutputConfigPanel),
             new PropertyMetadata(false));

        public static readonly DependencyProperty PanelDisplayNameProperty =
           DependencyProperty.Register("PanelDisplayName", typeof(string),
           typeof(OutputConfigPanel), new UIPropertyMetadata("Program"));

        public static readonly DependencyProperty ProgramOutputIndexProperty =
           DependencyProperty.Register("ProgramOutputIndex", typeof(int?),
           typeof(OutputConfigPanel), new PropertyMetadata(0));

        public static readonly DependencyProperty PreviewOutputIndexProperty =
           DependencyProperty.Register("PreviewOutputIndex", typeof(int?),
           typeof(OutputConfigPanel));

        /// <summary>
        /// UIRows keeps the Empty separator rows for the view, while Rows holds only the real rows.
        /// </summary>
        public static readonly DependencyProperty UIRowsProperty =
           DependencyProperty.Register("UIRows", typeof(Modules.UI.OutputConfig.OutputConfigRow[]),
           typeof(OutputConfigPanel));

        public static readonly string INPUT_MENU_HEADER = Framework.UI.Localization.Strings.Inputs;
        public static readonly string MEDIA_MENU_HEADER = Framework.UI.Localization.Strings.OutputConfigPanel_MediaPlayers;
        public static readonly string FRAME_BUFFER_MENU_HEADER = Framework.UI.Localization.Strings.OutputConfigPanel_FrameBuffers;
        public static readonly string VIRTUAL_INPUT_MENU_HEADER = Framework.UI.Localization.Strings.OutputConfigPanel_MixEffects;
        public static readonly string CUSTOM_IMAGE_MENU_HEADER = Framework.UI.Localization.Strings.CustomImage;
        public static readonly string AUXOUT_SELECT_SHORTCUT = "auxout_select";
        public static readonly string AUXOUT_SELECT_INPUT_NAME_SHORTCUT = "auxout_select_named_input";
        public static readonly string SOURCE_INDEX_ATTRIBUTE = "source_index";
        public static readonly string SESSION_TAG = "aux_output_config";
        /// <summary>
        /// Switcher source string for program out; ConfigureOutput marks a row IsProgram when its
        /// source resolves to this value.
        /// </summary>
        public static readonly string PROGRAM_OUTPUT_STRING = "output";
        /// <summary>
        /// Hardware connection and failsafe commands go to this endpoint, while mix output XML goes
        /// to "switcher:command" through SendXML.
        /// </summary>
        public static readonly string OUTPUT_COMMAND_SERVER = "hd_output:command";
        /// <summary>
        /// Resource keys for the streaming row titles, indexed by StreamingIndex, so there is one
        /// entry per allowed stream up to MaxNumberOfStreamings.
        /// </summary>
        public static readonly string[] StreamingAudioNames =
        {
            "stream_main", "stream_aux"
        };
	    /// <summary>
	    /// Guards the lazy creation of the shared switcher record in GetSwitcherRecord.
	    /// </summary>
	    private static object _switcherRecordLock = new object();

        /// <summary>
        /// Guards _bachConfigRows, which is static and therefore shared by every panel instance.
        /// </summary>
        private static object _batchConfigLock = new object();

        public event EventHandler RequestClose;
        public event EventHandler<OutputSourceChangedEventArgs> OutputSourceChanged;
        public event EventHandler<OutputAudioSourceEventArgs> OutputAudioSourceChanged;

        /// <summary>
        /// Rebuilt by CreateSourcesList; _followSourceIndecies holds positions in this list, and
        /// GetVideoSource searches it for fallbacks and color sources.
        /// </summary>
        private readonly ObservableCollection<Source> m_sourceList = new ObservableCollection<Source>();
        /// <summary>
        /// Grows on demand through SetAudioInputName and is handed to every row as AudioInputNames.
        /// </summary>
        private ObservableCollection<string> m_AudioInputNames = new ObservableCollection<string>();
        private IEnumerable<ConnectionFormat> _formats;
        private IEnumerable<string> _signalTypes;
        /// <summary>
        /// One slot per network output; a value of 0 means that output has no follow entry, which
        /// works because position 0 of m_sourceList is always the M/E Preview bus.
        /// </summary>
        private int[] _followSourceIndecies;
        /// <summary>
        /// Created only when streaming rows exist; it refreshes their VU meters.
        /// </summary>
        private DispatcherTimer _vutimer;
        private IConfiguresAudioOutputs _audioOutputMgr;
        private IsoMonitorLayout _caseDisplayIso = null;
        private static Framework.UI.Video.HardwareCodecs.Switcher.Record _switcherRecord;
        private bool m_Loaded = false;
        private bool _switcherLoaded;
        /// <summary>
        /// Non-null only between BeginConfigOutputBatch and EndConfigOutputBatch; keyed by output
        /// number, so a later configuration for the same output replaces the earlier one.
        /// </summary>
        private static Dictionary<int, XElement> _bachConfigRows;
        public const int MaxNumberOfStreamings = 2;

        public enum OutputTabType
        {
            Ptz,
            Outputs,
            Genlock,
        }

        /// <summary>
        /// A missing or empty setting counts as present hardware; bool.TryParse sets its out value
        /// to false when parsing fails, so an unparsable value reads as false.
        /// </summary>
        public static bool OutputHardwareExists
        {
            get
            {
                string hwExists = FrameWork.Versions.CLR.Access.Setting("/output_hw/is_enabled");
                if (string.IsNullOrEmpty(hwExists))
                    return true;

                bool tmp = true;
                bool.TryParse(hwExists, out tmp);

				return tmp;
            }
        }

        /// <summary>
        /// Setting the layout forwards it to each case display row and re-runs UpdateVideoSource on
        /// those rows, so the new layout receives the current source at once.
        /// </summary>
        public IsoMonitorLayout CaseDisplayIso
        {
            get { return _caseDisplayIso; }
            set
            {
                _caseDisplayIso = value;
                if (Rows != null)
                {
                    foreach (var row in Rows.Where(x => x.CaseDisplayIndex.HasValue).ToArray())
                    {
                        row.CaseDisplayIso = value;
                        UpdateVideoSource(row);
                    }
                }
            }
        }

        public TeeManager TeeManager { get; set; }

        /// <summary>
        /// Takes the first row whose OutputIndex matches and resolves its source through any follow
        /// selection; when no row matches, GetVideoSource returns null.
        /// </summary>
        public Source GetOutputSource(int index)
        {
                var row = Rows.FirstOrDefault(x => x.OutputIndex == index);
                return GetVideoSource(row);
        }

        public string PanelDisplayName
        {
            get { return (string)GetValue(PanelDisplayNameProperty); }
            set { SetValue(PanelDisplayNameProperty, value); }
        }

        /// <summary>
        /// A null assignment is ignored. Each non-null assignment rebuilds all rows through
        /// InitRows, so NetoutOutputClones must be set beforehand because InitRows reads its Count.
        /// </summary>
        public IConfiguresAudioOutputs AudioOutputMgr
        {
            get { return _audioOutputMgr; }
            set
            {
                if (value == null)
                    return;
                _audioOutputMgr = value;
                InitRows();
            }
        }

        public List<Output> NetoutOutputClones { get; set; }

        public bool IsGenlockFrameLocked
        {
            get { return (bool)GetValue(IsGenlockFrameLockedProperty); }
            set { SetValue(IsGenlockFrameLockedProperty, value); }
        }

        public bool ShowGenlockDesyncWarning
        {
            get { return (bool)GetValue(ShowGenlockDesyncWarningProperty); }
            set { SetValue(ShowGenlockDesyncWarningProperty, value); }
        }

        /// <summary>
        /// True only for the exact, case-sensitive setting value "true".
        /// </summary>
        public bool Feature_HasPTZ
        {
            get { return string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/ptz"), "true") == 0; }
        }

        /// <summary>
        /// Pads the list with default names up to the index, so any index can be set; e.g. index 2
        /// on an empty list adds "Audio 1", "Audio 2" and "Audio 3", then replaces the third with
        /// newName.
        /// </summary>
        public void SetAudioInputName(int index, string newName)
        {
            while (m_AudioInputNames.Count <= index)
                m_AudioInputNames.Add("Audio " + (m_AudioInputNames.Count + 1));
            m_AudioInputNames[index] = newName;
        }

        /// <summary>
        /// ChangeType is a flag set, so one event can trigger several updates; video source or
        /// signal type changes re-run the full source update. The row state is saved to the session
        /// after every change.
        /// </summary>
        private void RowChanged(object sender, Modules.UI.OutputConfig.OutputConfigRow.ChangeEventArgs e)
        {
            var row = sender as Modules.UI.OutputConfig.OutputConfigRow;
            if ((e.ChangeType & Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.VideoSource) == Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.VideoSource ||
                (e.ChangeType & Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.SignalType) == Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.SignalType)
                UpdateVideoSource(row);

            if ((e.ChangeType & Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.ConnectionType) == Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.ConnectionType)
                ConfigureHardwareOutput(row);

            if ((e.ChangeType & Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.AudioSource) == Modules.UI.OutputConfig.OutputConfigRow.OutputConfigChangeType.AudioSource)
                UpdateAudioSource(row);

			Serialize();
        }

        public int? ProgramOutputIndex{
            get { return (int?)GetValue(ProgramOutputIndexProperty); }
            set { SetValue(ProgramOutputIndexProperty, value); }
        }

        public int? PreviewOutputIndex{
            get { return (int?)GetValue(PreviewOutputIndexProperty); }
            set { SetValue(PreviewOutputIndexProperty, value); }
        }

        /// <summary>
        /// Real rows only, in creation order; shortcut handlers index this array by position, and
        /// Deserialize matches saved rows to it by position.
        /// </summary>
        public Modules.UI.OutputConfig.OutputConfigRow[] Rows { get; private set; }

        public Modules.UI.OutputConfig.OutputConfigRow[] UIRows
        {
            get { return (Modules.UI.OutputConfig.OutputConfigRow[])GetValue(UIRowsProperty); }
            set { SetValue(UIRowsProperty, value); }
        }

        /// <summary>
        /// Builds sources, formats and rows in the order mix outputs, streams, displays and case
        /// displays, then loads saved state, syncs streams to the record and pushes every row's
        /// configuration in one batch.
        /// </summary>
        private void InitRows()
        {
            CreateSourcesList();

			// Target sample-rate strings for filtering formats. Progressive formats must match the
			// rounded-up frame rate; interlaced formats match that same value when the session is
			// interlaced, or half of it otherwise. E.g. a progressive 29.97 fps session gives "30"
			// and "15".
			string sampleratep = Math.Ceiling(SwitcherProperties.Framerate).ToString();
			string sampleratei = SwitcherProperties.Interlaced ? sampleratep : Math.Ceiling((SwitcherProperties.Framerate / 2.0)).ToString();
            _formats =
                Components.UI.Services.Helpers.SourceHelper.GetConnectionAllFormats(SwitcherProperties.PAL)
                    .Where(
                        x =>
                            string.Equals(x.m_sample_rate, x.m_isInterlaced ? sampleratei : sampleratep));

            // Keeps one format per combination of signal type, sample rate and connection type,
            // then reduces these to the distinct signal type names in first-seen order, which are
            // passed to every row.
            var firstOfEachSignalType =
                _formats.GroupBy(
                    x =>
                        string.Format("{0}{1}:{2}", x.m_signal_type, x.m_sample_rate,
                            x.m_connection_type)).Select(x => x.First());

            _signalTypes =
                firstOfEachSignalType.GroupBy(x => x.m_signal_type).Select(
                    x => x.Key).ToArray();

            // One row per network output; the last NumberOfHdmiOutputs of them are the HDMI
            // outputs.
            IEnumerable<int> streamIndices = Enumerable.Range(0, NumberOfNetworkOutputs);

            int rowIndex = 0;
            var rows = streamIndices.Select(index =>
            {
                // E.g. 4 network outputs and 1 HDMI output give hardwareStart 3, so index 3 gets
                // hdmiIndex 0 and indices 0 to 2 get null.
                var hardwareStart = NumberOfNetworkOutputs - NumberOfHdmiOutputs;
                int? hdmiIndex = index >= hardwareStart && index < hardwareStart + NumberOfHdmiOutputs
                    ? (index - hardwareStart)
                    : (int?)null;

                Output cl  = index < NetoutOutputClones.Count() ? NetoutOutputClones[index] : null;
                // rowIndex increments only for real rows and never for Empty separators, so it
                // equals the row's position in Rows. Indices at or above NumStandardOutputs pass
                // NumStandardOutputs + hdmiIndex, which stays null for non-HDMI rows because int?
                // arithmetic with null yields null; e.g. with 2 standard outputs, index 3 with
                // hdmiIndex 0 passes 2. Only index 0 passes true after the clone.
                return new Modules.UI.OutputConfig.OutputConfigRow(rowIndex++, m_sourceList, _followSourceIndecies, _formats, _signalTypes, AudioOutputMgr, cl, index == 0,
                    index >= NumStandardOutputs ? NumStandardOutputs + hdmiIndex : index, index, index, hdmiIndex)
                {
                    HasVideo = true,
                    HasAudio = true,
                    HasSignalType = true,
                    HasConnectionType = index < NumStandardOutputs,
                    HDMIIndex = hdmiIndex,
                    RowTitle = (NetoutOutputClones != null && index < NetoutOutputClones.Count && !string.IsNullOrEmpty(NetoutOutputClones[index].Label)) ? NetoutOutputClones[index].Label : String.Format("{0} {1}", Framework.UI.Localization.LocalizedString.GetStringResource("MixAllCaps"), index + 1),
                    AudioInputNames = m_AudioInputNames,
                };
            }).ToList();

            // Each streaming row is preceded by an Empty separator, which appears only in UIRows.
            for (var streamRowsIndex = 0; streamRowsIndex < NumberOfStreamings; streamRowsIndex++)
            {
                rows.Add(Modules.UI.OutputConfig.OutputConfigRow.Empty);
				var row = new Modules.UI.OutputConfig.OutputConfigRow(rowIndex++, m_sourceList, _followSourceIndecies, _formats, _signalTypes, AudioOutputMgr, null, false)
				{
					HasVideo = true,
					HasAudio = true,
					StreamingIndex = streamRowsIndex,
					IsFollower = true,
					RowTitle = Framework.UI.Localization.LocalizedString.GetStringResource(StreamingAudioNames[streamRowsIndex]),
                    AudioInputNames = m_AudioInputNames,
				};

				// Gain changes go straight to the record's LevelDB in dB and are saved later by
				// GainFinishedEditing; AGC changes are written and saved at once. A row whose
				// StreamingIndex has no record output yet is ignored.
				row.PropertyChanged += (s, e) =>
				{
					var rowObj = s as Modules.UI.OutputConfig.OutputConfigRow;
					if (rowObj == null || rowObj.StreamingIndex == null) return;
					if (e.PropertyName != "Gain" && e.PropertyName != "AGC") return;
					var switcherRecord = GetSwitcherRecord();
					if (switcherRecord == null) return;
					if (switcherRecord.Outputs.Count <= rowObj.StreamingIndex.Value)
						return;
					if (e.PropertyName == "Gain")
						switcherRecord.Outputs[rowObj.StreamingIndex.Value].AudioSettings.LevelDB =
							(float) Components.UI.AudioMixer.AudioUtilities.RatioToDB((double) rowObj.Gain);
					else if (e.PropertyName == "AGC")
					{
						switcherRecord.Outputs[rowObj.StreamingIndex.Value].AudioSettings.AGC = rowObj.AGC;
						Serialize();
					}
				};
				rows.Add(row);
            }
            // Display rows are titled by letter: index 0 gives "DISPLAY A", index 1 gives "DISPLAY
            // B".
            if (NumberOfDisplays > 0)
            {
                rows.Add(Modules.UI.OutputConfig.OutputConfigRow.Empty);
                rows.AddRange(Enumerable.Range(0, NumberOfDisplays).Select(index =>
                {
                    return new Modules.UI.OutputConfig.OutputConfigRow(rowIndex++, m_sourceList, _followSourceIndecies, _formats, _signalTypes, AudioOutputMgr, null, false)
                    {
                        DisplayIndex = index,
                        HasVideo = true,
                        IsFollower = true,
                        RowTitle = string.Concat("DISPLAY ", (char)('A' + index)),
                        AudioInputNames = m_AudioInputNames,
                    };
                }));
            }

            // Case display rows all carry the current CaseDisplayIso and share one title.
            if (NumberOfCaseDisplays > 0)
            {
                rows.Add(Modules.UI.OutputConfig.OutputConfigRow.Empty);
                rows.AddRange(Enumerable.Range(0, NumberOfCaseDisplays).Select(index =>
                {
                    return new Modules.UI.OutputConfig.OutputConfigRow(rowIndex++, m_sourceList, _followSourceIndecies, _formats, _signalTypes, AudioOutputMgr, null, false)
                    {
                        CaseDisplayIndex = index,
                        CaseDisplayIso = _caseDisplayIso,
                        HasVideo = true,
                        IsFollower = true,
                        RowTitle = "CASE DISPLAY",
                        AudioInputNames = m_AudioInputNames,
                    };
                }));
            }

            // Rows drops the separators and UIRows keeps them, so the two arrays differ in length
            // whenever any separator was added.
            Rows = rows.Where(x => x != null && x != Modules.UI.OutputConfig.OutputConfigRow.Empty).ToArray();
            UIRows = rows.ToArray();

            // Saved state is loaded before the record sync and the source push that follow, so
            // both use the restored values.
            Deserialize();

            // Runs off the UI thread. It grows the record's Outputs to NumberOfStreamings and
            // copies each stream row's AGC, gain in dB, video index and audio index into it; the
            // block repeats until ChangedAndSync returns true.
            if (NumberOfStreamings > 0)
                Task.Run(() =>
                {
                    var rec = GetSwitcherRecord();
                    if (rec == null) return;
                    using (var changeBlock = new Framework.UI.Video.RootViewModel.ChangeBlock(rec))
                    {
                        do
                        {
                            while (rec.Outputs.Count < NumberOfStreamings)
                                rec.AddDefaultItemToList("Outputs");
                            foreach (var streamRow in Rows.Where(x => x.StreamingIndex != null))
                            {
                                if (streamRow.StreamingIndex.Value >= rec.Outputs.Count)
                                    continue;
                                var stream = rec.Outputs[streamRow.StreamingIndex.Value];
                                stream.AudioSettings.AGC = streamRow.AGC;
                                stream.AudioSettings.LevelDB = (float)Components.UI.VideoControls.AudioUtilities.RatioToDB((double)streamRow.Gain);
                                stream.VideoOutputIndex = streamRow.VideoSourceIndex;
                                stream.AudioOutputIndex = streamRow.AudioSourceIndex;
                            }
                        } while (
                        !rec.ChangedAndSync(changeBlock));
                    }
                });

            // All output XML produced while the sources are applied is collected in the batch and
            // goes out as one message at EndConfigOutputBatch.
            BeginConfigOutputBatch();
            foreach (var row in Rows)
            {
                row.SetVideoSource(m_sourceList);
                UpdateVideoSource(row);
                UpdateAudioSource(row);
                // Changed is attached only after the initial updates, so those updates never reach
                // RowChanged or Serialize. IsLoading is cleared last, and ConfigureHardwareOutput
                // and ConfigureStreamOutput skip any row while it is set.
                row.Changed += RowChanged;
                row.IsLoading = false;
            }
            EndConfigOutputBatch();
        }

        /// <summary>
        /// Wires the shortcut, color-source, timer and switcher events; the rows themselves are
        /// built later, when AudioOutputMgr is assigned. In designer mode nothing after
        /// InitializeComponent runs.
        /// </summary>
        public OutputConfigPanel()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            var sc = Shortcuts.GetShortcuts();
            sc = Shortcuts.GetShortcuts();
            sc.AttachToShortcut("set_output_config_video_source", SetVideoSourceShortcutHandler);
            sc.AttachToShortcut("set_output_config_audio_source", SetAudioSourceShortcutHandler);
            sc.AttachToShortcut("set_output_config_signal_type", SetSignalTypeShortcutHandler);
            sc.AttachToShortcut("set_output_config_analog_connection", SetAnalogConnectionShortcutHandler);
            sc.AttachToShortcut("main_output2_select_named_input", Output2Handler);
            sc.AttachToShortcut("set_output_config_settings", OutputSettingsHandler);
            // Registers one shortcut per network output, named "mix1_output_source",
            // "mix2_output_source" and so on; the handler parses the number back out of the name.
            for (var i = 0; i < NumberOfNetworkOutputs; i++)
                sc.AttachToShortcut(string.Format("mix{0}_output_source", i + 1), SetMixerVideoSourceShortcutHandler);
            Loaded += OutputConfigPanel_Loaded;

            if (!Components.UI.VideoControls.Interfaces.Constants.SupportsAudio)
            {
                Audio_Textblock.Visibility = System.Windows.Visibility.Collapsed;
            }
            foreach (var colorSource in ColorGroupInputs.Instance.ColorSources)
                colorSource.SourceChanged += colorSource_SourceChanged;

            if (NumberOfStreamings > 0)
            {
                _vutimer = new DispatcherTimer();
                _vutimer.Interval = TimeSpan.FromMilliseconds(50);
                _vutimer.Tick += Vutimer_Tick;
                _vutimer.Start();
            }
            // Whenever an IRecordService becomes available, it is given this panel.
            Components.UI.Services.Interfaces.Services.ServiceResolver.AddServiceNotifier<Components.UI.Services.Interfaces.Services.IRecordService>(
                s => s.OutputConfigPanel = this);

            // Clearing OutputXelement drops the cached last-sent XML, so ConfigVideoOutput cannot
            // skip an output as unchanged; every mix output is resent in one batch.
            System.EventHandler refreshOutputs = (a, b) =>
            {
                BeginConfigOutputBatch();
                if (Rows != null)
                {
                    foreach (var row in Rows.Where(x => x.OutputIndex != null))
                    {
                        row.OutputXelement = null;
                        ConfigureOutput(row);
                    }
                }
                EndConfigOutputBatch();
            };

            // ConfigureOutput does nothing until _switcherLoaded is set here, so the first real
            // push of output sources happens on this event.
            Components.UI.Switcher.Switcher.SwitcherModuleReady += (s, args) =>
            {
                _switcherLoaded = true;
                refreshOutputs(s, args);
            };
            Components.UI.Switcher.Switcher.ModuleRefresh += refreshOutputs;
        }

        /// <summary>
        /// Every 50 ms, sets each streaming row's VU level from the mixer's dB reading for its
        /// audio source, using "master" when none is set and skipping names the lookup lacks.
        /// </summary>
        private void Vutimer_Tick(object sender, EventArgs e)
        {
            if (AudioMixer != null && Rows != null)
            {
                foreach (var row in Rows.Where(x => x.StreamingIndex != null))
                {
                    var output = row.AudioSource;
                    if (string.IsNullOrEmpty(output)) output = "master";

                    if (!AudioMixer.VuLookup.ContainsKey(output))
                        continue;
                    row.VULevel = Components.UI.VideoControls.AudioUtilities.DBToRatio(AudioMixer.VuLookup[output]);
                }
            }
        }

        /// <summary>
        /// Re-applies sources for every row with a physical output, inside one batch.
        /// </summary>
        internal void UpdatePhysicalOutputs()
        {
            if (Rows == null) return;
            BeginConfigOutputBatch();
            foreach (var row in Rows.Where(x => x.PhysicalOutputIndex != null).ToArray())
            {
                UpdateVideoSource(row);
            }
            EndConfigOutputBatch();
        }
        public IConfiguresAudioOutputs AudioMixer { get; set; }

        /// <summary>
        /// Lowercased name used to match sources by name: "clean" for a clean bus source, otherwise
        /// the bus InternalName, the column Id for a column source, and empty for null or for a
        /// source with neither.
        /// </summary>
        public static string GetSourceName(Source source)
        {
            return ((source == null) ? string.Empty : (source.Bus != null) ? source.Clean ? "clean" : source.Bus.InternalName : (source.Column != null) ? source.Column.Id : string.Empty).ToLower();
        }

        /// <summary>
        /// Central update for one row. It resolves the row's source, maps classic displays through
        /// TeeManager and feeds the case display. It sends mix output, hardware and stream
        /// configuration as the row's kind requires, then recomputes PreviewOutputIndex and
        /// ProgramOutputIndex.
        /// </summary>
        private void UpdateVideoSource(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            if (row == null || row.VideoSource == null)
                return;

            int? followOutput;
            var source = GetVideoSource(row, true, out followOutput);

            if (source == null)
                return;

            if (TeeManager != null)
            {
                var destUpdates = new List<TeeSource>();
                if (row.DisplayIndex != null)
                    destUpdates.Add(new TeeSource(TeeSourceType.ClassicDisplayType, row.DisplayIndex.Value));
                if (destUpdates.Count > 0)
                {
                    // The display source defaults to router output 0; a follow selection uses the
                    // followed output's number, and a column source uses that column's tee source.
                    var source1 = new TeeSource(TeeSourceType.RouterOutput, 0);
                    if (followOutput != null)
                        source1 = new TeeSource(TeeSourceType.RouterOutput, (int)followOutput);
                    else if (source.Column != null)
                        source1 = ColumnList.GetTeeSourceBySwitcherNumber(source.Column.ColumnIndex);

                    foreach (var dest in destUpdates)
                        TeeManager.SetAndSendMapping("video", source1, dest);
                }
            }

            // When the row follows an output, the case display gets a synthetic source named
            // "output" plus the 1-based number, marked clean when the followed row has MEClean;
            // e.g. following output index 1 gives "output2".
            if (row.CaseDisplayIndex != null && CaseDisplayIso != null)
            {
                if (followOutput != null)
                {
                    var sourceRow = Rows.FirstOrDefault(r => r.NetworkOutputIndex == followOutput);
                    CaseDisplayIso.SetSource(new Source(null, "output" + (followOutput + 1), sourceRow != null && sourceRow.MEClean));
                }
                else
                    CaseDisplayIso.SetSource(source);
            }

            // Both flags are cleared here and set again only by ConfigureOutput, so a row that
            // skips ConfigureOutput ends up neither preview nor program.
            row.IsPreview = false;
            row.IsProgram = false;

            if (row.OutputIndex != null)
            {
                ConfigureOutput(row);

                // If the case display follows this output, it is refreshed so it shows the new
                // source.
                var caseDisplayRow = Rows.FirstOrDefault(r => r.CaseDisplayIndex != null && r.CaseDisplayIso != null);
                if (caseDisplayRow != null)
                {
                    int? caseDisplayFollowOutput;
                    GetVideoSource(caseDisplayRow, false, out caseDisplayFollowOutput);
                    if (caseDisplayFollowOutput == row.OutputIndex)
                        UpdateVideoSource(caseDisplayRow);
                }
            }
            if (row.PhysicalOutputIndex != null)
                ConfigureHardwareOutput(row);
            if (row.StreamingIndex != null)
                ConfigureStreamOutput(row);
            // Read from UIRows; only the first flagged row counts, and the index becomes null when
            // no row is flagged.
            var previewRow = UIRows.FirstOrDefault(x => x.OutputIndex != null && x.IsPreview);
            PreviewOutputIndex = previewRow == null ? (int?)null : previewRow.OutputIndex.Value;
            var programRow = UIRows.FirstOrDefault(x => x.OutputIndex != null && x.IsProgram);
            ProgramOutputIndex = programRow == null ? (int?)null : programRow.OutputIndex.Value;
        }

        /// <summary>
        /// Sends the connection type for a physical output: "component" on HLC or when the row
        /// selects component, otherwise "yc". Loading rows are skipped, and so are non-HLC units
        /// set to HDMI-only or SDI-only.
        /// </summary>
        private void ConfigureHardwareOutput(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            if (row == null || row.IsLoading || row.PhysicalOutputIndex == null)
                return;

            if (!IsHLC && (FrameWork.Versions.CLR.Access.Setting("/hardware/hdmi_only").Equals("true", StringComparison.OrdinalIgnoreCase) || FrameWork.Versions.CLR.Access.Setting("/hardware/sdi_only").Equals("true", StringComparison.OrdinalIgnoreCase)))
                return;

            XElement hardwareUpdateXML = new XElement("outputs_video");
            hardwareUpdateXML.Add(new XElement("video",
                new XAttribute("number", row.PhysicalOutputIndex.Value.ToString()),
                new XAttribute("autodetect", "true"),
                new XAttribute("connection_type", (IsHLC || row.ConnectionTypeIsComponent) ? "component" : "yc")));

            using (FrameWork.Communication3.CLR.Xml xml = new FrameWork.Communication3.CLR.Xml(hardwareUpdateXML.ToString()))
            {
                xml.Send(OUTPUT_COMMAND_SERVER);
            }
        }

        /// <summary>
        /// Writes the row's video and audio source indexes into the matching record output; unlike
        /// UpdateAudioSource, a StreamingIndex past the record's Outputs is ignored rather than
        /// added.
        /// </summary>
        private void ConfigureStreamOutput(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            if (row == null || row.IsLoading || row.StreamingIndex == null)
                return;

            var switcherRecord = GetSwitcherRecord();

            if (switcherRecord == null)
                return;

            if (switcherRecord.Outputs.Count <= row.StreamingIndex.Value)
                return;

            switcherRecord.Outputs[row.StreamingIndex.Value].VideoOutputIndex = row.VideoSourceIndex;
            switcherRecord.Outputs[row.StreamingIndex.Value].AudioOutputIndex = row.AudioSourceIndex;
        }

        /// <summary>
        /// Stores the checkbox state in the session and sends failsafe mode 1 when checked, or 0
        /// when unchecked.
        /// </summary>
        private void FailsafeEnabledChanged(object sender, EventArgs e)
        {
            SessionHandler.GetSessionHandler().SetAttribute("failsafe_enabled", EnableFailsafe_Checkbox.IsChecked.Value.ToString(), false);

            string xmlString = "<failsafe mode=\"1\" />";
            if (!EnableFailsafe_Checkbox.IsChecked.Value)
                xmlString = "<failsafe mode=\"0\" />";

            using (FrameWork.Communication3.CLR.Xml xml = new FrameWork.Communication3.CLR.Xml(xmlString))
            {
                xml.Send(OUTPUT_COMMAND_SERVER);
            }
        }

        /// <summary>
        /// Stream rows update the record's audio index; mix output rows set the audio routing for
        /// their outputs and raise OutputAudioSourceChanged for each output.
        /// </summary>
        private void UpdateAudioSource(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            if (row == null || AudioOutputMgr == null)
                return;

			if (!row.HasAudio)
				return;

            if (row.StreamingIndex != null)
            {
                var switcherRecord = GetSwitcherRecord();

                if (switcherRecord == null) return;
                using (var changeBlock = new Framework.UI.Video.RootViewModel.ChangeBlock(switcherRecord))
                {
                    do
                    {
                        // Default outputs are appended until StreamingIndex exists; the block
                        // repeats until ChangedAndSync returns true.
                        while (switcherRecord.Outputs.Count <= row.StreamingIndex.Value)
                            switcherRecord.AddDefaultItemToList("Outputs");
                        if (row.StreamingIndex.Value >= switcherRecord.Outputs.Count)
                            continue;
                        var stream = switcherRecord.Outputs[row.StreamingIndex.Value];
                        stream.AudioOutputIndex = row.AudioSourceIndex;
                    } while (!switcherRecord.ChangedAndSync(changeBlock));
                }
            }

            if (row.NetworkOutputIndex != null)
            {
                // When there are more standard outputs than network outputs, row 0 drives every
                // standard output; e.g. 3 standard and 2 network outputs make row 0 set output1 to
                // output3.
                var outputs = (NumStandardOutputs > NumberOfNetworkOutputs && row.NetworkOutputIndex.Value == 0) ? Enumerable.Range(0, NumStandardOutputs).ToArray() : new[] { row.NetworkOutputIndex.Value };
                foreach (var output in outputs)
                {
                    string outputName = "output" + (output + 1);
                    // No routing is sent for an empty AudioSource, but the event is still raised.
                    if (!string.IsNullOrEmpty(row.AudioSource))
                        AudioOutputMgr.SetAudioOutputs(new OutputAudioConfig2(outputName, string.IsNullOrEmpty(row.AudioSource) ? "master" : row.AudioSource));
                    if (OutputAudioSourceChanged != null)
                        OutputAudioSourceChanged.Invoke(this, new OutputAudioSourceEventArgs { OutputIndex = output });
                }
            }
        }

        /// <summary>
        /// Reports what a mix output shows, for grabbing: a bus maps by its switcher name to
        /// Preview, Output or ProgramClean, and other buses stay Invalid; a column yields Column,
        /// with the column as the data.
        /// </summary>
        public void GetOutputVideoSource(int outputIndex, out GrabSourceTypeEnum sourceType, out object sourceData)
        {
            sourceType = GrabSourceTypeEnum.Invalid;
            sourceData = null;

            var row = Rows.FirstOrDefault(x => x.OutputIndex == outputIndex);
            if (row == null)
                return;

            int? temp;
            var source = GetVideoSource(row, true, out temp);
            if (source == null)
                return;

            if (source.Bus != null)
            {
                if (source.Bus.SwitcherXmlName == "preview")
                    sourceType = GrabSourceTypeEnum.Preview;
                else if (source.Bus.SwitcherXmlName == "output")
                    sourceType = GrabSourceTypeEnum.Output;
                else if (source.Bus.SwitcherXmlName == "program_clean")
                    sourceType = GrabSourceTypeEnum.ProgramClean;
            }
            else if (source.Column != null)
            {
                sourceType = GrabSourceTypeEnum.Column;
                sourceData = source.Column;
            }
        }

        /// <summary>
        /// Looks up the row by NetworkOutputIndex, unlike the video lookups, which use OutputIndex;
        /// returns empty when no row matches.
        /// </summary>
        public string GetOutputAudioSource(int outputIndex)
        {
            var row = Rows.FirstOrDefault(r => r.NetworkOutputIndex == outputIndex);
            if (row == null)
                return string.Empty;
            else
                return row.AudioSource;
        }

        /// <summary>
        /// The order matters. The three fixed M/E and web entries come first, so position 0 is
        /// never a follow entry. Each bus follows, with a program-clean entry right after any
        /// program-out bus, then usable columns, one follow entry per independent output, and
        /// finally the waveform, vectorscope and clock tools.
        /// </summary>
        private void CreateSourcesList()
        {
            m_sourceList.Clear();

            m_sourceList.Add(new Source(new Bus("me_preview", "", Components.UI.Switcher.Rows.BSrcs, ""), "M/E Preview"));
            m_sourceList.Add(new Source(new Bus("me_program", "", Components.UI.Switcher.Rows.BSrcs, ""), "M/E Program"));
            m_sourceList.Add(new Source(new Bus("web_follow", "", Components.UI.Switcher.Rows.BSrcs, ""), "Web Follow"));
            var busList = BusList.GetBusList();
            var columnList = ColumnList.GetColumnList();
            for (var i = 0; i < busList.Count; ++i)
            {
                var bus = busList[i];
                var src = new Source(bus, bus.DisplayName);
                m_sourceList.Add(src);
                if (bus.Row == Components.UI.Switcher.Rows.ProgramOut)
                {
                    bus = new Bus("program_clean", Strings.OutputConfigPanel_ProgramClean, Components.UI.Switcher.Rows.Input, "program_clean");
                    var srcClean = new Source(bus, Strings.OutputConfigPanel_ProgramClean, true);
                    m_sourceList.Add(srcClean);
                }
            }

            foreach (var c in columnList)
            {
                if (c.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Input ||
                    c.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.DiskRecorder ||
                    c.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.StreamingRecorder ||
                    c.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.RemoteGraphics)
                {
                    var s = new Source(c, c.CustomLongName);
                    m_sourceList.Add(s);
                }
                else if (c.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.Graphics)
                {
                    var s = new Source(c, c.CustomLongName);
                    m_sourceList.Add(s);
                }

            }

            // Outputs that are not independent keep 0 and get no follow entry.
            _followSourceIndecies = new int[NumberOfNetworkOutputs];
            string[] followLabels = { Strings.OutputConfigPanel_Follow1, Strings.OutputConfigPanel_Follow2, Strings.OutputConfigPanel_Follow3, Strings.OutputConfigPanel_Follow4 };
            for (var i = 0; i < _followSourceIndecies.Length; i++)
            {
                if (!Components.UI.VideoControls.Interfaces.Constants.IsOutputIndependent(i))
                    continue;
                _followSourceIndecies[i] = m_sourceList.Count;
                // The output list is grown before binding, so the indexed DisplayName path has an
                // item to read; the follow entry's name then tracks that output's display name.
                // Labels beyond the four localized ones fall back to "Follow n".
                OutputList.Instance.GrowToIndex(i);
                var src = new Source((Bus)null, followLabels.Length > i ? followLabels[i] : "Follow " + (i + 1));
                var binding = new Binding()
                {
                    Path = new PropertyPath("Item[(0)].DisplayName", i),
                    Source = OutputList.Instance,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(src, Source.DisplayNameProperty, binding);
                m_sourceList.Add(src);
            }

            m_sourceList.Add(new Source("waveform"));
            m_sourceList.Add(new Source("vectorscope"));
            m_sourceList.Add(new Source("clock"));
        }

        /// <summary>
        /// Refreshes each row that uses the color source that changed.
        /// </summary>
        private void colorSource_SourceChanged(object sender, EventArgs e)
        {
            if (Rows == null) return;
            foreach (var row in Rows)
            {
                if (row.VideoColorSource == sender)
                    UpdateVideoSource(row);
            }
        }

        public Source GetVideoSource(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            int? f;
            return GetVideoSource(row, true, out f);
        }

        /// <summary>
        /// A row with a color source resolves to the column whose Id matches its
        /// AvailableNamedInput, ignoring case. If the chosen source is a follow entry, followOutput
        /// gets its position; with referToFollowing, the result is the VideoSource of the output
        /// row at that position among rows with an OutputIndex. E.g. picking the second follow
        /// entry returns the second output row's source, which is not itself resolved further. A
        /// row with no source falls back to the program-out bus named "program".
        /// </summary>
        private Source GetVideoSource(Modules.UI.OutputConfig.OutputConfigRow row, bool referToFollowing, out int? followOutput)
        {
            followOutput = null;
            if (row == null)
                return null;
            if (row.VideoColorSource != null)
            {
                var colorSource = row.VideoColorSource;
                return m_sourceList.FirstOrDefault(x => x.Column != null && string.Compare(x.Column.Id, colorSource.AvailableNamedInput, true) == 0);
            }

            // Position i of this list matches output i; zero slots become null, so outputs without
            // a follow entry never match.
            var follows = row.FollowSourceIndecies.Select(i => i == 0 ? null : row.SourcesList[i]).ToList();
            if (row.VideoSource != null && follows.Contains(row.VideoSource))
            {
                followOutput = follows.IndexOf(row.VideoSource);
                if (referToFollowing)
                    return Rows.Where(x => x.OutputIndex != null).ElementAt(followOutput.Value).VideoSource;
            }
            var src =
                row.VideoSource ?? m_sourceList.FirstOrDefault(source => source.Bus != null && 
                    (source.Bus.Row == Components.UI.Switcher.Rows.ProgramOut)
                && string.Equals(source.InternalName, "program", StringComparison.OrdinalIgnoreCase));
            return src;
        }

        /// <summary>
        /// Opens a batch by replacing the shared dictionary. Each call must be paired with
        /// EndConfigOutputBatch, or later output XML keeps collecting instead of being sent.
        /// </summary>
        private static void BeginConfigOutputBatch()
        {
            lock (_batchConfigLock)
            {
                _bachConfigRows = new Dictionary<int, XElement>();
            }
        }

        /// <summary>
        /// Takes the collected elements under the lock, then sends them outside it as one
        /// switcher_update; an empty or unopened batch sends nothing.
        /// </summary>
        private static void EndConfigOutputBatch()
        {
            XElement[] items = null;
            lock (_batchConfigLock)
            {
                if (_bachConfigRows != null)
                {
                    if (_bachConfigRows.Count > 0)
                        items = _bachConfigRows.Values.ToArray();
                    _bachConfigRows.Clear();
                    _bachConfigRows = null;
                }
            }
            if (items == null)
                return;
            SendXML(items);
        }

        /// <summary>
        /// Maps the row's resolved source to a switcher source string and marks the row preview or
        /// program. Where hardware applies, it works out resolution and aspect from the signal
        /// type, then hands everything to ConfigVideoOutput. Nothing happens until the switcher
        /// module is ready.
        /// </summary>
        private void ConfigureOutput(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            if (row == null || row.OutputIndex == null || !_switcherLoaded)
                return;

            // OUTPUT CONFIGURATION

            var source = GetVideoSource(row);
            var sourceString = PROGRAM_OUTPUT_STRING;
            // Bus sources are checked in this order: clean, program out, the three fixed entries
            // mapped to their IsoMonitorLayout strings, and otherwise the bus SwitcherXmlName.
            if (source != null && source.Bus != null)
            {
                if (source.Clean)
                    sourceString = "clean";
                else if (source.Bus.Row == Components.UI.Switcher.Rows.ProgramOut)
                    sourceString = PROGRAM_OUTPUT_STRING;
                else if (source.InternalName == "me_preview")
                    sourceString = IsoMonitorLayout.MePreviewBusString;
                else if (source.InternalName == "me_program")
                    sourceString = IsoMonitorLayout.MeFollowBusString;
                else if (source.InternalName == "web_follow")
                    sourceString = IsoMonitorLayout.WebFollowBusString;
                else
                    sourceString = source.Bus.SwitcherXmlName;
            }
            else if (source != null && source.Column != null)
            {
                sourceString = source.Column.SwitcherModuleId;
                // For a remote graphics column on an ME-clean row, every "v" in the module id is
                // replaced by "vc".
                if (source.Column.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.RemoteGraphics && row.MEClean)
                    sourceString = sourceString.Replace("v", "vc");
            }
            // A "preview" bus is sent as the PREVIEW column's module id and flags the row as
            // preview.
            if (sourceString == "preview")
            {
                row.IsPreview = true;
                sourceString = ColumnList.GetColumnList().GetColumnByName("PREVIEW").SwitcherModuleId;
            }
            if (sourceString == PROGRAM_OUTPUT_STRING)
                row.IsProgram = true;

            // CONNECTION FORMAT
            var format = GetFormat(row);

            // Without hardware, for the main output, or when no format resolves, only the source
            // is sent; the resolution branch below sends nothing when SignalType is empty.
            if (!OutputHardwareExists || row.IsMainOutput || format == null)
                ConfigVideoOutput(row.OutputIndex.Value, sourceString, current_xelement: row.OutputXelement, set_xelement: elm => row.OutputXelement = elm);
            else
            {
                if (format != null && !string.IsNullOrEmpty(row.SignalType))
                {
                    // SignalType has the form "type (aspect)"; e.g. "1080i (16:9)" gives
                    // signalType "1080i" and aspectRatio "16:9". With no aspect part, the session
                    // aspect is used for the match.
                    var s = row.SignalType.Split(' ');
                    var signalType = s[0];
                    var aspectRatio = s.Length < 2 ? null : s[1].Replace("(", "").Replace(")", "");

                    var sessionAspectRatio = (double)SwitcherProperties.AspectRatioX / (double)SwitcherProperties.AspectRatioY == 16.0 / 9.0 ? "16:9" : "4:3";

                    ConnectionFormat? item = null;
                    try
                    {
                        // Prefers a format matching both type and aspect, and otherwise takes the
                        // first format of that type.
                        item = _formats.Select(x => (ConnectionFormat?)x).FirstOrDefault(x => x.Value.m_signal_type == signalType && x.Value.m_aspectratio == (string.IsNullOrEmpty(aspectRatio) ? sessionAspectRatio : aspectRatio));
                    }
                    catch { }

                    if (item == null)
                        item = _formats.Select(x => (ConnectionFormat?)x).First(x => x.Value.m_signal_type == signalType);

                    if (item != null && string.IsNullOrEmpty(aspectRatio))
                        aspectRatio = item.Value.m_aspectratio;

                    // The vertical resolution is the digits of the format's signal type, and it
                    // sets the width: "1080i" gives 1080 and 1920, 2160 gives 3840, 720 gives
                    // 1280, and anything lower gives 720.
                    var yres = item != null ? Convert.ToInt32(Regex.Replace(item.Value.m_signal_type, "[^\\d]", "")) : SwitcherProperties.YRes;
                    var xres = 720;
                    if (yres >= 2160)
                        xres = 3840;
                    else if (yres >= 1080)
                        xres = 1920;
                    else if (yres >= 720)
                        xres = 1280;

                    // Output index 3 publishes whether it is showing the web follow bus.
                    if (row.OutputIndex.Value == 3)
                    {
                       Shortcuts.GetShortcuts().SetState("is_web_preview_available", string.Equals(sourceString, IsoMonitorLayout.WebFollowBusString, StringComparison.OrdinalIgnoreCase));
                    }
                    ConfigVideoOutput(row.OutputIndex.Value, sourceString, xres.ToString(), yres.ToString(), aspectRatio,
                        format != null && format.Value.m_isInterlaced, false, true, row.OutputXelement, elm => row.OutputXelement = elm);
                }
            } 

            if (OutputSourceChanged != null)
                OutputSourceChanged.Invoke(this, new OutputSourceChangedEventArgs(row));

            // Output index 1 publishes its source name; Output2Handler matches incoming names
            // against the same GetSourceName form.
            if (row.OutputIndex == 1)
                Shortcuts.GetShortcuts().SetState("main_output2_select_named_input", GetSourceName(source));
        }

        /// <summary>
        /// Builds one output element. A strSource equal to a column's ColumnIndex string is
        /// replaced by that column's module id, and optional attributes appear only when given. If
        /// the result matches current_xelement as text, nothing happens. Otherwise set_xelement
        /// records it, and it is queued in the open batch, replacing any earlier entry for the same
        /// index, or sent at once when no batch is open.
        /// </summary>
        public static void ConfigVideoOutput(int index, string strSource, string strXRes = null, string strYRes = null, string strAspectRatio = null,
            bool? interlaced = default(bool?), bool? isAlpha = default(bool?), bool rendered = true, XElement current_xelement = null, Action<XElement> set_xelement = null)
        {
            XElement outputXML = new XElement("output",
                    new XAttribute("output_number", index));

            var col = ColumnList.GetColumnList().FirstOrDefault(c => c.ColumnIndex.ToString().Equals(strSource));
            if (col != null)
            {
                strSource = col.SwitcherModuleId;
            }

            outputXML.SetAttributeValue("source", strSource);
            if (strXRes != null)
                outputXML.SetAttributeValue("xres", strXRes);
            if (strYRes != null)
                outputXML.SetAttributeValue("yres", strYRes);
            if (strAspectRatio != null)
                outputXML.SetAttributeValue("aspect_ratio", strAspectRatio);
            if (interlaced != null)
                outputXML.SetAttributeValue("interlaced", interlaced.Value ? "true" : "false");
            if (isAlpha != null)
                outputXML.SetAttributeValue("type", isAlpha.Value ? "alpha" : "premultiplied");
            outputXML.SetAttributeValue("rendered", rendered ? "true" : "false");
            if (current_xelement != null && current_xelement.ToString() == outputXML.ToString())
                return;

            lock (_batchConfigLock)
            {
                if (set_xelement != null)
                    set_xelement(outputXML);
                if (_bachConfigRows != null)
                    _bachConfigRows[index] = outputXML;
                else
                    SendXML(outputXML);
            }
        }

        /// <summary>
        /// Wraps the elements as switcher_update/outputs and sends them to "switcher:command"; null
        /// or empty input sends nothing.
        /// </summary>
        public static void SendXML(params XElement[] items)
        {
            if (items == null || items.Length < 1)
                return;
            XElement xml = new XElement("switcher_update", new XElement("outputs", items));

            using (FrameWork.Communication3.CLR.Xml Xml = new FrameWork.Communication3.CLR.Xml(xml.ToString()))
            {
                Xml.Send("switcher:command");
            }
        }

        /// <summary>
        /// The warning shows only while genlock is enabled and the frame is not locked.
        /// </summary>
        private static void UpdateShowGenlockDesyncWarning(object sender, DependencyPropertyChangedEventArgs e)
        {
            var sourceObject = sender as OutputConfigPanel;
            sourceObject.ShowGenlockDesyncWarning = sourceObject.TheGenlockSir.GenlockEnable && !sourceObject.IsGenlockFrameLocked;
        }

        /// <summary>
        /// Reuses the same computation when the genlock enable state changes; the event args are
        /// not read.
        /// </summary>
        private void OnGenlockEnabledChanged(object sender, EventArgs e)
        {
            UpdateShowGenlockDesyncWarning(this, default(DependencyPropertyChangedEventArgs));
        }

        /// <summary>
        /// Expects output_index as a position in Rows and either source_index or source_id; any
        /// error, such as a missing value, is swallowed.
        /// </summary>
        private void SetVideoSourceShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                var outputIndex = (int)e.GetValue("output_index");
                int? sourceIndex = e.HasValue("source_index") ? (int?)((int)e.GetValue("source_index")) : null;

                var sourceName = e.HasValue("source_id") ? (e.GetValue("source_id").ToString()) : null;
                SetOutputSource(outputIndex, sourceIndex, sourceName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses the output number from the shortcut name: e.g. "mix3_output_source" gives "mix3",
        /// then 3, then the row with NetworkOutputIndex 2. The shortcut value is treated as a
        /// source name.
        /// </summary>
        private void SetMixerVideoSourceShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                if (!e.ShortcutName.StartsWith("mix", StringComparison.OrdinalIgnoreCase))
                    return;

                int mixerIndex = int.Parse(e.ShortcutName.Split('_')[0].Substring("mix".Length));
                var row = Rows.FirstOrDefault(r => r.NetworkOutputIndex == (mixerIndex - 1));
                if (row == null)
                    return;

                SetOutputSource(row.RowIndex, null, e.Value.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// A source index is applied directly. Otherwise "color:n" selects the item whose Tag is
        /// color source n, and any other name selects the first item whose integer Tag points to a
        /// source with that column Id or internal name, ignoring case. The index set is the item's
        /// position in SourceItems, not its position in SourcesList, and unknown names leave the
        /// row unchanged.
        /// </summary>
        private void SetOutputSource(int outputIndex, int? sourceIndex, string sourceName)
        {
            try
            {
                // outputIndex is a position in Rows; for mix shortcuts it is the row's RowIndex,
                // which matches that position.
                if (outputIndex < 0 || outputIndex >= Rows.Length)
                    return;
                Modules.UI.OutputConfig.OutputConfigRow row = Rows[outputIndex];
                if (sourceIndex != null)
                    row.VideoSourceIndex = sourceIndex.Value;
                else if (!string.IsNullOrEmpty(sourceName) && row.SourceItems != null)
                {
                    if (sourceName.StartsWith("color:"))
                    {
                        int colorIndex;
                        if (int.TryParse(sourceName.Substring("color:".Length), out colorIndex))
                        {
                            if (colorIndex >= 0 && colorIndex < ColorGroupInputs.Instance.ColorSources.Length)
                            {
                                var targetColorSource = ColorGroupInputs.Instance.ColorSources[colorIndex];
                                int? targetIndex = null;
                                for (int i = 0; i < row.SourceItems.Length; i++)
                                    if (row.SourceItems[i].Tag == targetColorSource)
                                    {
                                        targetIndex = i;
                                        break;
                                    }
                                if (targetIndex != null)
                                    row.VideoSourceIndex = targetIndex.Value;
                            }
                        }
                    }
                    else
                    {
                        int? targetIndex = null;
                        for (int i = 0; i < row.SourceItems.Length; i++)
                            if (row.SourceItems[i].Tag is int && ((row.SourcesList[(int)row.SourceItems[i].Tag].Column != null && string.Compare(row.SourcesList[(int)row.SourceItems[i].Tag].Column.Id, sourceName, true) == 0)
                                || string.Compare(row.SourcesList[(int)row.SourceItems[i].Tag].InternalName, sourceName, true) == 0))
                            {
                                targetIndex = i;
                                break;
                            }
                        if (targetIndex != null)
                            row.VideoSourceIndex = targetIndex.Value;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets a row's audio source index by its position in Rows; out-of-range indexes and
        /// missing values change nothing.
        /// </summary>
        private void SetAudioSourceShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                var outputIndex = (int)e.GetValue("output_index");
                var sourceIndex = (int)e.GetValue("source_index");
                if (outputIndex < 0 || outputIndex >= Rows.Length)
                    return;
                Rows[outputIndex].AudioSourceIndex = sourceIndex;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as the audio handler, applied to the row's signal type index.
        /// </summary>
        private void SetSignalTypeShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                var outputIndex = (int)e.GetValue("output_index");
                var sourceIndex = (int)e.GetValue("source_index");
                if (outputIndex < 0 || outputIndex >= Rows.Length)
                    return;
                Rows[outputIndex].SignalTypeIndex = sourceIndex;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern again, applied to the row's connection type index.
        /// </summary>
        private void SetAnalogConnectionShortcutHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                var outputIndex = (int)e.GetValue("output_index");
                var sourceIndex = (int)e.GetValue("source_index");
                if (outputIndex < 0 || outputIndex >= Rows.Length)
                    return;
                Rows[outputIndex].ConnectionTypeIndex = sourceIndex;
            }
            catch
            {
            }
        }

        /// <summary>
        /// On output index 1, selects the first combo item whose source name, in GetSourceName
        /// form, equals the shortcut value ignoring case; values that are not strings, and empty
        /// strings, are ignored.
        /// </summary>
        private void Output2Handler(object sender, ShortcutEventArgs e)
        {
            try
            {
                if (!(e.Value is string) || string.IsNullOrEmpty((string)e.Value))
                    return;
                var row = Rows.FirstOrDefault(r => r.OutputIndex == 1);
                if (row == null || row.SourcesList == null || row.VideoSourceCombo == null) return;
                for (int i = 0; i < row.VideoSourceCombo.ItemsCount; i++)
                {
                    var item = row.VideoSourceCombo.Items[i];
                    if (!(item.Tag is int))
                        continue;
                    var sIndex = (int)item.Tag;
                    var source = row.SourcesList[sIndex];
                    var sourceName = GetSourceName(source);

                    if (string.IsNullOrEmpty(sourceName))
                        continue;
                    if (string.Compare(sourceName, (string)e.Value, true) == 0)
                    {
                        row.VideoSourceIndex = i;
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the "enabled" setting name, in any letter case, is handled; its value must parse as
        /// a bool, or the change is dropped.
        /// </summary>
        private void OutputSettingsHandler(object sender, ShortcutEventArgs e)
        {
            try
            {
                int outputIndex = (int)e.GetValue("output_index");

                string settingsName = (string)e.GetValue("settings_name");
                string settingsValue = (string)e.GetValue("settings_value");

                if (outputIndex < 0 || outputIndex >= Rows.Length) return;

                switch (settingsName.ToLower())
                {
                    case "enabled":
                        Rows[outputIndex].IsEnabled = bool.Parse(settingsValue);
                        break;
                }
            }
            catch
            {
            }
        }

        private void OutputConfigPanel_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Ptz selects no tab.
        /// </summary>
        public void SelectTab(OutputTabType tabType)
        {
            switch (tabType)
            {
                case OutputTabType.Genlock:
                    TheTabControl.SelectedItem = GenlockFailsafeTabItem;
                    break;
                case OutputTabType.Outputs:
                    TheTabControl.SelectedItem = OutputTab;
                    break;
            }
        }

        /// <summary>
        /// The saved state is applied before the handlers are attached, so restoring it raises no
        /// handler, and the explicit call then sends it once. With no saved value, the checkbox
        /// keeps its current state, which is still sent.
        /// </summary>
        private void InitOutputTypes()
        {
            bool detectedBool = false;
            if (bool.TryParse(SessionHandler.GetSessionHandler().GetAttribute("failsafe_enabled"), out detectedBool))
                EnableFailsafe_Checkbox.IsChecked = detectedBool;
            FailsafeEnabledChanged(this, EventArgs.Empty);

            EnableFailsafe_Checkbox.Checked += new RoutedEventHandler(FailsafeEnabledChanged);
            EnableFailsafe_Checkbox.Unchecked += new RoutedEventHandler(FailsafeEnabledChanged);
        }

        private void HandleFirstLoaded()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            InitOutputTypes();
        }

        /// <summary>
        /// m_Loaded makes the first-load setup run only once, even if Loaded fires again.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (!m_Loaded)
            {
                m_Loaded = true;
                HandleFirstLoaded();
            }
        }

        /// <summary>
        /// Returns the connection format for a mix output row, or null without hardware. A row
        /// following another output uses the format of Rows at the followed position. Otherwise the
        /// signal type and aspect, which defaults to the session's "16:9" or "4:3", pick an exact
        /// match, or else the first format with that type.
        /// </summary>
        private ConnectionFormat? GetFormat(Modules.UI.OutputConfig.OutputConfigRow row)
        {
            if (!OutputHardwareExists || row == null || row.OutputIndex == null)
                return null;

            int? followOutput;
            GetVideoSource(row, false, out followOutput);
            if (followOutput != null)
            {
                if (followOutput < 0 || followOutput > Rows.Length)
                    return null;
                if (followOutput != null)
                    return GetFormat(Rows[followOutput.Value]);
            }

            if (row.SignalType == null)
                return null;
            string[] formatStrs = row.SignalType.Split(' ');
            string signalType = formatStrs[0];
            string aspectRatio = formatStrs.Length > 1 ? formatStrs[1].Trim('(', ')') : (double)SwitcherProperties.AspectRatioX / (double)SwitcherProperties.AspectRatioY == 16.0 / 9.0 ? "16:9" : "4:3";

            ConnectionFormat? exactMatch = null;
            ConnectionFormat? signalTypeMatch = null;
            foreach (var format in _formats)
            {
                if (format.m_signal_type == signalType && format.m_aspectratio == aspectRatio)
                {
                    exactMatch = format;
                    break;
                }
                if (signalTypeMatch == null && format.m_signal_type == signalType)
                    signalTypeMatch = format;
            }

            return exactMatch != null ? exactMatch : signalTypeMatch;
        }

        /// <summary>
        /// Raises RequestClose when it has subscribers.
        /// </summary>
        private void CloseClicked(object sender, RoutedEventArgs e)
        {
            if (RequestClose != null)
                RequestClose(this, EventArgs.Empty);
        }

        /// <summary>
        /// Enter commits the edited name only if it is non-empty and matches no network output Id;
        /// otherwise, and on Escape, the box reverts to the bound value.
        /// </summary>
        private void DisplayNameEditModeKeyPress(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            var bindingExpression = BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty);

            if (bindingExpression == null)
                return;

            if (e.Key == Key.Return)
            {
                if (ValidateTextWithNetworkOutputIds(textBox) && !string.IsNullOrEmpty(textBox.Text))
                    bindingExpression.UpdateSource();
                else
                    bindingExpression.UpdateTarget();
            }
            else if (e.Key == Key.Escape)
            {
                bindingExpression.UpdateTarget();
            }
        }

        /// <summary>
        /// Applies the same check when focus leaves; a commit also clears keyboard focus, and a
        /// rejected edit reverts.
        /// </summary>
        private void DisplayNameEditModeLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            var valid = ValidateTextWithNetworkOutputIds(textBox);

            var bindingExpression = BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty);

            if (bindingExpression == null)
                return;

            if (valid && !string.IsNullOrEmpty(textBox.Text))
            {
                bindingExpression.UpdateSource();
                Keyboard.ClearFocus();
            }
            else
            {
                bindingExpression.UpdateTarget();
            }
        }

        /// <summary>
        /// Rejects text equal to any clone Id, ignoring case; elements that are not text boxes are
        /// rejected.
        /// </summary>
        protected bool ValidateTextWithNetworkOutputIds(FrameworkElement srcElement)
        {
            var outputTextbox = srcElement as TextBox;
            if (outputTextbox == null) return false;
            var outputs = NetoutOutputClones;
            foreach (var output in outputs)
            {
                if (string.Equals(outputTextbox.Text, output.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// One record shared by all instances, created on first use under the lock.
        /// </summary>
        private static Framework.UI.Video.HardwareCodecs.Switcher.Record GetSwitcherRecord()
        {
            lock (_switcherRecordLock)
            {
                if (_switcherRecord == null)
                    _switcherRecord = new Framework.UI.Video.HardwareCodecs.Switcher.Record();
            }
            return _switcherRecord;
        }

        private void GainFinishedEditing(object sender, EventArgs e)
        {
            Serialize();
        }

        /// <summary>
        /// Saves SaveState for every real row, in Rows order, under output_config/rows; Deserialize
        /// relies on that order.
        /// </summary>
        private void Serialize()
        {
            var xml = new System.Xml.Linq.XElement("output_config", new System.Xml.Linq.XElement("rows", Rows.Select(x => x.SaveState())));
            SessionHandler.GetSessionHandler().SetXmlElement(xml, false);
        }

        /// <summary>
        /// Restores saved rows by position, up to the shorter of the two lists; missing XML leaves
        /// the rows untouched.
        /// </summary>
        private void Deserialize()
        {
            var xml = SessionHandler.GetSessionHandler().GetXmlElement("output_config");
            if (xml == null)
                return;
            var rows = xml.Element("rows");
            if (rows == null)
                return;
            var childRows = rows.Elements("output_config_row").ToArray();
            for (int i = 0; i < Math.Min(Rows.Length, childRows.Length); i++)
            {
                Rows[i].LoadState(childRows[i]);
            }
        }        
	}
}
