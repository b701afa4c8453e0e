/*
 * Builds and wires up the replay application's main window, then exposes its state and edit
 * actions to the XAML and to other parts of the window class. The constructor runs in a fixed
 * order. It first creates the settings and restores the show. It sizes the per-input and
 * per-output collections, calls InitializeComponent, and only then touches named XAML elements,
 * spreadsheets, multiview screens and workspaces. Most setters raise PropertyChanged only when the
 * value really changes. AdjustClipValue and AdjustPlaylistValue change a clip or playlist item at
 * once, then share one deferred action that later calls RefreshDeferredPlaybackItem for the last
 * item touched.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using FrameWork.Communication.CLR;
using FrameWork.Data.CLR;
using FrameWork.Display.CLR;
using FrameWork.Versions.CLR;
using FrameWork.Win32Utilities.CLR;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Graphics;
using Framework.UI.IconReader;
using Framework.UI.Localization;

using Components.UI.Config;
using Components.UI.Config.Config2;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.Macros;
using Components.UI.Publishing;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;

using Modules2.Replay.WPF.Utilities;
using Modules2.Replay.WPF.Workspaces;
using Modules2.Replay.WPF.UndoRedo;
using shortcuts = Components.UI.Shortcuts.Shortcuts;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd
	{
		#region Private Fields

		List<MenuItem> m_InputWorkspacesMenus = new List<MenuItem>();
		List<WorkspaceBase> m_InputWorkspaces = new List<WorkspaceBase>();

		/// <summary>
		/// Both dictionaries use the same integer key; for each key, one holds a list of workspaces
		/// and the other the matching menu items.
		/// </summary>
		Dictionary<int, List<WorkspaceBase>> m_VgaWorkspacesDictionary = new Dictionary<int, List<WorkspaceBase>>();
		Dictionary<int, List<MenuItem>> m_VgaWorkspacesMenuDictionary = new Dictionary<int, List<MenuItem>>();
		List<MenuItem> m_VgaWorkspacesMenuList = new List<MenuItem>();

		List<WorkspaceBase> m_CaseDisplayWorkspaces = new List<WorkspaceBase>();

		/// <summary>
		/// Filled in the constructor with one VGAScreen per allowed multiview; entry i is placed in
		/// the i-th VGA container grid.
		/// </summary>
		List<VGAScreen> m_VgaScreenList = new List<VGAScreen>();

		string m_SessionTag = string.Empty;
		string m_SessionName = string.Empty;

		/// <summary>
		/// FilterText's setter recomputes these three fields together: the raw text, its invariant
		/// lower-case form and the search words split from that lower-case form.
		/// </summary>
		string m_FilterText = string.Empty;
		string m_FilterTextLower = string.Empty;
		List<string> m_FilterTextWords = new List<string>();

		/// <summary>
		/// One flag per output, all added as false in the constructor.
		/// </summary>
		ObservableCollection<bool> m_IsSearchTabChecked = new ObservableCollection<bool>();
		List<SelectedClip> m_SearchMatches = new List<SelectedClip>();

		/// <summary>
		/// Holds the input indices 0 to NumRecordedInputs - 1, filled once in the constructor.
		/// </summary>
		ObservableCollection<Int32> m_recorded_inputs = new ObservableCollection<Int32>();

		List<Popup> m_OpenedPopups = new List<Popup>();

		/// <summary>
		/// Both collections are padded with default (null) entries in the constructor, so each
		/// input index up to Clip.ms_max_inputs and each output index has a slot from the start.
		/// </summary>
		ObservableCollection<PreviewWindowModel> m_InputPreviewModels = new ObservableCollection<PreviewWindowModel>();
		ObservableCollection<PreviewWindowModel> m_OutputPreviewModels = new ObservableCollection<PreviewWindowModel>();

		List<PlaybackVideoPreview> m_PlaybackPreviewWindows = new List<PlaybackVideoPreview>();
		List<PlaybackVideoPreview> m_VgaPlaybackPreviewWindows = new List<PlaybackVideoPreview>();
		List<DSKInputVideoPreview> m_DSKPreviewWindows = new List<DSKInputVideoPreview>();

		double m_DelayedClipSeekTime = Double.MaxValue;

		List<Onyx_TransitionPreset> m_PresetList = new List<Onyx_TransitionPreset>();

		/// <summary>
		/// Both Adjust methods use this timeout when they schedule the deferred refresh.
		/// </summary>
		readonly TimeSpan m_DeferredPlaybackRefreshTimeOut = TimeSpan.FromMilliseconds(500);

		bool m_AutoAdvanceTags = true;

		private ObservableCollectionEx<string> m_UniversalTextEntries=  new ObservableCollectionEx<string>();
		/// <summary>
		/// Starts at -1, which is outside any valid column index.
		/// </summary>
		int m_BoundColumnIndex = -1;

		/// <summary>
		/// Captured in the constructor from ReplayMainGrid rows 1 to 4 and Monitoring columns 0 and
		/// 1, after InitializeComponent has built those grids.
		/// </summary>
		GridLength[] m_defaultPane_rows = new GridLength[4];
		GridLength[] m_DefaultPreviewGridPositions = new GridLength[2];

		/// <summary>
		/// The constructor creates both controllers, passing each its index and two null arguments.
		/// </summary>
		ComputerDisplayController[] m_displayController = new ComputerDisplayController[2];

		/// <summary>
		/// One visibility flag per possible input, all true at start.
		/// </summary>
		ObservableCollection<Boolean> m_CamVisibility = new ObservableCollection<Boolean>();

		/// <summary>
		/// Its Undo and Redo commands are bound to Ctrl+Z and Ctrl+Y in the constructor.
		/// </summary>
		UndoRedoCommandBase m_UndoRedoCommandBase = new UndoRedoCommandBase();
		UndoRedoModelBase m_UndoRedo = new UndoRedoModelBase();

		/// <summary>
		/// The BlockingCollection is backed by a ConcurrentQueue, so items come out in the order
		/// they were added; a lock object is declared beside it.
		/// </summary>
		private BlockingCollection<FeedbackEventArgs> _ShortcutStatesFc4Queue = new BlockingCollection<FeedbackEventArgs>(new ConcurrentQueue<FeedbackEventArgs>()); Object _ShortcutStatesFc4Lock = new Object();
		InputConfigViewModel m_InputConfigViewModel = new InputConfigViewModel();
		DisplayHelper m_DisplayHelper = new DisplayHelper();

		private Framework.UI.Video.WebServer.PageDictionary m_shortcut_pgDic = new Framework.UI.Video.WebServer.PageDictionary();
		string m_MachineUrl = string.Empty;

		Dictionary<string, double> m_RecordedStartTimecodes = new Dictionary<string, double>();

		IntPtr m_ConfiguredEvent = IntPtr.Zero;

		List<InputVideoPreview> m_VgaPlaybackPreviewAngleWindows = new List<InputVideoPreview>();

		#endregion

		#region Internal Fields

		protected DateTime m_LastWin32MouseDown = DateTime.MinValue;

		#endregion

		#region Constructors

		/// <summary>
		/// The caller must pass the count of inputs and the show to restore, which may be null;
		/// Application.Current must be an App, or the first use of app throws.
		/// </summary>
		public MainWindow(int no_inputs, Show show)
		{
			var app = Application.Current as App;

			// The settings are sized from the input count and the model's output count, and
			// changes to them are routed to OnAppOptionsChanged.
			m_Cereal = new SerializedSettings(no_inputs, app.Model.NumOutputs);
			m_Cereal.PropertyChanged += OnAppOptionsChanged;

			// Taken from the saved settings; the setter also pushes the value to the shortcut
			// state.
			AutoAdvanceTags = Cereal.AutoAdvanceTags;

			m_no_inputs = no_inputs;

			m_controller_main = app.Controller;
			m_main_model = app.Model;

			// The validator keeps a static reference to the model, so it is set before anything
			// can validate a clip ID.
			ClipIdValidation.ms_MainModel = m_main_model;

			// The controller may have no mixer; it is loaded only when present.
			AudioMixer theMixer = m_controller_main.GetAudioMixer();
			if (theMixer != null)
			{
				theMixer.Load();
			}

			// A missing property, or one that is not a string, leaves the tag and name empty.
			string sessionTag = app.Properties["session_tag"] as string;
			if (sessionTag != null)
			{
				SessionTag = sessionTag;
			}

			string sessionName = app.Properties["session_name"] as string;
			if (sessionName != null)
			{
				SessionName = sessionName;
			}

			// These loops pad the collections up to the maximum input count and the output count,
			// so they can be indexed by input or output number.
			while (m_InputPreviewModels.Count < Modules2.Replay.WPF.Clip.ms_max_inputs)
			{
				m_InputPreviewModels.Add(default(PreviewWindowModel));
			}

			while (m_OutputPreviewModels.Count < m_main_model.NumOutputs)
			{
				m_OutputPreviewModels.Add(default(PreviewWindowModel));
			}

			while (m_CamVisibility.Count < Modules2.Replay.WPF.Clip.ms_max_inputs)
			{
				m_CamVisibility.Add(true);
			}

			// The count starts at the window's input count and is changed only when a non-null
			// show has recorded inputs.
			m_recorded_inputs_count = no_inputs;

			m_the_show = show;

			if (m_the_show != null)
			{
				m_the_show.ValidateDrives();

				List<Int32> recorded_inputs = m_the_show.GetRecordedInputs();
				// The count is rounded up to a bank of 4 or 8 from the highest recorded input. For
				// example, {0, 2, 5} gives 5, which is over 4, so the count is 8, while {1, 3}
				// gives 4. An empty list keeps no_inputs.
				if (recorded_inputs.Count > 0)
				{
					Int32 highest_recorded_input = recorded_inputs[0];
					for (int i = 1; i < recorded_inputs.Count; i++)
					{
						if (recorded_inputs[i] > highest_recorded_input)
						{
							highest_recorded_input = recorded_inputs[i];
						}
					}
					if (highest_recorded_input > 4)
					{
						m_recorded_inputs_count = 8;
					}
					else
					{
						m_recorded_inputs_count = 4;
					}
				}
			}
			// With a count of 4 this yields the indices 0, 1, 2, 3.
			for (Int32 i = 0; i < m_recorded_inputs_count; i++)
			{
				m_recorded_inputs.Add(i);
			}
			// The model restores from the show using the adjusted count, not the raw input count.
			m_main_model.Restore(m_the_show, m_recorded_inputs_count);

			// restore all the audio music files (only need to do this once, since the AudioMixer will keep ahold of the music clips)
			List<String> MusicPathPathList = new List<String>();

			// Only music files not yet imported are collected. The array is passed to Import even
			// when it is empty.
			foreach (MusicFileModel music in m_main_model.MusicFiles)
			{
				if (music.Imported == false)
				{
					MusicPathPathList.Add(music.Path);
				}
			}
			m_controller_main.GetMusicController().Import(MusicPathPathList.ToArray());

			// A control surface is optional; when present it is synced after the model has been
			// restored.
			if ((m_controller_main.ControlSurface != null))
			{
				m_controller_main.ControlSurface.SyncSurfaceToModel();
			}

			// add some initialization that matches what the Shortcuts class is doing
			PopupHelper.ListOfActions2PerformWhenIsOpened.Add(GetHashCode(), new Action<Popup>((popup) =>
			{
				// The open and close handlers are registered under this window's hash code.
				// Opening a popup adds it to m_OpenedPopups.
				m_OpenedPopups.Add(popup);
			}));

			PopupHelper.ListOfActions2PerformWhenIsClosed.Add(GetHashCode(), new Action<Popup, Boolean>((popup, mouse) =>
			{
				// Closing removes every occurrence of that popup, so a popup added twice does not
				// stay listed.
				if (m_OpenedPopups.Contains(popup) == true)
				{
					m_OpenedPopups.RemoveAll(p => p == popup);
				}
			}));

			m_MachineUrl = "http://" + Framework.UI.NetworkUtilities.GetComputerName();

			SetupHeadPhonesVolume();

			// Set before InitializeComponent, so the XAML sees the saved value when it first
			// binds.
			IsTagsExpanded = Cereal.IsTagsExpanded;

			// Named XAML elements such as the popups, VGA containers and grids exist only after
			// this call, so every later step that uses them must stay below it.
			InitializeComponent();
			// The window's own Resources hold the App's, whose strings FormatResourceStrings has formatted.
			Resources.MergedDictionaries.Add(app.Resources);

			// If the resource is missing or is not an ObjectDataProvider, the still-capture model
			// is simply not attached.
			ObjectDataProvider objectDataProvider = TryFindResource("CaptureStillModel") as ObjectDataProvider;
			if (objectDataProvider != null)
			{
				objectDataProvider.ObjectInstance = m_main_model.CaptureStill;
				objectDataProvider.Refresh();
			}

			KeyBinding undoKey = new KeyBinding(m_UndoRedoCommandBase.UndoCommand, Key.Z, ModifierKeys.Control);
			KeyBinding redoKey = new KeyBinding(m_UndoRedoCommandBase.RedoCommand, Key.Y, ModifierKeys.Control);

			InputBindings.Add(undoKey);
			InputBindings.Add(redoKey);

			// Copies the PlaylistPresets element built by InitializeComponent into the transition
			// field.
			m_PlaylistTransition = PlaylistPresets;

			// If the resource is missing or not an int, the column count falls back to the number
			// of inputs.
			Nullable<int> numCams = this.Resources["int_NumCameraColumns"] as Nullable<int>;
			m_num_camera_columns = (numCams != null) ? numCams.GetValueOrDefault() : m_no_inputs;

			// Created before the switcher lookup, because the switcher is handed this handler.
			m_PreviewHandler = new PreviewWindowHandler(m_controller_main);

			// The display checkboxes of the output configuration switch these displays on and off.
			for (int i = 0; i < m_displayController.Length; i++)
			{
				// One controller per slot, each given its index and two null arguments.
				m_displayController[i] = new ComputerDisplayController(i, null, null);
			}
			// Without a switcher config, the preview handler is not registered and push-to-program
			// completion is not handled.
			SwitcherConfig switcher = m_controller_main.GetSwitcherConfig();
			if (switcher != null)
			{
				switcher.SetPreviewHandler(m_PreviewHandler);
				m_controller_main.EventPreviewToProgramDone += PushToProgramComplete;
			}

			// Adds one search-tab flag per output.
			for (Int32 i = 0; i < m_main_model.NumOutputs; i++)
			{
				m_IsSearchTabChecked.Add(false);
			}

			// InitSpreadsheets must run before the next line reads the column count of
			// m_clip_spreadsheets[0].
			InitSpreadsheets();

			InitDashboard();

			// The media column offset is the total column count minus the camera columns; for
			// example, 12 columns with 8 camera columns gives 4. AddSelectedClipsToPlaylist uses
			// this offset.
			m_clip_column_offset_media = m_clip_spreadsheets[0].Columns.Count - m_num_camera_columns;

			UpdateSearchTabBinding();
			UpdatePlaylistNameDataBinding();

			// Watches the model itself, then each output and each output's DSK fader.
			m_main_model.PropertyChanged += PropertyChanged_MainModel;
			for (Int32 i = 0; i < m_main_model.NumOutputs; i++)
			{
				m_main_model.Output(i).PropertyChanged += PropertyChanged_Output;
				m_main_model.GetOverlays().GetDSKOnOutput(i).Fader.PropertyChanged += PropertyChanged_DSKFader;
			}
			m_controller_main.ClipsAddedEvent += OnClipAdded;
			m_controller_main.PlaylistAddedEvent += OnPlaylistItemAdded;

			m_InputConfigPopup = Input1_Config_popup;
			m_NetInputConfigPopup = NetInput_Config_popup;

			// Three container grids exist. The multiview count is the smaller of the display count
			// and 3, then capped by the setting when it parses as an integer. For example, 4
			// displays and a setting of 2 give 2, while a missing setting leaves 3.
			Grid[] vgaContainer_Grids = new Grid[] { VgaContainer, VgaContainer2, VgaContainer3 };
			m_maxNumMultiviews = Math.Min(Framework.UI.Graphics.DisplayManager.MultiviewDisplays.Count, vgaContainer_Grids.Length);

			int maxNumMultiviewsFromSetting = Int32.MaxValue;
			if (Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/max_num_multiviews"), out maxNumMultiviewsFromSetting))
			{
				m_maxNumMultiviews = Math.Min(m_maxNumMultiviews, maxNumMultiviewsFromSetting);
			}

			// Screens are always created. They are added to their grid only outside the designer.
			for (int i = 0; i < m_maxNumMultiviews; i++)
			{
				m_VgaScreenList.Add(new VGAScreen(this));

				if (DesignerProperties.GetIsInDesignMode(this) == false)
				{
					vgaContainer_Grids[i].Children.Add(m_VgaScreenList[i]);
				}
			}

			// NumberofCaseDisplays reads the setting here, and a non-numeric non-empty value
			// throws.
			if (NumberofCaseDisplays > 0)
			{
				m_CaseScreen = new VGAScreen(this);

				if (DesignerProperties.GetIsInDesignMode(this) == false)
				{
					CaseDisplayContainer.Children.Add(m_CaseScreen);
				}
			}

			// Workspaces are initialized after the VGA and case screens exist.
			InitWorkspaces();
			InitWorkspacesMenu();

			SetupRenderClipAnglePreviewsBinding();

			InitTimecodeConfig();

			// Subscribes to display setting changes from the static DisplayManager.
			Framework.UI.Graphics.DisplayManager.DisplaySettingChanged += OnDisplaySettingsChanged;

			// if dev_mode is "on", that means we're running a dev build and want to show the bits that are hidden from the final version
			// otherwise, we're in release mode and should hide the module switch buttons and remove the fullscreen button from the taskbar
			SetWindowMode(SessionHandler.GetSessionHandler().GetAttribute("dev_mode") == "on");

			InitTransitionPerPlayListItem();

			SetTagsHighlighting();

			// The default pane heights and preview column widths are saved, so they can be
			// restored later.
			m_defaultPane_rows[0] = ReplayMainGrid.RowDefinitions[1].Height;
			m_defaultPane_rows[1] = ReplayMainGrid.RowDefinitions[2].Height;
			m_defaultPane_rows[2] = ReplayMainGrid.RowDefinitions[3].Height;
			m_defaultPane_rows[3] = ReplayMainGrid.RowDefinitions[4].Height;
			m_DefaultPreviewGridPositions[0] = Monitoring.ColumnDefinitions[0].Width;
			m_DefaultPreviewGridPositions[1] = Monitoring.ColumnDefinitions[1].Width;

			SetUpBookMarks();

			SetUpCaseDisplayProcamps();

			AddShortcutStatesToWebPage();

			AddTallyStatesToWebPage();

			// Shortcut web-page updates and macro play or record state changes are subscribed
			// after the shortcut and tally states have been added to the web page.
			Shortcuts.GetShortcuts().UpdateStateWebPage += OnUpdateStateWebPage;
			ConfigurationManager.IsPlayingChanged +=  OnMacrosStateChanged;
			ConfigurationManager.IsRecordingChanged += OnMacrosStateChanged;

			// Applies the current external input video and audio sources once everything else is
			// wired up.
			m_controller_main.Ops.HandleExtInputVideoSourceChanges();
			m_controller_main.Ops.HandleExtInputAudioSourceChanges();
		}
		#endregion

		#region PublicEvents

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region PublicProperties

		/// <summary>
		/// The settings object created in the constructor; it has no setter.
		/// </summary>
		public SerializedSettings Cereal
		{
			get
			{
				return m_Cereal;
			}
		}

		public MainModel theModel
		{
			get
			{
				return m_main_model;
			}
		}

		public MainController theController
		{
			get
			{
				return m_controller_main;
			}
		}

		/// <summary>
		/// Fetched from the controller on every read, so it may be null whenever the controller has
		/// no mixer.
		/// </summary>
		public AudioMixer theMixer
		{
			get
			{
				return m_controller_main.GetAudioMixer();
			}
		}

		/// <summary>
		/// For example, 6 inputs make HasSixInputs true and HasEightInputs false.
		/// </summary>
		public Boolean HasSixInputs
		{
			get
			{
				return m_no_inputs >= 6;
			}
		}

		public Boolean HasEightInputs
		{
			get
			{
				return m_no_inputs >= 8;
			}
		}

		/// <summary>
		/// Like the other feature flags below, this reads the setting on every get and is true only
		/// when the value is exactly "true"; a missing value gives false.
		/// </summary>
		public Boolean Version_LTCoverDS
		{
			get
			{
				return string.Compare(FrameWork.Versions.CLR.Access.Setting("/timecode_sources/use_direct_sound"), "true") == 0;
			}
		}

		/// <summary>
		/// Defaults to on. It is true when the setting is missing or empty, or anything other than
		/// exactly "false"; "no", for example, gives true.
		/// </summary>
		public Boolean Feature_HasAuxOut
		{
			get
			{
				string has_aux_out = FrameWork.Versions.CLR.Access.Setting("/features3P/has_aux_output");
				return string.IsNullOrEmpty(has_aux_out) == true || string.Compare(has_aux_out, "false") != 0;
			}
		}

		public Boolean Support_PLTransition
		{
			get
			{
				return string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/support_playlist_transition"), "true") == 0;
			}
		}

		public Boolean SupportShareSocialMedia
		{
			get
			{
				return string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/share_social_media"), "true") == 0;
			}
		}
		public Boolean Feature_Has2ndVGAOut
		{
			get
			{
				return string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/support_additional_vga_out"), "true") == 0;
			}
		}

		public Boolean HasHdmiOnly
		{
			get
			{
				return string.Compare(FrameWork.Versions.CLR.Access.Setting("/hardware/hdmi_only"), "true") == 0;
			}
		}

		public Boolean SupportReverseKey
		{
			get
			{
				return string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/enable_reverse_keying"), "true") == 0;
			}
		}

		/// <summary>
		/// The setting is read twice. Empty or missing gives 0, and a non-numeric value makes
		/// Int32.Parse throw.
		/// </summary>
		public Int32 NumberofCaseDisplays
		{
			get
			{
				if (!string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_case_displays")))
				{
					return Int32.Parse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_case_displays"));
				}
				return 0;
			}
		}

		public String SessionTag
		{
			get
			{
				return m_SessionTag;
			}
			set
			{
				if (m_SessionTag == value)
				{
					return;
				}
				m_SessionTag = value;
				NotifyPropertyChanged("SessionTag");
			}
		}

		public String SessionName
		{
			get
			{
				return m_SessionName;
			}
			set
			{
				if (m_SessionName == value)
				{
					return;
				}
				m_SessionName = value;
				NotifyPropertyChanged("SessionName");
			}
		}

		/// <summary>
		/// Turning filtering off clears FilterText. That setter sets IsFiltering back to false,
		/// finds no change and returns, so the two setters do not loop.
		/// </summary>
		public Boolean IsFiltering
		{
			get
			{
				return m_IsFiltering;
			}
			set
			{
				if (m_IsFiltering == value)
				{
					return;
				}
				m_IsFiltering = value;
				NotifyPropertyChanged("IsFiltering");
				if (m_IsFiltering == false)
				{
					FilterText = string.Empty;
				}
			}
		}

		/// <summary>
		/// The value must not be null, since ToLowerInvariant is called on it. Any non-empty text
		/// switches IsFiltering on, and empty text switches it off.
		/// </summary>
		public String FilterText
		{
			get
			{
				return m_FilterText;
			}
			set
			{
				if (m_FilterText == value)
				{
					return;
				}
				m_FilterText = value;
				m_FilterTextLower = m_FilterText.ToLowerInvariant();
				m_FilterTextWords = GetSearchWords(m_FilterTextLower);
				NotifyPropertyChanged("FilterText");
				IsFiltering = !string.IsNullOrEmpty(m_FilterText);
			}
		}

		public ObservableCollection<bool> IsSearchTabChecked
		{
			get
			{
				return m_IsSearchTabChecked;
			}
		}

		public Int32 LastActiveClipsTab
		{
			get
			{
				return m_LastActiveClipsTab;
			}
		}

		/// <summary>
		/// RefreshActiveTagsUI runs on every assignment, even when the tag is unchanged.
		/// </summary>
		public Tags CurrentTag // non EDL path only
		{
			get
			{
				return m_current_tag;
			}
			set
			{
				if (m_current_tag != value)
				{
					m_current_tag = value;
					NotifyPropertyChanged("CurrentTag");
				}
				// as we're no longer using the SessionTag as storage space for the current tag value, instead we'll just update the actual class property and let the update mechanism access that (added so we can keep the current tag name when switching the playlist)
				RefreshActiveTagsUI();
			}
		}

		/// <summary>
		/// The new value is sent to the "auto-advance-tagging" shortcut state before the property
		/// change is raised.
		/// </summary>
		public Boolean AutoAdvanceTags
		{
			get
			{
				return m_AutoAdvanceTags;
			}
			set
			{
				if (m_AutoAdvanceTags == value)
				{
					return;
				}
				m_AutoAdvanceTags = value;
				shortcuts.GetShortcuts().SetState("auto-advance-tagging", m_AutoAdvanceTags);
				NotifyPropertyChanged("AutoAdvanceTags");
			}
		}

		public Boolean IsEditingTags
		{
			get
			{
				return m_IsEditingTags;
			}
			set
			{
				if (m_IsEditingTags == value)
				{
					return;
				}
				m_IsEditingTags = value;
				NotifyPropertyChanged("IsEditingTags");
			}
		}

		/// <summary>
		/// CurrentTag must be set before this is read. It is 2 when the current tag has more than
		/// 10 tags, otherwise 1.
		/// </summary>
		public Int32 NumDigitsToActivateTag
		{
			get
			{
				if (CurrentTag.HasMoreThan10Tags == false)
				{
					return 1;
				}
				else
				{
					return 2;
				}
			}
		}

		public ObservableCollection<Int32> RecordedInputs
		{
			get
			{
				return m_recorded_inputs;
			}
		}

		public Int32 NumRecordedInputs
		{
			get
			{
				return m_recorded_inputs_count;
			}
		}

		/// <summary>
		/// A fixed value of 4.
		/// </summary>
		public Int32 MaxPagesPerBank
		{
			get
			{
				return 4;
			}
		}

		public Popup InputConfigPopup
		{
			get
			{
				return m_InputConfigPopup;
			}
		}

		public InputConfigViewModel InputConfigViewModel
		{
			get
			{
				return m_InputConfigViewModel;
			}
		}

		public Popup NetInputConfigPopup
		{
			get
			{
				return m_NetInputConfigPopup;
			}
		}

		public ObservableCollection<PreviewWindowModel> InputPreviewModels
		{
			get
			{
				return m_InputPreviewModels;
			}
		}

		public ObservableCollection<Boolean> CamVisibility
		{
			get
			{
				return m_CamVisibility;
			}
		}

		public AudioMixerVolumeController[] OutputVolumeControllers
		{
			get
			{
				return m_controller_main.OutputVolumeControllers;
			}
		}

		public List<Onyx_TransitionPreset> PresetList
		{
			get
			{
				return m_PresetList;
			}
		}

		public Int32 TagsSelectedIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Reads and writes the playlist of the active output. This property raises no change
		/// notification of its own.
		/// </summary>
		public PlaylistModel CurrentPlaylistModel
        {
            get
            {
                return m_main_model.Output(m_main_model.ActiveOutput).Playlist;
            }
            set
            {
                if (m_main_model.Output(m_main_model.ActiveOutput).Playlist == value)
                {
                    return;
                }
                m_main_model.Output(m_main_model.ActiveOutput).Playlist = value;
            }
        }

		public ObservableCollectionEx<string> UniversalTextEntries
		{
			get { return m_UniversalTextEntries; }
		}

		public Boolean IsDualModeOn
		{
			get
			{
				return m_IsDualModeOn;
			}
			set
			{
				if (m_IsDualModeOn == value)
				{
					return;
				}
				m_IsDualModeOn = value;
				NotifyPropertyChanged("IsDualModeOn");
			}
		}

		public Boolean IsTagsExpanded
		{
			get
			{
				return m_IsTagsExpanded;
			}
			set
			{
				if (value == m_IsTagsExpanded)
				{
					return;
				}
				m_IsTagsExpanded = value;
				NotifyPropertyChanged("IsTagsExpanded");
			}
		}

		public UndoRedoModelBase UndoRedo
		{
			get
			{
				return m_UndoRedo;
			}
		}

		public List<ClipSelectionInfo> SelectionInfoList
		{
			get
			{
				return _selectionInfoList;
			}
			set
			{
				if (_selectionInfoList == value)
				{
					return;
				}
				_selectionInfoList = value;
			}
		}

		public DisplayHelper DisplayHelper
		{
			get
			{
				return m_DisplayHelper;
			}
		}

		public String MachineUrl
		{
			get
			{
				return m_MachineUrl;
			}
			set
			{
				if (m_MachineUrl == value)
				{
					return;
				}
				m_MachineUrl = value;
			}
		}

		public Popup PublishPopup
		{
			get
			{
				return Publish_Popup;
			}
		}
		/// <summary>
		/// When the value changes, the change is raised and the external output audio levels are
		/// pushed again.
		/// </summary>
		public Double HeadPhoneVolume
		{
			get
			{
				return _HeadPhoneVolume;
			}
			set
			{
				if (_HeadPhoneVolume == value)
				{
					return;
				}
				_HeadPhoneVolume = value;
				NotifyPropertyChanged("HeadPhoneVolume");
				SetExtOutAudioLevels();
			}
		}

		#endregion

		#region PublicMethods

		/// <summary>
		/// The three getters below all go through the model's active output, so their result
		/// follows ActiveOutput.
		/// </summary>
		public ClipsModel GetCurrentClipsModel()
		{
			return m_main_model.Output(m_main_model.ActiveOutput).Clips;
		}

		public PlaylistModel GetCurrentPlaylistModel()
		{
			return m_main_model.Output(m_main_model.ActiveOutput).Playlist;
		}

		public OutputModel.Mode GetCurrentOutputActiveMode()
		{
			return m_main_model.Output(m_main_model.ActiveOutput).ActiveMode;
		}

		/// <summary>
		/// Native clips give one playlist item per selected angle. The ID converter receives the
		/// 1-based angle, and the alias is taken at that angle; for example, angles {0, 2} give
		/// items with parameters 1 and 3. Other clips give a single item built from the file path,
		/// with parameter 1 and alias 0. Audio enabled and level are copied to both front and rear.
		/// The new rows are then selected and focused, and the first new item is recorded as the
		/// grid selection at column 0.
		/// </summary>
		public void AddSelectedClipsToPlaylist()
        {
            PlaylistModel playlistModel = GetCurrentPlaylistModel();

            if (playlistModel == null)
            {
                return;
            }

            List<SelectedClip> selected_clips = DataGridUtils.GetSelectedClips(m_clip_spreadsheets[m_main_model.ActiveOutput], m_clip_column_offset_media);
            List<PlayListItem> playlistItems = new List<PlayListItem>();
            foreach (SelectedClip selected_clip in selected_clips)
            {
                Clip clip = selected_clip.Clip;
                if (clip.IsNative == true)
                {
                    foreach (Int32 angle in selected_clip.Angles)
                    {
                        String id = (String)Convert_EventIDToString.Instance.Convert(clip.ID, typeof(String), angle + 1, null);
                        PlayListItem playlistItem = new PlayListItem(clip.TrackNo, angle, clip.FrameRate, id, clip.Aliases[angle], clip.StartTC, clip.EndTC, clip.InTC, clip.OutTC);
                        bool addAudio = playlistItem.RearAudioEnabled = playlistItem.FrontAudioEnabled = clip.AudioEnabled;
                        double audioLevel = playlistItem.RearAudioVolume = playlistItem.FrontAudioVolume = clip.AudioLevel;
                        playlistModel.Add(playlistItem);

                        playlistItems.Add(playlistItem);
                    }
                }
                else
                {
                    String id = (String)Convert_EventIDToString.Instance.Convert(clip.ID, typeof(String), 1, null);
                    PlayListItem playlistItem = new PlayListItem(clip.FilePath, clip.FrameRate, id, clip.Aliases[0], clip.StartTC, clip.EndTC, clip.InTC, clip.OutTC);
                    bool addAudio = playlistItem.RearAudioEnabled = playlistItem.FrontAudioEnabled = clip.AudioEnabled;
                    double audioLevel = playlistItem.RearAudioVolume = playlistItem.FrontAudioVolume = clip.AudioLevel;
                    playlistModel.Add(playlistItem);

                    playlistItems.Add(playlistItem);
                }
            }
            if (playlistItems.Count > 0)
            {
                m_playlist_spreadsheets[m_main_model.ActiveOutput].SelectAndFocusRows(playlistItems, false);
                m_playlist_grid_selections[m_main_model.ActiveOutput].m_item = playlistItems[0];
                m_playlist_grid_selections[m_main_model.ActiveOutput].m_col = 0;
            }
        }

		/// <summary>
		/// Hands both flags to the preview handler.
		/// </summary>
		public void UpdatePreviewMonitors(bool forceUpdate, bool refreshAll = false)
		{
			m_PreviewHandler.UpdatePreviews(forceUpdate, refreshAll);
			return;
		}

		public void AdjustClipValue(Clip clip, Int32 column, double delta, double deltaTick, double percentage)
		{
			// Only relative drags, shown by a negative percentage, change a clip; a null clip or a
			// non-negative percentage returns without scheduling a refresh.
			if ((clip == null) || !(percentage < 0.0))
			{
				return;
			}
			// deltaTick counts frames, converted to seconds; at 25 fps, 3 ticks give 0.12.
			double tc_offset = 1.0 / clip.FrameRate * deltaTick;

			// Column 1 moves the in point, column 2 the out point and column 3 the duration. Any
			// other column changes nothing but still schedules the refresh.
			switch (column)
			{
				case 1:
					clip.InTC += tc_offset;
					string sing_tc_in = clip["InTC"];
					clip.SignalScrubEvent("In");
					break;
				case 2:
					clip.OutTC += tc_offset;
					string sing_tc_out = clip["OutTC"];
					clip.SignalScrubEvent("Out");
					break;
				case 3:
					clip.Duration += tc_offset;
					string sing_duration = clip["Duration"];
					clip.SignalScrubEvent("Duration");
					break;
			}

			// The latest item replaces any earlier one. The deferred action is created once and
			// shared with AdjustPlaylistValue, so a refresh covers only the item touched last.
			m_DeferredPlaybackItemForRefresh = clip;
			if (m_DeferredPlaybackRefresh == null)
			{
				m_DeferredPlaybackRefresh = DeferredAction.Create(
					delegate
					{
						RefreshDeferredPlaybackItem();
					}
				);
			}
			m_DeferredPlaybackRefresh.Defer(m_DeferredPlaybackRefreshTimeOut);
		}

		public void AdjustPlaylistValue(PlayListItem item, Int32 column, double delta, double deltaTick, Int32 maxTicks, double percentage, Boolean speedOnly)
		{
			if (item == null)
			{
				return;
			}

			// The delta is scaled by maxTicks; a delta equal to maxTicks moves audio by 20, speed
			// by 50 and transition time by 1.
			double tc_offset = 1.0 / item.FrameRate * deltaTick;
			double da_offset = delta / ((double)maxTicks / 20.0);
			double sp_offset = delta / ((double)maxTicks / 50.0);
			double tr_offset = delta / ((double)maxTicks / 1.0);

			Boolean isRecalculateEnd = false;

			switch (column)
			{
				case 2: // FrontAudioLevel
					// A negative percentage adds a relative step clamped to -60..40. Otherwise the
					// level is set absolutely to -60 + 100 × percentage; for example, 0.6 gives 0
					// and 1.0 gives 40.
					if (percentage < 0.0)
					{
						item.FrontAudioVolume = Math.Max(-60.0, Math.Min(item.FrontAudioVolume + da_offset, 40.0));
					}
					else
					{
						item.FrontAudioVolume = -60.0 + (100.0 * percentage);
					}
					string front_audio = item["FrontAudioVolume"];
					item.SignalScrubEvent("FrontVolume");
					isRecalculateEnd = false;
					break;
				case 3: // RearAudioLevel
					if (percentage < 0.0)
					{
						item.RearAudioVolume = Math.Max(-60.0, Math.Min(item.RearAudioVolume + da_offset, 40.0));
					}
					else
					{
						item.RearAudioVolume = -60.0 + (100.0 * percentage);
					}
					string rear_audio = item["RearAudioVolume"];
					item.SignalScrubEvent("RearVolume");
					isRecalculateEnd = false;
					break;
				case 4: // PlayBackIn
					item.InTimecode += tc_offset;
					string tc_in = item["InTimecode"];
					item.SignalScrubEvent("In");
					// End times are recalculated only for relative drags of the in point.
					isRecalculateEnd = percentage < 0.0;
					break;
				case 5: // PlayBackOut
					// The playback-out column changes the duration, not an out timecode.
					item.Duration += tc_offset;
					string tc_out = item["Duration"];
					item.SignalScrubEvent("Duration");
					break;
				case 6: // SpeedVal
					// With speedOnly, speed is 100 × percentage, so 0.5 gives 50. A relative drag
					// is clamped to 10..400. Otherwise speed is 10 + 390 × percentage rounded to
					// the nearest 5; for example, 0.3 gives 127, then 125.
					if (speedOnly)
					{
						item.Speed = 100.0 * percentage;
					}
					else if (percentage < 0.0)
					{
						item.Speed = Math.Max(10.0, Math.Min(item.Speed + sp_offset, 400.0));
					}
					else
					{
						double spd_raw = 10.0 + (390.0 * percentage);

						double spd_value = Math.Round(spd_raw / 5.0) * 5.0;
						item.Speed = spd_value;
					}
					string speed = item["Speed"];
					// Speed raises a parameter-set event rather than a scrub event and always
					// triggers the end-time recalculation.
					item.SignalParamSetEvent("Speed");
					isRecalculateEnd = true;
					break;
				case 7: // TransitionTime
					// A relative step is clamped to 0..10. An absolute value is 10 × percentage;
					// for example, 0.25 gives 2.5.
					if (percentage < 0.0)
					{
						item.TransitionDuration = Math.Max(0.0, Math.Min(item.TransitionDuration + tr_offset, 10.0));
					}
					else
					{
						item.TransitionDuration = 0.0 + (10.0 * percentage);
					}
					item.SignalScrubEvent("TransitionDuration");
					break;
			}
			if (isRecalculateEnd == true)
			{
				// Recalculates the end times of the active output's playlist, passing 0.
				GetCurrentPlaylistModel().UpdateEndsAt(0);
			}

			m_DeferredPlaybackItemForRefresh = item;
			if (m_DeferredPlaybackRefresh == null)
			{
				m_DeferredPlaybackRefresh = DeferredAction.Create
				(
					delegate
					{
						RefreshDeferredPlaybackItem();
					}
				);
			}
			m_DeferredPlaybackRefresh.Defer(m_DeferredPlaybackRefreshTimeOut);
		}
		#endregion

		#region DeferredActions

		/// <summary>
		/// Run by the shared deferred action. It raises a parameter-set event with an empty name on
		/// the pending clip or playlist item, then clears it, so a later run with no new adjustment
		/// does nothing.
		/// </summary>
		void RefreshDeferredPlaybackItem()
		{
			if (m_DeferredPlaybackItemForRefresh == null)
			{
				return;
			}
			if (m_DeferredPlaybackItemForRefresh is Clip)
			{
				((Clip)m_DeferredPlaybackItemForRefresh).SignalParamSetEvent(string.Empty);
			}
			else if (m_DeferredPlaybackItemForRefresh is PlayListItem)
			{
				((PlayListItem)m_DeferredPlaybackItemForRefresh).SignalParamSetEvent(string.Empty);
			}
			m_DeferredPlaybackItemForRefresh = null;
		}
		#endregion

	}
}
