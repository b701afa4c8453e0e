/*
 * Describes a rectangular crop with integer top, left, right and bottom edges plus two double
 * smoothing amounts, all serialized as XML attributes. Each change goes through OnPropertyChanged
 * with old and new values and, for instances built with a parent, on to PropertyChangedHandler
 * under "<ParentName>.crop.<property>".
 */
using System.ComponentModel;
using System.Xml;
using Utilities.LiveSet.Compiler;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public class Crop : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private int _top, _left, _right, _bottom;
		private double _crop_smooth_horizontal;
		private double _crop_smooth_vertical;
		#endregion
		#region Constructor
		/// <summary>
		/// Parameterless form for XmlSerializer; it attaches no forwarding, so values read from XML
		/// are not passed to PropertyChangedHandler.
		/// </summary>
		public Crop()
		{
		}

		public Crop(IMESimulatedInput Parent = null, string ParentName = null)
		{
			ParentName += ".crop";
			// Subscribing before the zero defaults are assigned lets any notifications those
			// initial assignments raise be forwarded like later changes.
			this.PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;

			this.top = 0;
			this.left = 0;
			this.right = 0;
			this.bottom = 0;
			this.crop_smooth_horizontal = 0;
			this.crop_smooth_vertical = 0;

		}
		#endregion
		#region Properties
		[XmlAttribute("top")]
		public int top
		{
		  get { return _top; }
		  // The setter does not compare values, so assigning the current value still calls
		  // OnPropertyChanged.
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
		[XmlAttribute("crop_smooth_horizontal")]
		public double crop_smooth_horizontal
		{
			get { return _crop_smooth_horizontal; }
			set
			{
				var t = _crop_smooth_horizontal;
				_crop_smooth_horizontal = value;
				this.OnPropertyChanged("crop_smooth_horizontal", t, value);
			}
		}
		[XmlAttribute("crop_smooth_vertical")]
		public double crop_smooth_vertical
		{
			get { return _crop_smooth_vertical; }
			set
			{
				var t = _crop_smooth_vertical;
				_crop_smooth_vertical = value;
				this.OnPropertyChanged("crop_smooth_vertical", t, value);
			}
		}
		#endregion
    }
}
