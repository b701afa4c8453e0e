/*
 * Builds a popup audio mixer panel and restores its VU meter scale from the session before the
 * XAML is loaded. After InitializeComponent, InitVolumeControls asks the controller's AudioMixer
 * for channel numbers and adds one templated slot per channel to AudioContent. It also adds one
 * slot for the effects bus and one for the first playlist's music track. Every slot pairs a header
 * with a VolumeControl, and each VolumeControl is registered with the mixer. Config popups listed
 * in m_ConfigPopups close when the panel closes, and a mouse press leaves open only the one under
 * the pointer. A playlist volume change refreshes the player of each output that plays that
 * playlist in playlist mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Components.UI.Config;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF {
    /// <summary>
    /// Interaction logic for AudioPanel.xaml
    /// </summary>
    public partial class AudioPanel : Popup {
        /// <summary>
        /// Section key for the session handler: the constructor reads ScaleType under it and
        /// OnVuMarkingsComboBoxChanged writes ScaleType back under it.
        /// </summary>
        public static readonly string SessionSerializationName = "AudioPanel";

        /// <summary>
        /// Backs the ScaleType CLR property so XAML can bind to it; it is registered with a dBVU
        /// default in the static constructor.
        /// </summary>
        public static readonly DependencyProperty ScaleTypeProperty;

        private MainWindow m_ParentWindow;
        private MainModel m_MainModel;
        private MainController m_MainController;
        /// <summary>
        /// Popups that follow the panel's lifetime; the constructor adds InputConfigPopup once
        /// InitializeComponent has created it.
        /// </summary>
        private List<Popup> m_ConfigPopups = new List<Popup>();

        public AudioPanel(MainWindow parentWindow)
            : base() {
            App app = Application.Current as App;
            m_ParentWindow = parentWindow;
            m_MainModel = app.Model;
            m_MainController = app.Controller;

            // The stored value is applied before InitializeComponent, so the controls it creates
            // already see the restored scale.
            String strScaleType = SessionHandler.GetSessionHandler().GetAttribute("ScaleType", SessionSerializationName);
            if (!String.IsNullOrEmpty(strScaleType)) {
                try {
                    // Parsing ignores case, so "dbvu" gives VuScaleType.dBVU; an unknown string
                    // throws, the empty catch swallows it and the dBVU default stays.
                    this.ScaleType = (VuScaleType)Enum.Parse(typeof(VuScaleType), strScaleType, true);
                }
                catch {
                }
            }
            
            // Must come before InitVolumeControls and the popup registration, because both use the
            // named elements AudioContent and InputConfigPopup that this call creates.
            InitializeComponent();

            InitVolumeControls();
            m_ConfigPopups.Add(this.InputConfigPopup);
            // A child Popup keeps its own IsOpen state, so every tracked config popup is shut
            // explicitly when the panel closes.
            this.Closed += delegate(Object sender, EventArgs e) {
                foreach (Popup p in m_ConfigPopups) {
                    p.IsOpen = false;
                }
            };
        }

        static AudioPanel() {
            PropertyMetadata scaleTypeMetadata = new PropertyMetadata(VuScaleType.dBVU);
            ScaleTypeProperty = DependencyProperty.Register("ScaleType", typeof(VuScaleType), typeof(AudioPanel), scaleTypeMetadata);
        }

        public MainWindow ParentWindow {
            get {
                return m_ParentWindow;
            }
        }

        public ObservableCollection<PlaylistModel> Playlists {
            get {
                return m_MainModel.Playlists;
            }
        }

        public VuScaleType ScaleType {
            get { return (VuScaleType)this.GetValue(ScaleTypeProperty); }
            set { this.SetValue(ScaleTypeProperty, value); }
        }

        /// <summary>
        /// All four preview overrides run the base handler first and then recheck the config
        /// popups; the preview stage sees the press before the child controls handle it.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnPreviewMouseLeftButtonDown(e);
            DetectMouseLeaveForChildPopup(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e) {
            base.OnPreviewMouseLeftButtonUp(e);
            DetectMouseLeaveForChildPopup(e);
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e) {
            base.OnPreviewMouseRightButtonDown(e);
            DetectMouseLeaveForChildPopup(e);
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e) {
            base.OnPreviewMouseRightButtonUp(e);
            DetectMouseLeaveForChildPopup(e);
        }

        private void DetectMouseLeaveForChildPopup(MouseButtonEventArgs e) {
            m_ConfigPopups.ForEach(delegate(Popup popup) {
                // Each popup's open state becomes whether the pointer is over it, so a press
                // inside a config popup keeps it open and a press anywhere else in the panel
                // closes it.
                popup.IsOpen = popup.IsMouseOver;
            });
        }

        /// <summary>
        /// Slots are appended to AudioContent in call order: inputs, then outputs, then effects,
        /// then the playlist.
        /// </summary>
        private void InitVolumeControls() {
            AudioMixer mixer = m_MainController.GetAudioMixer();

            // The resource strings are format patterns; a missing or empty resource falls back to
            // the built-in pattern. Inputs are numbered from 1, so with "{0}" input 0 is shown as
            // "1".
            string inputControlHeader = this.TryFindResource("txt_InputVolumeControl") as string;
            if (String.IsNullOrEmpty(inputControlHeader)) {
                inputControlHeader = "{0}";
            }
            string outputControlHeader = this.TryFindResource("txt_OutputVolumeControl") as string;
            if (String.IsNullOrEmpty(outputControlHeader)) {
                outputControlHeader = "Out {0}";
            }
            string effectsControlHeader = this.TryFindResource("txt_EffectsVolumeControl") as string;
            if (String.IsNullOrEmpty(effectsControlHeader)) {
                effectsControlHeader = "Effects";
            }

            for (int i = 0; i < m_MainModel.NumInputs; i++) {
                string header = String.Format(inputControlHeader, i + 1);
                int mixerVuNum = mixer.GetMixerInputNum(i);
                this.AddInputVolumeControl(header, i, AudioMixer.MixerVuType.InputVu, mixerVuNum);
            }

            for (int i = 0; i < m_MainModel.NumOutputs; i++) {
                // Output 0 is labelled "A" and any other index "B", so with the default pattern
                // output 0 reads "Out A".
                string header = String.Format(outputControlHeader, i == 0 ? "A" : "B");
                int mixerVuNum = mixer.GetMixerOutputNum(i);
                this.AddAudioMixerVolumeControl(header, true, i, AudioMixer.MixerVuType.OutputVu, mixerVuNum);
            }

            int fxNum = mixer.GetMixerFxNum();
            // The effects bus uses the mixer's fx number both as the controller channel and as the
            // VU number, and it is treated as an input (output=false, InputVu).
            this.AddAudioMixerVolumeControl(effectsControlHeader, false, fxNum, AudioMixer.MixerVuType.InputVu, fxNum);

            this.AddPlaylistVolumeControl();
        }

        private void AddInputVolumeControl(string header, int num, AudioMixer.MixerVuType mixerVuType, int mixerVuNum) {
            IVolumeController model = null;
            if (model == null) {
                return;
            }
            InputConfigData configData = new InputConfigData(header, model, this.InputConfigPopup);

            ContentControl headerControl = new ContentControl();
            headerControl.Content = configData;
            headerControl.ContentTemplate = this.TryFindResource("VolumeControlHeaderWithConfig") as DataTemplate;

            VolumeControl control = this.CreateVolumeControl(model, mixerVuType, mixerVuNum);

            VolumeControlSlotData slotData = new VolumeControlSlotData(headerControl, control);

            ContentControl slot = new ContentControl();
            slot.Content = slotData;
            slot.ContentTemplate = this.TryFindResource("VolumeControlSlotTemplate") as DataTemplate;

            this.AudioContent.Children.Add(slot);
        }

        /// <summary>
        /// The output flag and num pick the mixer channel that AudioMixerVolumeController drives.
        /// The header template has no config button, so the config data carries a null popup.
        /// </summary>
        private void AddAudioMixerVolumeControl(string header, bool output, int num, AudioMixer.MixerVuType mixerVuType, int mixerVuNum) {
            AudioMixer mixer = m_MainController.GetAudioMixer();

            AudioMixerVolumeController controller = new AudioMixerVolumeController(mixer, output, num);
            InputConfigData configData = new InputConfigData(header, controller, null);

            ContentControl headerControl = new ContentControl();
            headerControl.Content = configData;
            headerControl.ContentTemplate = this.TryFindResource("VolumeControlHeaderWithoutConfig") as DataTemplate;

            VolumeControl control = this.CreateVolumeControl(controller, mixerVuType, mixerVuNum);

            VolumeControlSlotData slotData = new VolumeControlSlotData(headerControl, control);

            // The slot template lays out the header and the volume element held in
            // VolumeControlSlotData.
            ContentControl slot = new ContentControl();
            slot.Content = slotData;
            slot.ContentTemplate = this.TryFindResource("VolumeControlSlotTemplate") as DataTemplate;

            this.AudioContent.Children.Add(slot);
        }

        /// <summary>
        /// The music-track slot follows Playlists[0]. The UnknownVuType and -1 arguments hide its
        /// VU meter, and its VolumeChanged event is routed to OnPlaylistVolumeChanged.
        /// </summary>
        private void AddPlaylistVolumeControl() {
            PlaylistVolumeController controller = new PlaylistVolumeController();
            controller.Playlist = this.Playlists[0];
            InputConfigData configData = new InputConfigData(String.Empty, controller, null);
            
            ContentControl headerControl = new ContentControl();
            headerControl.Content = configData;
            headerControl.ContentTemplate = this.TryFindResource("PlaylistVolumeControlHeader") as DataTemplate;

            VolumeControl control = this.CreateVolumeControl(controller, AudioMixer.MixerVuType.UnknownVuType, -1);
            control.VolumeChanged += this.OnPlaylistVolumeChanged;

            VolumeControlSlotData slotData = new VolumeControlSlotData(headerControl, control);

            ContentControl slot = new ContentControl();
            slot.Content = slotData;
            slot.ContentTemplate = this.TryFindResource("MusicTrackVolumeControlSlotTemplate") as DataTemplate;

            this.AudioContent.Children.Add(slot);
        }

        private VolumeControl CreateVolumeControl(IVolumeController controller, AudioMixer.MixerVuType mixerVuType, int mixerVuNum) {
            VolumeControl control = new VolumeControl();
            control.Controller = controller;
            control.MixerVuType = mixerVuType;
            control.MixerVuNum = mixerVuNum;
            // The VU meter is shown only when a real VU type is given; the slider, mute button and
            // text are always visible.
            control.VuMeterVisibility = mixerVuType == AudioMixer.MixerVuType.UnknownVuType ? Visibility.Collapsed : Visibility.Visible;
            control.SliderVisibility = Visibility.Visible;
            control.MuteVisibility = Visibility.Visible;
            control.TextVisibility = Visibility.Visible;

            AudioMixer mixer = m_MainController.GetAudioMixer();
            // Every control is registered here, including the playlist control that has no VU
            // meter.
            mixer.AddVU(control);

            return control;
        }

        private void ToggleConfigButton(ToggleButton button) {
            // Ignores senders that are not toggle buttons, buttons in the indeterminate state
            // (IsChecked null) and buttons whose DataContext is not InputConfigData.
            if (button == null || button.IsChecked == null || button.DataContext == null) {
                return;
            }
            InputConfigData configData = button.DataContext as InputConfigData;
            if (configData == null) {
                return;
            }

            // Disable the old data context.
            configData.ConfigPopup.DataContext = null;

            // When checked, the shared popup is bound to this button and gets this row's config
            // data, so it shows the channel that was clicked; when unchecked, the popup is unbound
            // from the button.
            if (button.IsChecked.Value) {
                UiUtils.BindPopupToToggleButton(button, configData.ConfigPopup);
                if (configData.ConfigPopup != null) {
                    configData.ConfigPopup.DataContext = configData;
                }
            }
            else {
                UiUtils.UnbindPopupToToggleButton(button, configData.ConfigPopup);
            }
        }

        /// <summary>
        /// Works only for controls backed by PlaylistVolumeController; an empty playlist has
        /// nothing to refresh.
        /// </summary>
        private void OnPlaylistVolumeChanged(object sender, RoutedEventArgs e) {
            VolumeControl control = sender as VolumeControl;
            if (control == null) {
                return;
            }
            PlaylistVolumeController plCtlr = control.Controller as PlaylistVolumeController;
            if (plCtlr == null) {
                return;
            }
            PlaylistModel pl = plCtlr.Playlist;
            if (pl.Count == 0) {
                return;
            }

            // Output indices are walked from 0 up to the first null model, so outputs past a
            // missing index are never checked.
            for (Int32 output = 0; m_MainModel.Output(output) != null; output++) {
                OutputModel outputModel = m_MainModel.Output(output);
                // assume the playlist cannot be the same as any of the outputs' playlists, unless the port is in playlist mode
                if (outputModel.ActiveMode == OutputModel.Mode.ePlaylist && (outputModel.Playlist == pl)) {
                    m_MainController.Playa(output).RefreshProject();
                }
            }
        }

        private void OnConfigButtonToggled(object sender, RoutedEventArgs e) {
            this.ToggleConfigButton(sender as ToggleButton);
        }

        private void OnClosePopupClicked(object sender, RoutedEventArgs e) {
            UiUtils.CloseParentPopup<DependencyObject>(sender as DependencyObject);
        }

        private void OnVuMarkingsComboBoxChanged(object sender, SelectionChangedEventArgs e) {
            // Saves the current ScaleType under the key the constructor reads, so the next panel
            // opens with the same scale.
            SessionHandler.GetSessionHandler().SetAttribute("ScaleType", this.ScaleType.ToString(), SessionSerializationName, false);
        }

        /// <summary>
        /// Row data for the header templates: the label, the volume controller, and the config
        /// popup (null for rows without a config button). ToggleConfigButton also sets it as the
        /// popup's DataContext.
        /// </summary>
        private class InputConfigData {
            public InputConfigData(string headerText, IVolumeController controller, Popup configPopup) {
                this.HeaderText = headerText;
                this.Controller = controller;
                this.ConfigPopup = configPopup;
            }

            public string HeaderText { get; set; }
            public IVolumeController Controller { get; set; }
            public Popup ConfigPopup { get; set; }
        }

        /// <summary>
        /// Pairs a header element with its volume element for the slot templates.
        /// </summary>
        private class VolumeControlSlotData {
            public VolumeControlSlotData(FrameworkElement header, FrameworkElement volumeControl) {
                this.Header = header;
                this.Volume = volumeControl;
            }

            public FrameworkElement Header { get; set; }
            public FrameworkElement Volume { get; set; }
        }

        /// <summary>
        /// Adapts the music track of one playlist to IVolumeController. The volume range is fixed
        /// at -60 to 20 with a default of 0, and muting maps inversely onto MusicTrack.IsEnabled.
        /// </summary>
        private class PlaylistVolumeController : ObservableObject, IVolumeController {
            private PlaylistModel m_Playlist;
            
            public Double MinimumVolume {
                get {
                    return -60;
                }
            }

            public Double MaximumVolume {
                get {
                    return 20;
                }
            }

            public Double DefaultVolume {
                get {
                    return 0;
                }
            }

            public Double CurrentVolume {
                get {
                    // With no playlist the volume reads 0, Mute reads true and both setters do
                    // nothing.
                    if (this.m_Playlist == null) {
                        return 0;
                    }
                    return this.m_Playlist.MusicTrack.Volume;
                }
                set {
                    if (this.m_Playlist == null) {
                        return;
                    }
                    this.m_Playlist.MusicTrack.Volume = value;
                }
            }

            public Boolean Mute {
                get {
                    if (this.m_Playlist == null) {
                        return true;
                    }
                    return !this.m_Playlist.MusicTrack.IsEnabled;
                }
                set {
                    if (this.m_Playlist == null) {
                        return;
                    }
                    this.m_Playlist.MusicTrack.IsEnabled = !value;
                }
            }

            public Boolean CanChangeVolume {
                get {
                    // The slider is usable only while the track is enabled: IsEnabled true gives
                    // Mute false, which gives CanChangeVolume true.
                    return !this.Mute;
                }
            }

            public Boolean IsVolumeChanging {
                get {
                    return this.Playlist.IsMusicTrackChanging;
                }
                set {
                    this.Playlist.IsMusicTrackChanging = value;
                }
            }

            public PlaylistModel Playlist {
                get {
                    return this.m_Playlist;
                }
                set {
                    // Assigning the same instance again does nothing, which avoids a duplicate
                    // subscription and redundant notifications.
                    if (this.m_Playlist == value) {
                        return;
                    }

                    // The PropertyChanged subscription moves from the old track to the new one, so
                    // only the current track's changes are relayed.
                    if (this.m_Playlist != null) {
                        this.m_Playlist.MusicTrack.PropertyChanged -= this.OnPlaylistMusicTrackChanged;
                    }

                    this.m_Playlist = value;

                    if (this.m_Playlist != null) {
                        this.m_Playlist.MusicTrack.PropertyChanged += this.OnPlaylistMusicTrackChanged;
                    }

                    // Every property that reads through m_Playlist is re-announced, so bound
                    // controls pick up the new track's values.
                    this.OnPropertyChanged("Playlist");
                    this.OnPropertyChanged("CurrentVolume");
                    this.OnPropertyChanged("Mute");
                    this.OnPropertyChanged("CanChangeVolume");
                }
            }

            private void OnPlaylistMusicTrackChanged(Object sender, PropertyChangedEventArgs e) {
                // Maps track property names to controller names: Volume becomes CurrentVolume, and
                // IsEnabled becomes Mute and CanChangeVolume; other names are ignored.
                switch (e.PropertyName) {
                    case "Volume":
                        this.OnPropertyChanged("CurrentVolume");
                        break;
                    case "IsEnabled":
                        this.OnPropertyChanged("Mute");
                        this.OnPropertyChanged("CanChangeVolume");
                        break;
                }
            }
        }
    }
}
