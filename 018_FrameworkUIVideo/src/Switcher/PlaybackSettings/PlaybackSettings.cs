/*
 * Drives the clip playback of switcher physical inputs from the UI. The per-input commands call
 * TogglePlay, Play, Rehearse, Stop and StopRehearse, which work only by setting Position, Speed,
 * IsPlaying and IsRehearsePlay. Speed and IsPlaying feed each other: a non-zero Speed makes
 * IsPlaying true, and IsPlaying turning true recomputes Speed as 1 / max(0.01, UISpeed).
 * PlaybackSettings is the root that merges two state data sources, the playback settings and their
 * UI counterpart, into one PhysicalInputs list. Its Init starts a 100 ms dispatcher timer that
 * re-syncs the first source whenever it reports a pending change.
 */
using System;
using System.Windows;
using System.Windows.Input;
using FrameWork.Communication4.CLR;
using IBuilderLite = Google.ProtocolBuffers.IBuilderLite;

using Components.UI.Config;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Threading;

namespace Framework.UI.Video.Switcher.PlaybackSettings
{
public class PhysicalInput : ViewModel
{
	public PhysicalInput(RootViewModel owner, ViewModel parent)
		: base(owner, parent)
	{
	}

	public ICommand TogglePlayCommand
	{
		// Each read of this property creates a new DelegateCommand.
		get { return new DelegateCommand(TogglePlay); }
	}

	public void TogglePlay()
	{
		// Only loop playback can be toggled; for any other playback type the call does nothing.
		if ( PlaybackType != FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum.playback_loop)
			return;

		// Stop brings Speed to 0, and the Speed setter then sets IsPlaying to false.
		if (IsPlaying)
			Stop();
		else
			Play();
	}


	public ICommand PlayCommand
	{
		get { return new DelegateCommand(Play); }
	}

	public void Play()
	{
		// Play does not check IsPlaying, so calling it during playback restarts from position 0.
		if (string.IsNullOrEmpty(EffectName))
			return;

		Position = 0.0f;
		IsRehearsePlay = false;
		// Turning IsPlaying on sets Speed from UISpeed: for example, UISpeed 2 gives Speed 0.5.
		IsPlaying = true;
	}


	public ICommand RehearseCommand
	{
		get { return new DelegateCommand(Rehearse); }
	}

	public void Rehearse()
	{
		// A rehearsal cannot start while anything is already playing.
		if(IsPlaying)
			return;

		// The rehearse flag is set before IsPlaying, so when playback later goes from true to
		// false the IsPlaying setter sees a rehearsal and calls StopRehearse.
		IsRehearsePlay = true;
		Position = 0.0f;
		IsPlaying = true;
	}


	public ICommand StopCommand
	{
		get { return new DelegateCommand(Stop); }
	}

	public void Stop()
	{
		// Clearing the rehearse flag first means that when Speed 0 flips IsPlaying to false, the
		// IsPlaying setter skips its StopRehearse branch.
		IsRehearsePlay = false;
		Speed = 0.0f;
		Position = 0.0f;
	}

	public ICommand StopRehearseCommand
	{
		get { return new DelegateCommand(StopRehearse); }
	}

