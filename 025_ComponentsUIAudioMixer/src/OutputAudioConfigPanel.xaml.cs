/*
 * Drives a panel that configures one output audio stream. The stream, held in a dependency
 * property, becomes the layout root's data context, and each change to it re-evaluates whether the
 * external-output controls show. Checkbox handlers tick the compressor and EQ enable boxes, and
 * two combo-box handlers turn the user's choice of external destination or format into a shortcut
 * macro named from the lowercased stream Id. A close button raises RequestClose for the host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Ext;
using Components.UI.Shortcuts;

namespace Components.UI.AudioMixer
{
    public partial class OutputAudioConfigPanel : UserControl
    {
        /// <summary>
        /// Raised from the close button; the sender passed on is the clicked element, not this
        /// panel.
        /// </summary>
        public event EventHandler RequestClose;

        //----------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //----------------------------------------------------------------------------
        public OutputAudioConfigPanel()
        {
            InitializeComponent();

            // Uses whatever AudioStream holds at this point, null by default; OnAudioStreamChanged
            // replaces the context once a stream is assigned.
            LayoutRoot.DataContext = AudioStream;

            // show/hide this panel based on external io configuration
            if (FrameWork.Versions.CLR.Access.Setting("/features/audio_outputs_out_to_ext").Equals("true"))
            {
                // Only the feature flag is checked here; the per-stream rule in
                // OnAudioStreamChanged refines this once a stream is set.
                ExtOutputContainer.Visibility = Visibility.Visible;
            }
        }

        public static readonly DependencyProperty AudioMixerProperty = DependencyProperty.Register("AudioMixer", typeof(AudioMixer4), typeof(OutputAudioConfigPanel), new PropertyMetadata(null, OnAudioMixerChanged));
        public AudioMixer4 AudioMixer
        {
            get { return (AudioMixer4)GetValue(AudioMixerProperty); }
            set { SetValue(AudioMixerProperty, value); }
        }
        public static readonly DependencyProperty AudioStreamProperty = DependencyProperty.Register("AudioStream", typeof(OutputStream), typeof(OutputAudioConfigPanel), new PropertyMetadata(null, OnAudioStreamChanged));
        public OutputStream AudioStream
        {
            get { return (OutputStream)GetValue(AudioStreamProperty); }
            set { SetValue(AudioStreamProperty, value); }
        }
        //ext_source_io
        public static readonly DependencyProperty OutputSourceControllerProperty = DependencyProperty.Register("OutputSourceController", typeof(ExternalOutputSourceController), typeof(OutputAudioConfigPanel), new UIPropertyMetadata(null));
        public ExternalOutputSourceController OutputSourceController
        {
            get { return (ExternalOutputSourceController)GetValue(OutputSourceControllerProperty); }
            set { SetValue(OutputSourceControllerProperty, value); }
        }

        public static void OnAudioStreamChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            OutputAudioConfigPanel panel = sender as OutputAudioConfigPanel;
            if (panel == null) return;

            bool externalIoEnabled = FrameWork.Versions.CLR.Access.Setting("/features/audio_outputs_out_to_ext").Equals("true");
            bool showForAllOutputs = FrameWork.Versions.CLR.Access.Setting("/features/audio_outputs_out_to_ext_all_outputs").Equals("true");
            // Visible only with the feature on, a stream present, and either the all-outputs flag
            // or an Id of master or aux1 in any letter case; e.g. Id "AUX1" with the all-outputs
            // flag off still shows it, while "aux2" hides it.
            bool showForThisOutput = externalIoEnabled && panel.AudioStream != null && (showForAllOutputs || string.Equals(panel.AudioStream.Id, "master", StringComparison.OrdinalIgnoreCase) || string.Equals(panel.AudioStream.Id, "aux1", StringComparison.OrdinalIgnoreCase));
            panel.ExtOutputContainer.Visibility = showForThisOutput ? Visibility.Visible : Visibility.Collapsed;

            // Rebinding after the visibility check moves every binding in the panel to the new
            // stream; a null new value clears them.
            panel.LayoutRoot.DataContext = args.NewValue;
        }

        public static void OnAudioMixerChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
        }

        private void OnCompDeltaChanged(object sender, EventArgs e)
        {
            // Ticks the box only; nothing here ever clears it.
            CompressorEnabledCheckbox.IsChecked = true;
        }

        private void OnEqDeltaChanged(object sender, EventArgs e)
        {
            EqEnabledCheckbox.IsChecked = true;
        }

        private void OnNoiseGateDeltaChanged(object sender, EventArgs e)
        {
        }

        private void OnThresholdChanged(object sender, EventArgs e)
        {
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            // With no subscribers the click does nothing.
            if (RequestClose != null)
            {
                RequestClose(sender, EventArgs.Empty);
            }
        }

        private void OnAudioRoutingSourceChangedByUser(object sender, EventArgs e)
        {
            // source
            var comboBox = sender as ComboBox;
            if (comboBox == null || null == comboBox.SelectedItem)
            {
                return;
            }

            // Any selection that is not an ExternalInputModel is sent with the port name "None".
            var portName = "None";
            var exInput = comboBox.SelectedItem as ExternalInputModel;
            if (null != exInput)
            {
                portName = exInput.Name;
            }

            // Requires OutputSourceController and AudioStream to be set; the raw selected item is
            // stored whatever its type.
            OutputSourceController.CurrentExternalSource = comboBox.SelectedItem;
            var streamName = AudioStream.Id.ToLower();
            // For a stream Id "Master" the macro is "master_audio_destination", with
            // destination_name as its parameter.
            var macro = string.Format("{0}{1}", streamName, "_audio_destination");
            var passedValues = new ShortcutEventArgs();
            passedValues.SetValue("destination_name", portName);

            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(macro, passedValues);

        }

        private void OnAudioRoutingFormatChangedByUser(object sender, EventArgs e)
        {
            // format
            var comboBox = sender as ComboBox;
            if (comboBox == null || null == comboBox.SelectedItem)
            {
                return;
            }

            var formatModel = comboBox.SelectedItem as ExternalSourceModel;
            // Unlike the source handler, a selection of any other type sends nothing.
            if (null == formatModel)
            {
                return;
            }

            var streamName = AudioStream.Id.ToLower();
            // Id "Aux1" gives the macro "aux1_audio_format", with the format model's Name passed
            // as format_name; AudioStream must be set.
            var macro = string.Format("{0}{1}", streamName, "_audio_format");
            var passedValues = new ShortcutEventArgs();
            passedValues.SetValue("format_name", formatModel.Name);
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(macro, passedValues);

        }
    } // end OutputAudioConfigPanel
}
