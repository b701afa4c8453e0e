/*
 * Holds a red, green and blue triple stored as XML attributes and reports each change upward.
 * Every setter saves the old value, stores the new one, then passes the name, old and new values
 * to OnPropertyChanged, and the parented constructor forwards those events to
 * PropertyChangedHandler.
 */
using System.ComponentModel;
using System.Xml;
using Utilities.LiveSet.Compiler;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public class Color : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private int _red, _green, _blue;
		#endregion
		#region Constructor
		public Color()
		{
		}
		public Color(IMESimulatedInput Parent = null,string ParentName = null)
		{
			// A null ParentName concatenates as empty, so paths start ".color."; with ParentName
			// "in" the red path is "in.color.red".
			ParentName += ".color";
			this.PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;

			this.red = 0x54;
			this.green = 0x82;
			this.blue = 0x36;
		}
		#endregion
		#region Properties
		[XmlAttribute("red")]
		public int red
		{
		  get { return _red; }
		  set
		  {
			var t = _red ;
			_red = value;
			this.OnPropertyChanged("red",t,value);
		  }
		}
		[XmlAttribute("green")]
		public int green
		{
		  get { return _green; }
		  set
		  {
			var t = _green ;
			_green = value;
			this.OnPropertyChanged("green",t,value);
		  }
		}
		[XmlAttribute("blue")]
		public int blue
		{
		  get { return _blue; }
		  set
		  {
			var t = _blue ;
			_blue = value;
			this.OnPropertyChanged("blue",t,value);
		  }
		}
		#endregion
    }
}
