/*
 * View models for network input handling: a root model grouping switcher and mixer source
 * mappings, record and NDI send commands, and switcher and mixer destinations; element models for
 * those command and source lists; snapshot definitions under their own root; and a tally model.
 * Most bound properties follow one pattern, ignoring an unchanged value and then raising a
 * notification under the property name, while the binding attribute may name the data field
 * differently. Tally also raises its own events after each notification, so code can react to
 * program and preview state without checking property names.
 */
using System;
using System.Collections.Generic;
using Framework.UI;
using Framework.UI.Admin;
using NDIViewState.Types;
using VirtualSwitcher.Types;

namespace Framework.UI.Video.Network
{
	/// <summary>
	/// Root model whose six list properties bind to data fields suffixed List; setters compare list
	/// references, so replacing an item inside the same list raises nothing.
	/// </summary>
	public class InputsUi : RootViewModel<FrameWork.Data.Network.inputs_ui.Builder>
	{
	    /// <summary>
	    /// The data name is passed in by the caller rather than fixed, unlike the snapshot root.
	    /// </summary>
	    public InputsUi(string fcName) : base(fcName) { }
		private List<SourceType> _SwitcherMapping;
		/// <summary>
		/// SwitcherMapping and MixerMapping bind to lists of SourceType, one entry per mapped
		/// source.
		/// </summary>
		[VmBinding("SwitcherMappingList")]
		public List<SourceType> SwitcherMapping
		{
			get { return _SwitcherMapping; }
			set
			{
				if (value == _SwitcherMapping) return;
				_SwitcherMapping = value;
				NotifyPropertyChanged("SwitcherMapping");
			}
		}
		private List<SourceType> _MixerMapping;
		[VmBinding("MixerMappingList")]
		public List<SourceType> MixerMapping
		{
			get { return _MixerMapping; }
			set
			{
				if (value == _MixerMapping) return;
				_MixerMapping = value;
				NotifyPropertyChanged("MixerMapping");
			}
		}
		private List<RecordCommandType> _RecordCommand;
		[VmBinding("RecordCommandList")]
		public List<RecordCommandType> RecordCommand
		{
			get { return _RecordCommand; }
			set
			{
				if (value == _RecordCommand) return;
				_RecordCommand = value;
				NotifyPropertyChanged("RecordCommand");
			}
		}
		private List<NdiSendCommandType> _NdiSendCommand;
		[VmBinding("NdiSendCommandList")]
		public List<NdiSendCommandType> NdiSendCommand
		{
			get { return _NdiSendCommand; }
			set
			{
				if (value == _NdiSendCommand) return;
				_NdiSendCommand = value;
				NotifyPropertyChanged("NdiSendCommand");
			}
		}
		private List<DestinationType> _SwitcherDestinations;
		[VmBinding("SwitcherDestinationsList")]
		public List<DestinationType> SwitcherDestinations
		{
			get { return _SwitcherDestinations; }
			set
			{
				if (value == _SwitcherDestinations) return;
				_SwitcherDestinations = value;
				NotifyPropertyChanged("SwitcherDestinations");
			}
		}
		private List<DestinationType> _MixerDestinations;
		[VmBinding("MixerDestinationsList")]
		public List<DestinationType> MixerDestinations
		{
			get { return _MixerDestinations; }
			set
			{
				if (value == _MixerDestinations) return;
				_MixerDestinations = value;
				NotifyPropertyChanged("MixerDestinations");
			}
		}
	}

	/// <summary>
	/// One entry of NdiSendCommandList: a switcher input number paired with a command string.
	/// </summary>
	public class NdiSendCommandType : ViewModel
	{
	    public NdiSendCommandType(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		private int _SwitcherInput;
		[VmBinding]
		public int SwitcherInput
		{
			get { return _SwitcherInput; }
			set
			{
				if (value == _SwitcherInput) return;
				_SwitcherInput = value;
				NotifyPropertyChanged("SwitcherInput");
			}
		}
		private string _Command;
		[VmBinding]
		public string Command
		{
			get { return _Command; }
			set
			{
				if (value == _Command) return;
				_Command = value;
				NotifyPropertyChanged("Command");
			}
		}
	}

	/// <summary>
	/// One entry of RecordCommandList: switcher input and machine name, plus a toggle and an audio
	/// gain parameter carried with the command.
	/// </summary>
	public class RecordCommandType : ViewModel
	{
	    public RecordCommandType(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		private int _SwitcherInput;
		[VmBinding]
		public int SwitcherInput
		{
			get { return _SwitcherInput; }
			set
			{
				if (value == _SwitcherInput) return;
				_SwitcherInput = value;
				NotifyPropertyChanged("SwitcherInput");
			}
		}
		private string _MachineName;
		[VmBinding]
		public string MachineName
		{
			get { return _MachineName; }
			set
			{
				if (value == _MachineName) return;
				_MachineName = value;
				NotifyPropertyChanged("MachineName");
			}
		}
		private bool _ToggleParam;
		[VmBinding]
		public bool ToggleParam
		{
			get { return _ToggleParam; }
			set
			{
				if (value == _ToggleParam) return;
				_ToggleParam = value;
				NotifyPropertyChanged("ToggleParam");
			}
		}
		private float _AudioGainParam;
		[VmBinding]
		public float AudioGainParam
		{
			get { return _AudioGainParam; }
			set
			{
				if (value == _AudioGainParam) return;
				_AudioGainParam = value;
				NotifyPropertyChanged("AudioGainParam");
			}
		}
	}

