/*
 * Holds a tolerance and a smoothness double as XML attributes, reporting each change through
 * OnPropertyChanged with old and new values; built with a parent, it forwards events to
 * PropertyChangedHandler under "<ParentName>.spill_suppression.<property>".
 */
using System.ComponentModel;
using System.Xml;
using Utilities.LiveSet.Compiler;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
	public class SpillSuppression : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private double _tolerance;
		private double _smoothness;
		#endregion
		#region Constructor
        /// <summary>
        /// For XmlSerializer: both values start at 0.0 and no forwarding is attached.
        /// </summary>
        public SpillSuppression()
		{
		}

		public SpillSuppression(IMESimulatedInput Parent = null,string ParentName = null)
		{
			ParentName += ".spill_suppression";
			// Attached before the defaults, so their notifications are forwarded too.
			this.PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;

			this.tolerance = 0.268571428571429;
			this.smoothness = 0.201904761904761;
		}
		#endregion

		#region Properties
		[XmlAttribute("tolerance")]
		public double tolerance
		{
		  get { return _tolerance; }
		  set
		  {
			var t = _tolerance ;
			_tolerance = value;
			this.OnPropertyChanged("tolerance",t,value);
		  }
		}
		[XmlAttribute("smoothness")]
		public double smoothness
		{
		  get { return _smoothness; }
		  set
		  {
			var t = _smoothness ;
			_smoothness = value;
			this.OnPropertyChanged("smoothness",t,value);
		  }
		}
		#endregion
    }
}
