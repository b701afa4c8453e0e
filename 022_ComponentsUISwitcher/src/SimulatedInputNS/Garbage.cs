/*
 * Holds four integer edge values as XML attributes and reports each assignment through
 * OnPropertyChanged with old and new values. Built with a parent, it forwards those events to
 * PropertyChangedHandler under "<ParentName>.garbage.<property>"; Matte creates one this way.
 */
using System.ComponentModel;
using System.Xml;
using Utilities.LiveSet.Compiler;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
	public class Garbage : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private int _top, _left, _right, _bottom;
		#endregion
		#region Constructor
		/// <summary>
		/// XmlSerializer entry point; the edges start at 0 through field defaults and no forwarding
		/// is attached.
		/// </summary>
		public Garbage()
		{
		}

		/// <summary>
		/// Forwarding is attached before the zero defaults, so notifications they raise also reach
		/// the parent's handler.
		/// </summary>
		public Garbage(IMESimulatedInput Parent = null, string ParentName = null)
		{
			ParentName += ".garbage";
			this.PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;

			this.top = 0;
			this.left = 0;
			this.right = 0;
			this.bottom = 0;
		}
		#endregion

		#region Properties
		[XmlAttribute("top")]
		public int top
		{
		  get { return _top; }
		  set
		  {
			var t = _top ;
			_top = value;
			this.OnPropertyChanged("top",t,value);
		  }
		}
		[XmlAttribute("left")]
		public int left
		{
		  get { return _left; }
		  set
		  {
			var t = _left ;
			_left = value;
			this.OnPropertyChanged("left",t,value);
		  }
		}
		[XmlAttribute("right")]
		public int right
		{
		  get { return _right; }
		  set
		  {
			var t = _right ;
			_right = value;
			this.OnPropertyChanged("right",t,value);
		  }
		}
		[XmlAttribute("bottom")]
		public int bottom
		{
		  get { return _bottom; }
		  set
		  {
			var t = _bottom ;
			_bottom = value;
			this.OnPropertyChanged("bottom",t,value);
		  }
		}
		#endregion
    }
}
