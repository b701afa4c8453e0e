/*
 * Bindable view models for external inputs and outputs. Input holds a name, a manufacturer, a list
 * of format names, an availability flag and the selected format number. VideoInput, AudioInput,
 * VideoOutput and AudioOutput extend it with routing lists, tally flags, gain values and clock
 * flags. GenlockInput stands on its own, and InputSettings and OutputSettings are root models
 * holding collections of these objects. Every setter returns early when the value is unchanged, so
 * NotifyPropertyChanged fires only on a real change. Changing FormatNo also raises
 * FormatNoChanged.
 */
using FrameWork.Data.Ext.Input;
using System;
using System.Linq;
namespace Framework.UI.Video.External
{
    public class Input : ViewModel
    {
        /// <summary>
        /// Backing delegate for the FormatNoChanged event; the custom accessors below decide what
        /// gets added to it.
        /// </summary>
        private EventHandler _FormatNoChanged;

        public Input(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        public event EventHandler FormatNoChanged
        {
            add
            {
                // A handler already in the invocation list is not added again, so subscribing the
                // same handler twice still gives one call per change. The null test is needed
                // because GetInvocationList cannot be called when there are no subscribers.
                // Delegate equality compares target and method, so a second lambda with the same
                // body counts as a different handler.
                if (_FormatNoChanged == null || !_FormatNoChanged.GetInvocationList().Contains(value))
                    _FormatNoChanged += value;
            }
            remove
            {
                // Removal has no check; removing a handler that was never added leaves the
                // delegate unchanged.
                _FormatNoChanged -= value;
            }
        }

        private string _Name;
        /// <summary>
        /// The second argument of Fc4Default is the custom default for this property, here an empty
        /// string.
        /// </summary>
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
        public string Name
        {
            get { return _Name; }
            set
            {
                // String == compares by value, but null and "" are different, so setting "" over a
                // null name still notifies.
                if (_Name == value) return;
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        private string _Manufacturer;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
        public string Manufacturer
        {
            get { return _Manufacturer; }
            set
            {
                if (_Manufacturer == value) return;
                _Manufacturer = value;
                NotifyPropertyChanged("Manufacturer");
            }
        }

        /// <summary>
        /// Unlike the scalar properties, this list carries no Fc4Default. Replacing it with a
        /// different collection notifies; adding items to the same collection does not pass through
        /// this setter.
        /// </summary>
        private ThreadSafeObservableCollection<string> _FormatNamesList;
        [VmBinding]
        public ThreadSafeObservableCollection<string> FormatNamesList
        {
            get { return _FormatNamesList; }
            set
            {
                if (_FormatNamesList == value) return;
                _FormatNamesList = value;
                NotifyPropertyChanged("FormatNamesList");
            }
        }

        private bool _Available;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Available
        {
            get { return _Available; }
            set
            {
                if (_Available == value) return;
                _Available = value;
                NotifyPropertyChanged("Available");
            }
        }

        private int _FormatNo;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
        public int FormatNo
        {
            get { return _FormatNo; }
            set
            {
                // An equal number returns here, so neither the notification nor FormatNoChanged
                // fires when the same format is selected again.
                if (_FormatNo == value) return;
                _FormatNo = value;
                // The field is updated and bindings notified before the event is raised, so
                // FormatNoChanged handlers already read the new FormatNo.
                NotifyPropertyChanged("FormatNo");
                // The delegate is null when nobody has subscribed, or after every handler has been
                // removed.
                if (_FormatNoChanged != null)
                {
                    _FormatNoChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Adds routing and tally state to the shared Input fields; FormatNoChanged is inherited
    /// unchanged.
    /// </summary>
    public class VideoInput : Input
    {
        public VideoInput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        private ThreadSafeObservableCollection<string> _Fc3DestinationList;
        [VmBinding]
        public ThreadSafeObservableCollection<string> Fc3DestinationList
        {
            get { return _Fc3DestinationList; }
            set
            {
                if (_Fc3DestinationList == value) return;
                _Fc3DestinationList = value;
                NotifyPropertyChanged("Fc3DestinationList");
            }
        }

        private ThreadSafeObservableCollection<int> _SwitcherRowsList;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -1)]
        public ThreadSafeObservableCollection<int> SwitcherRowsList
        {
            get { return _SwitcherRowsList; }
            set
            {
                if (_SwitcherRowsList == value) return;
                _SwitcherRowsList = value;
                NotifyPropertyChanged("SwitcherRowsList");
            }
        }

        /// <summary>
        /// TallyProgram and TallyPreview are independent flags, and both can be true at once.
        /// </summary>
        private bool _TallyProgram;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool TallyProgram
        {
            get { return _TallyProgram; }
            set
            {
                if (_TallyProgram == value) return;
                _TallyProgram = value;
                NotifyPropertyChanged("TallyProgram");
            }
        }

        private bool _TallyPreview;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool TallyPreview
        {
            get { return _TallyPreview; }
            set
            {
                if (_TallyPreview == value) return;
                _TallyPreview = value;
                NotifyPropertyChanged("TallyPreview");
            }
        }
    }

    public class AudioInput : Input
    {
        public AudioInput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// This declares its own field and notification, separate from VideoInput's property of the
        /// same name.
        /// </summary>
        private ThreadSafeObservableCollection<string> _Fc3DestinationList;
        [VmBinding]
        public ThreadSafeObservableCollection<string> Fc3DestinationList
        {
            get { return _Fc3DestinationList; }
            set
            {
                if (_Fc3DestinationList == value) return;
                _Fc3DestinationList = value;
                NotifyPropertyChanged("Fc3DestinationList");
            }
        }

        private float _AudioGainDb;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0f)]
        public float AudioGainDb
        {
            get { return _AudioGainDb; }
            set
            {
                // Float == is exact, so 0.1f and a value differing in the last bit both count as
                // changes. NaN never equals itself, so assigning NaN notifies on every set.
                if (_AudioGainDb == value) return;
                _AudioGainDb = value;
                NotifyPropertyChanged("AudioGainDb");
            }
        }

	    /// <summary>
	    /// Per-channel gains stored alongside AudioGainDb; none of these setters updates the
	    /// others.
	    /// </summary>
	    private float _AudioGainDbLeft;
	    [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0f)]
	    public float AudioGainDbLeft
	    {
		    get { return _AudioGainDbLeft; }
		    set
		    {
			    if (_AudioGainDbLeft == value) return;
			    _AudioGainDbLeft = value;
			    NotifyPropertyChanged("AudioGainDbLeft");
		    }
	    }

	    private float _AudioGainDbRight;
	    [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0f)]
	    public float AudioGainDbRight
	    {
		    get { return _AudioGainDbRight; }
		    set
		    {
			    if (_AudioGainDbRight == value) return;
			    _AudioGainDbRight = value;
			    NotifyPropertyChanged("AudioGainDbRight");
		    }
	    }

	    public System.Windows.Input.ICommand RestoreGainDefaultsCommand
	    {
		    // Each read builds a new DelegateCommand, so two reads return two distinct command
		    // objects.
		    get { return new DelegateCommand(RestoreGainDefaults); }
	    }

	    /// <summary>
	    /// Only the left and right gains are restored, by property name; AudioGainDb keeps its
	    /// current value.
	    /// </summary>
	    public void RestoreGainDefaults()
	    {
		    RestoreDefault("AudioGainDbLeft", false);
		    RestoreDefault("AudioGainDbRight", false);
	    }
	}

