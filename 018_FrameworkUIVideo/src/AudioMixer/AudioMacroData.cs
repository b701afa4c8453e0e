/*
 * Bindable view model of per-stream macro settings: the event names chosen for on and off, a local
 * and a global enable flag, and a numeric threshold. Each setter stores the value and raises a
 * change notice only when it differs from the current one.
 */
namespace Framework.UI.Video.AudioMixer
{
    public class AudioMacroData : ViewModel
    {
        private string _SelectedOnEvent;
        private string _SelectedOffEvent;
        private bool _IsEnabled;
        private bool _IsEnabledGlobally;
        private double _MacroThreshold;

        public AudioMacroData(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {

        }

        [VmBinding]
        public string SelectedOnEvent
        {
            get { return _SelectedOnEvent; }
            set
            {
                // String == compares contents, so assigning an equal string held in a different
                // instance is still a no-op.
                if (value == _SelectedOnEvent)
                {
                    return;
                }
                _SelectedOnEvent = value;
                NotifyPropertyChanged("SelectedOnEvent");
            }
        }

        [VmBinding]
        public string SelectedOffEvent
        {
            get { return _SelectedOffEvent; }
            set
            {
                if (value == _SelectedOffEvent)
                {
                    return;
                }
                _SelectedOffEvent = value;
                NotifyPropertyChanged("SelectedOffEvent");
            }
        }

        [VmBinding]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Setting the same flag twice notifies once. IsEnabled and IsEnabledGlobally are
                // stored independently, and neither setter reads the other.
                if (value == _IsEnabled)
                {
                    return;
                }
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        [VmBinding]
        public bool IsEnabledGlobally
        {
            get { return _IsEnabledGlobally; }
            set
            {
                if (value == _IsEnabledGlobally)
                {
                    return;
                }
                _IsEnabledGlobally = value;
                NotifyPropertyChanged("IsEnabledGlobally");
            }
        }

        [VmBinding]
        public double MacroThreshold
        {
            get
            {
                return _MacroThreshold;
            }
            set
            {
                // This is an exact double comparison, so 0.5 versus 0.5000001 counts as a change.
                // Because NaN never equals itself, assigning NaN notifies every time.
                if (value == _MacroThreshold)
                {
                    return;
                }
                _MacroThreshold = value;
                NotifyPropertyChanged("MacroThreshold");
            }
        }

    }
}
