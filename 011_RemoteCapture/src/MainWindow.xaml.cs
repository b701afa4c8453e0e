using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Components.UI.RemoteCapture;
using Components.UI.RemoteCapture.Workspaces;
using Framework.UI.Graphics;

namespace RemoteCapture
{
    /// <summary>
    /// The remote capture's main window: the inputs' view models and tally, then the primary
    /// monitor's workspaces (inputs, net inputs, full screen, scopes) as NDIViewerWindow builds
    /// them, one button a workspace to pick the one shown. Where the product supports a secondary
    /// monitor, its workspaces are shown on a VGAScreen in a window on that monitor, picked by a
    /// second row of buttons; the full-frame workspaces of both monitors are built too. The
    /// shortcut manager is attached once the workspaces exist, and the window reports itself
    /// initialised once it is loaded. The workspaces picked and the folders are kept in the
    /// session (SerializedSettings); closing the window saves them and ends the program.
    /// </summary>
    public partial class MainWindow : RemoteCaptureWindow
    {
        public MainWindow(RemoteCaptureApp app)
        {
            m_App = app;
            InitializeComponent();
            m_PrimaryInputContainer = PrimaryInputContainer;
            m_SetupConfigPopup = Input_Config_popup;
            HandlePopupActions();

            m_SerializedSettings = new SerializedSettings(app.NumInputs);
            SetUpRecordFolders();
            SetupExtConfigViewModels();
            DeserializeInputNameChanges();
            InitTallyStates();
            HandleExtInputVideoSourceChanges();
            HandleExtInputAudioSourceChanges();
            HandleExtOutputVideoSourceChanges();
            HandleExtOutputAudioSourceChanges();
            SetMediaControllerMediaAddedEvents();
            SetupSwitcherVuXML();
            InitNasDetectionController();
            InitKvm();
            SyncKvmMode();
            PopulateNetworkSharePaths();

            PopulateWorkSpaces(m_InputWorkspaces, true);
            AddWorkspaceButtons(m_InputWorkspaces, m_PrimaryMonitorButtons, WorkspaceButtons, true);
            if (m_App.SupportSecondaryMonitor)
            {
                m_VgaScreen = new VGAScreen(this);
                PopulateWorkSpaces(m_VgaWorkspaces, false);
                AddWorkspaceButtons(m_VgaWorkspaces, m_SecondaryMonitorButtons, SecondaryWorkspaceButtons, false);
            }
            InitFullFrameWorkspaces();

            m_shortcutManager = new ShortcutManager(this);
            m_shortcutManager.Initialize();

            Loaded += (s, e) =>
            {
                // An owned window can only be shown once its owner has been.
                if (m_VgaScreen != null)
                    ShowOnSecondaryDisplay(m_VgaScreen);
                InitPhoneVolumeController();
                m_AudioController = new AudioController();
                IsWindowInitialized = true;
            };
            Closed += (s, e) =>
            {
                SerializeInputNameChanges();
                SerializePreviewWindowSettings();
                m_SerializedSettings.Save();
                Application.Current.Shutdown();
            };
        }

        /// <summary>
        /// One button a workspace, in the given row; checking one shows its workspace on that
        /// monitor and keeps its index in the session. The button kept last time is checked.
        /// </summary>
        private void AddWorkspaceButtons(List<WorkspaceBase> workspaces, List<RadioButton> buttons, Panel row, bool primary)
        {
            foreach (var workspace in workspaces)
            {
                workspace.IsPrimaryWorkspace = primary;
                var button = new RadioButton { Content = workspace.Tag, Tag = workspace.Tag, GroupName = primary ? "PrimaryWorkspace" : "SecondaryWorkspace" };
                button.Checked += (s, e) =>
                {
                    if (primary)
                        m_SerializedSettings.PrimaryMonitorWorkspace = buttons.IndexOf((RadioButton)s);
                    else
                        m_SerializedSettings.SecondaryMonitorWorkspace = buttons.IndexOf((RadioButton)s);
                    SetDisplayWorkspace(primary);
                };
                buttons.Add(button);
                row.Children.Add(button);
            }
            int kept = primary ? m_SerializedSettings.PrimaryMonitorWorkspace : m_SerializedSettings.SecondaryMonitorWorkspace;
            if (buttons.Count > 0)
                buttons[Math.Min(Math.Max(kept, 0), buttons.Count - 1)].IsChecked = true;
        }

        /// <summary>
        /// The setup popup shows the view model of the input whose preview opened it (the popup's Tag).
        /// </summary>
        private void OnInputConfigPopupOpened(object sender, EventArgs e)
        {
            var preview = m_SetupConfigPopup.Tag as PreviewWindow;
            if (preview != null && preview.Tag is string)
                SetupConfigPopupDataContext(m_SetupConfigPopup, preview.GetSwitcherPreviewNum((string)preview.Tag));
        }

        /// <summary>
        /// Cleared on close, so the next preview's input is the one shown.
        /// </summary>
        private void OnInputConfigPopupClosed(object sender, EventArgs e)
        {
            m_SetupConfigPopup.DataContext = null;
        }

        /// <summary>
        /// Shows the screen in a window of its own, maximised on the secondary display when there is one.
        /// </summary>
        private void ShowOnSecondaryDisplay(VGAScreen screen)
        {
            var window = new Window { Content = screen, Owner = this, Title = Title, WindowStartupLocation = WindowStartupLocation.Manual };
            Display display = DisplayManager.SecondaryDisplay;
            if (display != null && display.IsAttached)
            {
                // The display's area is in pixels; the window's position is in 96-dpi units.
                window.Left = display.WorkingArea.Left * 100.0 / display.GetDPI();
                window.Top = display.WorkingArea.Top * 100.0 / display.GetDPI();
                window.WindowState = WindowState.Maximized;
            }
            window.Show();
        }
    }
}