	/// <summary>
	/// One snapshot definition; several properties bind under data names that differ from the
	/// property names, such as IpAddress, NdiName, Xres, Yres and Fc3Destination.
	/// </summary>
	public class Snapshot : ViewModel<FrameWork.Data.Network.snapshot_settings.Types.snapshot_type.Builder>
	{
	    public Snapshot(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		private string _ip;
		[VmBinding("IpAddress")]
		public string IPAddress
		{
			get { return _ip; }
			set
			{
				// Comparison uses string equality, so null and an empty string count as different
				// values and switching between them notifies.
				if (_ip == value) return;
				_ip = value;
				NotifyPropertyChanged("IPAddress");
			}
		}
		private string _name;
		[VmBinding("NdiName")]
		public string NDIName
		{
			get { return _name; }
			set
			{
				if (_name == value) return;
				_name = value;
				NotifyPropertyChanged("NDIName");
			}
		}
		private int _xres;
		/// <summary>
		/// Resolution is carried as separate width and height integers, bound as Xres and Yres.
		/// </summary>
		[VmBinding("Xres")]
		public int XRes
		{
			get { return _xres; }
			set
			{
				if (_xres == value) return;
				_xres = value;
				NotifyPropertyChanged("XRes");
			}
		}
		private int _yres;
		[VmBinding("Yres")]
		public int YRes
		{
			get { return _yres; }
			set
			{
				if (_yres == value) return;
				_yres = value;
				NotifyPropertyChanged("YRes");
			}
		}
		private bool _defeild;
		[VmBinding]
		public bool Defield
		{
			get { return _defeild; }
			set
			{
				if (_defeild == value) return;
				_defeild = value;
				NotifyPropertyChanged("Defield");
			}
		}
		private string _filename;
		[VmBinding]
		public string Filename
		{
			get { return _filename; }
			set
			{
				if (_filename == value) return;
				_filename = value;
				NotifyPropertyChanged("Filename");
			}
		}
		private string _event;
		[VmBinding]
		public string NamedEvent
		{
			get { return _event; }
			set
			{
				if (_event == value) return;
				_event = value;
				NotifyPropertyChanged("NamedEvent");
			}
		}
		/// <summary>
		/// Bound as Fc3Destination; the notification still uses ResponseName.
		/// </summary>
		private string _responseName;
		[VmBinding("Fc3Destination")]
		public string ResponseName
		{
			get { return _responseName; }
			set
			{
				if (value == _responseName) return;
				_responseName = value;
				NotifyPropertyChanged("ResponseName");
			}
		}
	}

	/// <summary>
	/// Root for snapshot settings under the fixed name Network.snapshot_settings; Snapshots is an
	/// auto-property, so assigning a new collection raises no change notification.
	/// </summary>
	public class SnapshotSettings : RootViewModel<FrameWork.Data.Network.snapshot_settings.Builder>
	{
	    public SnapshotSettings() : base("Network.snapshot_settings") { }
		[VmBinding("SnapshotsList")]
		public ThreadSafeObservableCollection<Snapshot> Snapshots { get; set; }
	}

	/// <summary>
	/// One source in a mapping list: an e_type kind, hardware index, IP address, machine name and
	/// online flag.
	/// </summary>
	public class SourceType : ViewModel
	{
	    public SourceType(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		/// <summary>
		/// Type uses the generated enum nested in the inputs_ui data types, so values must come
		/// from that enum.
		/// </summary>
		private FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type _Type;
		[VmBinding]
		public FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type Type
		{
			get { return _Type; }
			set
			{
				if (value == _Type) return;
				_Type = value;
				NotifyPropertyChanged("Type");
			}
		}
		private int _HwIndex;
		[VmBinding]
		public int HwIndex
		{
			get { return _HwIndex; }
			set
			{
				if (value == _HwIndex) return;
				_HwIndex = value;
				NotifyPropertyChanged("HwIndex");
			}
		}
		private string _IpAddress;
		[VmBinding]
		public string IpAddress
		{
			get { return _IpAddress; }
			set
			{
				if (value == _IpAddress) return;
				_IpAddress = value;
				NotifyPropertyChanged("IpAddress");
			}
		}
		private string _MachineName;
		[VmBinding]
		public string MachineName
		{
			get { return _MachineName; }
			set
			{
				if (value == _MachineName) return;
				_MachineName = value;
				NotifyPropertyChanged("MachineName");
			}
		}
		private bool _Online;
		[VmBinding]
		public bool Online
		{
			get { return _Online; }
			set
			{
				if (value == _Online) return;
				_Online = value;
				NotifyPropertyChanged("Online");
			}
		}
	}

	/// <summary>
	/// Tally state for program and preview; each flag defaults to false, and its matching event
	/// fires with EventArgs.Empty only when the value actually changed.
	/// </summary>
	public class Tally : ViewModel
	{
	    /// <summary>
	    /// Events are raised synchronously inside the setter, on whatever thread assigns the
	    /// property.
	    /// </summary>
	    public event EventHandler IsOnProgramChanged;
	    public event EventHandler IsOnPreviewChanged;
	    public Tally(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		private bool _IsOnProgram;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, false)]
		public bool IsOnProgram
		{
			get { return _IsOnProgram; }
			set
			{
				if (value == _IsOnProgram) return;
				_IsOnProgram = value;
				NotifyPropertyChanged("IsOnProgram");
			    // The event fires after NotifyPropertyChanged, so handlers already see the new
			    // value stored.
			    if (IsOnProgramChanged != null)
			        IsOnProgramChanged(this, EventArgs.Empty);
			}
		}
		private bool _IsOnPreview;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, false)]
		public bool IsOnPreview
		{
			get { return _IsOnPreview; }
			set
			{
				if (value == _IsOnPreview) return;
				_IsOnPreview = value;
				NotifyPropertyChanged("IsOnPreview");
                if (IsOnPreviewChanged != null)
                    IsOnPreviewChanged(this, EventArgs.Empty);
			}
		}
	}

}
