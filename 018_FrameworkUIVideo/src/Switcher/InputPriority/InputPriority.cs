/*
 * Mirrors the switcher's input priority data in WPF-bindable view models. InputPriority is the
 * root, built on an input_priority builder whose name is passed in as fc4name, and it holds a
 * collection of Input children bound to the "InputsList" data field. Each Input carries a quality
 * value and a timestamp for both the input and the switcher, plus a display count and a
 * low-bandwidth flag. Every setter ignores a value equal to the current one and raises
 * PropertyChanged only on a real change.
 */
using System.Windows;
using FrameWork.Communication4.CLR;

namespace Framework.UI.Video.Switcher.InputPriority
{
    public class InputPriority : RootViewModel<FrameWork.Data.Switcher.input_priority.Builder>
    {
        public InputPriority(string fc4name)
            : base(fc4name)
        {
        }

        private System.Collections.ObjectModel.ObservableCollection<Input> _Inputs;
        /// <summary>
        /// The data field name "InputsList" differs from the property name, so the binding relies
        /// on the name given in the attribute.
        /// </summary>
        [VmBinding("InputsList")]
        public System.Collections.ObjectModel.ObservableCollection<Input> Inputs
        {
            get { return _Inputs; }
            set
            {
                // This is a reference comparison, so assigning the same collection instance raises
                // no notification, and changes to items inside the collection are reported by the
                // collection itself.
                if (value == _Inputs) return;
                _Inputs = value;
                NotifyPropertyChanged("Inputs");
            }
        }
    }

    public class Input : ViewModel
    {
        public Input(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        private FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality _InputQuality;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality.quality_standard)]
        public FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality InputQuality
        {
            get { return _InputQuality; }
            set
            {
                if (value == _InputQuality) return;
                _InputQuality = value;
                NotifyPropertyChanged("InputQuality");
            }
        }

        private long _InputQualityTS;
        /// <summary>
        /// The property is named InputQualityTS but binds to "InputQualityTimestamp", and the
        /// notification must use the property name for WPF bindings to update.
        /// </summary>
        [VmBinding("InputQualityTimestamp")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0L)]
        public long InputQualityTS
        {
            get { return _InputQualityTS; }
            set
            {
                if (value == _InputQualityTS) return;
                _InputQualityTS = value;
                NotifyPropertyChanged("InputQualityTS");
            }
        }

        private long _SwitcherQualityTS;
        [VmBinding("SwitcherQualityTimestamp")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0L)]
        public long SwitcherQualityTS
        {
            get { return _SwitcherQualityTS; }
            set
            {
                if (value == _SwitcherQualityTS) return;
                _SwitcherQualityTS = value;
                NotifyPropertyChanged("SwitcherQualityTS");
            }
        }

        private FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality _SwitcherQuality;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality.quality_premium)]
        public FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality SwitcherQuality
        {
            get { return _SwitcherQuality; }
            set
            {
                if (value == _SwitcherQuality) return;
                _SwitcherQuality = value;
                NotifyPropertyChanged("SwitcherQuality");
            }
        }

        private int _DisplayRefCount;
        /// <summary>
        /// Nothing here clamps the count, so a negative value is stored as given.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
        public int DisplayRefCount
        {
            get { return _DisplayRefCount; }
            set
            {
                if (_DisplayRefCount == value)
                    return;

                _DisplayRefCount = value;

                NotifyPropertyChanged("DisplayRefCount");
            }
        }

        private bool _ForceLowBandWidth;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool ForceLowBandwidth
        {
            get { return _ForceLowBandWidth; }
            set
            {
                if (_ForceLowBandWidth == value)
                    return;

                _ForceLowBandWidth = value;

                // The notification string matches the property name ForceLowBandwidth, not the
                // differently cased field name.
                NotifyPropertyChanged("ForceLowBandwidth");
            }
        }
    }
}
