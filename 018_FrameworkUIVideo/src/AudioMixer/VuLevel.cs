/*
 * View model for one meter entry: a bindable collection of float levels exposed under the binding
 * name "LevelList".
 */
using static FrameWork.Data.AudioMixer.vu_meters;
using Google.ProtocolBuffers;

namespace Framework.UI.Video.AudioMixer
{
    public class VuLevel : ViewModel
    {
        private ThreadSafeObservableCollection<float> _Level;

        public VuLevel(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {
        }

        [VmBinding("LevelList")]        
        public ThreadSafeObservableCollection<float> Level
        {
            get { return _Level; }
            set
            {
                // This is a reference check, so reassigning the same collection instance raises no
                // notice.
                if (value == _Level)
                {
                    return;
                }
                _Level = value;
                NotifyPropertyChanged("Level");
            }
        }
    }
}
