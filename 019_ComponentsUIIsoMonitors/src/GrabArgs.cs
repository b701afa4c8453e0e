/*
 * Event arguments with a single settable flag, IsDontAddToRequested, which starts false.
 */
using System;
using System.Windows;

namespace Components.UI.IsoMonitors
{
	public class GrabArgs : EventArgs
	{
		private bool _IsDontAddToRequested;
		public bool IsDontAddToRequested
		{
			get { return _IsDontAddToRequested; }
			set { _IsDontAddToRequested = value; }
		}
	}
}
