/*
 * Root view model for network output configuration, holding the observable collection of outputs
 * bound as OutputsList; each Output uses its index in this collection to keep its id unique.
 */
using Framework.UI;
using System.Collections.ObjectModel;

namespace Framework.UI.Video.Network.Output
{
	public class Configuration : RootViewModel<FrameWork.Data.Network.Output.configuration.Builder>
	{
	    public Configuration(string fcName) : base(fcName) { }
		private ObservableCollection<Output> _Outputs;
		[VmBinding("OutputsList")]
        public ObservableCollection<Output> Outputs
		{
			get { return _Outputs; }
			set
			{
				if (value == _Outputs) return;
				_Outputs = value;
				NotifyPropertyChanged("Outputs");
			}
		}
	}

}
