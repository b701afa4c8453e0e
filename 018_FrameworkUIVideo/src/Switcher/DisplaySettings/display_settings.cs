/*
 * Builds the view-model tree for switcher display settings. A root holds video sources, scope
 * visuals, window procamps, switcher window handles and a developer-mode flag. Each property is
 * tied by VmBinding to one of two protobuf builder types, and the root constructor creates one
 * state block per type. Every setter returns early when the value is unchanged; otherwise it
 * stores the value and calls NotifyPropertyChanged with the property name. Some setters also raise
 * events or call into the parent. ScopesColor keeps its three float channels and a WPF Color
 * dependency property in step through one shared reentrancy flag.
 */
using System;
using System.Collections.Generic;

using DiagnosticsTraceSource.Protobuf;

using Utilities.ProtocolBuffers;
using Utilities.DataFlow;
using Utilities.DataFlow.UIControls;

using Components.UI.Controls;

using Framework.UI.Backend;

namespace Framework.UI.Video.Switcher.DisplaySettings
{
	public class DisplaySettings : RootViewModel
	{
		/// <summary>
		/// Names used for the two state blocks when the parameterless constructor is chosen; the
		/// first goes with the display_settings builder and the second with display_settings_ui.
		/// </summary>
		private const string DEFAULT_FC4NAME = @"Switcher.display_settings";
		private const string DEFAULT_FC4UINAME = @"Switcher.display_settings.UI";

		/// <summary>
		/// Backing fields for the bound properties below; each is written only through its setter,
		/// so every real change is announced.
		/// </summary>
		long _HwndToUse;
		List<VideoSource> _Windows;
		ScopesVisual _Scopes;
		List<Procamp> _WindowProcamps;
		SwitcherWindows _SwitcherWindows;
		bool _DevelopperMode;

		public event EventHandler<DevModeEventArgs> DeveloperModeChanged;

		public DisplaySettings() : this(DEFAULT_FC4NAME,DEFAULT_FC4UINAME) {}
		/// <summary>
		/// The order of the two VmStateData arguments matters: a VmBinding that names
		/// display_settings_ui.Builder maps to the second block, and one that names
		/// display_settings.Builder maps to the first.
		/// </summary>
		public DisplaySettings(string fcName, string uiFcName) : base(
			new VmStateData<FrameWork.Data.Switcher.display_settings.Builder>(fcName),
			new VmStateData<FrameWork.Data.Switcher.display_settings_ui.Builder>(uiFcName)) {}

