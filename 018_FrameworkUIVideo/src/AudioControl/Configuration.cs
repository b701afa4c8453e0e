/*
 * Root view model for the audio-control configuration, built on the generated configuration
 * Builder, that exposes a single bindable collection of InputStream view models.
 */
using Framework.UI.IdControl;
using Framework.UI.Switcher;
using static FrameWork.Data.AudioControl.configuration;
using Google.ProtocolBuffers;

namespace Framework.UI.Video.AudioControl
{
    public class Configuration : RootViewModel<FrameWork.Data.AudioControl.configuration.Builder>
    {
        private ThreadSafeObservableCollection<InputStream> _Input;

        public Configuration(string fcName) : base(fcName)
        {
        }

        [VmBinding("InputList")]
        public ThreadSafeObservableCollection<InputStream> Input
        {
            get { return _Input; }
            set
            {
                // This is a reference comparison, so assigning the same collection instance again
                // raises no change notice.
                if (value == _Input)
                {
                    return;
                }
                _Input = value;
                NotifyPropertyChanged("Input");
            }
        }
    }
}
