/*
 * Main window logic of the remote capture UI. It builds the workspace sets for the primary and
 * secondary monitors and gives each input an ExtInputConfigViewModel that links that input's
 * source controllers, audio, recording and network-output configuration from m_App. When a source
 * selection changes, the new source is pushed to the matching audio "follow" controller, the
 * output controller, the alpha matte and the combo format icons. Preview windows register
 * themselves when their Loaded event fires; their overlay and scope settings are saved to and
 * restored from SessionHandler, keyed by workspace and preview name. The class also builds unique
 * snapshot file names, queues network snapshots, and runs a 30-second timer that checks recording
 * drives while any recorder is recording.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Shell;
using System.Xml.Linq;

using Utilities.ProtocolBuffers.CLR;

using Framework;
using FrameWork.Communication3.CLR;
using Framework.Data.CLR;
using FrameWork.Display.CLR;
using Framework.Versions;
using FrameWork.Win32Utilities;

using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Controls;
using Framework.UI.Controls.NumericUpDown;
using Framework.UI.Localization;
using Framework.UI.Styles;
using Framework.UI.Styles.FormElements;

using Framework.UI.Video;
using Framework.UI.Video.Controls;
using Framework.UI.Video.Controls.RadioButton;
using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Output;
using Output = Framework.UI.Video.Network.Output.Output;
using Framework.UI.Video.RemoteSource;
using Framework.UI.Video.Switcher.Configuration;
using Framework.UI.Video.Switcher.DisplaySettings;
using Framework.UI.Video.Switcher.Input;
using Framework.UI.Video.Switcher.Preset;
using Framework.UI.Video.Switcher.Transition;
using Framework.UI.Video.Types.configuration;
using Framework.UI.Video.Types.RemoteSource;

using Components.UI.Admin;
using Components.UI.ChyronHe;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using Components.UI.MixMinus;
using Components.UI.Record;
using Components.UI.Record.Drives;
using Components.UI.RemoteCapture.Admin;
using Components.UI.RemoteCapture.Workspaces;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.Skype;
using Components.UI.WpfWindows;

namespace Components.UI.RemoteCapture
{
	public partial class NDIViewerWindow : Window, Components.UI.RemoteCapture.Workspaces.IContainer, INotifyPropertyChanged, 
        Components.UI.Controls.ControlsHelper.IHasSwitcherHwnd
	{
        #region Fields
        /// <summary>
        /// Application object whose per-input lists (source controllers, recorders, network
        /// outputs, audio streams) are indexed by the same input number used throughout this class.
        /// </summary>
        protected RemoteCaptureApp m_App;

        /// <summary>
        /// Win32 handle of this window; DeferRefresh invalidates and repaints it. It stays
        /// IntPtr.Zero until something assigns the real handle.
        /// </summary>
        protected IntPtr m_WpfWindowHwnd = IntPtr.Zero;
        protected HwndSourceHook m_hwndSourceHook;
        /// <summary>
        /// Secondary-monitor workspaces. SavePreviewWindowSetting and RestorePreviewWindowSettings
        /// test membership in this list and in m_InputWorkspaces to choose the "Secondary" or
        /// "Primary" key prefix.
        /// </summary>
        protected List<WorkspaceBase> m_VgaWorkspaces = new List<WorkspaceBase>();
        protected List<WorkspaceBase> m_InputWorkspaces = new List<WorkspaceBase>();
        /// <summary>
        /// Holds the full-frame workspaces for both monitors in one list; each entry's
        /// IsPrimaryWorkspace flag says which monitor it belongs to.
        /// </summary>
        protected List<WorkspaceBase> m_FullFrameWorkspaces = new List<WorkspaceBase>();
        /// <summary>
        /// Monitor selector buttons. SetDisplayWorkspace matches each checked button's Tag text
        /// against workspace Tag text, so the two sets must share tag strings.
        /// </summary>
        protected List<RadioButton> m_PrimaryMonitorButtons = new List<RadioButton>();
        protected List<RadioButton> m_SecondaryMonitorButtons = new List<RadioButton>();

        /// <summary>
        /// Popups that are open now. The open and close actions registered in HandlePopupActions
        /// add and remove entries, and CloseAllOpenedPopups reads the list.
        /// </summary>
        protected List<Popup> m_OpenedPopups = new List<Popup>();

        protected DisplaySettings m_SwitcherDisplaySettings;
        /// <summary>
        /// Created on the first DeferRefresh call and reused afterwards, so repeated refresh
        /// requests share one pending action.
        /// </summary>
        protected DeferredAction m_DeferredRefresh;

        protected MachineInfo m_MachineInfo;
        protected HeadPhoneVolumeController m_HeadPhoneVolumeController;
        protected AudioController m_AudioController;
        protected VGAScreen m_VgaScreen;
        protected ContentControl m_PrimaryInputContainer;
        protected object m_SyncObject = new object(); //for thread sync between FindNextFilename functions
        protected int m_grabIncrement = 1; // Incremented increments so photos are not overwritten, always starts at 1
        protected ObservableCollection<ExtInputConfigViewModel> m_ExternalInputViewModels = new ObservableCollection<ExtInputConfigViewModel>();
        protected ProcessTally m_ProcessTally;

        protected SerializedSettings m_SerializedSettings;
        protected string m_RecordFolder = string.Empty;
        protected string m_GrabFolder = string.Empty;
        protected DateTime m_LastWin32MouseDown = DateTime.MinValue;
        /// <summary>
        /// Fixed window size with window-border allowances. The border width is eight 3D-border
        /// widths; the border height also adds one caption height.
        /// </summary>
        protected const int DEVMODE_WIDTH = 1600;
        protected const int DEVMODE_HEIGHT = 1050;
        protected static readonly int DEVMODE_WINDOWBORDER_WIDTH = System.Windows.Forms.SystemInformation.Border3DSize.Width * 8;
        protected static readonly int DEVMOVE_WINDOWBORDER_HEIGHT = System.Windows.Forms.SystemInformation.Border3DSize.Height * 8 + System.Windows.Forms.SystemInformation.CaptionHeight;

        protected NASDetectionController m_NASDetectionController;
        /// <summary>
        /// Keyed by the lower-cased drive prefix from UpdateDrivesHandler (for example "e:"). A
        /// true value suppresses repeat low-space warnings for that drive until
        /// UpdateDrivesTimer(false) clears the map.
        /// </summary>
        private Dictionary<string, bool> m_recordingDrivesWarningSent = new Dictionary<string, bool>();

        protected bool m_ShowFullFramePreview;

        protected OverlayConfigPanel m_OverlayConfigPanel;

        protected Popup m_SetupConfigPopup;

        protected MediaBrowser m_MediaBrowser;

        /// <summary>
        /// Destination that SendSwitcherVuXMLCommand sends the VU level XML to.
        /// </summary>
        protected const string SWITCHER_VU_DEST_NAME = "switcher|vu:command";
        
        /// <summary>
        /// Scope previews and network program previews. Each is added once, on its first Loaded
        /// event, and both lists are walked by SerializePreviewWindowSettings.
        /// </summary>
        protected List<PreviewWindow> m_ScopesPreviewWindows = new List<PreviewWindow>();
        protected List<PreviewWindow> m_NetInputPreviewWindows = new List<PreviewWindow>();

        protected DispatcherTimer m_MouseTimer;

        /// <summary>
        /// Drive-check timer, created on the first UpdateDrivesTimer(true) call; it runs
        /// UpdateDrivesHandler.
        /// </summary>
        protected DispatcherTimer m_updateDrivesTimer;
        #endregion
        #region Properties

        public RemoteCaptureApp theApp
        {
            get { return m_App; }
        }

        public MachineInfo MachineInfo
        {
            get { return m_MachineInfo; }
        }

        /// <summary>
        /// When true, ProcessVideoSourceChanged enables the input's network output whatever the
        /// source's DisplayCategory.
        /// </summary>
        public bool ForceEnableAllOutputs { get; set; }

        public HeadPhoneVolumeController HeadPhoneVolumeController { get { return m_HeadPhoneVolumeController; } }
        public AudioController AudioController { get { return m_AudioController; } }

        public string RecordFolder { get { return m_RecordFolder; } }
        public string GrabFolder { get { return m_GrabFolder; } }

        public ObservableCollection<ExtInputConfigViewModel> ExternalInputViewModels { get { return m_ExternalInputViewModels; } }
        public SerializedSettings SerializedSettings { get { return m_SerializedSettings; } }
        public Popup SetupConfigPopup { get { return m_SetupConfigPopup; } }
        public bool m_CursorHidden { get; set; }

        public ContentControl PrimaryInputContainer { get { return m_PrimaryInputContainer; } }
        public VGAScreen SecondaryInputContainer { get { return m_VgaScreen; } }
        public List<WorkspaceBase> FullFrameWorkspaces { get { return m_FullFrameWorkspaces; } }
        public List<WorkspaceBase> InputWorkspaces { get { return m_InputWorkspaces; } }

        public bool ShowFullFramePreview
        {
            get { return m_ShowFullFramePreview; }
            set
            {
                // Raises PropertyChanged only on a real change, so assigning the current value
                // notifies no binding.
                if (m_ShowFullFramePreview == value)
                {
                    return;
                }
                m_ShowFullFramePreview = value;
                NotifyPropertyChanged("ShowFullFramePreview");
            }
        }

        #endregion
        #region Initializations and Setups

        //NOTE: This must be called after the host switcher settings are shared.
        //      Other classes are connected at that time, so this should not be automatically
        //      called, but rather called when it is time to initialize it.
        protected void InitPhoneVolumeController()
        {
            // Later calls keep the first controller instance.
            if (m_HeadPhoneVolumeController != null) return;
            m_HeadPhoneVolumeController = new HeadPhoneVolumeController();
        }

        protected void InitTallyStates()
        {
            //Let's keep this stateless for the most part.
            if (m_ProcessTally == null)
            {
                // Created only once; later calls reuse the same tally processor, which the
                // preview-loaded handlers refresh.
                m_ProcessTally = new ProcessTally(m_App);
            }
        }

        protected void SetUpVideoFormatCombo(ComboBox combo)
        {
            // With no combo or no launcher configuration, the selection is left as it is.
            if (combo == null || m_App.LauncherConfiguration == null) return;

            var type = m_App.LauncherConfiguration.VideoSettings.ColorCoding;
            // Index 0 stands for the _1080p_60 colour coding; any other coding selects index 1.
            combo.SelectedIndex = type == FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding._1080p_60 ? 0 : 1;
        }

        //The following implementation is still a point of contention if validating it on the source box is the right approach
        protected bool ValidateInputPreviewNames(FrameworkElement srcElement)
        {
            // Returns false when the sender is not a TextBox, or when its text equals the Id of
            // any network output, ignoring case ("CAM1" clashes with "cam1"). It returns true only
            // when no output uses the name.
            TextBox tb = srcElement as TextBox;
            if (tb == null)
            {
                return false;
            }

            //check if there are source names already existing in the
            //Hardware Input Section matching that name inside the Input Setup 
            foreach (var obj in theApp.NetworkOutputConfiguration.Outputs)
            {
                if (string.Equals(tb.Text, obj.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        protected void InitNasDetectionController()
        {
            // The controller and its popup-opened subscription are created once; a second call
            // reuses them.
            if (m_NASDetectionController == null)
            {
                m_NASDetectionController = new NASDetectionController();
                m_NASDetectionController.NASConfigSetup.NASConfigPopup.Opened += OnNASSetupConfigPopupOpened;
            }
            if (m_App.RemoteIdentifySources != null)
            {
                // Subscribes for later changes, then runs the handler at once so NAS sources
                // already present are added without waiting for the next change.
                m_App.RemoteIdentifySources.DataChanged += OnNASSourcesDataChanged;
                OnNASSourcesDataChanged(m_App.RemoteIdentifySources, EventArgs.Empty);
            }
        }

        protected void SetUpRecordFolders()
        {
            m_RecordFolder = this.SerializedSettings.RecordFolder;
            m_GrabFolder = this.SerializedSettings.GrabFolder;
        }

        /// <summary>
        /// Factory hook that subclasses can override to supply a derived view model per input
        /// index; SetupExtConfigViewModels fills its fields afterwards.
        /// </summary>
        protected virtual ExtInputConfigViewModel CreateExtConfigViewModel(int index)
        {
            return new ExtInputConfigViewModel();
        }

        protected virtual void SetupExtConfigViewModels()
        {
            // Builds one view model per input. Title is 1-based (input 0 shows "1") while InputNum
            // stays 0-based for list indexing.
            for (int i = 0; i < m_App.NumInputs; i++)
            {
                ExtInputConfigViewModel vm = CreateExtConfigViewModel(i);
                vm.Title = (i + 1).ToString();
                vm.InputNum = i;
                // Optional lists may be null or shorter than NumInputs; missing entries become an
                // empty string, or null for the alpha matte.
                vm.GrabFolder = m_App.GrabFolderList != null && i < m_App.GrabFolderList.Count ? m_App.GrabFolderList[i] : string.Empty;
                vm.RecordFolder = m_App.RecordFolderList != null && i < m_App.RecordFolderList.Count ? m_App.RecordFolderList[i] : string.Empty;
                vm.GrabFileName = m_App.GrabFileNameList != null && i < m_App.GrabFileNameList.Count ? m_App.GrabFileNameList[i] : string.Empty;
                vm.RecordFileName = m_App.RecordFileNameList != null && i < m_App.RecordFileNameList.Count ? m_App.RecordFileNameList[i] : string.Empty;
                // These lists are indexed directly and so must each hold at least NumInputs
                // entries, or the loop throws.
                vm.ExtInputVideoSourceController = m_App.ExtInputVideoSourceControllerList[i];
                vm.ExtInputAudioSourceController = m_App.ExtInputAudioSourceControllerList[i];
                vm.ExtOutputVideoSourceController = m_App.ExtOutputVideoSourceControllerList[i];
                vm.ExtOutputAudioSourceController = m_App.ExtOutputAudioSourceControllerList[i];
                vm.AudioStream = m_App.AudioControlConfiguration.Input[i];
                vm.AlphaMatteSourceInput = (m_App.AlphaMatteSourceInputList != null && i < m_App.AlphaMatteSourceInputList.Count) ? m_App.AlphaMatteSourceInputList[i] : null;
                vm.VULevel = m_App.VuMeterSettings.Input[i];
                vm.NetworkOutput = m_App.NetworkOutputConfiguration.Outputs[i];
                vm.Recorder = m_App.RecordConfiguration.Recorders[i];
                vm.Procamp = m_App.SwitcherInputSettings.PhysicalInputs[i].Procamp;
                vm.AutoColor = m_App.AutoColorSettings.InputConfigs[i];
                // One clipping flag per audio channel, all starting false; for example,
                // NumChannels 4 gives four false entries.
                vm.ShowClippingWarning = new ObservableCollection<bool>();
                for (int j = 0; j < m_App.NumChannels; j++)
                {
                    vm.ShowClippingWarning.Add(false);
                }
                // A renamed output renames its input's hardware source; a hardware name change renames the NDI sources.
                vm.NetworkOutput.PropertyChanged += OnNetworkOutputPropertyChanged;
                vm.NameChangedEvent += OnHWInputNameChangedEvent;

                if (m_ExternalInputViewModels != null)
                {
                    m_ExternalInputViewModels.Add(vm);
                }
            }
        }

        public void DeferRefresh()
        {
            if (m_DeferredRefresh == null)
            {
                // InvalidateRect with a zero rectangle and erase=true marks the whole client area
                // dirty, and UpdateWindow then forces the paint at once instead of waiting for the
                // message queue.
                m_DeferredRefresh = DeferredAction.Create(() =>
                {
                    NativeMethods.InvalidateRect(m_WpfWindowHwnd, IntPtr.Zero, true);
                    NativeMethods.UpdateWindow(m_WpfWindowHwnd);
                });
            }
            // Each call asks for the repaint 100 ms ahead, so a burst of workspace changes can end
            // in a single repaint.
            m_DeferredRefresh.Defer(TimeSpan.FromMilliseconds(100));
        }

        protected virtual void TogglePreviewWindowStoryboards(PreviewWindow currentPreview)
        {
            // Only visible previews are touched. The one equal to currentPreview gets its mouse
            // storyboard turned on and the others off; passing null turns all of them off.
            foreach (PreviewWindow inputPreview in m_App.InputPreviewWindows)
            {
                if (inputPreview != null && inputPreview.IsVisible)
                {
                    inputPreview.ToggleMouseStoryboards(inputPreview == currentPreview);
                }
            }
        }

        public void SetFocusOnConnectWindow(bool evilly = false)
        {
            // The handle of the active window, read before any focus change, is used both for the
            // debug log below and for the foreground decision.
            IntPtr currentActiveParentHwnd = NativeMethods.GetActiveWindow();

            //Debug what window is current focused 
            try
            {
                // Capacity is the title length plus one for the terminating character
                // GetWindowText writes; the whole lookup is only for logging, so any failure is
                // ignored.
                var sb = new StringBuilder(NativeMethods.GetWindowTextLength(currentActiveParentHwnd) + 1);
                NativeMethods.GetWindowText(currentActiveParentHwnd, sb, sb.Capacity);
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(sb.ToString(), "UIWIND");
            }
            catch { }


            IntPtr mainIxteZoWinHwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
            // Forcing is used when the caller asks for it, or when the active window is neither
            // the application's main window nor this window's top-level ancestor from
            // GetParentHwnd.
            bool shouldBeEvil = (evilly || (currentActiveParentHwnd != mainIxteZoWinHwnd && currentActiveParentHwnd != GetParentHwnd()));
            if (shouldBeEvil)
            {
                try
                {
                    // A FileNotFoundException from this call is swallowed, and activation below
                    // still runs.
                    FrameWork.Display.CLR.Utilities.SetForegroundWindowEvil(mainIxteZoWinHwnd);

                }
                catch (FileNotFoundException)
                {

                }

            }
            // Activate and Focus run in both cases, so this window gets focus even when the main
            // window was not forced to the foreground.
            this.Activate();
            this.Focus();
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Called FocusIxteZoWindow(). Evilly = " + shouldBeEvil.ToString(), "UIWIND");
        }

        public void CloseAllOpenedPopups(Popup activePopup = null)
        {
            // Walks a copy of m_OpenedPopups because the close action from HandlePopupActions
            // removes entries from the live list. When activePopup is given, that one popup stays
            // open and the rest close.
            foreach (var popup in new List<Popup>(m_OpenedPopups))
            {
                if (activePopup != null)
                {
                    if (activePopup != popup)
                    {
                        popup.IsOpen = false;
                    }
                }
                else
                {
                    popup.IsOpen = false;
                }
            }
        }

        protected IntPtr GetParentHwnd()
        {
            // Follows GetParent from this window until it returns zero and returns the last
            // non-zero handle, i.e. the top-level ancestor; with no parent it returns this
            // window's own handle.
            var thisHandle = new WindowInteropHelper(this).Handle;
            var handle = WpfUtilities.GetParent(thisHandle);
            while (handle != IntPtr.Zero)
            {
                thisHandle = handle;
                handle = WpfUtilities.GetParent(thisHandle);
            }
            return thisHandle;
        }

        protected void ClearWindows()
        {
            if (m_SwitcherDisplaySettings == null)
            {
                return;
            }

            //clear the resulting windows - other not required ones are taken care of in other logic.
            using (var block = new RootViewModel.ChangeBlock(m_SwitcherDisplaySettings))
            {
                // Removes from the end one item at a time inside a single ChangeBlock, so the
                // removals are grouped into one change of the display settings.
                while (m_SwitcherDisplaySettings.Windows.Count > 0)
                {
                    m_SwitcherDisplaySettings.RemoveFromList(m_SwitcherDisplaySettings.Windows.Count - 1, "Windows");
                }
            }
        }

        protected void InitFullFrameWorkspaces()
        {
            if (m_FullFrameWorkspaces == null) return;

            // Primary workspaces are added first and the secondary ones are appended to the same
            // list, told apart only by IsPrimaryWorkspace.
            PopulateFullFrameWorkSpaces(m_FullFrameWorkspaces, true);

            if (m_App.SupportSecondaryMonitor)
            {
                PopulateFullFrameWorkSpaces(m_FullFrameWorkspaces, false);
            }
        }

        protected void PopulateFullFrameWorkSpaces(List<WorkspaceBase> workspaces, bool isPrimary)
        {
            if (workspaces == null) return;
            // One workspace per input, tagged "0" to NumInputs-1; the tag is also the preview tag,
            // so tag "2" shows input 2.
            for (int i = 0; i < m_App.NumInputs; i++)
            {
                FullFrameWorkspace ffWorkspace = new FullFrameWorkspace(this);
                ffWorkspace.Tag = i.ToString();
                ffWorkspace.IsPrimaryWorkspace = isPrimary;
                ffWorkspace.IsSelected = false;
                ffWorkspace.SetPreviewTag(i.ToString());
                workspaces.Add(ffWorkspace);
            }
            // With a program return, one extra workspace tagged "Net" follows the numbered ones.
            if (m_App.HasPgmReturn)
            {
                FullFrameWorkspace ffNetWorkspace = new FullFrameWorkspace(this);
                ffNetWorkspace.Tag = "Net";
                ffNetWorkspace.IsPrimaryWorkspace = isPrimary;
                ffNetWorkspace.IsSelected = false;
                ffNetWorkspace.SetPreviewTag("Net");
                workspaces.Add(ffNetWorkspace);
            }
        }

        public void SetDisplayWorkspace(bool primary)
        {
            List<WorkspaceBase> list = primary ? m_InputWorkspaces : m_VgaWorkspaces;
            if (list == null) return;

            List<RadioButton> buttons = primary ? m_PrimaryMonitorButtons : m_SecondaryMonitorButtons;
            // All checked buttons are processed, so if more than one is checked the last match in
            // button order ends up displayed.
            foreach (var button in buttons)
            {
                if (button == null) continue;

                // A button whose IsChecked is null (indeterminate) counts as checked here.
                if (button.IsChecked ?? true)
                {
                    foreach (var workspace in list)
                    {
                        // Button and workspace are paired by Tag text; a checked button with no
                        // matching workspace changes nothing.
                        if (button.Tag.ToString() != workspace.Tag.ToString()) continue;

                        if (primary)
                        {
                            m_PrimaryInputContainer.Content = workspace;
                        }
                        else
                        {
                            m_VgaScreen.Workspace = workspace;
                        }

                        break;
                    }
                }
            }

            //Make sure UI does not stay frozen/semi-transparent
            DeferRefresh();
        }

        protected void PopulateWorkSpaces(List<WorkspaceBase> workspaces, bool isPrimary)
        {
            if (workspaces == null) return;

            // Four-input systems build workspaces for both monitors. Otherwise only the primary
            // list is filled and the secondary list stays empty.
            if (this.m_App.HasFourInputs)
            {
                if (isPrimary)
                {
                    // Primary order: "Quad", "NetInputs", one full-screen workspace per input,
                    // then "Scopes". Secondary order: "NetInputs", "PgmOut", the same per-input
                    // set, then "Scopes".
                    InputWorkspace_1_4 multiInFull = new InputWorkspace_1_4(this);
                    multiInFull.Tag = "Quad";
                    workspaces.Add(multiInFull);

                    NetProgramInputWorkspace_1_4 netSelectionWorkspace = new NetProgramInputWorkspace_1_4(this);
                    netSelectionWorkspace.Tag = "NetInputs";
                    workspaces.Add(netSelectionWorkspace);
                }
                else
                {
                    NetProgramInputWorkspace_1_4 netSelectionWorkspace = new NetProgramInputWorkspace_1_4(this);
                    netSelectionWorkspace.Tag = "NetInputs";
                    workspaces.Add(netSelectionWorkspace);

                    VgaWorkspace_Net vgaNetFull = new VgaWorkspace_Net(this);
                    vgaNetFull.Tag = "PgmOut";
                    workspaces.Add(vgaNetFull);
                }

                for (int i = 0; i < m_App.NumInputs; i++)
                {
                    InputWorkspace_FullScreen inFull = new InputWorkspace_FullScreen(this);
                    inFull.Tag = i.ToString();
                    inFull.SetInputPreviewTag(i);
                    workspaces.Add(inFull);
                }

                VectorscopeWorkspace scopes = new VectorscopeWorkspace(this);
                scopes.Tag = "Scopes";
                workspaces.Add(scopes);
            }
            else
            {
                if (isPrimary)
                {
                    // The two-input primary layout offers "Dual" and "Landscape" multi-views plus
                    // a full-screen workspace per input, and no scopes workspace.
                    InputWorkSpace_1_2 multiIn_Portrait = new InputWorkSpace_1_2(this);
                    multiIn_Portrait.Tag = "Dual";
                    workspaces.Add(multiIn_Portrait);

                    InputWorkspace_1_2_LandScape multiIn_Land = new InputWorkspace_1_2_LandScape(this);
                    multiIn_Land.Tag = "Landscape";
                    workspaces.Add(multiIn_Land);

                    for (int i = 0; i < m_App.NumInputs; i++)
                    {
                        InputWorkspace_FullScreen inFull = new InputWorkspace_FullScreen(this);
                        inFull.Tag = i.ToString();
                        inFull.SetInputPreviewTag(i);
                        workspaces.Add(inFull);
                    }
                }
            }
        }

        protected void SerializePreviewWindowSettings()
        {
            // Input and network previews save their overlay flags; the scope previews save their
            // scope input and colour.
            foreach (PreviewWindow preview in m_App.InputPreviewWindows)
            {
                SavePreviewWindowSetting(preview, false);
            }

            foreach(PreviewWindow preview in m_NetInputPreviewWindows)
            {
                SavePreviewWindowSetting(preview, false);
            }

            foreach (PreviewWindow preview in m_ScopesPreviewWindows)
            {
                SavePreviewWindowSetting(preview, true);
            }
        }

        protected void SavePreviewWindowSetting(PreviewWindow preview, bool? isScopes)
        {
            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();

            //from the preview window, get the workspace
            string winTag = string.Empty;
            // The key comes from the preview's enclosing workspace. Previews outside any
            // workspace, or in a workspace not in m_InputWorkspaces or m_VgaWorkspaces (full-frame
            // ones, for example), are not saved.
            var workspace = UiUtils.GetVisualParent<WorkspaceBase>(preview);
            if (workspace == null) return;

            if (m_InputWorkspaces.Contains(workspace))
            {
                // For example, a preview named "Input1" in a primary workspace is stored under
                // "PrimaryInput1_Settings".
                winTag = "Primary" + preview.Name + "_Settings";
            }
            else if (m_VgaWorkspaces.Contains(workspace))
            {
                winTag = "Secondary" + preview.Name + "_Settings";
            }

            if (string.IsNullOrEmpty(winTag)) return;

            // A null isScopes counts as a scope preview.
            if (isScopes ?? true)
            {
                //set the current input number
                sessionHandler.SetAttribute("ScopeInputNumber", preview.PreviousScopeInput.ToString(), winTag, true);

                // Only the waveform and vectorscope previews store the colour, taken from the
                // first checked radio button in the scopes workspace's colour panel.
                if (preview.Tag.ToString() == "waveform" || preview.Tag.ToString() == "vectorscope")
                {
                    //set the vectorscope color
                    VectorscopeWorkspace scopes = workspace as VectorscopeWorkspace;
                    if (scopes != null)
                    {
                        RadioButton activeRaioBtn = scopes.ScopesColorPanel.Children.Cast<RadioButton>().FirstOrDefault(x => x != null && x.IsChecked == true);
                        if (activeRaioBtn != null)
                        {
                            sessionHandler.SetAttribute("ScopeColorTag", activeRaioBtn.Tag.ToString(), winTag, true);
                        }
                    }
                }
            }
            else
            {
                // Each overlay flag is stored as bool.ToString() text ("True"/"False"), which
                // RestorePreviewWindowSettings reads back with bool.Parse.
                sessionHandler.SetAttribute("IsCheckerboardVisible", preview.VideoSource.WindowSettings.Checkerboard.ToString(), winTag, true);
                sessionHandler.SetAttribute("IsCenterCrossVisible", preview.VideoSource.WindowSettings.CentreCross.ToString(), winTag, true);
                sessionHandler.SetAttribute("Is43SafeArea", preview.VideoSource.WindowSettings.SafeArea43.ToString(), winTag, true);
                sessionHandler.SetAttribute("IsSquareSafeArea", preview.VideoSource.WindowSettings.SafeAreaSquare.ToString(), winTag, true);
                sessionHandler.SetAttribute("IsTitleSafeAreaVisible", preview.VideoSource.WindowSettings.TitleSafe.ToString(), winTag, true);
                sessionHandler.SetAttribute("HasFourChannelsVuMeters", preview.HasFourChannelsVuMeters.ToString(), winTag, true);
                sessionHandler.SetAttribute("HasExtraChannelsVuMeters", preview.HasExtraChannelsVuMeters.ToString(), winTag, true);
                sessionHandler.SetAttribute("ShowPIP", preview.PIPVideoSource != null ? preview.PIPVideoSource.Enabled.ToString() : false.ToString(), winTag, true);
            }
        }

        protected void RestorePreviewWindowSettings(PreviewWindow preview, bool? isScopes)
        {
            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();

            //from the preview window, get the workspace
            string winTag = string.Empty;
            // Builds the key the same way as SavePreviewWindowSetting, so a preview restores only
            // what was saved from the same workspace list under the same name.
            var workspace = UiUtils.GetVisualParent<WorkspaceBase>(preview);
            if (workspace == null) return;

            if (m_InputWorkspaces.Contains(workspace))
            {
                winTag = "Primary" + preview.Name + "_Settings";
            }
            else if (m_VgaWorkspaces.Contains(workspace))
            {
                winTag = "Secondary" + preview.Name + "_Settings";
            }

            if (string.IsNullOrEmpty(winTag)) return;

            string value = string.Empty;
            if (isScopes ?? true)
            {
                //get the current input number
                value = sessionHandler.GetAttribute("ScopeInputNumber", winTag);
                // A missing value restores input 0. A stored value that is not an integer makes
                // int.Parse throw.
                preview.PreviousScopeInput = !string.IsNullOrEmpty(value) ? int.Parse(value) : 0;
                int previewNum = -1;
                // Numeric-tagged scope previews become selected only when their tag equals the
                // restored input; for example, with ScopeInputNumber "1", the preview tagged "1"
                // is selected and the one tagged "0" is not.
                if (int.TryParse(preview.Tag.ToString(), out previewNum))
                {
                    preview.IsSelected = preview.PreviousScopeInput == previewNum ? true : false;
                }

                if (preview.Tag.ToString() == "waveform" || preview.Tag.ToString() == "vectorscope")
                {
                    //get the vectorscope color
                    value = sessionHandler.GetAttribute("ScopeColorTag", winTag);
                    // With no stored colour, "Blue" is used; the matching radio button is checked
                    // and the colour is applied to all scope previews.
                    string activeTagName = string.IsNullOrEmpty(value) ? "Blue" : value;
                    VectorscopeWorkspace scopes = workspace as VectorscopeWorkspace;
                    if (scopes != null)
                    {
                        foreach (RadioButton radioButton in scopes.ScopesColorPanel.Children.Cast<RadioButton>())
                        {
                            if (radioButton != null && radioButton.Tag.ToString() == activeTagName)
                            {
                                radioButton.IsChecked = true;
                            }
                        }
                    }
                    UpdateScopeColor(activeTagName);
                }
            }
            else
            {
                // A missing attribute restores false for each overlay, except
                // HasFourChannelsVuMeters, which defaults to true. Non-boolean text makes
                // bool.Parse throw.
                value = sessionHandler.GetAttribute("IsCheckerboardVisible", winTag);
                preview.VideoSource.WindowSettings.Checkerboard = !string.IsNullOrEmpty(value) ? bool.Parse(value) : false;
                value = sessionHandler.GetAttribute("IsCenterCrossVisible", winTag);
                preview.VideoSource.WindowSettings.CentreCross = !string.IsNullOrEmpty(value) ? bool.Parse(value) : false;
                value = sessionHandler.GetAttribute("Is43SafeArea", winTag);
                preview.VideoSource.WindowSettings.SafeArea43 = !string.IsNullOrEmpty(value) ? bool.Parse(value) : false;
                value = sessionHandler.GetAttribute("IsSquareSafeArea", winTag);
                preview.VideoSource.WindowSettings.SafeAreaSquare = !string.IsNullOrEmpty(value) ? bool.Parse(value) : false;
                value = sessionHandler.GetAttribute("IsTitleSafeAreaVisible", winTag);
                preview.VideoSource.WindowSettings.TitleSafe = !string.IsNullOrEmpty(value) ? bool.Parse(value) : false;
                value = sessionHandler.GetAttribute("HasFourChannelsVuMeters", winTag);
                preview.HasFourChannelsVuMeters = !string.IsNullOrEmpty(value) ? bool.Parse(value) : true;
                value = sessionHandler.GetAttribute("HasExtraChannelsVuMeters", winTag);
                preview.HasExtraChannelsVuMeters = !string.IsNullOrEmpty(value) ? bool.Parse(value) : false;
                value = sessionHandler.GetAttribute("ShowPIP", winTag);
                // PIP is set only when a value was stored and the preview has a PIP source;
                // otherwise the PIP source keeps its current Enabled state.
                if (!string.IsNullOrEmpty(value) && preview.PIPVideoSource != null)
                {
                    preview.PIPVideoSource.Enabled = bool.Parse(value);
                }
            }
        }

        //Only allow the configration popup to have a data context if it has not already got one.
        //as it can lose focus this can interfere with things.
        protected virtual void SetupConfigPopupDataContext(Popup popup, int num)
        {
            // num must be a valid index into ExternalInputViewModels, since the list is read
            // before any check.
            if (popup.DataContext == ExternalInputViewModels[num] || popup.DataContext != null)
            {
                return;
            }
            popup.DataContext = ExternalInputViewModels[num];
        }

        protected void SetConfigurationPopup(PreviewWindow preview)
        {
            if (preview == null) return;

            Popup configurationPopup = null;
            //there is not real reason to opt for other configuration popup i.e
            //preview.Tag.ToString()
            if (preview is InputVideoPreview || preview is WaveformVectorscopeControl)
            {
                // Input previews and waveform/vectorscope controls share the single
                // SetupConfigPopup; any other preview type gets null, which clears an earlier
                // popup.
                configurationPopup = SetupConfigPopup as Popup;
            }

            preview.ConfigurationPopup = configurationPopup;
        }

        /// <summary>
        /// A shortcut's snapshot goes where the HUD's snapshot button puts it: the "Capture" subfolder.
        /// </summary>
        public string GetGrabPath(int previewNum, string name)
        {
            return GetGrabPath(previewNum, name, true);
        }

        public string GetGrabPath(int previewNum, string name, bool doCaptureSubDir)
        {
            try
            {
                // An out-of-range previewNum, a missing folder (File.GetAttributes throws) or a
                // failed directory creation is caught, and the method returns an empty string.
                string rootFolder = ExternalInputViewModels[previewNum].GrabFolder;
                if (!string.IsNullOrEmpty(rootFolder) && !string.IsNullOrEmpty(name)
                    && (File.GetAttributes(rootFolder) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    string path = rootFolder;
                    if (doCaptureSubDir)
                    {
                        // With doCaptureSubDir the file goes into a "Capture" folder under the
                        // input's grab folder, created on first use.
                        path = Path.Combine(rootFolder, "Capture");
                    }
                    //Creating capture directory
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // The result is a wildcard pattern, not a file name. For GrabFolder
                    // "D:\Grabs", name "Cam1" and counter 1 with no files yet, it is
                    // "D:\Grabs\Capture\Cam1 (1) .*".
                    rootFolder = FindNextFilename(path, name) + ".*";
                    return rootFolder;
                }
            }
            catch
            {
                return string.Empty;
            }
            return string.Empty;
        }

        private string FindNextFilename(string rootpath)
        {
            // m_grabIncrement is shared by every input and name, so the lock makes the
            // test-and-increment a single step; two callers cannot get the same number.
            lock (m_SyncObject)
            {
                string filename;

                do
                {
                    // Gives names such as "Capture 00001 " (five zero-padded digits and a trailing
                    // space). The counter moves past each number it tries, so a taken number is
                    // never tried again.
                    filename = string.Format("Capture {0:00000} ", m_grabIncrement++);
                    //keep incrementing until file not found
                } while (Directory.GetFiles(rootpath, filename + "*.*").Length >= 1);

                return Path.Combine(rootpath, filename);
            }
        }

        private string FindNextFilename(string rootpath, string filename)
        {
            lock (m_SyncObject)
            {
                string fileNamePath;
                while (true)
                {
                    // A counter of 0 would add no suffix; otherwise " (n)" is added, for example
                    // "Cam1 (3) ".
                    var increment = m_grabIncrement == 0 ? string.Empty : string.Format(" ({0})", m_grabIncrement);
                    fileNamePath = string.Format("{0}{1} ", filename, increment);
                    //keep incrementing until file not found
                    if (Directory.GetFiles(rootpath, fileNamePath + "*.*").Length < 1)
                    {
                        fileNamePath = Path.Combine(rootpath, fileNamePath);
                        break;
                    }
                    m_grabIncrement++;
                }

                return fileNamePath;
            }
        }

        public void SetNetworkSnapShotFC4Settings(string ip, string name, string path)
        {
            //Fix for bugtraq 5581  
            if (string.IsNullOrEmpty(ip) ||
                string.IsNullOrEmpty(name) ||
                string.IsNullOrEmpty(path))
            {
                return;
            }

            // Redone until the snapshot list syncs, as the other change blocks end; inside the block the list's own sync waits.
            using (var block = new RootViewModel.ChangeBlock(m_App.NetworkSnapshotSettings))
            do
            {
                //set XML for resultant grab
                if (!string.IsNullOrEmpty(ip))
                {
                    // Adds a new default Snapshot entry to the list on each pass; a null result
                    // leaves nothing to fill in.
                    Snapshot snapshot = (Snapshot)m_App.NetworkSnapshotSettings.AddDefaultItemToList("Snapshots", null);
                    if (snapshot != null)
                    {
                        // path may be a wildcard pattern from GetGrabPath; only its directory part
                        // is created here.
                        var folderPath = Path.GetDirectoryName(path);
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                        snapshot.Filename = path;
                        // XRes and YRes of -1 leave the size unset; the source is given by address
                        // and name.
                        snapshot.XRes = -1;
                        snapshot.YRes = -1;
                        snapshot.Defield = true;
                        snapshot.IPAddress = ip;
                        snapshot.NDIName = name;
                    }
                }
            } while (!m_App.NetworkSnapshotSettings.Owner.ChangedAndSync(block));
        }

        protected void SetupSwitcherVuXML()
        {
            // An empty string, meaning no input view models, sends nothing.
            string resultantVuString = GetVULevelsforInputs();
            if (!string.IsNullOrEmpty(resultantVuString))
            {
                SendSwitcherVuXMLCommand(resultantVuString);
            }
        }

        protected string GetVULevelsforInputs()
        {
            // Builds, for example, <levels><input num="0" ch0="…" ch0_mute="false" … /></levels>,
            // with one input element per view model and a level and mute attribute per channel.
            XElement levelsElements = new XElement(XName.Get("levels"));

            foreach (var inputViewModel in m_ExternalInputViewModels)
            {
                var inputElement = new XElement(XName.Get("input"), new XAttribute(XName.Get("num"), inputViewModel.InputNum));

                for (int i = 0; i < m_App.NumChannels; i++)
                {
                    // The stored VU level is in dB and is sent as a ratio through DBToRatio. The
                    // loop reads NumChannels entries from both the level and the mute arrays, so
                    // each must hold that many.
                    inputElement.Add(new XAttribute(string.Format("ch{0}", i.ToString()), AudioUtilities.DBToRatio(inputViewModel.VULevel.Level[i])));
                    inputElement.Add(new XAttribute(string.Format("ch{0}_mute", i.ToString()), inputViewModel.AudioStream.Mute[i]));
                }

                levelsElements.Add(inputElement);
            }

            return levelsElements.HasElements ? levelsElements.ToString() : string.Empty;
        }

        protected void SendSwitcherVuXMLCommand(string vuXML)
        {
            // The Xml request is disposed right after sending.
            using (Xml request = new Xml(vuXML))
            {
                request.Send(SWITCHER_VU_DEST_NAME);
            }
        }

        protected void SetMediaControllerMediaAddedEvents()
        {
            if (m_App.Controllers.MediaController != null)
            {
                // Nothing is subscribed when the app has no media controller.
                m_App.Controllers.MediaController.MediaAddedEvent += OnMediaControllerMediaAddedEvent;
            }
        }

        protected void HandleExtInputVideoSourceChanges()
        {
            // Each controller is first processed for its current selection so the UI matches at
            // startup, then subscribed for later changes.
            for (int fwrdCtr = 0; fwrdCtr < m_App.ExtInputVideoSourceControllerList.Count; fwrdCtr++)
            {
                //Need to just set source for a input source controller
                ExternalInputSourceController currentExternalInputSourceController = m_App.ExtInputVideoSourceControllerList[fwrdCtr];

                //Initial
                ProcessVideoSourceChanged(currentExternalInputSourceController);

                // Removing before adding leaves exactly one handler even if this method runs more
                // than once.
                currentExternalInputSourceController.SelectedSourceChanged -= OnVideoSourceChanged;
                currentExternalInputSourceController.SelectedSourceChanged += OnVideoSourceChanged;
            }
        }

        protected void HandleExtInputAudioSourceChanges()
        {
            for (int fwrdCtr = 0; fwrdCtr < m_App.ExtInputAudioSourceControllerList.Count; fwrdCtr++)
            {
                //Need to just set source for a audio source controller
                ExternalInputSourceController currentExternalAudioSourceController = m_App.ExtInputAudioSourceControllerList[fwrdCtr];

                //Initial
                ProcessAudioSourceChanged(currentExternalAudioSourceController);

                currentExternalAudioSourceController.SelectedSourceChanged -= OnAudioSourceChanged;
                currentExternalAudioSourceController.SelectedSourceChanged += OnAudioSourceChanged;
            }
        }

        protected void HandleExtOutputVideoSourceChanges()
        {
            //set up output source controllers
            for (int fwrdCtr = 0; fwrdCtr < m_App.ExtOutputVideoSourceControllerList.Count; fwrdCtr++)
            {
                //Need to just set source for a input source controller
                var currentExternalOutputSourceController = m_App.ExtOutputVideoSourceControllerList[fwrdCtr];

                //Initial
                ProcessOutputVideoSourceChanged(currentExternalOutputSourceController);

                currentExternalOutputSourceController.SelectedSourceChanged -= OnOutputVideoSourceChanged;
                currentExternalOutputSourceController.SelectedSourceChanged += OnOutputVideoSourceChanged;
            }
        }

        protected void HandleExtOutputAudioSourceChanges()
        {
            //Not actually available but we set things up anyway
            for (int fwrdCtr = 0; fwrdCtr < m_App.ExtOutputAudioSourceControllerList.Count; fwrdCtr++)
            {
                //Need to just set source for a audio source controller
                var currentExternalOutputSourceController = m_App.ExtOutputAudioSourceControllerList[fwrdCtr];

                //Initial
                ProcessOutputAudioSourceChanged(currentExternalOutputSourceController);

                currentExternalOutputSourceController.SelectedSourceChanged -= OnOutputAudioSourceChanged;
                currentExternalOutputSourceController.SelectedSourceChanged += OnOutputAudioSourceChanged;
            }
        }

        protected void HandlePopupActions()
        {
            // Both actions are keyed by this window's hash code. Together they keep m_OpenedPopups
            // equal to the popups that are open now.
            PopupHelper.ListOfActions2PerformWhenIsOpened.Add(this.GetHashCode(), (popup) =>
            {
                m_OpenedPopups.Add(popup);
            });

            PopupHelper.ListOfActions2PerformWhenIsClosed.Add(this.GetHashCode(), (popup, mouse) =>
            {
                // RemoveAll drops every copy of the popup, in case it was added more than once by
                // repeated opens.
                if (m_OpenedPopups.Contains(popup))
                {
                    m_OpenedPopups.RemoveAll(p => p == popup);
                }
            });
        }

		public void RemoveMediaFileIfNecessary(ThreadSafeObservableCollection<ExternalSourceModel> extSources)
		{
			// Only non-follow media sources count. The first one found (mediaSources[0]) is the
			// candidate for removal.
			var mediaSources = extSources.Where(x => x != null && x.InputSourceType == InputSourceType.Media && !x.IsFollow).ToList();
			// Acts only when there are more than four such sources, and removes at most one entry
			// per call; for example, with five media files the first-listed one is removed unless
			// it is in use.
			for (int i = 0; i < extSources.Count && mediaSources.Count > 4; i++)
			{
				if (extSources[i].GetType() != typeof(MediaFileModel)) continue;

				// A media file that is the current source of any input video controller is kept,
				// and then nothing is removed on this call.
				var isMediaUsedByExtController = m_App.ExtInputVideoSourceControllerList.Any(x => x != null && x.CurrentExternalSource as ExternalSourceModel != null
					&& (x.CurrentExternalSource as ExternalSourceModel).Name == mediaSources[0].Name);
				var mediaFile = (extSources[i] as MediaFileModel);
				if (mediaSources[0].Name == mediaFile.Name && !isMediaUsedByExtController)
				{
					extSources.RemoveAt(i);
					break;
				}
			}
		}

		private void ConfigureInputVideoConnectionType(ExternalInputSourceController videoCtrl)
        {
            // Sources that are not ExternalSourceModel keep their icon as it is.
            if (!(videoCtrl.CurrentExternalSource is ExternalSourceModel)) return;

            //Finally
            SetInputSourceComboFormatType(videoCtrl);
        }

        private void ConfigureExtOutputVideoConnectionType(ExternalOutputSourceController videoCtrl)
        {
            if (!(videoCtrl.CurrentExternalSource is ExternalSourceModel)) return;

            //Finally
            SetOutputSourceComboFormatType(videoCtrl);
        }

        private void ConfigureInputAudioConnectionType(ExternalInputSourceController audioCtrl)
        {
            if (!(audioCtrl.CurrentExternalSource is ExternalSourceModel)) return;

            //Finally
            SetInputSourceComboFormatType(audioCtrl);
        }

        private void ConfigureExtOutputAudioConnectionType(ExternalOutputSourceController audioCtrl)
        {
            if (!(audioCtrl.CurrentExternalSource is ExternalSourceModel)) return;

            //Finally
            SetOutputSourceComboFormatType(audioCtrl);
        }

        private void SetInputSourceComboFormatType(ExternalInputSourceController extInputSrcController)
        {
            ExternalSourceModel externalSourceModel = extInputSrcController.CurrentExternalSource as ExternalSourceModel;
            var sourceType = extInputSrcController.GetSelectedSourceType();

            // An undefined type on an input leaves the icon unchanged, while the output version
            // sets it to Disabled.
            if (externalSourceModel == null || sourceType == InputSourceType.Undefined) return;

            switch (sourceType)
            {
                case InputSourceType.ExtInput:
                    {
                        externalSourceModel.ComboFormatType = ComboFormatType.Crystal;
                        break;
                    }
                case InputSourceType.NDI:
                    {
                        NDISourceModel ndiSource = extInputSrcController.CurrentExternalSource as NDISourceModel;
                        // Hardware sources (NDIHardwareSourceAg) get the Heart icon; every other
                        // source under this type gets Diamond.
                        ndiSource.ComboFormatType = ndiSource.Type == ExternalSourceModel.TypeEnum.NDIHardwareSourceAg ? ComboFormatType.Heart : ComboFormatType.Diamond;
                        break;
                    }
                case InputSourceType.Media:
                    {
                        externalSourceModel.ComboFormatType = ComboFormatType.Media;
                        break;
                    }
                case InputSourceType.Follow:
                {
                        // A follow source takes the icon of the type it follows. A follow source
                        // whose followed type is none of the three listed keeps its previous icon.
                        FollowInputModel target = (externalSourceModel as FollowInputModel);
                    if (target.InputSourceType == InputSourceType.ExtInput)
                    {
                        target.ComboFormatType = ComboFormatType.Crystal;
                    }
                    else if (target.InputSourceType == InputSourceType.Media)
                    {
                        target.ComboFormatType = ComboFormatType.Media;
                    }
                    else if (target.InputSourceType == InputSourceType.NDI)
                    {
                        target.ComboFormatType = target.Type == ExternalSourceModel.TypeEnum.NDIHardwareSourceAg ? ComboFormatType.Heart : ComboFormatType.Diamond;
                    }
                    break;
                }
                default:
                    externalSourceModel.ComboFormatType = ComboFormatType.Disabled;
                    break;
            }
        }

        private void SetOutputSourceComboFormatType(ExternalOutputSourceController extOutputSrcController)
        {
            ExternalSourceModel externalSourceModel = extOutputSrcController.CurrentExternalSource as ExternalSourceModel;
            // Outputs only tell hardware inputs (Crystal) from everything else (Disabled); follow
            // sources mirror the same rule.
            var sourceType = extOutputSrcController.GetSelectedSourceType();

            if (externalSourceModel == null) return;

            switch (sourceType)
            {
                case InputSourceType.ExtInput:
                    {
                        externalSourceModel.ComboFormatType = ComboFormatType.Crystal;
                        break;
                    }
                case InputSourceType.Undefined:
                    {
                        externalSourceModel.ComboFormatType = ComboFormatType.Disabled;
                        break;
                    }
                case InputSourceType.Follow:
                    {
                        FollowInputModel target = (externalSourceModel as FollowInputModel);
                        if (target.InputSourceType == InputSourceType.ExtInput)
                        {
                            target.ComboFormatType = ComboFormatType.Crystal;
                        }
                        else if (target.InputSourceType == InputSourceType.Undefined)
                        {
                            target.ComboFormatType = ComboFormatType.Disabled;
                        }
                        break;
                    }
                default:
                    externalSourceModel.ComboFormatType = ComboFormatType.Disabled;
                    break;
            }
        }

		//This presupposes that the Xxxxxxx.CurrentExternalSource is of type ExternalInputModel
		//and so not inspecting otherwise or for null
		//FollowInputModels declare a DisplayCategory of "Local"
		//NOTE: this restores an early behaviour that has stymied attempts to enable all remotes
		//      for use.  ForceEnableAllOuputs has been added to suit.
		protected virtual void ProcessVideoSourceChanged(ExternalInputSourceController video_ctrl)
        {
            // SwitcherIn is used as an index into the audio, output, alpha and network output
            // lists, so those lists share one numbering.
            int input_num = video_ctrl.SwitcherIn;
            ExternalInputSourceController audioController = m_App.ExtInputAudioSourceControllerList[input_num];
            if (audioController == null) return;

            object _source = video_ctrl.CurrentExternalSource;
            InputSourceType source_type = video_ctrl.GetSelectedSourceType();
            if (_source == null || source_type == InputSourceType.Undefined)
            {
                return;
            }

            if (audioController.ExternalSources.Count > 0)
            {
                // Tells the first FollowInputModel on the audio side that follows this input which
                // source type the video now uses, so its icon can match.
                var infollowList = audioController.ExternalSources.Where(x => x != null && x.GetType() == typeof(FollowInputModel) && x.IsFollow).ToList();
                for (int i = 0; i < infollowList.Count; i++)
                {
                    FollowInputModel f = infollowList[i] as FollowInputModel;
                    if (f == null || f.FollowingIndex == input_num)
                    {
                        f.InputSourceType = source_type;
                        break;
                    }
                }
            }
      
            // Slot 0 of FollowedSourceSelections holds the video source the audio follows. It is
            // created on first use and replaced only when the source really changed.
            if (audioController.FollowedSourceSelections.Count <= 0)
            {
                audioController.FollowedSourceSelections.Add(_source);
            }
            else if (audioController.FollowedSourceSelections[0] != _source)
            {
                audioController.FollowedSourceSelections[0] = _source;
            }

            // Inputs without an output controller stop here, and the alpha, latency, icon and
            // network output steps are skipped.
            if (0 > input_num || input_num >= m_App.ExtOutputVideoSourceControllerList.Count)
            {
                return;
            }
            m_App.ExtOutputVideoSourceControllerList[input_num].SetExternalOutputFC3OnInputSourceChange(input_num);

            // Alpha matting is turned on only for a hardware input source (exact type
            // ExternalInputModel); any other source type turns it off.
            SetActAsAlphaFor(input_num, _source.GetType() == typeof(ExternalInputModel));

            if (m_App.SupportsVideoLatency)
            {
                video_ctrl.ProcessLatencyChanges(true);
            }

            //Finally
            ConfigureInputVideoConnectionType(video_ctrl);

            // configure the audio connection type as well          
            ConfigureInputAudioConnectionType(audioController);

            // The network output is enabled for local sources, or for every source when
            // ForceEnableAllOutputs is set.
            if (input_num >= 0 && input_num < m_App.NetworkOutputConfiguration.Outputs.Count)
            {
               m_App.NetworkOutputConfiguration.Outputs[input_num].IsEnabled = ForceEnableAllOutputs || (_source as ExternalSourceModel).DisplayCategory == "Local";
            }
        }

        protected virtual void ProcessAudioSourceChanged(ExternalInputSourceController audio_ctrl)
        {
            if (audio_ctrl == null) return;
            ExternalSourceModel _source = audio_ctrl.CurrentExternalSource as ExternalSourceModel;
            InputSourceType source_type = audio_ctrl.GetSelectedSourceType();

            if (_source == null || source_type == InputSourceType.Undefined)
            {
                return;
            }

            // Latency is updated only when the app supports audio latency; false selects the audio
            // path of ProcessLatencyChanges, as true does for video.
            if (m_App.SupportsAudioLatency)
            {
                audio_ctrl.ProcessLatencyChanges(false);
            }

            //Finally
            ConfigureInputAudioConnectionType(audio_ctrl);
        }

        protected virtual void ProcessOutputVideoSourceChanged(ExternalOutputSourceController video_ctrl)
        {
            int input_num = video_ctrl.InputNum;
            // InputNum indexes the output audio list, which must be at least as long as the video
            // output list.
            ExternalOutputSourceController audioController = m_App.ExtOutputAudioSourceControllerList[input_num];
            if (audioController == null) return;

            object _source = video_ctrl.CurrentExternalSource;
            if (_source == null)
            {
                return;
            }

            // Slot 0 of FollowOutSourceSelections mirrors the chosen output video source for the
            // audio side, as in ProcessVideoSourceChanged.
            if (audioController.FollowOutSourceSelections.Count <= 0)
            {
                audioController.FollowOutSourceSelections.Add(_source);
            }
            else if (audioController.FollowOutSourceSelections[0] != _source)
            {
                audioController.FollowOutSourceSelections[0] = _source;
            }

            //Finally
            ConfigureExtOutputVideoConnectionType(video_ctrl);

            // configure the audio connection type as well          
            ConfigureExtOutputAudioConnectionType(audioController);
        }

        protected virtual void ProcessOutputAudioSourceChanged(ExternalOutputSourceController audio_ctrl)
        {
            if (audio_ctrl == null) return;
            ExternalSourceModel _source = audio_ctrl.CurrentExternalSource as ExternalSourceModel;
            InputSourceType source_type = audio_ctrl.GetSelectedSourceType();

            if (_source == null)
            {
                return;
            }
            //Finally
            ConfigureExtOutputAudioConnectionType(audio_ctrl);
        }

        protected void SetActAsAlphaFor(int idNum, bool enable)
        {
            // Does nothing for an out-of-range index, a missing entry, or an input whose alpha
            // support is off.
            if (m_App.AlphaMatteSourceInputList == null) return;
            if (0 > idNum || idNum >= m_App.AlphaMatteSourceInputList.Count) return;

            AlphaMatteSourceInput currentSource = m_App.AlphaMatteSourceInputList[idNum];
            if (currentSource == null || !currentSource.HasAlphaEnabled) return;

            currentSource.ActAsAplha(enable);
        }

        protected void UpdateScopeColor(string color_tag)
        {
            // White is the fallback colour. "FullColor" keeps white but switches the scopes to
            // source video colours; any unknown tag gives plain white.
            System.Windows.Media.Color borderColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            bool baseColorWaveForm = false;

            if (color_tag == "Orange")
            {
                borderColor = Brushes.Orange.Color;
            }
            else if (color_tag == "Blue")
            {
                borderColor = Brushes.DeepSkyBlue.Color;
            }
            else if (color_tag == "Green")
            {
                borderColor = Brushes.Green.Color;
            }
            else if (color_tag == "White")
            {
                borderColor = Brushes.White.Color;
            }
            else if (color_tag == "FullColor")
            {
                baseColorWaveForm = true;
            }

            // Only registered waveform/vectorscope controls are recoloured, each picked by its
            // Tag; a scope loaded later gets its colour from RestorePreviewWindowSettings.
            foreach (PreviewWindow previewWindow in m_ScopesPreviewWindows)
            {
                if (previewWindow != null && previewWindow is WaveformVectorscopeControl)
                {
                    WaveformVectorscopeControl scopes = previewWindow as WaveformVectorscopeControl;
                    if (scopes.Tag.ToString() == "vectorscope")
                    {
                        scopes.Scopes.Vectorscope.ShowSourceVideoColors = baseColorWaveForm;
                        scopes.Scopes.Vectorscope.Color.NetColor = borderColor;
                    }
                    else if (scopes.Tag.ToString() == "waveform")
                    {
                        scopes.Scopes.Waveform.ShowSourceVideoColors = baseColorWaveForm;
                        scopes.Scopes.Waveform.Color.NetColor = borderColor;
                    }
                }
            }
        }

        protected bool IsProcessOpen(string name)
        {
            //here we are going to get a list of all running process by id
            Process[] processList = Process.GetProcesses();
            // The match is a case-sensitive substring test on process names; for example, "Record"
            // also matches a process named "Recorder".
            foreach (Process theprocess in processList)
            {
                if(theprocess.ProcessName.Contains(name))
				{
					return true;
				}
            }
			return false;
        }
        protected void DeserializeInputNameChanges()
        {
            XElement iConfigElement = SessionHandler.GetSessionHandler().GetXmlElement("input_config");
            if (iConfigElement == null) return;

            XElement rowsElement = iConfigElement.Element("rows");
            if (rowsElement == null) return;

            XElement[] elements = rowsElement.Elements("input_config_row").ToArray();
            // Rows are paired with view models by position; extra rows or extra view models are
            // ignored.
            for (int i = 0; i < Math.Min(m_ExternalInputViewModels.Count, elements.Length); i++)
            {
                m_ExternalInputViewModels[i].LoadState(elements[i]);
            }
        }

        protected void SerializeInputNameChanges()
        {
            // Rows are written in view-model order, which is the order DeserializeInputNameChanges
            // reads them back in.
            XElement iConfigElement = new XElement("input_config",
                new XElement("rows", m_ExternalInputViewModels.Select(x => x.SaveState())));
            SessionHandler.GetSessionHandler().SetXmlElement(iConfigElement, false);
        }

        protected void ShowRecordWarningOnRootDrive(int num)
        {
            Recorder recorderCfg = m_ExternalInputViewModels[num].Recorder;
            if (recorderCfg == null) return;
            //Show warning
            try
            {
                // For example, "C:\" when Windows is on C:. The test is a case-sensitive substring
                // check on the recorder path; any exception is swallowed and no warning is shown.
                string rootPath = Path.GetPathRoot(Environment.SystemDirectory);
                if (!string.IsNullOrEmpty(recorderCfg.Path) && recorderCfg.Path.Contains(rootPath))
                {
                    string message =
                        "Please note: the system drive can be used for brief tests, but is not suitable" + Environment.NewLine +
                        "for normal capture purposes. Please select an external storage volume.";
                    NotificationSystem.Instance.AddMessage(message, PriorityLevel.Warning);
                }
            }
            catch { }
        }

        public void UpdateDrivesTimer(bool recording)
        {
            // Checked before the branch because a stop request is ignored while any other recorder
            // with a path and recording rights is still recording.
            bool anyIsRecording = m_App.RecordConfiguration.Recorders.Where(r => r.Path != null && r.CanRecord && r.IsRecording).Any();

            if (recording)
            {
                // The timer runs every 30 seconds at background priority on this window's
                // dispatcher; it is created once and restarted on later calls.
                if (m_updateDrivesTimer == null) m_updateDrivesTimer = new DispatcherTimer(TimeSpan.FromSeconds(30), DispatcherPriority.Background, UpdateDrivesHandler, this.Dispatcher);
                lock (m_updateDrivesTimer) m_updateDrivesTimer.Start();
            }
            else
            {
                if (anyIsRecording) return;
                if (m_updateDrivesTimer != null)
                {
                    lock (m_updateDrivesTimer) m_updateDrivesTimer.Stop();
                }
                // Clearing the map lets the low-space warning appear again in the next recording
                // session.
                lock (m_recordingDrivesWarningSent) m_recordingDrivesWarningSent.Clear(); 
            }
        }

        protected void ShowWarning(bool bShowRecConfigWarning, string Message, bool bNotificationSystem, PriorityLevel errLvl)
        {
            // Only bNotificationSystem decides whether the message is posted, at priority errLvl.
            if (bNotificationSystem)
            {
                NotificationSystem.Instance.AddMessage(Message, errLvl);
            }
        }

        protected void SetNetworkOutputRecordPath(ExtInputConfigViewModel extInputconfigVM)
        {
            if (extInputconfigVM == null) return;

            //This section is the possible point to sync the record path and filename of the audio and video grab
            int i = extInputconfigVM.InputNum;
            string folderName = extInputconfigVM.RecordFolder;
            string fileName = extInputconfigVM.RecordFileName;
            string recordPath = string.Empty;
            try
            {
                // A file name without an extension gets ".mov"; for example, "D:\Rec" and "cam1"
                // give "D:\Rec\cam1.mov", while "cam1.mp4" is kept.
                recordPath = Path.Combine(folderName, fileName);
                if (string.IsNullOrEmpty(Path.GetExtension(recordPath)))
                {
                    recordPath += ".mov";
                }
            }
            catch
            {
                // Invalid path characters make Path.Combine throw; the message gives the recorder
                // number 1-based (input 0 shows "recording 1") and the recorder path is left
                // unchanged.
                string errorMessage = string.Format("Could not create file {0} for recording {1}", recordPath, i + 1);
                NotificationSystem.Instance.AddMessage(errorMessage);
                return;
            }
            // InputNum must be a valid index into Recorders.
            using (var block = new RootViewModel.ChangeBlock(m_App.RecordConfiguration))
            {
                m_App.RecordConfiguration.Recorders[i].Path = recordPath;
            }
        }
        #endregion
        #region Callbacks and Handlers

        private void OnVideoSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A sender that is not an ExternalInputSourceController arrives as null.
            ProcessVideoSourceChanged(sender as ExternalInputSourceController);
        }

        protected void OnAudioSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null sender is ignored by ProcessAudioSourceChanged.
            ProcessAudioSourceChanged(sender as ExternalInputSourceController);
        }

        private void OnOutputVideoSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A sender that is not an ExternalOutputSourceController arrives as null.
            ProcessOutputVideoSourceChanged(sender as ExternalOutputSourceController);
        }

        private void OnOutputAudioSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null sender is ignored by ProcessOutputAudioSourceChanged.
            ProcessOutputAudioSourceChanged(sender as ExternalOutputSourceController);
        }

        private void OnMediaControllerMediaAddedEvent(object sender, MediaAddedEventArgs e)
        {
            
        }

        private void OnNASSetupConfigPopupOpened(object sender, EventArgs e)
        {
            //Close all the other popups
            var popup = sender as Popup;
            if (popup == null) return;

            // Opening the NAS popup closes every other tracked popup and forces focus onto this
            // window.
            CloseAllOpenedPopups(popup);
            SetFocusOnConnectWindow(true);

            if (m_App.RemoteIdentifySources != null)
            {
                // From here on, new identify-source data no longer reaches the NAS controller.
                m_App.RemoteIdentifySources.DataChanged -= OnNASSourcesDataChanged;
            }
        }

        private void OnNASSourcesDataChanged(object sender, EventArgs e)
        {
            try
            {
                // The source list is read on the UI thread. Only sources in the NAS category are
                // passed to the controller, and a cancelled invoke is ignored.
                NetUtilities.InvokeIfNecessary(
                    () =>
                    {
                        for (int i = 0; i < m_App.RemoteIdentifySources.Sources.Count; i++)
                        {
                            if (m_App.RemoteIdentifySources.Sources[i].SourceType == FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.NAS &&
                                m_NASDetectionController != null)
                            {
                                m_NASDetectionController.AddNasSource(m_App.RemoteIdentifySources.Sources[i]);
                            }
                        }
                    }
                );
            }
            catch (TaskCanceledException)
            {
                //explict cancellation happened, ignore
            }
        }

        protected void OnNetworkOutputPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                Output networkOutput = sender as Output;
                if (networkOutput == null) return;

                // Only a change of the output's Id is handled; other property changes are ignored.
                if (e.PropertyName != "Id") return;

                NetUtilities.InvokeIfNecessary(
                    () =>
                    {
                        // Copies the new Id into the HWInputDisplayName of the view model that
                        // owns this output; an empty Id is not copied. Any exception is swallowed.
                        for (int i = 0; i < m_ExternalInputViewModels.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(networkOutput.Id) && networkOutput == m_ExternalInputViewModels[i].NetworkOutput)
                            {
                                m_ExternalInputViewModels[i].HWInputDisplayName = networkOutput.Id;
                            }
                        }
                    }
                );
            }
            catch
            {
            }
        }

        protected void OnHWInputNameChangedEvent(object sender, NameChangeEventArgs e)
        {
            ExtInputConfigViewModel viewModel = sender as ExtInputConfigViewModel;
            if (viewModel == null) return;

            // A display-name change renames both the video and the audio hardware sources; a
            // format or audio-type change renames only its own side.
            if (e.Property == "ConnectionFormatName" || e.Property == "HWInputDisplayName")
            {
                ProcessHardwareInputNameChange(true, viewModel);
            }

            if (e.Property == "InputAudioTypeName" || e.Property == "HWInputDisplayName")
            {
                ProcessHardwareInputNameChange(false, viewModel);
            }
        }

        protected void ProcessHardwareInputNameChange(bool? video, ExtInputConfigViewModel extInputConfigVM)
        {
            int inputNum = extInputConfigVM.InputNum;
            string nameToApply = extInputConfigVM.HWInputDisplayName;
            // A null video flag counts as video, so the name suffix is the connection format; for
            // audio it is the audio type name.
            string nameToAppend = (video ?? true) ? extInputConfigVM.ConnectionFormatName : extInputConfigVM.InputAudioTypeName;
            for (int i = 0; i < m_ExternalInputViewModels.Count; i++)
            {
                ExternalInputSourceController sourceController = (video ?? true) ? m_ExternalInputViewModels[i].ExtInputVideoSourceController : m_ExternalInputViewModels[i].ExtInputAudioSourceController;
                // A view model with no controller for this side ends the whole loop, so later view
                // models are not renamed.
                if (sourceController == null)
                {
                    return;
                }

                // Each input's controller keeps its own list of local hardware sources; the entry
                // at inputNum is this input in every list.
                ExternalSourceModel[] localHardwareExternalSources = sourceController.GetHWSourceList(InputSourceType.NDI, ExternalSourceModel.TypeEnum.NDIHardwareSourceAg).ToArray();
                if (localHardwareExternalSources != null && localHardwareExternalSources.Length > inputNum &&
                    !string.IsNullOrEmpty(nameToApply) && !string.IsNullOrEmpty(nameToAppend))
                {
                    // With HWInputDisplayName "Cam A" and ConnectionFormatName "SDI", the source
                    // is named "Cam A - SDI". Nothing changes if either part is empty or the list
                    // is too short.
                    localHardwareExternalSources[inputNum].Name =localHardwareExternalSources[inputNum].DisplayItemLabel= string.Format("{0} - {1}", nameToApply, nameToAppend);
                   // The thumbnail name joins the computer name and the display name, for example
                   // "HOST (Cam A)".
                   localHardwareExternalSources[inputNum].ThumbnailFilename = string.Format("{0} ({1})", NetworkUtilities.GetComputerName(), nameToApply);
                }
            }
        }

        protected void UpdateDrivesHandler(object sender, EventArgs e)
        {
            // Recorder changes made below, such as stopping recorders, are grouped in one
            // ChangeBlock.
            using (var block = new RootViewModel.ChangeBlock(m_App.RecordConfiguration))
            {
                List<Recorder> recorders = m_App.RecordConfiguration.Recorders.Where(r => r.Path != null && r.CanRecord && r.IsRecording).ToList();
                // With no active recorder the timer is stopped and the check ends.
                if (recorders.Count < 1)
                {
                    if (m_updateDrivesTimer != null)
                    {
                        lock (m_updateDrivesTimer) m_updateDrivesTimer.Stop();
                        return;
                    }
                }
                // get all the drive letters of all the recorders
                string[] allDrives = recorders.Where(x => !string.IsNullOrEmpty(x.Path) && !IoPathUtilities.PathIsUNC(x.Path) && x.Path.Length > 1 && x.Path[1] == ':')
                    .Select(x => x.Path.Substring(0, 2)).ToArray();
                // allDrives holds two-character drive prefixes; for example, "E:\Rec\cam1.mov"
                // gives "E:", while UNC paths and paths without a drive letter are left out.
                // sDrive receives the drive that GetDrviesRestriction reports.
                string sDrive = null;
                DriveRestriction drivesRestriction = DriveManager.Singleton.GetDrviesRestriction(allDrives, out sDrive);
                //when sDrive will be null all the drives are NFTS and not read only  
                //and the use cases for switch case block below will be valid
                //Thats why we need to add a null check for sDrive to address the compile time warning
                if (sDrive != null)
                {
                    //We have use case where the text contains a % sign which fails at compile time
                    //to be more strict we need to separate the use case ourselves
                    //Hence the following chunk of code has been moved to resources
                    //To fix Bugtraq 5060, 5061 & 5062
                    sDrive = sDrive.ToLower();
                }


                // Restriction values not listed in the cases, including a drive with no problem,
                // show nothing.
                switch (drivesRestriction)
                {
                    case DriveRestriction.PreFatal:
                        // PreFatal only warns, at fatal priority; recording goes on.
                        ShowWarning(true,
                            string.Format(Strings.DrivePreFatalMessage, sDrive),
                            true,
                            PriorityLevel.Fatal
                        );
                        break;
                    case DriveRestriction.Fatal:
                    case DriveRestriction.Recovering:
                        List<int> recordersNum = new List<int>();
                        // Every recorder whose path starts with the failing drive is stopped. Both
                        // strings are lower-cased, so "E:\Rec" matches "e:".
                        for (int i = 0; i < m_App.RecordConfiguration.Recorders.Count; i++)
                        {
                            if (string.IsNullOrEmpty(m_App.RecordConfiguration.Recorders[i].Path) ==
                                false
                                && m_App.RecordConfiguration.Recorders[i].Path.ToLower().StartsWith(sDrive))
                            {
                                recordersNum.Add(i);
                                m_App.RecordConfiguration.Recorders[i].IsRecording = false;
                            }
                        }
                        if (recordersNum.Count > 0)
                        {
                            // The message lists the stopped recorders 1-based and comma-separated;
                            // for example, recorders 0 and 2 give "1,3".
                            ShowWarning(
                                true,
                                string.Format(
                                    (drivesRestriction == DriveRestriction.Recovering) ? Strings.DriveNotReadyMessage : Strings.DriveFatalErrorMessage, 
                                    sDrive.ToUpper(), 
                                    recordersNum.Aggregate("", (r, v) => r + (r.Length > 0 ? "," : "") + (v + 1))),
                                true,
                                PriorityLevel.Fatal
                            );
                        }
                        break;
                    case DriveRestriction.LevelLow:
                        // The low-space warning is shown once per drive, then suppressed until
                        // UpdateDrivesTimer(false) clears the map.
                        lock (m_recordingDrivesWarningSent)
                        {
                            if (!m_recordingDrivesWarningSent.ContainsKey(sDrive)
                                || m_recordingDrivesWarningSent[sDrive] == false)
                            {
                                ShowWarning(
                                    true,
                                    string.Format(Strings.DriveSpaceWarning, sDrive),
                                    true,
                                    PriorityLevel.Warning
                                );
                                m_recordingDrivesWarningSent[sDrive] = true;
                            }
                        }
                        break;
                }
            }
        }

        public virtual void OnInputPreviewLoaded(object sender, RoutedEventArgs e)
        {
            InputVideoPreview preview = sender as InputVideoPreview;

            if (preview == null) return;

            SetConfigurationPopup(sender as PreviewWindow);

            var tag = preview.Tag as string;
            if (string.IsNullOrEmpty(tag)) return;

            //get the realtive previewnum from the tag - the tag already has the win num in it

            int previewNum = preview.GetSwitcherPreviewNum(tag);
            //This is setup so you could have more previews than visible audio
            //Likewise you could have more audio than previews
            if (previewNum >= m_App.NetworkOutputConfiguration.Outputs.Count)
            {
                using (var block = new RootViewModel.ChangeBlock(m_App.NetworkOutputConfiguration))
                {
                    // Pads each configuration list with default items until previewNum is a valid
                    // index; for example, previewNum 5 with 4 outputs adds two outputs.
                    while (m_App.NetworkOutputConfiguration.Outputs.Count <= previewNum)
                    {
                        m_App.NetworkOutputConfiguration.AddDefaultItemToList("Outputs", null);
                    }
                }
            }
            if (previewNum >= m_App.RecordConfiguration.Recorders.Count)
            {
                using (var block = new RootViewModel.ChangeBlock(m_App.RecordConfiguration))
                {
                    while (m_App.RecordConfiguration.Recorders.Count <= previewNum)
                    {
                        m_App.RecordConfiguration.AddDefaultItemToList("Recorders", null);
                    }
                }
            }
            if (previewNum >= m_App.CombineVideoConfiguration.Inputs.Count)
            {
                using (var block = new RootViewModel.ChangeBlock(m_App.CombineVideoConfiguration))
                {
                    while (m_App.CombineVideoConfiguration.Inputs.Count <= previewNum)
                    {
                        m_App.CombineVideoConfiguration.AddDefaultItemToList("Inputs", null);
                    }
                }
            }

            // The preview is registered and its saved overlay settings restored only on its first
            // load; later loads only rebind it.
            if (!(m_App.InputPreviewWindows.Contains(preview)))
            {
                m_App.InputPreviewWindows.Add(preview);
                RestorePreviewWindowSettings(preview, false);
            }

            preview.CombineVideoInput = m_App.CombineVideoConfiguration.Inputs[previewNum];
            preview.NetworkOutputConfig = m_App.NetworkOutputConfiguration.Outputs[previewNum];
            preview.RecorderConfig = m_App.RecordConfiguration.Recorders[previewNum];
            // A playback controller is attached only when the app supports media playback;
            // otherwise it is cleared.
            preview.PlaybackController = theApp.SupportsMediaPlayback ? m_App.PlaybackControllerList[previewNum] : null;
            preview.ExtInputVideoSourceController = m_App.ExtInputVideoSourceControllerList[previewNum];
            preview.ExtInputAudioSourceController = m_App.ExtInputAudioSourceControllerList[previewNum];
            preview.Procamp = m_App.SwitcherInputSettings.PhysicalInputs[previewNum].Procamp;
            preview.AutoColor = m_App.AutoColorSettings.InputConfigs[previewNum];
            preview.UpdatePreviewSource();

            if (m_ProcessTally != null)
            {
                // Tally is recalculated after binding, so the preview shows the current state.
                m_ProcessTally.UpdateTallyStates();
            }
        }

        public virtual void OnScopesInputPreviewClick(object sender, RoutedEventArgs e)
        {
            InputVideoPreview preview = sender as InputVideoPreview;
            if (preview == null) return;

            // The clicked preview becomes the only selected scope preview, and its input number
            // drives the non-numeric scope previews.
            int selectionNum = preview.GetSwitcherPreviewNum(preview.Tag.ToString());
            foreach (PreviewWindow prev in m_ScopesPreviewWindows)
            {
                prev.IsSelected = (preview == prev) ? true : false;
            }

            UpdateScopesPreviewsOnSelection(selectionNum);

            if (m_ProcessTally != null)
            {
                m_ProcessTally.UpdateTallyStates();
            }
        }

        protected void UpdateScopesPreviewsOnSelection(int selection)
        {
            foreach (PreviewWindow prev in m_ScopesPreviewWindows)
            {
                int vectorscopeSelectionNum = -1;
                // PreviousScopeInput is set on every scope preview, so SavePreviewWindowSetting
                // stores the selection as ScopeInputNumber.
                prev.PreviousScopeInput = selection;
                // Previews with a numeric tag stay bound to their own input; only the non-numeric
                // ones (waveform, vectorscope and the like) switch to the chosen input.
                if (!int.TryParse(prev.Tag.ToString(), out vectorscopeSelectionNum))
                {
                    if (prev is InputVideoPreview)
                    {
                        (prev as InputVideoPreview).NetworkOutputConfig = m_App.NetworkOutputConfiguration.Outputs[selection];
                        (prev as InputVideoPreview).RecorderConfig = m_App.RecordConfiguration.Recorders[selection];
                        (prev as InputVideoPreview).ExtInputVideoSourceController = m_App.ExtInputVideoSourceControllerList[selection];
                        (prev as InputVideoPreview).ExtInputAudioSourceController = m_App.ExtInputAudioSourceControllerList[selection];
                        (prev as InputVideoPreview).Procamp = m_App.SwitcherInputSettings.PhysicalInputs[selection].Procamp;
                        (prev as InputVideoPreview).AutoColor = m_App.AutoColorSettings.InputConfigs[selection];
                    }
                    else if (prev is WaveformVectorscopeControl)
					{
						(prev as WaveformVectorscopeControl).Title = m_App.NetworkOutputConfiguration.Outputs[selection].Id;
					}
                    prev.UpdatePreviewSource();
                }
            }
        }

        public void OnShowAsAlphaClicked(object sender, EventArgs e)
        {
            InputVideoPreview preview = sender as InputVideoPreview;
            if (preview == null) return;
            if (preview.CombineVideoInput == null) return;

            using (var block = new RootViewModel.ChangeBlock(m_App.CombineVideoConfiguration))
            {
                // A negative ActAsAlphaFor means the preview is not acting as alpha yet, so the
                // click turns it on; otherwise the click turns it off.
                if (preview.CombineVideoInput.ActAsAlphaFor < 0)
                {
                    int numToMatte; 
                    // The tag must parse to n with 0 < n < Inputs.Count, and the preview then acts
                    // as alpha for input n-1; for example, tag "2" mattes input 1. Tag "0" or a
                    // non-numeric tag changes nothing.
                    if (int.TryParse(preview.Tag as string, out numToMatte) && 
                        0 < numToMatte && numToMatte < m_App.CombineVideoConfiguration.Inputs.Count)
                    {
                        preview.CombineVideoInput.ActAsAlphaFor = numToMatte - 1;
                        preview.VideoSource.WindowSettings.Checkerboard = true; 
                    }
                }
                else
                {
                    // -1 switches matting off and hides the checkerboard shown while it was on.
                    preview.CombineVideoInput.ActAsAlphaFor = -1;
                    preview.VideoSource.WindowSettings.Checkerboard = false; 
                }
            }
        }

        public virtual void OnScopesPreviewLoaded(object sender, RoutedEventArgs e)
        {
            PreviewWindow preview = sender as PreviewWindow;

            // Scope previews that are not visible are skipped entirely, so they are neither
            // registered nor bound until a later visible load.
            if (preview == null || !preview.IsVisible) return;

            SetConfigurationPopup(sender as PreviewWindow);

            var tag = preview.Tag as string;
            if (string.IsNullOrEmpty(tag)) return;

            //get the realtive previewnum from the tag - the tag already has the win num in it

            if ( !(m_ScopesPreviewWindows.Contains(preview)))
            {
                m_ScopesPreviewWindows.Add(preview);
                RestorePreviewWindowSettings(preview, true);
            }

            // The same tag-to-input lookup as OnInputPreviewLoaded, but the lists are not padded,
            // so previewNum must already be in range.
            int previewNum = preview.GetSwitcherPreviewNum(tag);

            if (preview is InputVideoPreview)
            {
                (preview as InputVideoPreview).NetworkOutputConfig = m_App.NetworkOutputConfiguration.Outputs[previewNum];
                (preview as InputVideoPreview).RecorderConfig = m_App.RecordConfiguration.Recorders[previewNum];
                (preview as InputVideoPreview).ExtInputVideoSourceController = m_App.ExtInputVideoSourceControllerList[previewNum];
                (preview as InputVideoPreview).ExtInputAudioSourceController = m_App.ExtInputAudioSourceControllerList[previewNum];
                (preview as InputVideoPreview).Procamp = m_App.SwitcherInputSettings.PhysicalInputs[previewNum].Procamp;
                (preview as InputVideoPreview).AutoColor = m_App.AutoColorSettings.InputConfigs[previewNum];
            }
            else if (preview is WaveformVectorscopeControl)
            {
                (preview as WaveformVectorscopeControl).Title = m_App.NetworkOutputConfiguration.Outputs[previewNum].Id;
            }
            preview.UpdatePreviewSource();

            if (m_ProcessTally != null)
            {
                m_ProcessTally.UpdateTallyStates();
            }
        }

        public void OnScopesColorClicked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton == null) return;

            string color_tag = radioButton.Tag.ToString();
            // The colour is applied to the scope controls, then the same radio button is checked
            // in every vectorscope workspace on both monitors so they stay in step.
            UpdateScopeColor(color_tag);

            foreach (WorkspaceBase workspace in m_InputWorkspaces.Concat(m_VgaWorkspaces))
            {
                if (workspace != null && workspace is VectorscopeWorkspace)
                {
                    VectorscopeWorkspace scopes = workspace as VectorscopeWorkspace;
                    if (scopes != null)
                    {
                        foreach (RadioButton radioBtn in scopes.ScopesColorPanel.Children.Cast<RadioButton>())
                        {
                            if (radioBtn != null && radioBtn.Tag.ToString() == color_tag)
                            {
                                radioBtn.IsChecked = true;
                            }
                        }
                    }
                }
            }
        }

        public virtual void OnNetProgramInputLoaded(object sender, RoutedEventArgs e)
        {
            NetInputVideoPreview preview = sender as NetInputVideoPreview;

            if (preview == null) return;
            if (string.IsNullOrEmpty(preview.Tag as string)) return;

            if (!(m_NetInputPreviewWindows.Contains(preview)))
            {
                // Added once and restored from the saved settings, the same as input previews;
                // later loads only refresh the source.
                m_NetInputPreviewWindows.Add(preview);
                RestorePreviewWindowSettings(preview, false);
            }
            preview.UpdatePreviewSource();
        }

        public virtual void OnOtherPreviewLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        public void OnProcampPopupOpened(object sender, EventArgs e)
        {
            Popup procampPopup = sender as Popup;
            if (procampPopup == null) return;
            int selectedIndex = -1;

            // The popup binds to the first selected input preview with a numeric tag and procamp
            // settings; with none, its DataContext stays as it was.
            foreach (PreviewWindow preview in m_ScopesPreviewWindows.Where(preview => preview != null && preview is InputVideoPreview).ToList())
            {
                if (preview.IsSelected && int.TryParse(preview.Tag.ToString(), out selectedIndex))
                {
                    if (preview.Procamp != null)
                    {
                        procampPopup.DataContext = preview;
                        return;
                    }
                }
            }
        }

        public void OnInputPreviewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PreviewWindow preview = sender as PreviewWindow;
            if (preview != null)
            {
                //double clicked, open configuration popup for this preview
                preview.OpenConfigurationPopup(true, preview, PlacementMode.Mouse);
                // Opening a popup at the mouse is followed by forced focus, so the popup's window
                // can take keyboard input.
                SetFocusOnConnectWindow(true);
            }
        }

        public void OnScopesPreviewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PreviewWindow preview = sender as PreviewWindow;
            if (preview != null)
            {
                preview.OpenConfigurationPopup(true, preview, PlacementMode.Mouse);
                SetFocusOnConnectWindow(true);
            }
        }

        public virtual void OnNetworkSnapShotClicked(object sender, EventArgs e)
        {
            InputVideoPreview selectedPreview = sender as InputVideoPreview;
            if (selectedPreview == null) return;

            var tag = selectedPreview.Tag as string;
            if (string.IsNullOrEmpty(tag)) return;

            //get the realtive previewnum from the tag - the tag already has the win num in it
            int previewNum = selectedPreview.GetSwitcherPreviewNum(tag);

            Output networkConfiguration = selectedPreview.NetworkOutputConfig;
            // The snapshot is named after the output Id and written under the input's "Capture"
            // folder. An empty path means no grab folder is set, and a warning is shown instead.
            string path = GetGrabPath(previewNum, networkConfiguration.Id, true);

            if (string.IsNullOrEmpty(path))
            {
                //we need show a warning dialog here when grab path is empty/null
                ShowGrabPathNotSetWarningDialog(networkConfiguration.Id);
                return;
            }

            //set XML for resultant grab
            string IPandPort = string.Empty;
            string name = string.Empty;
            var source = m_App.ExtInputVideoSourceControllerList[previewNum].CurrentExternalSource;
            if (source != null)
            {
                if (source.GetType() == typeof(NDISourceModel))
                {
                    var extSrc = source as NDISourceModel;
                    IPandPort = extSrc.Type == ExternalSourceModel.TypeEnum.NDISoftwareSource ? extSrc.URL : "127.0.0.1:" + networkConfiguration.PortNum;
                    name = extSrc.Type == ExternalSourceModel.TypeEnum.NDISoftwareSource ? extSrc.Name : networkConfiguration.Name;
                }
                else if (source.GetType() == typeof(ExternalInputModel) || source.GetType() == typeof(MediaFileModel))
                {
                    // Hardware inputs and media files are also captured from the local network
                    // output. Any other source type leaves the address empty, and
                    // SetNetworkSnapShotFC4Settings then does nothing.
                    IPandPort = "127.0.0.1:" + networkConfiguration.PortNum;
                    name = networkConfiguration.Name;
                }
                SetNetworkSnapShotFC4Settings(IPandPort, name, path);
            }
        }

        public void OnFullFramePreviewLoaded(object sender, RoutedEventArgs e)
        {
            FullFrameVideoPreview preview = sender as FullFrameVideoPreview;

            if (preview == null) return;

            var tag = preview.Tag as string;
            if (string.IsNullOrEmpty(tag)) return;

            //get the realtive previewnum from the tag - the tag already has the win num in it
            preview.GetSwitcherPreviewNum(tag);
            // Full-frame previews only refresh their source; they have no configuration binding,
            // registration or saved settings here.
            preview.UpdatePreviewSource();
        }

        public virtual void OnSkypeTXExternalLoaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region Interface Implementations

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string info)
        {
            // A null check with no subscribers skips raising.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public IntPtr GetSwitcherHandle()
        {
            // Returns IntPtr.Zero when there is no app or no switcher windows; otherwise it
            // returns the HwndPreviews handle as an IntPtr.
            if (m_App == null || m_App.SwitcherDisplaySettings.SwitcherWindows == null)
            {
                return IntPtr.Zero;
            }

            return (IntPtr)m_App.SwitcherDisplaySettings.SwitcherWindows.HwndPreviews;
        }
        #endregion
    }
}