		/// <summary>
		/// Maps to the "HwndToUse" field of the display_settings builder; the custom default for
		/// the handle is 0L.
		/// </summary>
		[VmBinding("HwndToUse", typeof(FrameWork.Data.Switcher.display_settings.Builder))]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0L)]
		public long HwndToUse
		{
			get
			{
				return _HwndToUse;
			}
			set
			{
				// The equality guard means assigning the current value raises no notification.
				// Every setter in this document repeats this pattern.
				if (value == _HwndToUse)
				{
					return;
				}
				_HwndToUse = value;
				NotifyPropertyChanged("HwndToUse");
			}
		}

		/// <summary>
		/// The binding name "WindowsList" differs from the property name, so renaming the property
		/// does not change which protobuf field it maps to.
		/// </summary>
		[VmBinding("WindowsList", typeof(FrameWork.Data.Switcher.display_settings.Builder))]
		public List<VideoSource> Windows
		{
			get
			{
				return _Windows;
			}
			set
			{
				// This is a reference comparison. Assigning the same list instance again, even
				// after changing its contents, raises no notification.
				if (value == _Windows)
				{
					return;
				}
				_Windows = value;
				NotifyPropertyChanged("Windows");
			}
		}

		/// <summary>
		/// Scopes is bound in both builder types, so one ScopesVisual carries fields from both
		/// messages; for example, OutputNum is bound through the display_settings_ui nested type.
		/// </summary>
		[VmBinding("Scopes", typeof(FrameWork.Data.Switcher.display_settings.Builder))]
		[VmBinding("Scopes", typeof(FrameWork.Data.Switcher.display_settings_ui.Builder))]
		public ScopesVisual Scopes
		{
			get
			{
				return _Scopes;
			}
			set
			{
				if (value == _Scopes)
				{
					return;
				}
				_Scopes = value;
				NotifyPropertyChanged("Scopes");
			}
		}

		[VmBinding("WindowProcampsList", typeof(FrameWork.Data.Switcher.display_settings.Builder))]
		public List<Procamp> WindowProcamps
		{
			get
			{
				return _WindowProcamps;
			}
			set
			{
				if (value == _WindowProcamps)
				{
					return;
				}
				_WindowProcamps = value;
				NotifyPropertyChanged("WindowProcamps");
			}
		}

		/// <summary>
		/// Unlike its neighbours, this VmBinding names neither a field nor a builder type.
		/// </summary>
		[VmBinding()]
		public SwitcherWindows SwitcherWindows
		{
			get
			{
				return _SwitcherWindows;
			}
			set
			{
				if (value == _SwitcherWindows)
				{
					return;
				}
				_SwitcherWindows = value;
				NotifyPropertyChanged("SwitcherWindows");
			}
		}

		/// <summary>
		/// The binding string keeps the "DevelopperMode" spelling, and it must match the protobuf
		/// field name as written.
		/// </summary>
		[VmBinding("DevelopperMode", typeof(FrameWork.Data.Switcher.display_settings.Builder))]
		public bool DevelopperMode
		{
			get
			{
				return _DevelopperMode;
			}
			set
			{
				if (value == _DevelopperMode)
				{
					return;
				}
				_DevelopperMode = value;
				NotifyPropertyChanged("DevelopperMode");

				// The event is raised only after a real change and after NotifyPropertyChanged,
				// and handlers receive the new state. For example, setting true while the value is
				// already true raises neither the notification nor the event.
				if(DeveloperModeChanged != null)
				DeveloperModeChanged(this,new DevModeEventArgs(_DevelopperMode));
			}
		}
	}

	/// <summary>
	/// Carries the developer-mode value as it stands after the change that raised
	/// DeveloperModeChanged.
	/// </summary>
	public class DevModeEventArgs : EventArgs
	{
		public bool IsInDevMode { get; set; }

		public DevModeEventArgs(bool isInDevMode)
		{
			IsInDevMode = isInDevMode;
		}
	}

	/// <summary>
	/// Holds four integer edges, each with a custom default of 0. The setters do not check that the
	/// edges keep any order relative to each other.
	/// </summary>
	public class Region : ViewModel
	{
		int _Left;
		int _Right;
		int _Top;
		int _Bottom;

		public Region(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int Left
		{
			get
			{
				return _Left;
			}
			set
			{
				if (value == _Left)
				{
					return;
				}
				_Left = value;
				NotifyPropertyChanged("Left");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int Right
		{
			get
			{
				return _Right;
			}
			set
			{
				if (value == _Right)
				{
					return;
				}
				_Right = value;
				NotifyPropertyChanged("Right");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int Top
		{
			get
			{
				return _Top;
			}
			set
			{
				if (value == _Top)
				{
					return;
				}
				_Top = value;
				NotifyPropertyChanged("Top");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int Bottom
		{
			get
			{
				return _Bottom;
			}
			set
			{
				if (value == _Bottom)
				{
					return;
				}
				_Bottom = value;
				NotifyPropertyChanged("Bottom");
			}
		}
	}

	/// <summary>
	/// Each channel starts at 1.0F, matching its Fc4Default, so the colour is white even before
	/// defaults are restored.
	/// </summary>
	public class GearColor : ViewModel
	{
		float _Red = 1.0F;
		float _Green = 1.0F;
		float _Blue = 1.0F;

		public GearColor(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1.0F)]
		public float Red
		{
			get
			{
				return _Red;
			}
			set
			{
				if (value == _Red)
				{
					return;
				}
				_Red = value;
				NotifyPropertyChanged("Red");

				// After a change, a parent that implements IProcessGearColorChanges recomputes
				// control visibility. Changing all three channels therefore makes three separate
				// calls.
				if(_parent as IProcessGearColorChanges != null)
					(_parent as IProcessGearColorChanges).UpdateControlsVisibility();
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1.0F)]
		public float Green
		{
			get
			{
				return _Green;
			}
			set
			{
				if (value == _Green)
				{
					return;
				}
				_Green = value;
				NotifyPropertyChanged("Green");

				if(_parent as IProcessGearColorChanges != null)
					(_parent as IProcessGearColorChanges).UpdateControlsVisibility();
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1.0F)]
		public float Blue
		{
			get
			{
				return _Blue;
			}
			set
			{
				if (value == _Blue)
				{
					return;
				}
				_Blue = value;
				NotifyPropertyChanged("Blue");

				if(_parent as IProcessGearColorChanges != null)
					(_parent as IProcessGearColorChanges).UpdateControlsVisibility();
			}
		}
	}

	/// <summary>
	/// Two views of one colour: float channels that are bound to the model, and a WPF Color in
	/// NetColor. The float fields start at 0 even though their defaults are 0.7/1.0/0.7.
	/// </summary>
	public class ScopesColor : ViewModel
	{
		float _Red;
		float _Green;
		float _Blue;

		public ScopesColor(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.7F)]
		public float Red
		{
			get
			{
				return _Red;
			}
			set
			{
				if (value == _Red)
				{
					return;
				}
				_Red = value;
				NotifyPropertyChanged("Red");

				// The flag is cleared before NetColor is set, so OnNetColorChanged skips writing
				// bytes back into the channels. Without it, the float just set would be
				// overwritten by its byte-rounded value.
				if(_listenForChanges)
				{
					_listenForChanges = false;
					// Each channel is scaled by 255 and truncated, and alpha is fixed at 255. For
					// example, Red 0.7F times 255.0 gives about 178.49998, which becomes the byte
					// 178.
					NetColor = new System.Windows.Media.Color()
					{
						R = (byte)(Red*255.0),
						B = (byte)(Blue*255.0),
						G = (byte)(Green*255.0),
						A = 255
					};
					_listenForChanges = true;
				}
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 1.0F)]
		public float Green
		{
			get
			{
				return _Green;
			}
			set
			{
				if (value == _Green)
				{
					return;
				}
				_Green = value;
				NotifyPropertyChanged("Green");

				// Same sync as in Red; each channel setter rebuilds the whole Color from all three
				// current channels.
				if(_listenForChanges)
				{
					_listenForChanges = false;
					NetColor = new System.Windows.Media.Color()
					{
						R = (byte)(Red*255.0),
						B = (byte)(Blue*255.0),
						G = (byte)(Green*255.0),
						A = 255
					};
					_listenForChanges = true;
				}
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.7F)]
		public float Blue
		{
			get
			{
				return _Blue;
			}
			set
			{
				if (value == _Blue)
				{
					return;
				}
				_Blue = value;
				NotifyPropertyChanged("Blue");

				// Same sync as in Red and Green, guarded by the same flag.
				if(_listenForChanges)
				{
					_listenForChanges = false;
					NetColor = new System.Windows.Media.Color()
					{
						R = (byte)(Red*255.0),
						B = (byte)(Blue*255.0),
						G = (byte)(Green*255.0),
						A = 255
					};
					_listenForChanges = true;
				}
			}
		}

		/// <summary>
		/// The dependency property defaults to Black, and OnNetColorChanged runs whenever the
		/// stored Color actually changes.
		/// </summary>
		public static readonly System.Windows.DependencyProperty NetColorProperty = System.Windows.DependencyProperty.Register("NetColor", typeof(System.Windows.Media.Color), typeof(ScopesColor), new System.Windows.UIPropertyMetadata(System.Windows.Media.Colors.Black, OnNetColorChanged));

		public System.Windows.Media.Color NetColor
		{
			get { return (System.Windows.Media.Color)GetValue(NetColorProperty); }
			set { SetValue(NetColorProperty, value); }
		}

		/// <summary>
		/// Runs when NetColor changes with the flag set, for instance from a bound colour control.
		/// It converts each byte back to a float by multiplying by 1/255, so the byte 178 becomes
		/// about 0.698. Clearing the flag first stops each channel setter from rebuilding NetColor
		/// midway, before all three channels are updated.
		/// </summary>
		protected static void OnNetColorChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if((sender as ScopesColor)._listenForChanges)
			{
				(sender as ScopesColor)._listenForChanges = false;
				(sender as ScopesColor).Red = (sender as ScopesColor).NetColor.R*(1/255.0f);
				(sender as ScopesColor).Blue = (sender as ScopesColor).NetColor.B*(1/255.0f);
				(sender as ScopesColor).Green = (sender as ScopesColor).NetColor.G*(1/255.0f);
				(sender as ScopesColor)._listenForChanges = true;
			}
		}
		/// <summary>
		/// Starts true and is cleared only for the duration of the two sync blocks above.
		/// </summary>
		private bool _listenForChanges = true;

		/// <summary>
		/// Passes false to the base method whatever isNewViewModel holds, then rebuilds NetColor
		/// from the restored channels. If that changes NetColor, the callback runs with the flag
		/// set and writes truncated values back. For example, 0.7 ends as 178/255.
		/// </summary>
		public override void RestoreDefaults(bool isNewViewModel = false)
		{
			base.RestoreDefaults(false);
			NetColor = new System.Windows.Media.Color()
				{
					R = (byte)(Red*255.0),
					B = (byte)(Blue*255.0),
					G = (byte)(Green*255.0),
					A = 255
				};
		}
	}

	/// <summary>
	/// Groups the scope settings. Most fields bind through the display_settings scopes_visual_type
	/// builder, and OutputNum binds through the display_settings_ui one.
	/// </summary>
	public class ScopesVisual : ViewModel
	{
		FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum _ScopesType;
		int _ScopesRowNumber;
		ScopesWindow _Waveform;
		ScopesWindow _Vectorscope;
		int _OutputNum;

		public ScopesVisual(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		/// <summary>
		/// The custom default source is scopes_source_dvm_all.
		/// </summary>
		[VmBinding("ScopesType", typeof(FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Builder))]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum.scopes_source_dvm_all)]
		public FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum ScopesType
		{
			get
			{
				return _ScopesType;
			}
			set
			{
				if (value == _ScopesType)
				{
					return;
				}
				_ScopesType = value;
				NotifyPropertyChanged("ScopesType");
			}
		}
		[VmBinding("ScopesRowNumber", typeof(FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Builder))]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int ScopesRowNumber
		{
			get
			{
				return _ScopesRowNumber;
			}
			set
			{
				if (value == _ScopesRowNumber)
				{
					return;
				}
				_ScopesRowNumber = value;
				NotifyPropertyChanged("ScopesRowNumber");
			}
		}
		[VmBinding("Waveform", typeof(FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Builder))]
		public ScopesWindow Waveform
		{
			get
			{
				return _Waveform;
			}
			set
			{
				if (value == _Waveform)
				{
					return;
				}
				_Waveform = value;
				NotifyPropertyChanged("Waveform");
			}
		}
		[VmBinding("Vectorscope", typeof(FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Builder))]
		public ScopesWindow Vectorscope
		{
			get
			{
				return _Vectorscope;
			}
			set
			{
				if (value == _Vectorscope)
				{
					return;
				}
				_Vectorscope = value;
				NotifyPropertyChanged("Vectorscope");
			}
		}
		/// <summary>
		/// Bound to the UI message rather than to the settings message. Its custom default is -1
		/// rather than 0.
		/// </summary>
		[VmBinding("OutputNum", typeof(FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.Builder))]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -1)]
		public int OutputNum
		{
			get
			{
				return _OutputNum;
			}
			set
			{
				if (value == _OutputNum)
				{
					return;
				}
				_OutputNum = value;
				NotifyPropertyChanged("OutputNum");
			}
		}
	}

	/// <summary>
	/// Settings for one scope window. Brightness defaults to 0.25F, while ShowSourceVideoColors and
	/// Color carry no Fc4Default attribute.
	/// </summary>
	public class ScopesWindow : ViewModel
	{
		bool _ShowSourceVideoColors;
		ScopesColor _Color;
		float _Brightness;

		public ScopesWindow(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		[VmBinding()]
		public bool ShowSourceVideoColors
		{
			get
			{
				return _ShowSourceVideoColors;
			}
			set
			{
				if (value == _ShowSourceVideoColors)
				{
					return;
				}
				_ShowSourceVideoColors = value;
				NotifyPropertyChanged("ShowSourceVideoColors");
			}
		}
		[VmBinding()]
		public ScopesColor Color
		{
			get
			{
				return _Color;
			}
			set
			{
				if (value == _Color)
				{
					return;
				}
				_Color = value;
				NotifyPropertyChanged("Color");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.25F)]
		public float Brightness
		{
			get
			{
				return _Brightness;
			}
			set
			{
				if (value == _Brightness)
				{
					return;
				}
				_Brightness = value;
				NotifyPropertyChanged("Brightness");
			}
		}
	}

	/// <summary>
	/// Holds two window handles stored as long, with no Fc4Default attributes.
	/// </summary>
	public class SwitcherWindows : ViewModel
	{
		long _HwndContainer;
		long _HwndPreviews;

		public SwitcherWindows(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		[VmBinding()]
		public long HwndContainer
		{
			get
			{
				return _HwndContainer;
			}
			set
			{
				if (value == _HwndContainer)
				{
					return;
				}
				_HwndContainer = value;
				NotifyPropertyChanged("HwndContainer");
			}
		}
		[VmBinding()]
		public long HwndPreviews
		{
			get
			{
				return _HwndPreviews;
			}
			set
			{
				if (value == _HwndPreviews)
				{
					return;
				}
				_HwndPreviews = value;
				NotifyPropertyChanged("HwndPreviews");
			}
		}
	}

	/// <summary>
	/// Describes one entry in the root Windows list. A change to AudioType or AudioRowNum also
	/// raises AudioRowNumChanged, so listeners can react to the audio assignment.
	/// </summary>
	public class VideoSource : ViewModel
	{
		bool _Enabled;
		FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum _VideoType;
		int _VideoRowNum;
		FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum _AudioType;
		int _AudioRowNum;
		Region _Rect;
		WindowSettings _WindowSettings;
		int _WindowProcampNumber;

		public event EventHandler AudioRowNumChanged;

		public VideoSource(RootViewModel owner, ViewModel parent) : base(owner, parent) {}
	
		/// <summary>
		/// Adds nothing to the base initialisation.
		/// </summary>
		public override void Init()
		{
			base.Init();
		}

		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, true)]
		public bool Enabled
		{
			get
			{
				return _Enabled;
			}
			set
			{
				if (value == _Enabled)
				{
					return;
				}
				_Enabled = value;
				NotifyPropertyChanged("Enabled");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum.window)]
		public FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum VideoType
		{
			get
			{
				return _VideoType;
			}
			set
			{
				if (value == _VideoType)
				{
					return;
				}
				_VideoType = value;
				NotifyPropertyChanged("VideoType");
			}
		}
		/// <summary>
		/// Maps to the binding name "VideoRowNumber" instead of the property name; the same applies
		/// to AudioRowNum and "AudioRowNumber".
		/// </summary>
		[VmBinding("VideoRowNumber")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int VideoRowNum
		{
			get
			{
				return _VideoRowNum;
			}
			set
			{
				if (value == _VideoRowNum)
				{
					return;
				}
				_VideoRowNum = value;
				NotifyPropertyChanged("VideoRowNum");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.audio_window)]
		public FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum AudioType
		{
			get
			{
				return _AudioType;
			}
			set
			{
				if (value == _AudioType)
				{
					return;
				}
				_AudioType = value;
				NotifyPropertyChanged("AudioType");

				// A change of type also raises AudioRowNumChanged, but OldRowNum and NewRowNum
				// both hold the current row. For example, with row 3, handlers get 3 and 3.
				if(AudioRowNumChanged != null)
					AudioRowNumChanged(this,new AudioRowNumChangedEventArgs(_AudioRowNum,_AudioRowNum));
			}
		}
		[VmBinding("AudioRowNumber")]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0)]
		public int AudioRowNum
		{
			get
			{
				return _AudioRowNum;
			}
			set
			{
				if (value == _AudioRowNum)
				{
					return;
				}
				// The previous row is captured before it is overwritten so the event can report
				// both values. For example, going from 2 to 5 raises OldRowNum 2 and NewRowNum 5.
				int old = _AudioRowNum;
				_AudioRowNum = value;
				NotifyPropertyChanged("AudioRowNum");

				if(AudioRowNumChanged != null)
					AudioRowNumChanged(this,new AudioRowNumChangedEventArgs(old,_AudioRowNum));
			}
		}
		/// <summary>
		/// The custom default is null, so code reading Rect or WindowSettings after defaults are
		/// restored must allow for a missing child.
		/// </summary>
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, null)]
		public Region Rect
		{
			get
			{
				return _Rect;
			}
			set
			{
				if (value == _Rect)
				{
					return;
				}
				_Rect = value;
				NotifyPropertyChanged("Rect");
			}
		}
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, null)]
		public WindowSettings WindowSettings
		{
			get
			{
				return _WindowSettings;
			}
			set
			{
				if (value == _WindowSettings)
				{
					return;
				}
				_WindowSettings = value;
				NotifyPropertyChanged("WindowSettings");
			}
		}
		/// <summary>
		/// The custom default is -1 rather than 0.
		/// </summary>
		[VmBinding()]
		[Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -1)]
		public int WindowProcampNumber
		{
			get
			{
				return _WindowProcampNumber;
			}
			set
			{
				if (value == _WindowProcampNumber)
				{
					return;
				}
				_WindowProcampNumber = value;
				NotifyPropertyChanged("WindowProcampNumber");
			}
		}
	}

	

	/// <summary>
	/// Old and new audio row numbers for AudioRowNumChanged; the AudioType setter passes the same
	/// value for both.
	/// </summary>
	public class AudioRowNumChangedEventArgs : EventArgs
	{
		public AudioRowNumChangedEventArgs(int oldRowNum, int newRowNum)
		{
			OldRowNum = oldRowNum;
			NewRowNum = newRowNum;
		}

		public int OldRowNum { get; set; }
		public int NewRowNum { get; set; }
	}
}
