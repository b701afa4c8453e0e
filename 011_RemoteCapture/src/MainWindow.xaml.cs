using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.RemoteCapture;

namespace RemoteCapture
{
    /// <summary>
    /// The remote capture's main window: the inputs' view models and tally, then the primary
    /// monitor's workspaces (inputs, net inputs, full screen, scopes) as NDIViewerWindow builds
    /// them, one button a workspace to pick the one shown. The workspace picked and the folders
    /// are kept in the session (SerializedSettings); closing the window saves them and ends the
    /// program.
    /// </summary>
    public partial class MainWindow : RemoteCaptureWindow
    {
        public MainWindow(RemoteCaptureApp app)
        {
            m_App = app;
            InitializeComponent();
            m_PrimaryInputContainer = PrimaryInputContainer;

            m_SerializedSettings = new SerializedSettings(app.NumInputs);
            SetUpRecordFolders();
            SetupExtConfigViewModels();
            InitTallyStates();

            PopulateWorkSpaces(m_InputWorkspaces, true);
            foreach (var workspace in m_InputWorkspaces)
            {
                var button = new RadioButton { Content = workspace.Tag, Tag = workspace.Tag, GroupName = "PrimaryWorkspace" };
                button.Checked += (s, e) =>
                {
                    m_SerializedSettings.PrimaryMonitorWorkspace = m_PrimaryMonitorButtons.IndexOf((RadioButton)s);
                    SetDisplayWorkspace(true);
                };
                m_PrimaryMonitorButtons.Add(button);
                WorkspaceButtons.Children.Add(button);
            }
            if (m_PrimaryMonitorButtons.Count > 0)
                m_PrimaryMonitorButtons[Math.Min(Math.Max(m_SerializedSettings.PrimaryMonitorWorkspace, 0), m_PrimaryMonitorButtons.Count - 1)].IsChecked = true;

            Closed += (s, e) =>
            {
                m_SerializedSettings.Save();
                Application.Current.Shutdown();
            };
        }
    }
}
