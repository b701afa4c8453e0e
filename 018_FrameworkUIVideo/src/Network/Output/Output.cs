/*
 * View model for one network output with enable flag, id, label, name, port, tally, destination
 * and two connector flags. The id setter keeps ids unique across outputs: a static dictionary
 * shared by every Output maps each output's index in its parent Configuration's Outputs to its
 * current id, under a lock. A requested id already in use gets a numeric suffix before being
 * stored, so the parent must be that Configuration and must already contain this output. The
 * connector flags have no binding or notification.
 */
using System;
using System.Collections.Generic;
using Framework.UI;

namespace Framework.UI.Video.Network.Output
{
	public class Output : ViewModel
	{
	    public Output(RootViewModel owner, ViewModel parent) : base(owner, parent) { }

	    // Keeps a list of the ids, so that each output is assigned a unique id
        protected static Dictionary<int, string> CachedIds = new Dictionary<int, string>();

	    public override void Init()
	    {
	        base.Init();

	    }

	    private bool _IsEnabled;
		[VmBinding("Enabled")]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, true)]
		public bool IsEnabled
		{
			get { return _IsEnabled; }
			set
			{
				if (value == _IsEnabled) return;
				_IsEnabled = value;
				NotifyPropertyChanged("IsEnabled");
			}
		}
		private string _Id;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public string Id
		{
			get { return _Id; }
			set
			{
			    if (value == _Id) return;

                string newId = value;
                // The lock serializes updates from all outputs, since the dictionary is static and
                // shared.
                lock(CachedIds)
                {
                    // It's been updated, so clear off the cached value
                    CachedIds[(_parent as Configuration).Outputs.IndexOf(this)] = null;

                    // A null or empty id is stored as is and never suffixed, so several outputs
                    // may share an empty id.
                    if (!string.IsNullOrEmpty(newId))
                    {
                        // If this value is already used, append it with an index n, where n is the next index of the actual id, "Label(n)"
                        if (CachedIds.ContainsValue(newId))
                        {
                            // Example: with "Cam" and "Cam(1)" cached, asking for "Cam" tries
                            // Cam(1), then Cam(2), which is free. Suffixes build on the requested
                            // value, so asking for "Cam(1)" again yields "Cam(1)(1)".
                            int n = 1;
                            while ((newId != null) && (CachedIds.ContainsValue(newId)))
                            {
                                newId = value + "(" + n.ToString() + ")";
                                n++;
                            }
                        }
                    }
                    // And save it into the list
                    CachedIds[(_parent as Configuration).Outputs.IndexOf(this)] = newId;
                }

				// The stored id can differ from the assigned value, so callers should read Id back
				// after setting it.
				_Id = newId;
				NotifyPropertyChanged("Id");
			}
		}
		private string _Label;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public string Label
		{
			get { return _Label; }
			set
			{
				if (value == _Label) return;
				_Label = value;
				NotifyPropertyChanged("Label");
			}
		}
		private string _Name;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public string Name
		{
			get { return _Name; }
			set
			{
				if (value == _Name) return;
				_Name = value;
				NotifyPropertyChanged("Name");
			}
		}
		private int _PortNum;
		[VmBinding("Port")]
		[Fc4Default(Fc4Default.DefaultType. UseProtoDefault)]
		public int PortNum
		{
			get { return _PortNum; }
			set
			{
				if (value == _PortNum) return;
				_PortNum = value;
				NotifyPropertyChanged("PortNum");
			}
		}
		private Tally _Tally;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, null)]
		public Tally Tally
		{
			get { return _Tally; }
			set
			{
				if (value == _Tally) return;
				_Tally = value;
				NotifyPropertyChanged("Tally");
			}
		}
		private string _Fc3Destination;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType.UseProtoDefault)]
		public string Fc3Destination
		{
			get { return _Fc3Destination; }
			set
			{
				if (_Fc3Destination == value) return;
				_Fc3Destination = value;
				NotifyPropertyChanged("Fc3Destination");
			}
		}
	    private bool _HasBnc;
	    public bool HasBnc
	    {
	        get { return _HasBnc; }
	        set { _HasBnc = value; }
	    }
	    private bool _HasHdmi;
	    public bool HasHdmi
	    {
	        // HDMI is reported only when BNC is absent, so an output with both connectors reads as
	        // BNC only.
	        get { return ( !_HasBnc && _HasHdmi ); }
	        set { _HasHdmi = value; }
	    }
	}
}
