/*
 * Root view model for the mixer configuration. It holds the active preset, the default preset, the
 * preset list and the selected VU label index, each exposed for binding. Each setter raises a
 * notification only when the value changes. The constructors pass a single VmStateData<Builder>
 * state to the base class, named either by the caller or by DEFAULT_FC4NAME.
 */
using System.Collections.ObjectModel;
using static FrameWork.Data.AudioMixer.ui_configuration;
using Framework.UI;
using Framework.UI.Video;

namespace Components.UI.AudioMixer
{
    public class AudioMixerConfiguration : RootViewModel
    {
        private const string DEFAULT_FC4NAME = "Components.UI.Audiomixer4";


        private Preset _ActivePreset;
        private Preset _DefaultPreset;
        private int _SelectedVuLabelIndex;
        private ObservableCollection<Preset> _Presets;

        /// <summary>
        /// The given name becomes the only VmStateData&lt;Builder&gt; entry handed to the base
        /// constructor; the parameterless overload uses DEFAULT_FC4NAME instead.
        /// </summary>
        public AudioMixerConfiguration(string fcName)
            : base(new IVmStateData[] { new VmStateData<Builder>(fcName) })
        {
        }


        public AudioMixerConfiguration()
            : base(new IVmStateData[] { new VmStateData<Builder>(DEFAULT_FC4NAME) })
        {
        }

        public override void Init()
        {
            base.Init();
        }


        [VmBinding]
        public Preset ActivePreset
        {
            get
            {
                return _ActivePreset;
            }
            set
            {
                // Compares with == on Preset, so assigning a value equal to the current one is
                // ignored and raises no notification.
                if (value == _ActivePreset)
                {
                    return;
                }

                _ActivePreset = value;
                NotifyPropertyChanged("ActivePreset");
            }
        }

        [VmBinding]
        public Preset DefaultPreset
        {
            get
            {
                return _DefaultPreset;
            }
            set
            {
                if (value == _DefaultPreset)
                {
                    return;
                }

                _DefaultPreset = value;
                NotifyPropertyChanged("DefaultPreset");
            }
        }

        [VmBinding]
        public int SelectedVuLabelIndex
        {
            get { return _SelectedVuLabelIndex; }
            set
            {
                if (value == _SelectedVuLabelIndex)
                {
                    return;
                }

                _SelectedVuLabelIndex = value;
                NotifyPropertyChanged("SelectedVuLabelIndex");
            }
        }

        /// <summary>
        /// Bound under the name "PresetsList" while the notification uses "Presets". Replacing the
        /// collection notifies, but adding or removing items inside it raises nothing from this
        /// class.
        /// </summary>
        [VmBinding("PresetsList")]
        public ObservableCollection<Preset> Presets
        {
            get
            {
                return _Presets;
            }
            set
            {
                if (value == _Presets)
                {
                    return;
                }

                _Presets = value;
                NotifyPropertyChanged("Presets");
            }
        }
    }
}
