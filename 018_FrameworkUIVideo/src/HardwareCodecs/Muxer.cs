/*
 * Exposes the container format of a muxer settings builder as a bindable Format property. Setting
 * it to its current value does nothing; any other value raises a Format notification.
 */
using static FrameWork.Data.HardwareCodecs.muxer.Types;

namespace Framework.UI.Video.HardwareCodecs
{
    public class Muxer : ViewModel<settings.Builder>
    {
        private settings.Types.e_container_format _containerFormat;

        public Muxer(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        [VmBinding]
        public settings.Types.e_container_format Format
        {
            get { return _containerFormat; }
            set
            {
                if (_containerFormat == value) return;
                _containerFormat = value;
                NotifyPropertyChanged("Format");
            }
        }
    }
}
