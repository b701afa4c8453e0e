/*
 * Implements the preview tile for one switcher input, whose HUD gets a control template chosen
 * from the app's product type and then hosts the record, transport, overlay, talkback, full-frame
 * and name-edit controls. The constructor first applies the template, which loads the fade
 * storyboards, and only then looks up the template's parts and starts a one-second idle timer.
 * Three toggle methods fade the record, transport and overlay groups in or out, and each keeps a
 * flag so an animation only runs when the state changes. Mouse entry, movement and left-button
 * release show the groups, while mouse leave or a long idle period hides them, except that record
 * and transport stay up while recording or playing. Dependency properties supply the output,
 * recorder, playback and source controllers that the handlers act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.FileBrowsers;
using Components.UI.RemoteCapture.CombineVideo;
using Components.UI.RemoteCapture.Timeline;
using Components.UI.RemoteCapture.Workspaces;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.VideoControls;
using FrameWork.Display;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Admin.SwitcherInputs;
using Framework.UI.Like;
using Framework.UI.Video;
using Framework.UI.Video.Network.Output;
using Framework.UI.ViewModels;
using FrameWork.Versions.CLR;
using Framework.UI.Localization;
using Framework.UI.LayoutSettings;
using Framework.UI.LayoutSettings.LayoutTransition;

namespace Components.UI.RemoteCapture
{   
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    public partial class InputVideoPreview: PreviewWindow
    {
        #region Statics
        /// <summary>
        /// Set once by the static constructor below; references default to null, and the bool
        /// properties have fixed defaults there.
        /// </summary>
        public static readonly DependencyProperty NetworkOutputConfigProperty;
        public static readonly DependencyProperty RecorderConfigProperty;
        public static readonly DependencyProperty CombineVideoInputProperty;
		
		public static readonly DependencyProperty ExtInputVideoSourceControllerProperty;	
		public static readonly DependencyProperty ExtInputAudioSourceControllerProperty;

        public static readonly DependencyProperty PlaybackControllerProperty;
        public static readonly DependencyProperty OverlayVideoSourceControllerProperty;

        public static readonly DependencyProperty ShowFullFrameButtonProperty;

        public static readonly DependencyProperty MixerOutputAudioViewModelProperty;
        public static readonly DependencyProperty ShowDSKOverlayProperty;

        public static readonly DependencyProperty TalkbackEngagedProperty;
        #endregion

        #region Members

        /// <summary>
        /// Set on talkback mouse-down when the button is being held rather than latched, so
        /// mouse-up knows it must uncheck the button and release the capture.
        /// </summary>
        bool m_holdingTalkback;

        /// <summary>
        /// Falls back to the control itself when the XAML has no element named PreviewGrid;
        /// m_HudArea has no fallback and may be null.
        /// </summary>
        private FrameworkElement m_PreviewArea;
        private FrameworkElement m_HudArea;

        /// <summary>
        /// Gear fade animations loaded from the HUD template's resources by InitStoryboards; each
        /// stays null when the template does not declare its key.
        /// </summary>
        private Storyboard m_MouseEnterStoryboard;
        private Storyboard m_MouseLeaveStoryboard;

        /// <summary>
        /// Record-group fades, started by ToggleRecordMouseStoryboards.
        /// </summary>
        private Storyboard m_MouseEnterRecordToggleStoryboard;
        private Storyboard m_MouseLeaveRecordToggleStoryboard;
	
		/// <summary>
		/// Transport-group fades, started by ToggleTransportMouseStoryboards.
		/// </summary>
		private Storyboard m_MouseEnterTransportStoryboard;   
		private Storyboard m_MouseLeaveTransportStoryboard;

        /// <summary>
        /// Overlay-group fades, started by ToggleOverlayMouseStoryboards.
        /// </summary>
        private Storyboard m_MouseEnterOverlayStoryboard;
        private Storyboard m_MouseLeaveOverlayStoryboard;

		/// <summary>
		/// Each flag says whether its group is currently shown. They start true, so the first hide
		/// plays the leave storyboard and a repeated request in the same direction is skipped.
		/// </summary>
		private bool m_MouseTransportStoryboardEnabled = true;
        private bool m_MouseRecordToggleStoryboardEnabled = true;
        private bool m_MouseOverlayStoryboardEnabled = true;

        /// <summary>
        /// Assigned only after ApplyIsoTemplate installed a template. Until then it is null, and
        /// the toggle methods start no storyboard.
        /// </summary>
        private ContentControl m_HUDContentControl;

        /// <summary>
        /// True from EnterDisplayNameEditMode until ExitDisplayNameEditMode completes; the key and
        /// focus handlers ignore events while it is false.
        /// </summary>
        private bool m_InTextEditMode;

        /// <summary>
        /// Supplied from outside through the OverlayConfigPanel property; the overlay config toggle
        /// does nothing while it is null.
        /// </summary>
        private OverlayConfigPanel m_OverlayConfigPanel;

        /// <summary>
        /// Started by its constructor below. Each tick checks idle time and may hide the HUD
        /// groups.
        /// </summary>
        protected DispatcherTimer m_MouseTimer;
        #endregion

        #region Constructors
        /// <summary>
        /// The order matters here: the template must be applied before the Transport part can be
        /// found in it.
        /// </summary>
        public InputVideoPreview()
        {
            // In the designer, construction stops after InitializeComponent, so no template,
            // events or timer are set up.
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            m_PreviewArea = FindName("PreviewGrid") as FrameworkElement;
            if (m_PreviewArea == null)
                m_PreviewArea = this;
            m_HudArea = FindName("HudGrid") as FrameworkElement;

            // Sets the HUD template and the storyboard fields; SetSubControlEvents comes from the
            // base class.
            ApplyIsoTemplate();
            SetSubControlEvents();

            // Once a second the HUD checks how long the user has been idle, to fade its controls.
            m_MouseTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, OnMouseTimerTick, Dispatcher);
            // The HUD's transport, in the templates that have one, plays and stops this input's clip.
            TransportControl transport = HudContentControl.Template != null ? HudContentControl.Template.FindName("Transport", HudContentControl) as TransportControl : null;
            // Templates without a Transport part get no play or stop wiring.
            if (transport != null)
            {
                transport.PlayCheckedEvent += TransportPlay;
                transport.StopCheckedEvent += TransportStop;
            }

        }

        protected void OnHudGridPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion
        
		/// <summary>
		/// Registers the dependency properties. Controller and config properties default to null,
		/// ShowFullFrameButton and ShowDSKOverlay default to true, and TalkbackEngaged defaults to
		/// false.
		/// </summary>
		static InputVideoPreview()
        {
            PropertyMetadata networkOutputConfigMetadata = new UIPropertyMetadata(null);
            NetworkOutputConfigProperty = DependencyProperty.Register("NetworkOutputConfig", typeof(Output), typeof(PreviewWindow), networkOutputConfigMetadata);
            PropertyMetadata recorderConfigMetadata = new UIPropertyMetadata(null);
            RecorderConfigProperty = DependencyProperty.Register("RecorderConfig", typeof(Recorder), typeof(PreviewWindow), recorderConfigMetadata);
            PropertyMetadata combineVideoInputMetadata = new UIPropertyMetadata(null);
            CombineVideoInputProperty = DependencyProperty.Register("CombineVideoInput", typeof(Framework.UI.Video.CombineVideo.Input), typeof(PreviewWindow), combineVideoInputMetadata);
            PropertyMetadata extInputSourceControllerMetaData = new UIPropertyMetadata(null);            
			ExtInputVideoSourceControllerProperty = DependencyProperty.Register("ExtInputVideoSourceController", typeof(ExternalInputSourceController), typeof(PreviewWindow), extInputSourceControllerMetaData);
            PropertyMetadata overlayVideoSourceControllerMetaData = new UIPropertyMetadata(null);
            OverlayVideoSourceControllerProperty = DependencyProperty.Register("OverlayVideoSourceController", typeof(ExternalInputSourceController), typeof(PreviewWindow), overlayVideoSourceControllerMetaData);
			PropertyMetadata extInputAudioSourceControllerMetaData = new UIPropertyMetadata(null);
			ExtInputAudioSourceControllerProperty = DependencyProperty.Register("ExtInputAudioSourceController", typeof(ExternalInputSourceController), typeof(PreviewWindow), extInputAudioSourceControllerMetaData);
	        PropertyMetadata playbackControllerMetadata = new UIPropertyMetadata(null);
            PlaybackControllerProperty = DependencyProperty.Register("PlaybackController", typeof(PlaybackController), typeof(PreviewWindow), playbackControllerMetadata);

            PropertyMetadata showFullFrameButtonMetadata = new UIPropertyMetadata(true);
            ShowFullFrameButtonProperty = DependencyProperty.Register("ShowFullFrameButton", typeof(bool), typeof(PreviewWindow), showFullFrameButtonMetadata);

            PropertyMetadata talkbackEngagedMetadata = new UIPropertyMetadata(false);
            TalkbackEngagedProperty = DependencyProperty.Register("TalkbackEngaged", typeof(bool), typeof(InputVideoPreview), talkbackEngagedMetadata);


            PropertyMetadata mixerOutputAudioViewModelMetadata = new UIPropertyMetadata(null);
            MixerOutputAudioViewModelProperty = DependencyProperty.Register("MixerOutputAudioVM", typeof(MixerOutputAudioViewModel), typeof(InputVideoPreview), mixerOutputAudioViewModelMetadata);

            PropertyMetadata dskOverlayMetadata = new UIPropertyMetadata(true);
            ShowDSKOverlayProperty = DependencyProperty.Register("ShowDSKOverlay", typeof(bool), typeof(PreviewWindow), dskOverlayMetadata);

        }       

        #region Properties
		/// <summary>
		/// Its Id is the display name edited in place, so it must be set before name editing
		/// starts, because both edit methods read it without a null check.
		/// </summary>
		public Output NetworkOutputConfig
        {
            get { return (Output)GetValue(NetworkOutputConfigProperty); }
            set { SetValue(NetworkOutputConfigProperty, value); }
        }

		/// <summary>
		/// Its Path decides whether recording may start, and IsRecording keeps the record group
		/// visible and restores the button when a start or stop throws.
		/// </summary>
		public Recorder RecorderConfig
        {
            get { return (Recorder)GetValue(RecorderConfigProperty); }
            set { SetValue(RecorderConfigProperty, value); }
        }

        public Framework.UI.Video.CombineVideo.Input CombineVideoInput
        {
            get { return (Framework.UI.Video.CombineVideo.Input)GetValue(CombineVideoInputProperty); }
            set { SetValue(CombineVideoInputProperty, value); }
        }

		public ExternalInputSourceController ExtInputVideoSourceController
        {
			get { return (ExternalInputSourceController)GetValue(ExtInputVideoSourceControllerProperty); }
			set { SetValue(ExtInputVideoSourceControllerProperty, value); }
        }

        public ExternalInputSourceController OverlayVideoSourceController
        {
            get { return (ExternalInputSourceController)GetValue(OverlayVideoSourceControllerProperty); }
            set { SetValue(OverlayVideoSourceControllerProperty, value); }
        }
		
		public ExternalInputSourceController ExtInputAudioSourceController
        {
			get { return (ExternalInputSourceController)GetValue(ExtInputAudioSourceControllerProperty); }
			set { SetValue(ExtInputAudioSourceControllerProperty, value); }
        }

        public MixerOutputAudioViewModel MixerOutputAudioVM
        {
            get { return (MixerOutputAudioViewModel)GetValue(MixerOutputAudioViewModelProperty); }
            set { SetValue(MixerOutputAudioViewModelProperty, value); }
        }

        /// <summary>
        /// When null, the transport commands do nothing and the transport group can always be
        /// hidden.
        /// </summary>
        public PlaybackController PlaybackController
        {
            get { return (PlaybackController)GetValue(PlaybackControllerProperty); }
            set { SetValue(PlaybackControllerProperty, value); }
        }

        public bool ShowFullFrameButton
        {
            get { return (bool)GetValue(ShowFullFrameButtonProperty); }
            set { SetValue(ShowFullFrameButtonProperty, value); }
        }

        public bool ShowDSKOverlay
        {
            get { return (bool)GetValue(ShowDSKOverlayProperty); }
            set { SetValue(ShowDSKOverlayProperty, value); }
        }

        /// <summary>
        /// Either the element named PreviewGrid or this control itself.
        /// </summary>
        public override FrameworkElement PreviewArea
        {
            get { return m_PreviewArea; }
        }
       
        public override FrameworkElement HudArea
        {
            get { return m_HudArea; }
        }        

        public OverlayConfigPanel OverlayConfigPanel
        {
            get { return m_OverlayConfigPanel; }
            set { m_OverlayConfigPanel = value; }
        }

        /// <summary>
        /// Looked up in the current HUD template on every read; it is null when no template is set
        /// or the template has no part with that name.
        /// </summary>
        public override ToggleButton ConfigurationButton
        {
            get 
            {
                if (HudContentControl.Template == null)
                    return null;
                ToggleButton tb = HudContentControl.Template.FindName("ConfigGearToggleButton", HudContentControl) as ToggleButton;
                return tb;                
            }
        }

        /// <summary>
        /// Same per-read lookup as ConfigurationButton; the popup-closed handler uses it to detach
        /// the popup from the button.
        /// </summary>
        public ToggleButton OverlayConfigButton
        {
            get
            {
                if (HudContentControl.Template == null)
                    return null;
                ToggleButton tb = HudContentControl.Template.FindName("Overlay_Config_toggle", HudContentControl) as ToggleButton;
                return tb;
            }
        }

        public override Storyboard MouseEnterStoryboard
        {
            get { return m_MouseEnterStoryboard; }
        }

        public override Storyboard MouseLeaveStoryboard
        {
            get { return m_MouseLeaveStoryboard; }
        }

        /// <summary>
        /// Returns the field that ApplyIsoTemplate fills, not the XAML-named HudContentControl, so
        /// it reads null until a template has been applied.
        /// </summary>
        public override ContentControl HUDContentControl
        {
            get { return m_HUDContentControl;  }
        }

        /// <summary>
        /// A case-sensitive compare against "true", so "True", any other value, or a null setting
        /// all give false.
        /// </summary>
        public bool ShowAlphaMatteFeature
        {
            get
            {                
                return string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/show_alpha_matte"), "true") == 0;
            }
        }

        public bool TalkbackEngaged
        {
            get { return (bool)GetValue(TalkbackEngagedProperty); }
            set { SetValue(TalkbackEngagedProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps the product type to a template resource key, and any type not listed falls through
        /// to IsoHudTemplate. FindResource throws when the key is missing, so the null check below
        /// only catches a resource that is not a ControlTemplate.
        /// </summary>
        private void ApplyIsoTemplate()
        {
            ControlTemplate template = null;
            if ( m_App.IsoProductType == IsoProductType.STANDARD )
                template = FindResource("CONNECTTemplate") as ControlTemplate;
            else if (m_App.IsoProductType == IsoProductType.Connect4K)
            {

                template = FindResource("CONNECT4KTemplate") as ControlTemplate;
            }

            else if (m_App.IsoProductType == IsoProductType.IsoCorder)
                template = FindResource("NDIISOCORDERTemplate") as ControlTemplate;
            else if (m_App.IsoProductType == IsoProductType.VMC1IN)
                template = FindResource("VMC1INTemplate") as ControlTemplate;
            else if (m_App.IsoProductType == IsoProductType.VMC1OUT)
                template = FindResource("VMC1OUTTemplate") as ControlTemplate;
            else if (m_App.IsoProductType == IsoProductType.MDS1)
                template = FindResource("MDS1Template") as ControlTemplate;
            else if (m_App.IsoProductType == IsoProductType.VS4000)
                template = FindResource("VS4000TALKSHOWTemplate") as ControlTemplate;
            else
                template = FindResource("IsoHudTemplate") as ControlTemplate;

            // The template is only replaced when it differs. ApplyTemplate and UpdateLayout build
            // the template's parts and resources now, so InitStoryboards and the constructor's
            // Transport lookup can find them.
            if (template != null && template != HudContentControl.Template)
            {
                HudContentControl.Template = template;
                HudContentControl.ApplyTemplate();
                HudContentControl.UpdateLayout();

                InitStoryboards();

                m_HUDContentControl = HudContentControl;
            }
        }

        /// <summary>
        /// Each storyboard is loaded only when the template declares its key. A template without,
        /// say, a transport group leaves both transport fields null, and those fades are then
        /// skipped.
        /// </summary>
        private void InitStoryboards()
        {            
            if (HudContentControl.Template.Resources.Contains("MouseEnter_Gear"))
                m_MouseEnterStoryboard = HudContentControl.FindResource("MouseEnter_Gear") as Storyboard;
            if (HudContentControl.Template.Resources.Contains("MouseExit_Gear"))
                m_MouseLeaveStoryboard = HudContentControl.FindResource("MouseExit_Gear") as Storyboard;

            if (HudContentControl.Template.Resources.Contains("RecordGrid_MouseEnter"))
                m_MouseEnterRecordToggleStoryboard = HudContentControl.FindResource("RecordGrid_MouseEnter") as Storyboard;
            if (HudContentControl.Template.Resources.Contains("RecordGrid_MouseLeave"))
                m_MouseLeaveRecordToggleStoryboard = HudContentControl.FindResource("RecordGrid_MouseLeave") as Storyboard;
            if (HudContentControl.Template.Resources.Contains("TransportGrid_MouseEnter"))
                m_MouseEnterTransportStoryboard = HudContentControl.FindResource("TransportGrid_MouseEnter") as Storyboard;
            if (HudContentControl.Template.Resources.Contains("TransportGrid_MouseLeave"))
                m_MouseLeaveTransportStoryboard = HudContentControl.FindResource("TransportGrid_MouseLeave") as Storyboard;

            if (HudContentControl.Template.Resources.Contains("OverlayStack_MouseEnter"))
                m_MouseEnterOverlayStoryboard = HudContentControl.FindResource("OverlayStack_MouseEnter") as Storyboard;
            if (HudContentControl.Template.Resources.Contains("OverlayStack_MouseLeave"))
                m_MouseLeaveOverlayStoryboard = HudContentControl.FindResource("OverlayStack_MouseLeave") as Storyboard;
        }

        /// <summary>
        /// Turns a clicked label into its text box. The box is found by appending "Text" to the
        /// label's name, so a label "NameLabel" pairs with "NameLabelText". The method returns
        /// without change when the sender is not a FrameworkElement, no template is set, or no
        /// partner exists.
        /// </summary>
        protected void EnterDisplayNameEditMode(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
                return;

            if (HudContentControl.Template == null)
                return;
            FrameworkElement textBox = HudContentControl.Template.FindName(element.Name + "Text", HudContentControl) as FrameworkElement;
            if (textBox == null)
                return;            
            
            element.Visibility = Visibility.Collapsed;
            textBox.Visibility = Visibility.Visible;
            m_InTextEditMode = true;
            // Focus comes first so that the later LostFocus of the box is what commits the edit;
            // the text is preloaded with the current Id and selected, so typing replaces it.
            textBox.Focus();
            if ( textBox is TextBox)
            {
                TextBox box = textBox as TextBox;
                box.Text = !string.IsNullOrEmpty(NetworkOutputConfig.Id) ? NetworkOutputConfig.Id : string.Empty;
                box.SelectAll();
            }
        }

        /// <summary>
        /// Reverses EnterDisplayNameEditMode. It only acts on elements whose name ends in "Text",
        /// and it strips those four characters to find the label, so "NameLabelText" maps back to
        /// "NameLabel".
        /// </summary>
        private void ExitDisplayNameEditMode(FrameworkElement srcElement, bool acceptValue)
        {
            if (!srcElement.Name.EndsWith("Text"))
                return;
            // A value is kept only when the caller accepts it and it passes validation; an empty
            // entry is ignored and the old Id remains.
            acceptValue = acceptValue ? ValidateInputPreviewNames(srcElement) : false;
            TextBox tBox = srcElement as TextBox;
            if (tBox != null && acceptValue)
            {
                if (!string.IsNullOrEmpty(tBox.Text))
                    NetworkOutputConfig.Id = tBox.Text;                
            }
            
            // If the template or the label is missing, it returns here with the box still visible
            // and m_InTextEditMode still true.
            if (HudContentControl.Template == null)
                return;
            FrameworkElement element = HudContentControl.Template.FindName(srcElement.Name.Substring(0, srcElement.Name.Length - 4), HudContentControl) as FrameworkElement;
            if (element == null)
                return;
            srcElement.Visibility = Visibility.Collapsed;
            element.Visibility = Visibility.Visible;
            // The flag is cleared before focus is dropped, so any focus-loss event that follows is
            // ignored by the handlers below.
            m_InTextEditMode = false;
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Rejects a non-TextBox and any name equal, ignoring case, to an existing output Id. For
        /// example, "CAM1" is refused when an output is named "Cam1", and so is re-entering this
        /// output's own current name. With no outputs configured, every name passes.
        /// </summary>
        private bool ValidateInputPreviewNames(FrameworkElement srcElement)
        {
            TextBox tBox = srcElement as TextBox;
            if (tBox == null)
                return false;
            foreach(Output output in theApp.NetworkOutputConfiguration.Outputs)
            {
                if (string.Equals(tBox.Text, output.Id, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Return commits the edit and Escape cancels it; other keys pass through untouched.
        /// </summary>
        protected void DisplayNameEditModeKeyPress(object sender, KeyEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (!m_InTextEditMode || element == null)
                return;
            if (e.Key == Key.Return)
            {
                ExitDisplayNameEditMode(element, true);
                return;
            }
            if ( e.Key == Key.Escape)
            {
                ExitDisplayNameEditMode(element, false);
            }
        }

        /// <summary>
        /// Clicking away from the box commits the edit, just as Return does.
        /// </summary>
        protected void DisplayNameEditModeLostFocus(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (!m_InTextEditMode || element == null)
                return;
            ExitDisplayNameEditMode(element, true);
        }


        /// <summary>
        /// One button with two steps: while playing it stops the player, and when already stopped
        /// it recues it.
        /// </summary>
        private void TransportStop()
        {
            if (PlaybackController != null)
            {
                if (PlaybackController.Player.State.IsPlaying)
                    PlaybackController.Player.Stop = true;
                else
                    PlaybackController.Player.Recue = true;
            }
        }

        /// <summary>
        /// Starts the clip directly; the overload taking event arguments may route through
        /// shortcuts instead.
        /// </summary>
        private void TransportPlay()
        {
            if (PlaybackController != null)
                PlaybackController.Player.Play = true;
        }

        /// <summary>
        /// Only acts when the overlay source is a file input backed by a MediaFileModel. It plays
        /// that file's player when the downstream key is on and stops it when it is off, looking
        /// the player up by the source's switcher input and returning when none is found.
        /// </summary>
        public void SetPlayerState(bool dskOn)
        {
            var currentExtOverlayVideoSourceController = this.OverlayVideoSourceController;

            if (currentExtOverlayVideoSourceController != null && currentExtOverlayVideoSourceController.GetSelectedSourceType() == InputSourceType.FileIn)
            {
                MediaFileModel model = currentExtOverlayVideoSourceController.CurrentExternalSource as MediaFileModel;
                if (model == null)
                    return;
                var rm = m_App.PlaybackSettings.Players[currentExtOverlayVideoSourceController.SwitcherIn];
                if (rm == null)
                    return;

                if (dskOn)
                    model.PlayerPlay(rm);                
                else
                    model.PlayerStop(rm);          
            }
        }

        /// <summary>
        /// Repeated calls in the same state return at once. A hide is refused while the player is
        /// playing, and the flag then stays true, so a later idle tick retries: a tick during
        /// playback keeps the transport up, and the first tick after it stops hides it.
        /// </summary>
        public void ToggleTransportMouseStoryboards(bool enable)
        {
            if (m_MouseTransportStoryboardEnabled == enable)
                return;

            if (!enable && PlaybackController != null && PlaybackController.PlayerState.IsPlaying)
                return;

            if (enable)
            {
                if (m_MouseEnterTransportStoryboard != null && HUDContentControl != null)
                    m_MouseEnterTransportStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }
            else
            {
                if (m_MouseLeaveTransportStoryboard != null && HUDContentControl != null)
                    m_MouseLeaveTransportStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }

            // The flag is updated even when no storyboard exists, so the shown or hidden state
            // still tracks the requests.
            m_MouseTransportStoryboardEnabled = enable;
        }

        /// <summary>
        /// Same pattern as the transport toggle, but with no busy condition, so the overlay group
        /// hides whenever asked.
        /// </summary>
        public void ToggleOverlayMouseStoryboards(bool enable)
        {
            if (m_MouseOverlayStoryboardEnabled == enable)
                return;
            if (enable)
            {
                if (m_MouseEnterOverlayStoryboard != null && HUDContentControl != null)
                    m_MouseEnterOverlayStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }
            else
            {
                if (m_MouseLeaveOverlayStoryboard != null && HUDContentControl != null)
                    m_MouseLeaveOverlayStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }

            m_MouseOverlayStoryboardEnabled = enable;
        }

        /// <summary>
        /// Like the transport toggle, except that the guard is the recorder. The record group
        /// cannot be hidden while RecorderConfig reports it is recording.
        /// </summary>
        public void ToggleRecordMouseStoryboards(bool enable)
        {
            if (m_MouseRecordToggleStoryboardEnabled == enable)
                return;

            if (!enable && RecorderConfig != null && RecorderConfig.IsRecording)
                return;

            if (enable)
            {
                if (m_MouseEnterRecordToggleStoryboard != null && HUDContentControl != null)
                    m_MouseEnterRecordToggleStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }
            else
            {
                if (m_MouseLeaveRecordToggleStoryboard != null && HUDContentControl != null)
                    m_MouseLeaveRecordToggleStoryboard.Begin(HUDContentControl, HUDContentControl.Template);
            }

            m_MouseRecordToggleStoryboardEnabled = enable;
        }

        /// <summary>
        /// The button's checked state becomes the downstream-key state, so checked plays the
        /// overlay file and unchecked stops it.
        /// </summary>
        private void OnDskOverlayToggleClicked(object sender, RoutedEventArgs e)
        {
            ToggleButton btn = sender as ToggleButton;
            if (btn == null)
                return;

            SetPlayerState((bool)btn.IsChecked);            
        }
        #endregion

        #region EventHandlers        
        /// <summary>
        /// Raised with this control as sender by OnShowAsAlphaClicked and OnNetworkSnapShotClicked.
        /// </summary>
        public event EventHandler ShowAsAlphaClick;
        public event EventHandler NetworkSnapShotClick;

        /// <summary>
        /// Closes whichever popup contains the clicked element.
        /// </summary>
        private void OnClosePopupClicked(object sender, RoutedEventArgs e)
        {            
            DependencyObject control = sender as DependencyObject;
            if (control != null)
                UiUtils.CloseParentPopup(control);
        }

        /// <summary>
        /// Needs a string Tag on this control, which the base class turns into a switcher preview
        /// number. That number selects the overlay view model, so the Tag must map to a valid index
        /// in OverlayConfigViewModels.
        /// </summary>
        private void OnOverlayConfigToggleClicked(object sender, RoutedEventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            if (toggleButton == null)
                return;
            if (m_OverlayConfigPanel != null)
            {
                string tag = this.Tag as string;
                if (string.IsNullOrEmpty(tag))
                    return;
                int switcherPreviewNum = base.GetSwitcherPreviewNum(tag);

                UiUtils.BindPopupToToggleButton(toggleButton, m_OverlayConfigPanel.OverlayConfigPopup);
                m_OverlayConfigPanel.DataContext = m_App.OverlayConfigViewModels[switcherPreviewNum];
                // Removing the handler before adding it keeps a single Closed subscription across
                // repeated clicks.
                m_OverlayConfigPanel.OverlayConfigPopup.Closed -= OnOverlayConfigPopupClosed;
                m_OverlayConfigPanel.OverlayConfigPopup.Closed += OnOverlayConfigPopupClosed;
                // Offsets and the placement rectangle are reset so the popup always opens directly
                // below this toggle, even when the shared panel was last placed elsewhere.
                m_OverlayConfigPanel.OverlayConfigPopup.VerticalOffset = 0;
                m_OverlayConfigPanel.OverlayConfigPopup.HorizontalOffset = 0;
                m_OverlayConfigPanel.OverlayConfigPopup.PlacementRectangle = Rect.Empty;
                m_OverlayConfigPanel.OverlayConfigPopup.PlacementTarget = toggleButton;
                m_OverlayConfigPanel.OverlayConfigPopup.Placement = PlacementMode.Bottom;
                if (!m_OverlayConfigPanel.OverlayConfigPopup.IsOpen)
                    m_OverlayConfigPanel.OverlayConfigPopup.IsOpen = true;
            }                
        }

        /// <summary>
        /// Detaches the shared popup from this preview's button and drops the handler, which the
        /// next toggle click adds again.
        /// </summary>
        protected void OnOverlayConfigPopupClosed(object sender, EventArgs e)
        {
            Popup popup = sender as Popup;
            if (popup == null)
                return;            
            UiUtils.UnbindPopupToToggleButton(this.OverlayConfigButton, m_OverlayConfigPanel.OverlayConfigPopup);
            popup.Closed -= OnOverlayConfigPopupClosed;
        }

        /// <summary>
        /// Finds the enclosing workspace and then, among the window's full-frame workspaces with
        /// the same primary flag, selects the one whose Tag string equals this preview's Tag. It
        /// returns without action when there is no enclosing workspace or the main window is not an
        /// NDIViewerWindow.
        /// </summary>
        private void OnFullFrameButtonClicked(object sender, RoutedEventArgs e)
        {
            InputVideoPreview ivp = this;
            
            WorkspaceBase ws = UiUtils.GetVisualParent<WorkspaceBase>(ivp);
            if (ws == null)
                return;

            bool? isPrimary = ws.IsPrimaryWorkspace;
            NDIViewerWindow window = m_App.Window as NDIViewerWindow;
            if (window == null)
                return;

            List<WorkspaceBase> fullFrameWorkspaces = window.FullFrameWorkspaces.Where(x => x != null && x.IsPrimaryWorkspace == isPrimary.Value).ToList();

            for (int i = 0; i < fullFrameWorkspaces.Count; i++)
            {
                FullFrameWorkspace frm = fullFrameWorkspaces[i] as FullFrameWorkspace;
                if (frm != null)
                {
                    frm.IsSelected = frm.IsSelected ? true : false;

                    if (frm.Tag.ToString() != ivp.Tag.ToString())
                        continue;

                    frm.OnSelectFullFrameWorkspace(isPrimary);
                }
            }
        }

        /// <summary>
        /// The tooltip is built from Tag, so a Tag of 2 shows "Alpha Matte for Input 2".
        /// </summary>
        private void OnAlphaMatteToggleMouseEnter(object sender, MouseEventArgs e)
        {
            ToggleButton btn = sender as ToggleButton;
            if (btn == null)
                return;

            InputVideoPreview ivp = this;
            if (ivp == null)
                return;

            btn.ToolTip = string.Format("Alpha Matte for Input {0}", ivp.Tag.ToString());
        }

        /// <summary>
        /// Without a record path, it shows the warning dialog and unchecks the button. Otherwise it
        /// may warn about the system drive and then starts or stops recording for this preview's
        /// switcher number.
        /// </summary>
        private void OnRecordToggleButtonClicked(object sender, RoutedEventArgs e)
        {
            ToggleButton rb = sender as ToggleButton;
            if (rb == null || RecorderConfig == null)
                return;

            if (string.IsNullOrEmpty(RecorderConfig.Path)) // display popup
            {
                ShowRecordPathNotSetWarningDialog(NetworkOutputConfig.Id);
                rb.IsChecked = false;
            }
            else
            {
                // get system root drive
                try
                {
                    // The root of the system directory, for example "C:\" when it is
                    // C:\Windows\system32; any record path containing that text, such as
                    // "C:\Captures", gets the warning, but recording still proceeds.
                    string sysPath = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                    if (!string.IsNullOrEmpty(RecorderConfig.Path) && !string.IsNullOrEmpty(sysPath) && RecorderConfig.Path.Contains(sysPath)) // display message for root dir record path
                    {
                        ShowRecordWarningOnRootDrive();
                    }

                    // toggle button and broadcast changes in here
                    int switcherPreviewNum = base.GetSwitcherPreviewNum(this.Tag.ToString());
                    // A null IsChecked counts as checked and starts recording.
                    if (rb.IsChecked ?? true)
                        SmartDriveMonitor.Instance.StartRecording(switcherPreviewNum);
                    else
                        SmartDriveMonitor.Instance.StopRecording(switcherPreviewNum);
                }
                catch (Exception ex)
                {
                    // On failure the button goes back to the recorder's actual state and the error
                    // text is posted as a notification.
                    rb.IsChecked = RecorderConfig.IsRecording;
                    NotificationSystem.Instance.AddMessage(string.Format("Recording could not be changed: {0}", ex.Message), PriorityLevel.State);
                }

            }            
        }


        /// <summary>
        /// Only advises; the caller goes on to change recording anyway.
        /// </summary>
        private void ShowRecordWarningOnRootDrive()
        {
            string statusStr = string.Format("Please note: the system drive can be used for brief tests, but is not suitable\r\nfor normal capture purposes. Please select an external storage volume.");
            NotificationSystem.Instance.AddMessage(statusStr, PriorityLevel.State);
        }

        /// <summary>
        /// Inverts the sender's current checked state.
        /// </summary>
        private void OnStreamToggleButtonClicked(object sender, RoutedEventArgs e)
        {
            ToggleButton tb = sender as ToggleButton;
            if (tb != null)
                tb.IsChecked = !tb.IsChecked.Value;
        }

        /// <summary>
        /// Forwards the click as ShowAsAlphaClick; nothing is raised when no handler is attached.
        /// </summary>
        protected virtual void OnShowAsAlphaClicked(object sender, RoutedEventArgs e)
        {
            if (this.ShowAsAlphaClick != null)
                this.ShowAsAlphaClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards the click as NetworkSnapShotClick; nothing is raised when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnNetworkSnapShotClicked(object sender, RoutedEventArgs e)
        {
            if (this.NetworkSnapShotClick != null)
                this.NetworkSnapShotClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Every press except Ctrl with the left button is a hold. A plain left click or a right
        /// click checks the button and captures the mouse, so the matching mouse-up reaches this
        /// button even when the pointer has moved off it. Ctrl with the left button leaves the
        /// button's own toggle behaviour alone.
        /// </summary>
        private void OnTalkbackMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnyxToggleButton btn = sender as OnyxToggleButton;
            if (btn == null)
                return;

            m_holdingTalkback = e.ChangedButton != MouseButton.Left || !((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
            if (m_holdingTalkback)
            {
                btn.IsChecked = true;
                Mouse.Capture(btn);
            }
        }

        /// <summary>
        /// Ends a hold started on mouse-down by unchecking the button and releasing the capture; a
        /// latched Ctrl press is left as it is.
        /// </summary>
        private void OnTalkbackMouseUp(object sender, MouseButtonEventArgs e)
        {
            OnyxToggleButton btn = sender as OnyxToggleButton;
            if (btn == null)
                return;

            if (m_holdingTalkback)
            {
                btn.IsChecked = false;
                Mouse.Capture(null);
            }
            
        }


        /// <summary>
        /// With shortcut support, play is sent through the shortcut system so it behaves like the
        /// matching shortcut. The command is the input prefix formatted with the one-based input
        /// number, since preview number 0 is formatted as 1, with "_play" added. Otherwise the
        /// player is driven directly.
        /// </summary>
        private void TransportPlay(object sender, EventArgs e)
        {
			if ( m_App.SupportsShortcuts )
			{				
				int swNum = base.GetSwitcherPreviewNum(this.Tag.ToString());
				string transportCommand = string.Format(ShortcutManager.InputPrefixFormat, swNum + 1)+"_play";
				Shortcuts shortcuts = Shortcuts.GetShortcuts();
				shortcuts.TriggerShortcut(transportCommand);
			} else
	            TransportPlay();
        }


        /// <summary>
        /// Mirror of the play handler: it sends the "_stop" shortcut when shortcuts are supported
        /// and otherwise calls the direct stop/recue logic.
        /// </summary>
        private void TransportStop(object sender, EventArgs e)        
        {
			if ( m_App.SupportsShortcuts )
			{				
				int swNum = base.GetSwitcherPreviewNum(this.Tag.ToString());
				string transportCommand = string.Format(ShortcutManager.InputPrefixFormat, swNum + 1)+"_stop";
				Shortcuts shortcuts = Shortcuts.GetShortcuts();
				shortcuts.TriggerShortcut(transportCommand);
			} else
	            TransportStop();
        }

        /// <summary>
        /// Once idle time exceeds 7000, each tick asks all three groups to hide. The flags make
        /// repeats no-ops, and the recording or playing guards can keep groups up.
        /// </summary>
        private void OnMouseTimerTick(object sender, EventArgs e)
        {
            if (Components.UI.NativeMethods.GetIdleTime() > 7000)
            {
                ToggleRecordMouseStoryboards(false);
                ToggleTransportMouseStoryboards(false);
                ToggleOverlayMouseStoryboards(false);
            }
        }

        /// <summary>
        /// A left-button release over the preview shows all three groups again, even without mouse
        /// movement.
        /// </summary>
        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ToggleRecordMouseStoryboards(true);
            ToggleTransportMouseStoryboards(true);
            ToggleOverlayMouseStoryboards(true);
        }
        /// <summary>
        /// The groups are shown before the base handler runs, so the base class sees them already
        /// visible.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            ToggleRecordMouseStoryboards(true);
            ToggleTransportMouseStoryboards(true);
            ToggleOverlayMouseStoryboards(true);
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// This fires on every movement, but each toggle returns at once when its group is already
        /// shown.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            ToggleRecordMouseStoryboards(true);
            ToggleTransportMouseStoryboards(true);
            ToggleOverlayMouseStoryboards(true);
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Leaving hides all three groups, subject to the recording and playing guards in the
        /// record and transport toggles.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            ToggleRecordMouseStoryboards(false);
            ToggleTransportMouseStoryboards(false);
            ToggleOverlayMouseStoryboards(false);
            base.OnMouseLeave(e);
        }

        #endregion
    } 
}
