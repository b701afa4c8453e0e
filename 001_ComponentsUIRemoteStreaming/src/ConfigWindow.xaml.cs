/*
 * Hosts the streaming configuration window. It lists connection presets from
 * StreamingConfiguration through a filtered view and turns plugin picks into new presets. It opens
 * one connection-configuration child window per request and edits the selected profile of the main
 * or aux StreamController in a video-format dialog, writing accepted values back and applying
 * them. A global input hook hides things on Escape: the child window first, otherwise this window,
 * and collapsing this window also closes the child. During initialization the window is given the
 * application's main window as its native owner.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Components.UI.RemoteStreaming.Controls;
using Components.UI.RemoteStreaming.ViewModels;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Graphics;

namespace Components.UI.RemoteStreaming
{
    ///////////////////////////////////////////////////////////////////////////////
    #region ConfigWindow -------------------------------------------------------
    /// <summary>
    /// 'Controller' class for the basic Streaming configuration panel.
    /// </summary>
    public partial class ConfigWindow : Window, INotifyPropertyChanged
    {
        #region - Members -
        // -----------------------------------------------------------------------
        // Public
        //------------------------------------------------------------------------
        /// <summary>
        /// Notifies any listeners that a stream source setup is being requested
        /// </summary>
        public event EventHandler RequestStreamSourceSetup;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing fields are passed by ref to DisplayConfiguration from the two button handlers,
        /// so the edit works on whichever controller the field currently holds.
        /// </summary>
        private StreamController _MainStreamController;
        private StreamController _AuxStreamController;
        /// <summary>
        /// Timestamp, in KeyEventArgs milliseconds, of the last Escape handled while visible;
        /// starts at 0, so the first Escape passes the threshold check once the timestamp exceeds
        /// 50.
        /// </summary>
        private long lastCloseTime;

        //------------------------------------------------------------------------
        // Properties
        //------------------------------------------------------------------------
        public StreamController MainStreamController
        {
            get { return _MainStreamController; }
            set
            {
                // PropertyChanged is raised only when a different reference is assigned; setting
                // the same controller again notifies nobody.
                if (_MainStreamController != value)
                {
                    _MainStreamController = value;
                    if (PropertyChanged != null)
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("MainStreamController"));
                }
            }
        }
        public StreamController AuxStreamController
        {
            get { return _AuxStreamController; }
            set
            {
                if (_AuxStreamController != value)
                {
                    _AuxStreamController = value;
                    if (PropertyChanged != null)
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("AuxStreamController"));
                }
            }
        }
        /// <summary>
        /// True when more than one encoder can be shown. A failed Int32.TryParse sets its output to
        /// 0, so the -1 initial values never survive. Example: non-configurable "1", configurable
        /// "1" and the extra-encoder flag "true" give 1 &gt; 1 false, then 1 + 1 = 2 &gt; 1, so
        /// true; with all three settings missing the result is 0 &gt; 1 or 0 + 0 &gt; 1, false.
        /// </summary>
        public bool SupportsAux
        {
            get
            {
                // Add an extra AUX to potential count
                var supportsAux = string.Equals(FrameWork.Versions.CLR.Access.Setting("/streaming/add_an_extra_configurable_encoder"), "true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                var numerOfConfigurableProfiles = -1;
                var numOfNonConfiguarableProfiles = -1;
                Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/streaming/num_non_configurable_encoders"), out numOfNonConfiguarableProfiles);
                Int32.TryParse(FrameWork.Versions.CLR.Access.Setting("/streaming/num_configurable_encoders"), out numerOfConfigurableProfiles);
                return numOfNonConfiguarableProfiles > 1 || numerOfConfigurableProfiles + supportsAux > 1;
            }
        }

        /// <summary>
        /// Held as a dependency property so XAML bindings pick up the instance assigned in the
        /// constructor.
        /// </summary>
        public CollectionViewSource StreamViewSource
        {
            get { return (CollectionViewSource)GetValue(StreamViewSourceProperty); }
            set { SetValue(StreamViewSourceProperty, value); }
        }

        /// <summary>
        /// Exposes StreamingConfiguration's observable collection directly, so bindings see plugins
        /// as they are added or removed.
        /// </summary>
        public ObservableCollection<Plugin> PluginCollection
        {
            get { return StreamingConfiguration.PluginCollection; }
        }

        // Dependency Property -------------------------------------------------
        // Dependency Properties
        public static readonly DependencyProperty StreamViewSourceProperty = DependencyProperty.Register("StreamViewSource", typeof(CollectionViewSource), typeof(ConfigWindow), new PropertyMetadata(null));


        #endregion
        #region - Constructors -
        // -----------------------------------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigWindow()
        {
            // The hook sees all input processed by the application, not just this window's, and it
            // stays subscribed whether or not the window is shown; OnProcessInput checks IsVisible
            // for that reason.
            InputManager.Current.PostProcessInput += OnProcessInput;
            InitializeComponent();

            // Turn off the preview settings
            var output_panel_enabled = FrameWork.Versions.CLR.Access.Setting("/output_panel/enabled");
            // Ordinal, case-sensitive comparison: only the exact text "false" hides the source
            // setup button, unlike the case-insensitive check in SupportsAux.
            if (string.Equals(output_panel_enabled, "false"))
            {
                TheSourceSetupButton.Visibility = Visibility.Collapsed;
            }

            // Subscribe to events
            //
            StreamingConfiguration.ConnectionRequiresConfiguration += OnConnectionConfigurationRequested;

            // Setup the bindings
            //
            StreamViewSource = new CollectionViewSource();
            StreamViewSource.Source = StreamingConfiguration.ConnectionPresetCollection;
            // Only StreamConnectionPreset items whose MDSOnly is false are shown; any other item
            // type in the source is filtered out.
            StreamViewSource.Filter += (s, e) =>
                                            {
                                                e.Accepted = e.Item is StreamConnectionPreset && !(e.Item as StreamConnectionPreset).MDSOnly;
                                            };
        }
        #endregion
        #region - Methods -
        // -----------------------------------------------------------------------

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The ownership and visibility wiring run only outside design mode.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Code to ensure that this window is treated as owned-by-Plate. This
                // allows the Plate start button to remain above this window, while this
                // stays perpetually above ECS.
                //
                var mainWindowHandle = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                var windowObject = this;

                // Writes Window's non-public _ownerHandle field through reflection, making the
                // main window the native owner of this one without assigning the WPF Owner
                // property.
                typeof(Window).InvokeMember("_ownerHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.SetField | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, windowObject, new object[] { mainWindowHandle });
                var owner = windowObject.Owner;

                // Override to provide some missing management when this window is closed
                IsVisibleChanged += OnVisibilityChanged;
            }
        }
        private void ConnectionComboOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A Plugin pick is treated as a command: it creates a preset, then selection is reset
            // to -1 so picking the same plugin again still raises SelectionChanged.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is Plugin)
            {
                (e.AddedItems[0] as Plugin).CreateNewPreset();
                ConnectionCombo.SelectedIndex = -1;
            }
        }

        private ConnectionConfigurationWindow configurationWindow;
        private void OnConnectionConfigurationRequested(StreamConnectionPreset preset)
        {
            // Only one connection window is kept. While one is visible, further requests are
            // ignored, including requests for a different preset. A hidden or closed window is
            // replaced by a new one bound to the requested preset.
            if (configurationWindow == null || (configurationWindow != null && !configurationWindow.IsVisible))
            {
                configurationWindow = new ConnectionConfigurationWindow()
                {
                    DataContext = preset
                };
                // Owner is set before the window is shown, so the child stays above this window.
                configurationWindow.Owner = this;
                DisplayUtilities.OpenWindowOnPrimaryMonitor(configurationWindow, this);
            }
        }

        private void OnMainConfigurationButtonClicked(object sender, RoutedEventArgs e)
        {
            DisplayConfiguration(ref _MainStreamController);
        }

        private void OnAuxConfigurationButtonClicked(object sender, RoutedEventArgs e)
        {
            DisplayConfiguration(ref _AuxStreamController);
        }

        private void OnSourceSetupClicked(object sender, RoutedEventArgs e)
        {
            // Without subscribers the click does nothing.
            if (RequestStreamSourceSetup != null)
                RequestStreamSourceSetup(this, EventArgs.Empty);
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OpenWebBrowserClicked(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://vendor.example");
        }

        private void DisplayConfiguration(ref StreamController currentController)
        {
            // Without a controller or a selected profile there is nothing to edit, so no dialog
            // opens.
            if (currentController == null || currentController.SelectedProfile == null)
                return;

            var controller = VideoFormatController.CreateController();

            // Setup the format object
            //
            var audioBitrates = controller.CurrentFormat.AudioBitrateCollection;
            var framerates = controller.CurrentFormat.SessionFramerates;

            var defaultFramerate = VideoFramerateCollection.NTSC;
            var defaultResolution = VideoResolutionCollection.HD;
            var defaultAudioBitrate = AudioBitrates._160;
            var defaultVideoBitrate = VideoBitrates._2160;
            var selectedProfile = currentController.SelectedProfile;

            // For a non-Custom profile the new format is seeded from the profile. A Custom profile
            // leaves the format as CreateController built it. Notifications are suppressed while
            // the fields are set one by one and re-enabled afterwards.
            if (selectedProfile.BroadcastFormat != BroadcastFormat.Custom)
            {
                controller.CurrentFormat.IgnoreNotificationChanges = true;
                controller.CurrentFormat.IsInterlaced = !selectedProfile.IsProgressive;
                // The enum conversions here and on write-back map BroadcastFormat and
                // BroadcastFormatType by underlying numeric value.
                controller.CurrentFormat.BroadcastFormat = (BroadcastFormatType)selectedProfile.BroadcastFormat;
                // The audio bitrate is matched by Value. If no entry matches, the 160 default is
                // used, so the dialog never starts with a null selection.
                controller.CurrentFormat.SelectedAudioBitrate = audioBitrates.Where(item => item.Value == selectedProfile.AudioBitrate).FirstOrDefault() ?? defaultAudioBitrate;
                // A framerate matches only when both numerator and denominator are equal to the
                // profile's; otherwise the NTSC default is selected.
                controller.CurrentFormat.Framerate = framerates.Where(item => item.Numerator == selectedProfile.Framerate.Numerator && item.Denominator == selectedProfile.Framerate.Denominator).FirstOrDefault() ?? defaultFramerate;
                controller.CurrentFormat.XRes = controller.CurrentFormat.XRes = selectedProfile.Framesize.FrameWidth;
                controller.CurrentFormat.YRes = controller.CurrentFormat.YRes = selectedProfile.Framesize.FrameHeight;
                controller.CurrentFormat.VideoBitrate = selectedProfile.VideoBitrate;
                controller.CurrentFormat.SelectedProfile = currentController.SelectedProfile.Profile;
                controller.CurrentFormat.IgnoreNotificationChanges = false;
            }

            // Open format dialog
            //
            controller.CompareAndUpdate();
            controller.IgnoreNotifications = false;

            // The dialog result is read only when OpenDialog returns a VideoFormatDialog.
            var configDialog = DialogModel.OpenDialog(new VideoFormatDialog() { Controller = controller }, this) as VideoFormatDialog;
            if (configDialog != null)
            {
                // Only an explicit true result writes back. Cancel or a null result leaves the
                // profile untouched.
                if (configDialog.DialogResult == true)
                {
                    currentController.SelectedProfile.AudioBitrate = configDialog.Controller.CurrentFormat.SelectedAudioBitrate.Value;
                    currentController.SelectedProfile.BroadcastFormat = (BroadcastFormat)configDialog.Controller.CurrentFormat.BroadcastFormat;
                    // New VideoFramerate and Framesize objects are built from the dialog values
                    // rather than keeping references to the format controller's objects.
                    currentController.SelectedProfile.Framerate = new VideoFramerate(configDialog.Controller.CurrentFormat.Framerate.Numerator, configDialog.Controller.CurrentFormat.Framerate.Denominator);
                    currentController.SelectedProfile.Framesize = new Framesize()
                                                                    {
                                                                        FrameWidth = configDialog.Controller.CurrentFormat.XRes,
                                                                        FrameHeight = configDialog.Controller.CurrentFormat.YRes
                                                                    };
                    currentController.SelectedProfile.IsProgressive = !configDialog.Controller.CurrentFormat.IsInterlaced;
                    currentController.SelectedProfile.VideoBitrate = configDialog.Controller.CurrentFormat.VideoBitrate;
                    currentController.SelectedProfile.Profile = configDialog.Controller.CurrentFormat.SelectedProfile;
                    // Changes are applied only after every profile field has been updated, so
                    // ApplyStreamingProfileChanges sees the complete new profile.
                    StreamingConfiguration.ApplyStreamingProfileChanges(currentController.SelectedProfile);
                }
            }
        }

        private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Escape collapses this window instead of closing it, and this is where the child
            // connection window is closed in that case. Hidden is not handled here.
            if (Visibility == Visibility.Collapsed)
            {
                // If the connection config window is open, close it
                if (configurationWindow != null && configurationWindow.IsVisible)
                    configurationWindow.Close();
            }
        }
        #endregion

        #region - Private -
        // -----------------------------------------------------------------------
        // Private Members

        // [Key:Esc] support ----------------------------------
        void OnProcessInput(object sender, ProcessInputEventArgs args)
        {
            // Escape presses within 50 ms of the previous one are ignored. Example: previous at
            // 1000 and next at 1030 gives 30, not above 50, so nothing is hidden, but
            // lastCloseTime still moves to 1030.
            const int Threashhold = 50;
            try
            {
                // Input already handled by another element is skipped, so an Escape consumed
                // elsewhere does not also hide this window.
                if (args != null && args.StagingItem != null && args.StagingItem.Input != null && !args.StagingItem.Input.Handled && args.StagingItem.Input is KeyEventArgs)
                {
                    var keyArgs = args.StagingItem.Input as KeyEventArgs;
                    if (keyArgs != null && keyArgs.Key == Key.Escape)
                    {
                        // The hook is global, so Escape presses while this window is hidden are
                        // ignored and do not update lastCloseTime.
                        if (IsVisible)
                        {
                            // Make sure an 'embedded' window isn't open
                            if (StreamingConfiguration.IsSubWindowOpen)
                                return;

                            var lastReport = keyArgs.Timestamp - lastCloseTime;
                            if (lastReport > Threashhold)
                            {
                                // One Escape hides one level: the child connection window if it is
                                // visible, otherwise this window.
                                if (configurationWindow != null && configurationWindow.IsVisible)
                                {
                                    // The child is collapsed, not closed, which is enough for
                                    // OnConnectionConfigurationRequested to replace it on the next
                                    // request.
                                    configurationWindow.Visibility = Visibility.Collapsed;
                                    var oldFocus = Keyboard.FocusedElement;
                                    if (oldFocus != null &&  oldFocus != null)
                                    {
                                        // The focused element is made non-focusable while focus
                                        // moves to this window, then restored so it can take focus
                                        // again later.
                                        oldFocus.Focusable = false;
                                        Keyboard.Focus(this);
                                        oldFocus.Focusable = true;
                                    }
                                    else
                                    {
                                        Keyboard.Focus(this);
                                    }
                                }
                                else
                                {
                                    Visibility = Visibility.Collapsed;
                                }
                            }
                            // Recorded for every Escape that reaches this point, whether or not
                            // anything was hidden, so a rapid burst is handled once.
                            lastCloseTime = keyArgs.Timestamp;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
    #endregion
}
