/*
 * Groups an enabled flag and three double tuning values with nested Color, SpillSuppression and
 * Garbage objects serialized as child XML elements. Its own setters report through
 * OnPropertyChanged; the parented constructor builds each child with the same parent and the
 * ".matte"-suffixed name, so child changes forward straight to PropertyChangedHandler under paths
 * like "<ParentName>.matte.color.red".
 */
using System.ComponentModel;
using System.Xml;
using Utilities.LiveSet.Compiler;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public class Matte : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private bool _enabled;
		private double _tolerance_c, _tolerance_y, _smoothness;
		#endregion
		#region Constructor
		/// <summary>
		/// Children are left null; XmlSerializer sets them only if the matching elements are
		/// present, using their parameterless constructors without forwarding.
		/// </summary>
		public Matte()
		{
		}

		public Matte(IMESimulatedInput Parent = null, string ParentName=null)
		{
			ParentName += ".matte";
			PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;

			this.enabled = false;
			this.tolerance_c = 0.226190476190476;
			this.tolerance_y = 0.0;
			this.smoothness = 0.212857142857143;

			// ParentName already ends in ".matte" here, so each child appends its own segment to
			// it.
			color = new Color(Parent, ParentName);
			spill_suppression = new SpillSuppression(Parent, ParentName);
			garbage = new Garbage(Parent, ParentName);
		}
		#endregion
		#region Properties
		[XmlAttribute("enabled")]
		public bool enabled
		{
		  get { return _enabled; }
		  set
		  {
			var t = _enabled ;
			_enabled = value;
			this.OnPropertyChanged("enabled",t,value);
		  }
		}
		[XmlAttribute("tolerance_c")]
		public double tolerance_c
		{
		  get { return _tolerance_c; }
		  set
		  {
			var t = _tolerance_c ;
			_tolerance_c = value;
			this.OnPropertyChanged("tolerance_c",t,value);
		  }
		}
		[XmlAttribute("tolerance_y")]
		public double tolerance_y
		{
		  get { return _tolerance_y; }
		  set
		  {
			var t = _tolerance_y ;
			_tolerance_y = value;
			this.OnPropertyChanged("tolerance_y",t,value);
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

		/// <summary>
		/// Auto-properties: replacing a child object raises no change notification of its own.
		/// </summary>
		[XmlElement("color")]
		public Color color { get; set; }
		[XmlElement("spill_suppression")]
		public SpillSuppression spill_suppression { get; set; }
		[XmlElement("garbage")]
		public Garbage garbage { get; set; }
		#endregion
	}
}
