/*
 * Event arguments with one settable flag, EatFirstMouseUp, false until a handler sets it.
 */
using System;
using System.Windows;

namespace Components.UI.IsoMonitors
{
	public class RequestIsoConfigArgs : EventArgs
	{
		private bool _EatFirstMouseUp;

		public bool EatFirstMouseUp { get { return _EatFirstMouseUp; } set { _EatFirstMouseUp = value; } }
	}
}
