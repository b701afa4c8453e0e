/*
 * Holds eight integer values (brightness, contrast, saturation, hue and U/V offsets and gains) as
 * XML attributes. Each setter reports name, old and new values through OnPropertyChanged, and the
 * parented constructor forwards those events to PropertyChangedHandler under
 * "<ParentName>.procamp.<property>".
 */
using System.ComponentModel;
using System.Xml;
using Utilities.LiveSet.Compiler;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public class ProcAmp : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private int _brightness, _contrast, _saturation, _hue, _u_offset, _v_offset, _u_gain, _v_gain;
		#endregion
		#region Constructor
		/// <summary>
		/// XmlSerializer path: all eight fields stay 0, including contrast, saturation and the
		/// gains that the parented constructor sets to 1.
		/// </summary>
		public ProcAmp()
		{
		}

		/// <summary>
		/// Subscribes before assigning defaults, so notifications from the defaults are forwarded
		/// as well: contrast, saturation, u_gain and v_gain start at 1, the rest at 0.
		/// </summary>
		public ProcAmp(IMESimulatedInput Parent = null, string ParentName = null)
		{
			ParentName += ".procamp";
			this.PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;

			this.brightness = 0;
			this.contrast = 1;
			this.saturation = 1;
			this.hue = 0;
			this.u_offset = 0;
			this.v_offset = 0;
			this.u_gain = 1;
			this.v_gain = 1;
		}
		#endregion
		#region Properties
		[XmlAttribute("brightness")]
		public int brightness
		{
		  get { return _brightness; }
		  set
		  {
			var t = _brightness ;
			_brightness = value;
			this.OnPropertyChanged("brightness",t,value);
		  }
		}
		/// <summary>
		/// Stored as int, so only whole values fit; the XML text for this attribute must parse as
		/// an integer when deserialized.
		/// </summary>
		[XmlAttribute("contrast")]
		public int contrast
		{
		  get { return _contrast; }
		  set
		  {
			var t = _contrast ;
			_contrast = value;
			this.OnPropertyChanged("contrast",t,value);
		  }
		}
		[XmlAttribute("saturation")]
		public int saturation
		{
		  get { return _saturation; }
		  set
		  {
			var t = _saturation ;
			_saturation = value;
			this.OnPropertyChanged("saturation",t,value);
		  }
		}
		[XmlAttribute("hue")]
		public int hue
		{
		  get { return _hue; }
		  set
		  {
			var t = _hue ;
			_hue = value;
			this.OnPropertyChanged("hue",t,value);
		  }
		}
		[XmlAttribute("u_offset")]
		public int u_offset
		{
		  get { return _u_offset; }
		  set
		  {
			var t = _u_offset ;
			_u_offset = value;
			this.OnPropertyChanged("u_offset",t,value);
		  }
		}
		[XmlAttribute("v_offset")]
		public int v_offset
		{
		  get { return _v_offset; }
		  set
		  {
			var t = _v_offset ;
			_v_offset = value;
			this.OnPropertyChanged("v_offset",t,value);
		  }
		}
		[XmlAttribute("u_gain")]
		public int u_gain
		{
		  get { return _u_gain; }
		  set
		  {
			var t = _u_gain ;
			_u_gain = value;
			this.OnPropertyChanged("u_gain",t,value);
		  }
		}
		[XmlAttribute("v_gain")]
		public int v_gain
		{
		  get { return _v_gain; }
		  set
		  {
			var t = _v_gain ;
			_v_gain = value;
			this.OnPropertyChanged("v_gain",t,value);
		  }
		}
		#endregion
    }
}
