/*
 * View model for two audio settings; each setter ignores a repeated value, so change notifications
 * fire only on a real change.
 */
using Framework.UI;

namespace Framework.UI.Video.Launcher
{
	public class AudioSettings : ViewModel
	{
	    public AudioSettings(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		private int _SampleRate;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, 96000)]
		public int SampleRate
		{
			get { return _SampleRate; }
			set
			{
				if (value == _SampleRate) return;
				_SampleRate = value;
				NotifyPropertyChanged("SampleRate");
			}
		}
		private int _NumChannels;
		/// <summary>
		/// The bound name NoChannels differs from the property name, while the notification still
		/// uses NumChannels.
		/// </summary>
		[VmBinding("NoChannels")]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, 4)]
		public int NumChannels
		{
			get { return _NumChannels; }
			set
			{
				if (value == _NumChannels) return;
				_NumChannels = value;
				NotifyPropertyChanged("NumChannels");
			}
		}
	}

}