    /// <summary>
    /// Inherits Name, Manufacturer, FormatNamesList, Available and FormatNo, including the
    /// FormatNoChanged event, from Input.
    /// </summary>
    public class VideoOutput : Input
    {
        public VideoOutput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

	    /// <summary>
	    /// A single destination string, where the input types hold a list of them.
	    /// </summary>
	    private string _Fc3Destination;
	    [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
	    public string Fc3Destination
	    {
		    get { return _Fc3Destination; }
		    set
		    {
			    if (_Fc3Destination == value) return;
			    _Fc3Destination = value;
			    NotifyPropertyChanged("Fc3Destination");
		    }
	    }

	    private bool _Clocked;
	    [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
	    public bool Clocked
	    {
		    get { return _Clocked; }
		    set
		    {
			    if (_Clocked == value) return;
			    _Clocked = value;
			    NotifyPropertyChanged("Clocked");
		    }
	    }
    }

    public class AudioOutput : Input
    {
        public AudioOutput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        private string _Fc3Destination;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, "")]
        public string Fc3Destination
        {
            get { return _Fc3Destination; }
            set
            {
                if (_Fc3Destination == value) return;
                _Fc3Destination = value;
                NotifyPropertyChanged("Fc3Destination");
            }
        }

        private float _AudioGainDb;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0f)]
        public float AudioGainDb
        {
            get { return _AudioGainDb; }
            set
            {
                if (_AudioGainDb == value) return;
                _AudioGainDb = value;
                NotifyPropertyChanged("AudioGainDb");
            }
        }

