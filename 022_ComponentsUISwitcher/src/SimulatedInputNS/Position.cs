/*
 * Holds placement values: scale, offset, fractional crop and crop smoothing, rotation about three
 * axes, a border name, tracking settings, layer priority, and smooth and speed values, each
 * serialized as an XML attribute. Every setter saves the old value, stores the new one and passes
 * name, old and new values to OnPropertyChanged. The parented constructor fills defaults first and
 * only then attaches the lambda that forwards events to PropertyChangedHandler under
 * "<ParentName>.position.<property>".
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Utilities.LiveSet.Compiler;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public class Position : ASimulatedInput,INotifyPropertyChanged
    {
		#region Fields
		/// <summary>
		/// Each field is written only through its property setter in this class, so every change
		/// passes through OnPropertyChanged.
		/// </summary>
		private double _scale_x, _scale_y, _offset_x, _offset_y;
		private double _crop_left, _crop_right, _crop_top, _crop_bottom;
		private double _crop_smooth_horizontal, _crop_smooth_vertical;
		private double _rotation_x, _rotation_y, _rotation_z;
		private string _border_name;
		private int _track_from;
		private bool _track_me_position_enabled;
		private double _track_me_position_parallax;
		private int _layer_priority;
		private double _smooth, _speed;
		#endregion
		#region Constructor
		/// <summary>
		/// Parameterless for XmlSerializer: every field keeps its language default, so scale_x and
		/// scale_y start at 0 and track_from at 0 instead of the parented constructor's 1.0 and -1,
		/// and no forwarding is attached.
		/// </summary>
		public Position()
		{
		}

		/// <summary>
		/// IsFTB changes only layer_priority, giving 21 instead of 0; every other default is the
		/// same for both.
		/// </summary>
		public Position(ISimulatedInput Parent=null,string ParentName=null,bool IsFTB=false)
		{
			// A null ParentName concatenates as empty, giving paths like ".position.scale_x".
			ParentName += ".position";

			this.scale_x = 1.0;
			this.scale_y = 1.0;
			this.offset_x = 0.0;
			this.offset_y = 0.0;
			this.crop_left = 0.0;
			this.crop_right = 0.0;
			this.crop_top = 0.0;
			this.crop_bottom = 0.0;
			this.crop_smooth_horizontal = 0.0;
			this.crop_smooth_vertical = 0.0;
			this.rotation_x = 0.0;
			this.rotation_y = 0.0;
			this.rotation_z = 0.0;
			this.border_name = string.Empty;
			this.track_from = -1;
			this.track_me_position_enabled = false;
			this.track_me_position_parallax = 0.0;
			this.layer_priority = IsFTB ? 21 : 0;
			this.smooth = -1;
			this.speed= 1000.0;

			// Attached last, after all defaults, so only changes made after construction are
			// forwarded.
			this.PropertyChanged += (s, e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e); ;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Stored as given; no setter in this class clamps or checks ranges, so negative scales or
		/// crops pass straight to OnPropertyChanged.
		/// </summary>
		[XmlAttribute("scale_x")]
		public double scale_x
		{
		  get { return _scale_x; }
		  set
		  {
			var t = _scale_x ;
			_scale_x = value;
			this.OnPropertyChanged("scale_x",t,value);
		  }
		}
		[XmlAttribute("scale_y")]
		public double scale_y
		{
		  get { return _scale_y; }
		  set
		  {
			var t = _scale_y ;
			_scale_y = value;
			this.OnPropertyChanged("scale_y",t,value);
		  }
		}
		[XmlAttribute("offset_x")]
		public double offset_x
		{
		  get { return _offset_x; }
		  set
		  {
			var t = _offset_x ;
			_offset_x = value;
			this.OnPropertyChanged("offset_x",t,value);
		  }
		}
		[XmlAttribute("offset_y")]
		public double offset_y
		{
		  get { return _offset_y; }
		  set
		  {
			var t = _offset_y ;
			_offset_y = value;
			this.OnPropertyChanged("offset_y",t,value);
		  }
		}
		/// <summary>
		/// Crop edges here are doubles, unlike the integer edges of Crop.
		/// </summary>
		[XmlAttribute("crop_left")]
		public double crop_left
		{
		  get { return _crop_left; }
		  set
		  {
			var t = _crop_left ;
			_crop_left = value;
			this.OnPropertyChanged("crop_left",t,value);
		  }
		}
		[XmlAttribute("crop_right")]
		public double crop_right
		{
		  get { return _crop_right; }
		  set
		  {
			var t = _crop_right ;
			_crop_right = value;
			this.OnPropertyChanged("crop_right",t,value);
		  }
		}
		[XmlAttribute("crop_top")]
		public double crop_top
		{
		  get { return _crop_top; }
		  set
		  {
			var t = _crop_top ;
			_crop_top = value;
			this.OnPropertyChanged("crop_top",t,value);
		  }
		}
		[XmlAttribute("crop_bottom")]
		public double crop_bottom
		{
		  get { return _crop_bottom; }
		  set
		  {
			var t = _crop_bottom ;
			_crop_bottom = value;
			this.OnPropertyChanged("crop_bottom",t,value);
		  }
		}
		[XmlAttribute("crop_smooth_horizontal")]
		public double crop_smooth_horizontal
		{
		  get { return _crop_smooth_horizontal; }
		  set
		  {
			var t = _crop_smooth_horizontal ;
			_crop_smooth_horizontal = value;
			this.OnPropertyChanged("crop_smooth_horizontal",t,value);
		  }
		}
		[XmlAttribute("crop_smooth_vertical")]
		public double crop_smooth_vertical
		{
		  get { return _crop_smooth_vertical; }
		  set
		  {
			var t = _crop_smooth_vertical ;
			_crop_smooth_vertical = value;
			this.OnPropertyChanged("crop_smooth_vertical",t,value);
		  }
		}
		/// <summary>
		/// Rotation values are stored unconverted; the setter does not normalise angles.
		/// </summary>
		[XmlAttribute("rotation_x")]
		public double rotation_x
		{
		  get { return _rotation_x; }
		  set
		  {
			var t = _rotation_x ;
			_rotation_x = value;
			this.OnPropertyChanged("rotation_x",t,value);
		  }
		}
		[XmlAttribute("rotation_y")]
		public double rotation_y
		{
		  get { return _rotation_y; }
		  set
		  {
			var t = _rotation_y ;
			_rotation_y = value;
			this.OnPropertyChanged("rotation_y",t,value);
		  }
		}
		[XmlAttribute("rotation_z")]
		public double rotation_z
		{
		  get { return _rotation_z; }
		  set
		  {
			var t = _rotation_z ;
			_rotation_z = value;
			this.OnPropertyChanged("rotation_z",t,value);
		  }
		}
		/// <summary>
		/// The setter accepts null; XmlSerializer omits a null string attribute when writing.
		/// </summary>
		[XmlAttribute("border_name")]
		public string border_name
		{
		  get { return _border_name; }
		  set
		  {
			var t = _border_name ;
			_border_name = value;
			this.OnPropertyChanged("border_name",t,value);
		  }
		}
		[XmlAttribute("track_from")]
		public int track_from
		{
		  get { return _track_from; }
		  set
		  {
			var t = _track_from ;
			_track_from = value;
			this.OnPropertyChanged("track_from",t,value);
		  }
		}
		[XmlAttribute("track_me_position_enabled")]
		public bool track_me_position_enabled
		{
		  get { return _track_me_position_enabled; }
		  set
		  {
			var t = _track_me_position_enabled ;
			_track_me_position_enabled = value;
			this.OnPropertyChanged("track_me_position_enabled",t,value);
		  }
		}
		[XmlAttribute("track_me_position_parallax")]
		public double track_me_position_parallax
		{
		  get { return _track_me_position_parallax; }
		  set
		  {
			var t = _track_me_position_parallax ;
			_track_me_position_parallax = value;
			this.OnPropertyChanged("track_me_position_parallax",t,value);
		  }
		}
		[XmlAttribute("layer_priority")]
		public int layer_priority
		{
		  get { return _layer_priority; }
		  set
		  {
			var t = _layer_priority ;
			_layer_priority = value;
			this.OnPropertyChanged("layer_priority",t,value);
		  }
		}
		/// <summary>
		/// smooth and speed are doubles here, while MainTBar keeps fields of the same names as
		/// strings.
		/// </summary>
		[XmlAttribute("smooth")]
		public double smooth
		{
		  get { return _smooth; }
		  set
		  {
			var t = _smooth ;
			_smooth = value;
			this.OnPropertyChanged("smooth",t,value);
		  }
		}
		/// <summary>
		/// Like every setter here, it notifies even when the new value equals the old one.
		/// </summary>
		[XmlAttribute("speed")]
		public double speed
		{
		  get { return _speed; }
		  set
		  {
			var t = _speed ;
			_speed = value;
			this.OnPropertyChanged("speed",t,value);
		  }
		}
		#endregion
	}
}