	private void StopRehearse()
	{
		// A background task wakes once a second and reads the flags on the dispatcher thread. It
		// keeps waiting while a rehearsal is still playing, then posts the final reset back to the
		// dispatcher.
		Task.Run(() =>
			{
				var wait = true;
				do
				{
					Thread.Sleep(1000);

					Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
					{
						wait = IsRehearsePlay && IsPlaying;
					}));
				}
				while(wait);

				Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
				{
					// The reset happens only if a rehearsal is still flagged and has stopped; a
					// Play in the meantime clears IsRehearsePlay, and then nothing is changed.
					if(IsRehearsePlay && !IsPlaying)
					{
						IsRehearsePlay = false;
						Stop();
					}
				}));
			});
	}

	/// <summary>
	/// The rate is taken from SwitcherProperties.Framerate when the object is constructed, and it
	/// has no VmBinding.
	/// </summary>
	private double _frameRate = SwitcherProperties.Framerate;
	public double FrameRate
	{
		get { return _frameRate; }
		set
		{
			if (value != _frameRate)
			{
				_frameRate = value;
				NotifyPropertyChanged("FrameRate");
			}
		}
	}

	private bool _isPlaying;
	public bool IsPlaying
	{
		get { return _isPlaying; }
		set
		{
			if (value != _isPlaying)
			{
				// The old value is kept so the rehearse branch below can detect a transition from
				// playing to stopped.
				var wasPlaying = _isPlaying;
				_isPlaying = value;
				NotifyPropertyChanged("IsPlaying");

				if(_isPlaying)
				{
					// The clamp avoids dividing by zero: a UISpeed of 0 or below gives Speed 100,
					// and a UISpeed of 0.5 gives Speed 2.
					float fSpeed = System.Math.Max(0.01f, this.UISpeed);
					this.Speed = 1.0f / fSpeed;
				}

				if(IsRehearsePlay)
				{
					if(wasPlaying && !_isPlaying)
					{
						StopRehearse();
					}
				}
			}
		}
	}

	private bool _isRehearsePlay;
	public bool IsRehearsePlay
	{
		get { return _isRehearsePlay; }
		set
		{
			if (value != _isRehearsePlay)
			{
				_isRehearsePlay = value;
				NotifyPropertyChanged("IsRehearsePlay");
			}
		}
	}

	/// <summary>
	/// These two visibilities start collapsed and are local UI state with no data binding.
	/// </summary>
	private Visibility _speedVisibility = Visibility.Collapsed;
	public Visibility SpeedVisibility
	{
		get { return _speedVisibility; }
		set
		{
			if (value != _speedVisibility)
			{
				_speedVisibility = value;
				NotifyPropertyChanged("SpeedVisibility");
			}
		}
	}

	private Visibility _percentVisibility = Visibility.Collapsed;
	public Visibility PercentVisibility
	{
		get { return _percentVisibility; }
		set
		{
			if (value != _percentVisibility)
			{
				_percentVisibility = value;
				NotifyPropertyChanged("PercentVisibility");
			}
		}
	}

	private float _InPoint;
	[VmBinding("InPoint", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
	public float InPoint
	{
		get { return _InPoint; }
		set
		{
			if (value == _InPoint) return;
			_InPoint = value;
			NotifyPropertyChanged("InPoint");
		}
	}

	private float _OutPoint;
	/// <summary>
	/// OutPoint defaults to 1.0 and InPoint to 0.0.
	/// </summary>
	[VmBinding("OutPoint", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1.0f)]
	public float OutPoint
	{
		get { return _OutPoint; }
		set
		{
			if (value == _OutPoint) return;
			_OutPoint = value;
			NotifyPropertyChanged("OutPoint");
		}
	}

	private FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum _PlaybackType;
	[VmBinding("PlaybackType", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum.playback_loop)]
	public FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum PlaybackType
	{
		get { return _PlaybackType; }
		set
		{
			if (value == _PlaybackType) return;
			_PlaybackType = value;
			NotifyPropertyChanged("PlaybackType");
		}
	}

	private float _Position;
	[VmBinding("Position", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
	public float Position
	{
		get { return _Position; }
		set
		{
			if (value == _Position) return;
			_Position = value;
			NotifyPropertyChanged("Position");
		}
	}

	private float _Speed;
	[VmBinding("Speed", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
	public float Speed
	{
		get { return _Speed; }
		set
		{
			if (value == _Speed) return;
			_Speed = value;
			NotifyPropertyChanged("Speed");
			// This assignment closes the loop with the IsPlaying setter. For example, an incoming
			// Speed of 3 while stopped sets IsPlaying to true, which then rewrites Speed to 1 /
			// max(0.01, UISpeed), so 1 when UISpeed is 1. The equality guards stop the recursion
			// there.
			IsPlaying = Speed != 0.0f;
		}
	}

	private string _EffectName;
	/// <summary>
	/// There is no Fc4Default here, and Play refuses to start while this value is null or empty.
	/// </summary>
	[VmBinding("EffectName", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	public string EffectName
	{
		get { return _EffectName; }
		set
		{
			if (value == _EffectName) return;
			_EffectName = value;
			NotifyPropertyChanged("EffectName");
		}
	}

	private FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum _EffectStatus;
	[VmBinding("EffectStatus", typeof(FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum.success)]
	public FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum EffectStatus
	{
		get { return _EffectStatus; }
		set
		{
			if (value == _EffectStatus) return;
			_EffectStatus = value;
			NotifyPropertyChanged("EffectStatus");
		}
	}

	private float _UISpeed;
	/// <summary>
	/// Unlike the other fields, which bind to the playback_settings builder, this one binds to the
	/// UI builder's "Uispeed" field.
	/// </summary>
	[VmBinding("Uispeed", typeof(FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type.Builder))]
	[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1.0f)]
	public float UISpeed
	{
		get { return _UISpeed; }
		set
		{
			if (value == _UISpeed) return;
			_UISpeed = value;
			NotifyPropertyChanged("UISpeed");
			// Changing the speed during playback takes effect at once: for example, UISpeed 4
			// gives Speed 0.25.
			if (IsPlaying == true)
			{
				float fSpeed = System.Math.Max(0.01f, this.UISpeed);
				this.Speed = 1.0f / fSpeed;
			}
		}
	}

}

public class PlaybackSettings : RootViewModel
{
	private const string FC4NAME = "Switcher.playback_settings";
	private const string UIFC4NAME = "Switcher.playback_settings.UI";

	/// <summary>
	/// The parameterless constructor uses the two fixed names above, while the other constructor
	/// takes caller-supplied names.
	/// </summary>
	public PlaybackSettings()
		: base(
			new VmStateData<FrameWork.Data.Switcher.playback_settings.Builder>(FC4NAME),
			new VmStateData<FrameWork.Data.Switcher.playback_settings_ui.Builder>(UIFC4NAME))
	{ }

	public PlaybackSettings(string fcName, string uiFcName)
		: base(
			new VmStateData<FrameWork.Data.Switcher.playback_settings.Builder>(fcName),
			new VmStateData<FrameWork.Data.Switcher.playback_settings_ui.Builder>(uiFcName))
	{ }

	public override void Init()
	{
		base.Init();

		// there is a delay between the effects being return from picasso and them being received by us, we poll this property so that we pickup these changes.
		var pollPicassoStateTimer = new DispatcherTimer(DispatcherPriority.Background) { Interval = System.TimeSpan.FromMilliseconds(100) };
		pollPicassoStateTimer.Tick += (tickSender, args) =>
		{
			// Only the first data source, the playback settings, is polled; the UI source is not.
			var switcherData = m_VmDataList[0];
			if (switcherData.SyncNeeded())
			{
				// The builder is cloned before Sync so that SetNewData can compare the old data
				// with the synced data.
				var oldBuilder = switcherData == null ? null : switcherData.GetBuilder().WeakClone();
				switcherData.Sync();
				SetNewData(oldBuilder, switcherData.GetBuilder(), false);
				TriggerDataChanged();
			}
		};
		pollPicassoStateTimer.Start();
	}

	public override bool AddVmData(IVmStateData vmdata)
	{
		var newBuilder = vmdata.GetBuilder();
		// A second source whose builder has the same runtime type is rejected with false and is
		// not added.
		foreach (IBuilderLite builder in _buffers)
			if (builder.GetType() == newBuilder.GetType())
				return false;

		m_VmDataList.Add(vmdata);
		_buffers.Add(newBuilder);

		// Once initialization has happened, the new source's data is applied at once with no old
		// builder, as a first load.
		if (_isInitialized)
			SetNewData(null, newBuilder, false);

		return true;
	}

	/// <summary>
	/// AllowMultiple lets one PhysicalInputs list bind to "PhysicalList" in both builders, so each
	/// PhysicalInput gets fields from both sources.
	/// </summary>
	[VmBinding("PhysicalList", typeof(FrameWork.Data.Switcher.playback_settings.Builder))]
	[VmBinding("PhysicalList", typeof(FrameWork.Data.Switcher.playback_settings_ui.Builder))]
	public System.Collections.ObjectModel.ObservableCollection<PhysicalInput> PhysicalInputs
	{
		get { return _PhysicalInputs; }
		set
		{
			if (value == _PhysicalInputs) return;
			_PhysicalInputs = value;
			NotifyPropertyChanged("PhysicalInputs");
		}
	}
	private System.Collections.ObjectModel.ObservableCollection<PhysicalInput> _PhysicalInputs;
}
}
