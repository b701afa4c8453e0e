/*
 * Exposes the VFW render output configuration, named by fc4name, as a root view model holding the
 * VideoSettings items of "OutputsList".
 */
using FrameWork.Communication4.CLR;
using System.Windows;
using Framework.UI.Video.Launcher;

namespace Framework.UI.Video.VFW
{
	public class OutputConfiguration : RootViewModelEvent<FrameWork.Data.VFW.Render.Settings.output_configuration.Builder>
	{
		public OutputConfiguration(string fc4name)
			: base(fc4name)
		{
		}

		private System.Collections.ObjectModel.ObservableCollection<VideoSettings> _Outputs;
		[VmBinding("OutputsList")]
		public System.Collections.ObjectModel.ObservableCollection<VideoSettings> Outputs
		{
			get { return _Outputs; }
			set
			{
				// This reference check means that reassigning the same collection raises no
				// notification.
				if (value == _Outputs) return;
				_Outputs = value;
				NotifyPropertyChanged("Outputs");
			}
		}

	}
}
