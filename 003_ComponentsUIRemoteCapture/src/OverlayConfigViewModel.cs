/*
 * Holds the settings for one overlay input as WPF dependency properties that views can bind to.
 * Most of them only store a controller or a child view model. EnableOverlayAudio alone has a
 * change callback: it silences or unsilences the audio source controller and records the new value
 * as a session attribute keyed by the input number. The audio controller must be assigned before
 * audio is toggled, because a change made while it is null is neither applied nor recorded later.
 */
using System.Windows;
using Components.UI.Config;
using Components.UI.Ext;
using Framework.UI.Video.AudioMixer;

namespace Components.UI.RemoteCapture
{
    public class OverlayConfigViewModel : DependencyObject
    {
        public static readonly DependencyProperty OverlayVideoSourceControllerProperty = DependencyProperty.Register("OverlayVideoSourceController", typeof(ExternalInputSourceController), typeof(OverlayConfigViewModel), new UIPropertyMetadata(null, null));
        public static readonly DependencyProperty OverlayAudioSourceControllerProperty = DependencyProperty.Register("OverlayAudioSourceController", typeof(ExternalInputSourceController), typeof(OverlayConfigViewModel), new UIPropertyMetadata(null, null));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(OverlayConfigViewModel), new UIPropertyMetadata(string.Empty));
        /// <summary>
        /// The registered name "InputNum" differs from the field name. The default of -1 stays
        /// until a value is set, so an unset input number still ends up in the session scope name
        /// as "Overlay_Input-1".
        /// </summary>
        public static readonly DependencyProperty InputNumberProperty = DependencyProperty.Register("InputNum", typeof(int), typeof(OverlayConfigViewModel), new UIPropertyMetadata(-1));
        public static readonly DependencyProperty OverlayAudioGainVMProperty = DependencyProperty.Register("OverlayAudioGainVM", typeof(OverlayAudioGainViewModel), typeof(OverlayConfigViewModel), new UIPropertyMetadata(null, null));
        public static readonly DependencyProperty VULevelProperty = DependencyProperty.Register("VULevel", typeof(VuLevel), typeof(OverlayConfigViewModel), new UIPropertyMetadata(null, null));
        public static readonly DependencyProperty PositioningVMProperty = DependencyProperty.Register("PositioningVM", typeof(DSKPositioningViewModel), typeof(OverlayConfigViewModel), new UIPropertyMetadata(null, null));
        /// <summary>
        /// Defaults to true. The callback fires only when the value changes, so the default never
        /// silences the controller or writes to the session.
        /// </summary>
        public static readonly DependencyProperty EnableOverlayAudioProperty = DependencyProperty.Register("EnableOverlayAudio", typeof(bool), typeof(OverlayConfigViewModel), new UIPropertyMetadata(true, OnEnableOverlayAudioChanged));

        public ExternalInputSourceController OverlayVideoSourceController
        {
            get { return (ExternalInputSourceController)GetValue(OverlayVideoSourceControllerProperty); }
            set { SetValue(OverlayVideoSourceControllerProperty, value); }
        }

        public ExternalInputSourceController OverlayAudioSourceController
        {
            get { return (ExternalInputSourceController)GetValue(OverlayAudioSourceControllerProperty); }
            set { SetValue(OverlayAudioSourceControllerProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public int InputNum
        {
            get { return (int)GetValue(InputNumberProperty); }
            set { SetValue(InputNumberProperty, value); }
        }

        public OverlayAudioGainViewModel OverlayAudioGainVM
        {
            get { return (OverlayAudioGainViewModel)GetValue(OverlayAudioGainVMProperty); }
            set { SetValue(OverlayAudioGainVMProperty, value); }
        }

        public VuLevel VULevel
        {
            get { return (VuLevel)GetValue(VULevelProperty); }
            set { SetValue(VULevelProperty, value); }
        }

        public DSKPositioningViewModel PositioningVM
        {
            get { return (DSKPositioningViewModel)GetValue(PositioningVMProperty); }
            set { SetValue(PositioningVMProperty, value); }
        }

        public bool EnableOverlayAudio
        {
            get { return (bool)GetValue(EnableOverlayAudioProperty); }
            set { SetValue(EnableOverlayAudioProperty, value); }
        }

        /// <summary>
        /// Runs after the new value is stored, so reading obj.EnableOverlayAudio gives the same
        /// value as e.NewValue.
        /// </summary>
        private static void OnEnableOverlayAudioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as OverlayConfigViewModel;

            if (obj != null)
            {
                var controller = obj.OverlayAudioSourceController;

                // Returning here also skips the session write. Assigning the controller afterwards
                // does not reapply the current setting.
                if (controller == null)
                {
                    return;
                }

                // The flag is inverted: enabling audio passes false, so the controller is not
                // forced to silence, and disabling it passes true.
                controller.ForceSetToSilence(!obj.EnableOverlayAudio);

                // Stores the flag as "True" or "False" under a scope built from the input number;
                // for example, InputNum 2 gives "Overlay_Input2".
                SessionHandler.GetSessionHandler().SetAttribute("EnableOverlayAudio", 
                                                                obj.EnableOverlayAudio.ToString(), "Overlay_Input" + obj.InputNum.ToString(),false);

            }
        }
    } 
}