        private bool _Clocked;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Clocked
        {
            get { return _Clocked; }
            set
            {
                if (_Clocked == value) return;
                _Clocked = value;
                NotifyPropertyChanged("Clocked");
            }
        }
    }

    /// <summary>
    /// Derives from ViewModel directly, so it has none of Input's fields or the FormatNoChanged
    /// event.
    /// </summary>
    public class GenlockInput : ViewModel
    {
        public GenlockInput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        private bool _GenlockEnabled;
        [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool GenlockEnabled
        {
            get { return _GenlockEnabled; }
            set
            {
                if (_GenlockEnabled == value) return;
                _GenlockEnabled = value;
                NotifyPropertyChanged("GenlockEnabled");
            }
        }

	    /// <summary>
	    /// The default is given as 0UL so that its type matches the ulong property.
	    /// </summary>
	    private ulong _GenlockOffset;
	    [VmBinding, Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0UL)]
	    public ulong GenlockOffset
	    {
		    get { return _GenlockOffset; }
		    set
		    {
			    if (_GenlockOffset == value) return;
			    _GenlockOffset = value;
			    NotifyPropertyChanged("GenlockOffset");
		    }
	    }
    }

    /// <summary>
    /// Root model whose builder type argument comes from the input data namespace; fcName is passed
    /// straight to the base constructor.
    /// </summary>
    public class InputSettings : RootViewModel<FrameWork.Data.Ext.Input.input_settings.Builder>
    {
        public InputSettings(string fcName) : base(fcName)
        {
        }

        private ThreadSafeObservableCollection<VideoInput> _VideoInputs;
        /// <summary>
        /// The name given to VmBinding, "VideoInputsList", differs from the property name, while
        /// NotifyPropertyChanged still uses "VideoInputs".
        /// </summary>
        [VmBinding("VideoInputsList")]
        public ThreadSafeObservableCollection<VideoInput> VideoInputs
        {
            get { return _VideoInputs; }
            set
            {
                if (_VideoInputs == value) return;
                _VideoInputs = value;
                NotifyPropertyChanged("VideoInputs");
            }
        }

        private ThreadSafeObservableCollection<AudioInput> _AudioInputs;
        [VmBinding("AudioInputsList")]
        public ThreadSafeObservableCollection<AudioInput> AudioInputs
        {
            get { return _AudioInputs; }
            set
            {
                if (_AudioInputs == value) return;
                _AudioInputs = value;
                NotifyPropertyChanged("AudioInputs");
            }
        }
    }

    /// <summary>
    /// The builder type argument comes from the Output namespace, although its type name is
    /// input_settings.
    /// </summary>
    public class OutputSettings : RootViewModel<FrameWork.Data.Ext.Output.input_settings.Builder>
    {
        public OutputSettings(string fcName) : base(fcName)
        {
        }

        private ThreadSafeObservableCollection<VideoOutput> _VideoOutputs;
        [VmBinding("VideoOutputsList")]
        public ThreadSafeObservableCollection<VideoOutput> VideoOutputs
        {
            get { return _VideoOutputs; }
            set
            {
                if (_VideoOutputs == value) return;
                _VideoOutputs = value;
                NotifyPropertyChanged("VideoOutputs");
            }
        }

        private ThreadSafeObservableCollection<AudioOutput> _AudioOutputs;
        [VmBinding("AudioOutputsList")]
        public ThreadSafeObservableCollection<AudioOutput> AudioOutputs
        {
            get { return _AudioOutputs; }
            set
            {
                if (_AudioOutputs == value) return;
                _AudioOutputs = value;
                NotifyPropertyChanged("AudioOutputs");
            }
        }

        /// <summary>
        /// Holds one GenlockInput object rather than a collection; the bound name and property name
        /// are the same here.
        /// </summary>
        private GenlockInput _GenlockType;
        [VmBinding("GenlockType")]
        public GenlockInput GenlockType
        {
            get { return _GenlockType; }
            set
            {
                if (_GenlockType == value) return;
                _GenlockType = value;
                NotifyPropertyChanged("GenlockType");
            }
        }
    }
}
