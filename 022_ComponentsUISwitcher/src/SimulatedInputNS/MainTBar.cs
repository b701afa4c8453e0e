/*
 * Holds the state of a bar control: position, speed, barrier and smooth as strings, and reverse,
 * swap_at_end and auto_dirn as flags, all serialized as XML attributes. Each setter passes the
 * name, old and new values to OnPropertyChanged. Position and speed each have a second,
 * unserialized property that writes the same field but reports the change under the name plus
 * SimulatedInputData.SuffixSilent.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Utilities.LiveSet.Compiler;

namespace Components.UI.Switcher.SimulatedInputNS
{
	public class MainTBar : ASimulatedInput, INotifyPropertyChanged
    {
		#region Fields
		private string _position,_speed;

		private bool _reverse;

		private bool _swap_at_end;
		private string _barrier;
		private string _smooth;
		private bool _auto_dirn;
		#endregion

		#region Constructor
		public MainTBar()
		{
		}
		/// <summary>
		/// Defaults are assigned before the forwarding lambda is attached, so they are not
		/// forwarded to PropertyChangedHandler; only later changes reach it under
		/// "&lt;ParentName&gt;.tbar.&lt;property&gt;".
		/// </summary>
		public MainTBar(ISimulatedInput Parent = null, string ParentName = null,bool SwapAtEnd=true)
		{
			ParentName += ".tbar";
			this.position = "0.0";
			this.speed = "0.0";
			this.reverse = false;
			// Only swap_at_end is chosen by the caller; it defaults to true.
			this.swap_at_end = SwapAtEnd;
			this.barrier = "-1";
			this.smooth = "0";
			this.auto_dirn = false;

			this.PropertyChanged += (s,e) => PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Stored as text, so no numeric check happens here.
		/// </summary>
		[XmlAttribute("position")]
		public string position
		{
		  get { return _position; }
		  set
		  {
			var t=_position;
			_position =value;
			this.OnPropertyChanged("position",t,value);
		  }
		}
		/// <summary>
		/// XmlIgnore keeps this alias out of the XML; setting it changes position too, but the
		/// event name is "position" plus SuffixSilent, so handlers receive a different path.
		/// </summary>
		[XmlIgnore]
        public string positionSilent
		{
		  get { return _position; }
		  set
		  {
			var t=_position;
			_position =value;
			this.OnPropertyChanged("position"+SimulatedInputData.SuffixSilent,t,value);
		  }
		}
		[XmlAttribute("speed")]
		public string speed
		{
		  get { return _speed; }
		  set
		  {
			var t = _speed ;
			_speed = value;
			this.OnPropertyChanged("speed",t,value);
		  }
		}
		[XmlIgnore]
		public string speedSilent
		{
		  get { return _speed; }
		  set
		  {
			var t = _speed ;
			_speed = value;
			this.OnPropertyChanged("speed"+SimulatedInputData.SuffixSilent,t,value);
		  }
		}
		[XmlAttribute("reverse")]
		public bool reverse
		{
		  get { return _reverse; }
		  set
		  {
			var t = _reverse ;
			_reverse = value;
			this.OnPropertyChanged("reverse",t,value);
		  }
		}
		[XmlAttribute("swap_at_end")]
		public bool swap_at_end
		{
		  get { return _swap_at_end; }
		  set
		  {
			var t = _swap_at_end ;
			_swap_at_end = value;
			this.OnPropertyChanged("swap_at_end",t,value);
		  }
		}
        [XmlAttribute("barrier")]
        public string barrier
        {
            get { return _barrier; }
            set
            {
                var t = _barrier;
                _barrier = value;
                this.OnPropertyChanged("barrier", t, value);
            }
        }
		[XmlAttribute("smooth")]
		public string smooth
		{
			get { return _smooth; }
			set
			{
				var t = _smooth;
				_smooth = value;
				this.OnPropertyChanged("smooth", t, value);
			}
		}
		[XmlAttribute("auto_dirn")]
		public bool auto_dirn
		{
			get { return _auto_dirn; }
			set
			{
				var t = _auto_dirn;
				_auto_dirn = value;
				this.OnPropertyChanged("auto_dirn", t, value);
			}
		}
		#endregion
    }
}
