/*
 * A user control created with its owning MainWindow, which it keeps and exposes as ParentWindow.
 * Setting Workspace runs a static callback that forwards to the virtual OnWorkspaceChanged. That
 * method derives ShowTitleBar and ContainsClipAnglePreviews from the new workspace. Until the
 * first change, ShowTitleBar is false and ContainsClipAnglePreviews is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Modules2.Replay.WPF
{
    using Modules2.Replay.WPF.Workspaces;

    public partial class VGAScreen : UserControl
    {
        private MainWindow m_ParentWindow;

        public VGAScreen(MainWindow parentWindow)
        {
            m_ParentWindow = parentWindow;

            InitializeComponent();
        }

        public MainWindow ParentWindow
        {
            get { return m_ParentWindow; }
        }

        public WorkspaceBase Workspace
        {
            get { return (WorkspaceBase)GetValue(WorkspaceProperty); }
            set { SetValue(WorkspaceProperty, value); }
        }
        /// <summary>
        /// Workspace defaults to null and the callback runs only on a change, so a control that
        /// never receives a workspace keeps the registered defaults.
        /// </summary>
        public static readonly DependencyProperty 
            WorkspaceProperty = DependencyProperty.Register(
            "Workspace",
            typeof(WorkspaceBase),
            typeof(VGAScreen),
            new UIPropertyMetadata(null, OnWorkspaceChanged));

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }
        public static readonly DependencyProperty
            ShowTitleBarProperty = DependencyProperty.Register(
            "ShowTitleBar",
            typeof(bool),
            typeof(VGAScreen),
            new UIPropertyMetadata(false));

        public bool ContainsClipAnglePreviews
        {
            get { return (bool)GetValue(ContainsClipAnglePreviewsProperty); }
            private set { SetValue(ContainsClipAnglePreviewsProperty, value); }
        }
        /// <summary>
        /// Written only from OnWorkspaceChanged, through the private setter.
        /// </summary>
        public static readonly DependencyProperty
            ContainsClipAnglePreviewsProperty = DependencyProperty.Register(
            "ContainsClipAnglePreviews",
            typeof(bool),
            typeof(VGAScreen),
            new UIPropertyMetadata(true));





        /// <summary>
        /// A null workspace shows the title bar and reports no previews. Otherwise the title bar is
        /// hidden for a full-screen workspace, and the preview flag comes from the workspace
        /// itself. Derived classes can override this to react to the change.
        /// </summary>
        protected virtual void OnWorkspaceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Workspace == null)
            {
                ShowTitleBar = true;
                ContainsClipAnglePreviews = false;
            }
            else
            {
                ShowTitleBar = !Workspace.IsFullScreen;
                ContainsClipAnglePreviews = Workspace.ContainsClipAnglePreviews();
            }
        }

        private static void OnWorkspaceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Guards the cast from the static callback before forwarding to the instance method.
            VGAScreen view = d as VGAScreen;

            if (view == null)
                return;

            view.OnWorkspaceChanged(e);
        }

        private static void OnShowTitleBarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VGAScreen view = d as VGAScreen;

            if (view == null)
                return;

            view.ShowTitleBar = view.Workspace.IsFullScreen;
        }
     }
}
