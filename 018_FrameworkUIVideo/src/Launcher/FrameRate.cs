/*
 * View model for a frame rate held as numerator N and denominator D, defaulting to 30000/1001
 * (about 29.97). Each real change raises both a property notification and FrameRateChanged, so
 * listeners get one event per changed component; setting both fires it twice.
 */
using System;
using Framework.UI;

namespace Framework.UI.Video.Launcher
{
	public class FrameRate : ViewModel
	{
        public event EventHandler FrameRateChanged;

	    public FrameRate(RootViewModel owner, ViewModel parent) : base(owner, parent) { }

		private int _N;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, 30000)]
		public int N
		{
			get { return _N; }
			set
			{
				if (value == _N) return;
				_N = value;
				NotifyPropertyChanged("N");
                if (FrameRateChanged != null)
                    FrameRateChanged(this, EventArgs.Empty);
			}
		}
		private int _D;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, 1001)]
		public int D
		{
			get { return _D; }
			set
			{
				if (value == _D) return;
				_D = value;
				NotifyPropertyChanged("D");
                if (FrameRateChanged != null)
                    FrameRateChanged(this, EventArgs.Empty);
			}
		}

	}

}
