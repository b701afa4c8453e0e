/*
 * Input configuration view model that adds three bindable WPF dependency properties to its base: a
 * preview window model, an input volume controller and a physical input. Reset clears the title
 * and sets the preview model, the physical input and the inherited procamp, auto color and VU
 * level values to null.
 */
using Components.UI.Ext;
using Framework.UI.Video;
using Framework.UI.Video.AutoColor;
using Framework.UI.Video.AudioMixer;
using System.Windows;

namespace Modules2.Replay.WPF {
    public class InputConfigViewModel : ExtInputConfigViewModel {

        public PreviewWindowModel PreviewWindowModel {
            get { return (PreviewWindowModel)GetValue(PreviewWindowModelProperty); }
            set { SetValue(PreviewWindowModelProperty, value); }
        }

        public AudioMixerVolumeController InputVolumeController {
            get { return (AudioMixerVolumeController)GetValue(InputVolumeControllerProperty); }
            set { SetValue(InputVolumeControllerProperty, value); }
        }

        public PhysicalInput PhysicalInput {
            get { return (PhysicalInput)GetValue(PhysicalInputProperty); }
            set { SetValue(PhysicalInputProperty, value); }
        }

        /// <summary>
        /// The title becomes an empty string rather than null; InputVolumeController keeps whatever
        /// value it had.
        /// </summary>
        public override void Reset() {
            Title = string.Empty;
            PreviewWindowModel = null;
            Procamp = null;
            AutoColor = null;
            VULevel = null;
            PhysicalInput = null;
        }
        /// <summary>
        /// Each of the three registrations has a null default, so these properties read as null
        /// until something assigns or binds them.
        /// </summary>
        public static readonly DependencyProperty PreviewWindowModelProperty =
            DependencyProperty.Register("PreviewWindowModel", typeof(PreviewWindowModel), typeof(InputConfigViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty InputVolumeControllerProperty =
            DependencyProperty.Register("InputVolumeController", typeof(AudioMixerVolumeController), typeof(InputConfigViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty PhysicalInputProperty =
            DependencyProperty.Register("PhysicalInput", typeof(PhysicalInput), typeof(InputConfigViewModel), new UIPropertyMetadata(null));
    }
}
