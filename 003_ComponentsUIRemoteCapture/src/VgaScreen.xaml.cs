/*
 * A user control that hosts a workspace and exposes dependency properties for overlay, audio,
 * positioning and colour settings, which its markup can bind to. The constructor stores the owning
 * window and binds the WorkspaceContainer content to this control's Workspace property. A change
 * to Workspace passes from the static metadata callback to a virtual instance method, which turns
 * the title bar on when the workspace is cleared. All other properties hold values with the
 * defaults given at registration.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Components.UI.Styles;
using Framework.UI;
using Components.UI.RemoteCapture.Workspaces;
using Components.UI.Config;
using Framework.UI.Graphics;
using Framework.UI.Video.AutoColor;
using FrameWork.Win32Utilities;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Interaction logic for VGAScreen.xaml
    /// </summary>
    public partial class VGAScreen : UserControl
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through ParentWindow.
        /// </summary>
        private Window m_ParentWindow = null;

        public VGAScreen(Window parentWindow)
        {
            m_ParentWindow = parentWindow;
            // This must run before the binding below, because WorkspaceContainer is only assigned
            // inside InitializeComponent.
            InitializeComponent();
            // The workspace the window puts on this screen is what its container shows.
            WorkspaceContainer.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("Workspace") { Source = this });
        }

        public Window ParentWindow
        {
            get { return m_ParentWindow; }
        }

        #region Workspace
        /// <summary>
        /// The metadata callback sends every change to the static OnWorkspaceChanged.
        /// </summary>
        public static readonly DependencyProperty WorkspaceProperty = DependencyProperty.Register("Workspace", typeof(WorkspaceBase),
            typeof(VGAScreen), new UIPropertyMetadata(null, OnWorkspaceChanged));

        public WorkspaceBase Workspace
        {
            get { return (WorkspaceBase)GetValue(WorkspaceProperty); }
            set { SetValue(WorkspaceProperty, value); }
        }

        /// <summary>
        /// Defaults to false and is set to true when the workspace is cleared.
        /// </summary>
        public static readonly DependencyProperty ShowTitleBarProperty = DependencyProperty.Register("ShowTitleBar", typeof(bool),
           typeof(VGAScreen), new UIPropertyMetadata(false));

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }

        #endregion Workspace
        #region WorkspaceChanged


        /// <summary>
        /// This is virtual, so derived screens can replace the reaction. The base only turns the
        /// title bar on when the new workspace is null, and never turns it off again. For example,
        /// setting workspace A, then null, then B leaves ShowTitleBar true after B.
        /// </summary>
        protected virtual void OnWorkspaceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Workspace == null)
                ShowTitleBar = true;
        }

        /// <summary>
        /// Dependency property metadata needs a static callback, so this one forwards to the
        /// instance method. Objects that are not VGAScreen are ignored.
        /// </summary>
        private static void OnWorkspaceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VGAScreen vgaScreen = d as VGAScreen;
            if (vgaScreen == null)
                return;

            vgaScreen.OnWorkspaceChanged(e);
        }
        #endregion
        #region ShowTitleBarChanged


        private static void OnShowTitleBarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VGAScreen vgaScreen = d as VGAScreen;
            if (vgaScreen == null)
                return;

            vgaScreen.ShowTitleBar = false;
        }
        #endregion
        #region Title

        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string),
           typeof(VGAScreen), new UIPropertyMetadata(string.Empty));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion

        #region Overlay Gain

        /// <summary>
        /// Defaults to null, so bindings to it must tolerate a missing view model.
        /// </summary>
        public static readonly DependencyProperty OverlayAudioGainVMProperty = DependencyProperty.Register("OverlayAudioGainVM", typeof(OverlayAudioGainViewModel),
         typeof(VGAScreen), new UIPropertyMetadata(null));

        public OverlayAudioGainViewModel OverlayAudioGainVM
        {
            get { return (OverlayAudioGainViewModel)GetValue(OverlayAudioGainVMProperty); }
            set { SetValue(OverlayAudioGainVMProperty, value); }
        }

        #endregion

        #region VUMeter
        /// <summary>
        /// Null until a level object is assigned.
        /// </summary>
        public static readonly DependencyProperty VULevelProperty = DependencyProperty.Register("VULevel", typeof(Framework.UI.Video.AudioMixer.VuLevel),
         typeof(VGAScreen), new UIPropertyMetadata(null));

        public Framework.UI.Video.AudioMixer.VuLevel VULevel
        {
            get { return (Framework.UI.Video.AudioMixer.VuLevel)GetValue(VULevelProperty); }
            set { SetValue(VULevelProperty, value); }
        }

        #endregion

        #region PositioningVM
        /// <summary>
        /// DependencyProperty PositioningVMProperty.
        /// </summary>
        public static readonly DependencyProperty PositioningVMProperty =
            DependencyProperty.Register("PositioningVM", typeof(DSKPositioningViewModel), typeof(VGAScreen),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Null by default, like the other view-model properties.
        /// </summary>
        public DSKPositioningViewModel PositioningVM
        {
            get { return (DSKPositioningViewModel)GetValue(PositioningVMProperty); }
            set { SetValue(PositioningVMProperty, value); }
        }
        #endregion

        #region OverlaySourceController
        /// <summary>
        /// DependencyProperty OverlayVideoSourceControllerProperty.
        /// </summary>
        public static readonly DependencyProperty OverlayVideoSourceControllerProperty =
            DependencyProperty.Register("OverlayVideoSourceController", typeof(Components.UI.Ext.ExternalInputSourceController), 
            typeof(VGAScreen), 
            new UIPropertyMetadata(null));

        /// <summary>
        /// The overlay source controller is null until assigned.
        /// </summary>
        public Components.UI.Ext.ExternalInputSourceController OverlayVideoSourceController
        {
            get { return (Components.UI.Ext.ExternalInputSourceController)GetValue(OverlayVideoSourceControllerProperty); }
            set { SetValue(OverlayVideoSourceControllerProperty, value); }
        }
        #endregion

        #region Brightness
        /// <summary>
        /// DependencyProperty BrightnessProperty.
        /// </summary>
        public static readonly DependencyProperty BrightnessProperty =
            DependencyProperty.Register("Brightness", typeof(float), typeof(VGAScreen),
                new UIPropertyMetadata((float)0.25));

        /// <summary>
        /// The default is cast to float because the property is registered as float. A double
        /// literal would not match the registered type, and WPF rejects the registration.
        /// </summary>
        public float Brightness
        {
            get { return (float)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }
        #endregion
        #region Procamp
        /// <summary>
        /// No procamp settings exist until one is assigned. The default is null.
        /// </summary>
        public static readonly DependencyProperty ProcampProperty = DependencyProperty.Register("Procamp", typeof(Framework.UI.Video.Procamp), typeof(VGAScreen),
                new UIPropertyMetadata(null));
        public Framework.UI.Video.Procamp Procamp
        {
            get { return (Framework.UI.Video.Procamp)GetValue(ProcampProperty); }
            set { SetValue(ProcampProperty, value); }
        }
        #endregion

        #region AutoColor
        /// <summary>
        /// The auto-colour configuration is null by default.
        /// </summary>
        public static readonly DependencyProperty AutoColorProperty = DependencyProperty.Register("AutoColor",
            typeof(Framework.UI.Video.AutoColor.InputAutoColorConfig), typeof(VGAScreen),
                new UIPropertyMetadata(null));
        public Framework.UI.Video.AutoColor.InputAutoColorConfig AutoColor
        {
            get { return (Framework.UI.Video.AutoColor.InputAutoColorConfig)GetValue(AutoColorProperty); }
            set { SetValue(AutoColorProperty, value); }
        }
        #endregion
        #region StreamToggleVisible
        /// <summary>
        /// Defaults to true, so the stream toggle shows unless it is turned off.
        /// </summary>
        public static readonly DependencyProperty StreamToggleVisibleProperty = DependencyProperty.Register("StreamToggleVisible", typeof(bool),
           typeof(VGAScreen), new UIPropertyMetadata(true));

        public bool StreamToggleVisible
        {
            get { return (bool)GetValue(StreamToggleVisibleProperty); }
            set { SetValue(StreamToggleVisibleProperty, value); }
        }

        #endregion

        #region EnableOverlayAudio
        /// <summary>
        /// Dependency Property EnableOverlayAudioProperty
        /// </summary>
        public static readonly DependencyProperty EnableOverlayAudioProperty =
            DependencyProperty.Register("EnableOverlayAudio", typeof(bool), typeof(VGAScreen),
                new UIPropertyMetadata(true));

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool EnableOverlayAudio
        {
            get { return (bool)GetValue(EnableOverlayAudioProperty); }
            set { SetValue(EnableOverlayAudioProperty, value); }
        }
        #endregion
    }
}
