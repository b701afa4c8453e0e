/*
 * Carries to event handlers the name of a changed UI parameter and a scrubbing flag, both fixed at
 * construction.
 */
using System;

namespace	Modules2	.Replay	.WPF
{
	public class UIChangedParamEventArgs : EventArgs
	{
		public string ParamName
		{
			get	{	return m_param_name;	}
		}
		public bool Scrubbing
		{
			get { return m_scrubbing; }
		}
		public UIChangedParamEventArgs(string param_name, bool scrubbing)
		{
			m_param_name=param_name;
			m_scrubbing=scrubbing;
		}

		readonly string m_param_name;
		readonly bool m_scrubbing;
	}
}
