/*
 * View model for one PTZ camera: it turns shortcut, dock and UI requests into camera commands and
 * echoes the resulting state to macros. Each request is routed by protocol. When ProtocolId is the
 * NDI id, the command becomes an XML string that goes either to the switcher input's frame
 * (virtual control) or into the shared Network.inputs_ui state. For any other protocol it becomes
 * a command_message protobuf sent on "PTZ.command". The constructor builds the preset dock and
 * attaches the handlers under a shortcut prefix built from the camera's index. Capability
 * properties read caps strings from the current NDI source, and NotifyCapabilities re-announces
 * them all at once whenever the protocol or source changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.UI;
using Framework.UI.Video;
using static FrameWork.Data.PTZ.config.Types;
using Components.UI.Switcher.Interfaces;
using FrameWork.Types;
using Google.ProtocolBuffers;
using FrameWork.Data.PTZ;
using Framework.UI.Localization;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Network;
using Utilities.ProtocolBuffers.CLR;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.PTZ.Constants;
using System.Threading;
using Components.UI.VideoControls.PresetDock;
using System.Windows.Input;
using FrameWork.Communication3.CLR;
using System.Windows;
using ColumnType = Components.UI.Switcher.Interfaces.Constants.ColumnType;

namespace Components.UI.PTZ.Models
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;

    public class Camera : ViewModel<camera.Builder>
    {
        /// <summary>
        /// Builds the single preset dock page, wires its gear, save and load requests, and attaches
        /// the shortcut handlers. Index must be known before ShortcutPrefix, and ShortcutPrefix
        /// before the dock and attachments, because both are keyed by that prefix.
        /// </summary>
        public Camera(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            // Index is the number of cameras already held by the parent Config when this one is
            // built. The first camera therefore gets 0, the second 1, and so on.
            Index = Model.Cameras.Count();
            // The prefix is 1-based, so Index 0 gives "ptz_input1_". Every shortcut name this
            // camera uses or sends is this prefix plus a command suffix.
            ShortcutPrefix = String.Format("ptz_input{0}_", Index + 1);
            // Only one page of 16 presets exists. SaveHWPreset and
            // CycleThroughPresetByIndexHandler both assume this page layout.
            MemPresetDockModels = new MemPresetDockModel[1];
            for (int page = 0; page < MemPresetDockModels.Length; ++page)
            {
                // The dock is named by the prefix without its trailing underscore (for example
                // "ptz_input1") and holds 16 slots. Each slot is created as a MemPreset owned by
                // this camera.
                var m = new MemPresetDockModel(ShortcutPrefix.TrimEnd('_'), string.Empty, 16,
                    (index, name) => new MemPreset(16 * page + index, name, this));
                // The gear request opens a modal comment dialog at the current mouse position,
                // seeded with the preset's alias and comment. Whatever the dialog returns is
                // written back to the preset.
                m.MemPresetGearRequest +=
                    (sender, e) =>
                    {
                        var mem = e.MemPreset as MemPreset;
                        if (mem == null)
                            return;

                        // The header shows the preset number 1-based, so preset index 4 is shown
                        // as 5.
                        var dlg = new CommentDialogModel(mem.Alias, mem.Comment);
                        dlg.Header = string.Format(Strings.PTZDataLinkHeaderPattern, mem.Index + 1);
                        dlg = DialogModel.OpenDialog(dlg, 
                            Application.Current.MainWindow,
                            ClickAwayMode.OnAnyClick,
                            Mouse.GetPosition(Application.Current.MainWindow)) as CommentDialogModel;
                        mem.Alias = dlg.Alias;
                        mem.Comment = dlg.Comment;
                    };
                // A save request with Shift held only refreshes the preset's snapshot and sends
                // nothing to the camera. Without Shift it stores the hardware preset, and
                // SaveHWPreset also refreshes the snapshot.
                m.MemPresetSaveRequest +=
                    (sender, e) =>
                    {
                        var mem = e.MemPreset as MemPreset;
                        if (mem == null)
                            return;

                        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            mem.SaveSnapshot();
                        }
                        else
                        {
                            SaveHWPreset(mem.Index);
                        }
                    };
                // A load request on an empty preset stores the current position into it instead of
                // recalling it. Clicking an unused slot therefore fills it.
                m.MemPresetLoadRequest +=
                    (sender, e) =>
                    {
                        var mem = e.MemPreset as MemPreset;
                        if (mem == null)
                            return;

                        if (mem.IsEmpty)
                        {
                            SaveHWPreset(mem.Index);
                        }
                        else
                        {
                            CallHWPreset(mem.Index);
                        }
                    };
                MemPresetDockModels[page] = m;
            }
            
            // Each command is registered under this camera's prefix, so several cameras share the
            // same command suffixes without clashing.
            var sh = Shortcuts.GetShortcuts();
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetPanValue, SetPanValueHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetTiltValue, SetTiltValueHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetZoomValue, SetZoomValueHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetPanSpeed, SetPanSpeedHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetTiltSpeed, SetTiltSpeedHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetZoomSpeed, SetZoomSpeedHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetPanTiltZoomFocusSpeed, SetPanTiltZoomFocusSpeedHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetResetSpeeds, SetResetSpeedsHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SelectPreset, SelectPresetHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SavePreset, SavePresetHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetPresetSpeed, SetPresetSpeedHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.ToggleAutoFocus, ToggleAutoFocusHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetAutoFocus, SetAutoFocusHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetFocusDelta, SetFocusDeltaHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetFocusValueDelta, SetFocusValueDeltaHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetFocusValue, SetFocusHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetAutoIris, SetAutoIrisHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetIrisValue, SetIrisHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetIrisValueDelta, SetIrisValueDeltaHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetWhiteBalance, SetWhiteBalanceHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetEnabled, SetEnabledHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetFlipped, SetFlipHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetInput, SetInputHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetProtocol, SetProtocolHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetSerialPort, SetSerialPortHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetChainIndex, SetChainIndexHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetSerialBaudrate, SetSerialBaudrateHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetIPAddress, SetIPAddressHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.SetIPPort, SetIPPortHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.CycleThroughPresetByIndex, CycleThroughPresetByIndexHandler);
            sh.AttachToShortcut(ShortcutPrefix + Constants.Commands.CallCallingPreset, CallCallingPresetHandler);
        }

        /// <summary>
        /// Protocol id that selects the NDI path in NDI, PTZ, the capability properties and every
        /// send method. It is also the fallback id when none is given.
        /// </summary>
        private static readonly string NDI_PROTOCOL_ID = "84D4B708-6C3B-4CF4-8D38-07A47B086BBC";
        /// <summary>
        /// Protocol id checked by IsLorvolin alongside the NDI custom-caps test.
        /// </summary>
        private static readonly string Lorvolin_PROTOCOL_ID = "7EA00BA3-E7CC-4478-B437-1840430B0AA0";

        public string ShortcutPrefix { get; private set; }

        /// <summary>
        /// The parent is expected to be a Config. Model is null otherwise, and members that use it,
        /// such as ProtocolId and InputIndex, depend on it.
        /// </summary>
        public Config Model { get { return _parent as Config; } }

        /// <summary>
        /// The camera starts on the NDI protocol before any configuration is applied.
        /// </summary>
        private string _protocolId = NDI_PROTOCOL_ID;
        [VmBinding]
        public string ProtocolId
        {
            get
            {
                return _protocolId;
            }
            set
            {
                // A null or empty id is normalised to the NDI id, so ProtocolId is never empty
                // after a set.
                if (string.IsNullOrEmpty(value))
                {
                    value = NDI_PROTOCOL_ID;
                }
                if (value == _protocolId) return;
                _protocolId = value;
                // Protocol is looked up by id in the parent's protocol list and stays null when no
                // entry matches.
                Protocol = string.IsNullOrEmpty(value) ? null : Model.Protocols.FirstOrDefault(p => p.Id == value);
                // The connection type follows the protocol and becomes CONNECTION_NONE when no
                // protocol entry matched. The IP port is overwritten only when the protocol has a
                // nonzero default port, so a user-set port survives for protocols without one.
                if (Connection != null)
                {
                    Connection.Type = Protocol != null ? Protocol.Type : connection_type_enum.CONNECTION_NONE;
                    if (Protocol != null && Protocol.DefaultIpPort != 0)
                    {
                        Connection.IP.Port = Protocol.DefaultIpPort;
                    }
                }

                // Protocol changes alter every capability result and the thumbnail source, so all
                // of these are refreshed before the change is echoed to macros and the XML page is
                // rebuilt.
                NotifyPropertyChanged("ProtocolId");
                NotifyPropertyChanged("Protocol");
                NotifyCapabilities();
                UpdateThumbnailPaths();
                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutPrefix + Constants.Commands.SetProtocol, value);
                Config.UpdateXmlPage();
            }
        }
        /// <summary>
        /// The entry from Config.Protocols matching ProtocolId, or null. It is set only by the
        /// ProtocolId setter.
        /// </summary>
        public Protocol Protocol { get; private set; }
        public int Index { get; private set; }
        /// <summary>
        /// The switcher column this camera is bound to. Only code in the same assembly can assign
        /// it.
        /// </summary>
        public Components.UI.Switcher.Column Column { get; internal set; }

        /// <summary>
        /// Holds the serial and IP settings that the connection shortcut handlers and GlobalId
        /// read. Those handlers touch its members directly, so a null connection makes them fail
        /// into their catch blocks.
        /// </summary>
        private Connection _connection;
        [VmBinding]
        public Connection Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                if (value == _connection) return;
                _connection = value;
                NotifyPropertyChanged("Connection");
            }
        }

        private bool _enabled;
        [VmBinding("Enabled")]
        public bool IsEnabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                NotifyPropertyChanged("IsEnabled");
                // Enabling or disabling is echoed to macros under this camera's prefix, so macro
                // state follows both UI and shortcut changes.
                SendToMacros(Constants.Commands.SetEnabled, value);
            }
        }

        private bool _connected;
        [VmBinding("Connected")]
        public bool IsConnected
        {
            get
            {
                return _connected;
            }
            set
            {
                if (value == _connected) return;
                _connected = value;
                NotifyPropertyChanged("IsConnected");
            }
        }

        private bool _moving;
        [VmBinding("Moving")]
        public bool IsMoving
        {
            get
            {
                return _moving;
            }
            set
            {
                // In position mode (UseSpeed false) IsAnimating mirrors every value written here,
                // even when IsMoving itself does not change. In speed mode IsAnimating is left as
                // it was.
                if (!UseSpeed)
                {
                    IsAnimating = value;
                }
                if (value == _moving) return;
                _moving = value;
                NotifyPropertyChanged("IsMoving");
            }
        }

        private bool _flip;
        [VmBinding]
        public bool Flip
        {
            get
            {
                return _flip;
            }
            set
            {
                if (value == _flip) return;
                _flip = value;
                NotifyPropertyChanged("Flip");
                SendToMacros(Constants.Commands.SetFlipped, value);
            }
        }

        private bool _tally_program;
        [VmBinding]
        public bool TallyProgram
        {
            get
            {
                return _tally_program;
            }
            set
            {
                if (value == _tally_program) return;
                _tally_program = value;
                NotifyPropertyChanged("TallyProgram");
            }
        }

        private bool _tally_preview;
        [VmBinding]
        public bool TallyPreview
        {
            get
            {
                return _tally_preview;
            }
            set
            {
                if (value == _tally_preview) return;
                _tally_preview = value;
                NotifyPropertyChanged("TallyPreview");
            }
        }

        private camera_specs _specs;
        public camera_specs Specs
        {
            get
            {
                return _specs;
            }
            set
            {
                if (value == _specs) return;
                _specs = value;
                NotifyPropertyChanged("Specs");
                // HwPresets lists the valid hardware preset numbers from 0 upward. For example,
                // NumberOfHwPresets 8 gives 0..7, and null specs give null.
                HwPresets = value != null ? Enumerable.Range(0, value.NumberOfHwPresets).ToArray() : null;
                NotifyPropertyChanged("HwPresets");
            }
        }

        /// <summary>
        /// Chooses between speed control (continuous pan/tilt/zoom speeds) and position control.
        /// The value handlers for pan, tilt and zoom are ignored while it is true.
        /// </summary>
        private bool _use_speed;
        [VmBinding]
        public bool UseSpeed
        {
            get
            {
                return _use_speed;
            }
            set
            {
                if (value == _use_speed) return;
                _use_speed = value;
                NotifyPropertyChanged("UseSpeed");
            }
        }
        private double _pan_speed;
        [VmBinding]
        public double PanSpeed
        {
            get
            {
                return _pan_speed;
            }
            set
            {
                if (value == _pan_speed) return;
                _pan_speed = value;
                NotifyPropertyChanged("PanSpeed");
            }
        }
        private double _tilt_speed;
        [VmBinding]
        public double TiltSpeed
        {
            get
            {
                return _tilt_speed;
            }
            set
            {
                if (value == _tilt_speed) return;
                _tilt_speed = value;
                NotifyPropertyChanged("TiltSpeed");
            }
        }
        private double _zoom_speed;
        [VmBinding]
        public double ZoomSpeed
        {
            get
            {
                return _zoom_speed;
            }
            set
            {
                if (value == _zoom_speed) return;
                _zoom_speed = value;
                NotifyPropertyChanged("ZoomSpeed");
            }
        }
        private double _focus_speed;
        [VmBinding]
        public double FocusSpeed
        {
            get
            {
                return _focus_speed;
            }
            set
            {
                if (value == _focus_speed) return;
                _focus_speed = value;
                NotifyPropertyChanged("FocusSpeed");
            }
        }
        private double _preset_speed;
        [VmBinding]
        public double PresetSpeed
        {
            get
            {
                return _preset_speed;
            }
            set
            {
                if (value == _preset_speed) return;
                _preset_speed = value;
                NotifyPropertyChanged("PresetSpeed");
                // Macros and shortcut state see preset speed as a whole percentage, so 0.75 is
                // sent as 75. SetPresetSpeedHandler performs the reverse conversion.
                SendToMacros(Constants.Commands.SetPresetSpeed, (int)(value * 100));
                Shortcuts.GetShortcuts().SetState(ShortcutPrefix + Constants.Commands.SetPresetSpeed, (int)(value * 100));
            }
        }

        private bool _invert_pan;
        [VmBinding]
        public bool InvertPan
        {
            get
            {
                return _invert_pan;
            }
            set
            {
                if (value == _invert_pan) return;
                _invert_pan = value;
                NotifyPropertyChanged("InvertPan");
            }
        }

        private bool _invert_tilt;
        [VmBinding]
        public bool InvertTilt
        {
            get
            {
                return _invert_tilt;
            }
            set
            {
                if (value == _invert_tilt) return;
                _invert_tilt = value;
                NotifyPropertyChanged("InvertTilt");
            }
        }

        private bool _invert_zoom;
        [VmBinding]
        public bool InvertZoom
        {
            get
            {
                return _invert_zoom;
            }
            set
            {
                if (value == _invert_zoom) return;
                _invert_zoom = value;
                NotifyPropertyChanged("InvertZoom");
            }
        }

        /// <summary>
        /// The switcher source currently feeding this camera's input. Setting it also updates
        /// NDISource, using the source only when it implements IRemoteSource.
        /// </summary>
        private ISourceBase _switcherSource;
        public ISourceBase SwitcherSource
        {
            get
            {
                return _switcherSource;
            }
            private set
            {
                if (_switcherSource == value) return;
                // The previous value is kept so a reset is sent only when an existing source is
                // replaced, not on the first assignment.
                var current_source = _switcherSource;
                _switcherSource = value;
                NDISource = value as IRemoteSource;
                if (current_source != null && Config.SupportsVirtualPTZ)
                {
                    // The reset is forced through the virtual path, which writes it to the
                    // switcher input's frame whatever the current capabilities say.
                    SendCommandNDI("<ntk_ptz_reset />", true);
                }
            }
        }

        /// <summary>
        /// The remote source whose caps strings decide the NDI capabilities. Its PropertyChanged is
        /// subscribed only while it is the current source.
        /// </summary>
        private IRemoteSource _ndiSource;
        public IRemoteSource NDISource
        {
            get
            {
                return _ndiSource;
            }
            private set
            {
                if (_ndiSource == value) return;
                // The old source is unhooked first so a replaced source can no longer trigger
                // capability refreshes here.
                if (_ndiSource != null)
                {
                    _ndiSource.PropertyChanged -= NDISourcePropertyChanged;
                }
                // A new source counts as a change when there was none before or when "URL,Name"
                // differs, compared case-insensitively. Only then is the time recorded, which
                // opens the 300 ms window used by NotifyNDISourceChanged.
                if (value is ISourceBase)
                {
                    // if this is another source or it has another URL then the NDI_PROTOCOL_ID connection was requested
                    if (_ndiSource == null ||
                        (string.Compare(string.Format("{0},{1}", (_ndiSource as ISourceBase).URL, (_ndiSource as ISourceBase).Name), string.Format("{0},{1}", (value as ISourceBase).URL, (value as ISourceBase).Name), true)) != 0)
                    {
                        _protocol_source_set_time = DateTime.Now;
                    }
                }
                _ndiSource = value;
                if (_ndiSource != null)
                {
                    _ndiSource.PropertyChanged += NDISourcePropertyChanged;
                }
                NotifyPropertyChanged("NDISource");
                NotifyPropertyChanged("NDI");
                NotifyCapabilities();
                // Thumbnails depend on the source only in NDI mode, so they are refreshed just for
                // that protocol.
                if (ProtocolId == NDI_PROTOCOL_ID)
                {
                    UpdateThumbnailPaths();
                }
            }
        }
        /// <summary>
        /// Only a "PTZ" property change from a remote source matters here. It re-announces NDI and
        /// the capabilities, and it refreshes thumbnails through BeginInvokeIfNecessary because the
        /// event may arrive on another thread.
        /// </summary>
        private void NDISourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((sender is IRemoteSource) == false)
                return;

            if (e.PropertyName == "PTZ")
            {
                NotifyPropertyChanged("NDI");
                NetUtilities.BeginInvokeIfNecessary(
                    () =>
                    {
                        UpdateThumbnailPaths();
                    });
                NotifyCapabilities();
            }
        }

        /// <summary>
        /// Zero-based switcher input column, or -1 for none. NonInput, SendCommandNDI and the
        /// source lookup all treat values outside the column range as no usable input.
        /// </summary>
        private int _inputIndex = -1;
        [VmBinding]
        public int InputIndex
        {
            get
            {
                return _inputIndex;
            }
            set
            {
                if (value == _inputIndex) return;
                var old = _inputIndex;
                _inputIndex = value;
                NotifyPropertyChanged("InputIndex");

                // Tally depends on which input each camera uses, so the parent recomputes it as
                // soon as the index changes.
                Model.UpdateTally();

                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutPrefix + Constants.Commands.SetInput, value);

                // When the source service becomes available, the current switcher source for this
                // input is taken, and a SourceChanged handler is added. The handler compares
                // against the _inputIndex field at event time, so it follows later index changes.
                ServiceResolver.AddServiceNotifier<ISourceService>(service =>
                {
                    var sourceNotifier = service.GetNotifierForExternalInputViewModel("Video");
                    if (sourceNotifier != null)
                    {
                        this.SwitcherSource = sourceNotifier.GetSourceOnSwitcher(this._inputIndex);
                        sourceNotifier.SourceChanged +=
                            (s, e) =>
                            {
                                if (e.SwitcherIndex != this._inputIndex)
                                    return;
                                this.SwitcherSource = e.Source;
                            };
                    }
                });

                // The per-input video source shortcut is 1-based: index 2 listens on
                // "input3_video_source". The old input's subscription is removed first so only the
                // current input triggers SourceChangeEventHandler.
                if (old >= 0)
                    Shortcuts.GetShortcuts().RemoveFromShortcut("input" + (old + 1) + "_video_source", SourceChangeEventHandler);
                Shortcuts.GetShortcuts().AttachToShortcut("input" + (value + 1) + "_video_source", SourceChangeEventHandler);
            }
        }

        /// <summary>
        /// A video source change on the bound input is passed to NotifyNDISourceChanged with the
        /// current source. That switches back to NDI only within 300 ms of the source being set.
        /// </summary>
        private void SourceChangeEventHandler(object sender, EventArgs e)
        {
            NotifyNDISourceChanged(NDISource);
        }

        private bool _animating;
        public bool IsAnimating
        {
            get
            {
                return _animating;
            }
            set
            {
                if (value == _animating) return;
                _animating = value;
                NotifyPropertyChanged("IsAnimating");
            }
        }

        /// <summary>
        /// Time at which a different NDI source was last assigned. NotifyNDISourceChanged uses it
        /// to accept non-forced changes only within 300 ms.
        /// </summary>
        private DateTime _protocol_source_set_time;

        /// <summary>
        /// Pan, tilt and zoom positions always raise change notifications, even when the value is
        /// unchanged, so repeated positions still reach bindings.
        /// </summary>
        private double _pan;
        [VmBinding]
        public double Pan
        {
            get
            {
                return _pan;
            }
            set
            {
                _pan = value;
                NotifyPropertyChanged("Pan");
            }
        }
        private double _tilt;
        [VmBinding]
        public double Tilt
        {
            get
            {
                return _tilt;
            }
            set
            {
                _tilt = value;
                NotifyPropertyChanged("Tilt");
            }
        }
        private double _zoom;
        [VmBinding]
        public double Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                _zoom = value;
                NotifyPropertyChanged("Zoom");
            }
        }
        private bool _auto_focus;
        [VmBinding]
        public bool AutoFocus
        {
            get
            {
                return _auto_focus;
            }
            set
            {
                if (value == _auto_focus) return;
                _auto_focus = value;
                NotifyPropertyChanged("AutoFocus");
                // The shortcut state is updated alongside the property. ToggleAutoFocus reads that
                // shortcut state rather than this field.
                Shortcuts.GetShortcuts().SetState(ShortcutPrefix + "set_auto_focus", value);
                SendToMacros(Constants.Commands.SetAutoFocus, value);
            }
        }
        private double _focus;
        [VmBinding]
        public double Focus
        {
            get
            {
                return _focus;
            }
            set
            {
                // Manual focus writes are dropped while auto focus is on. The value is then
                // clamped to 0..1, so 1.3 becomes 1.
                if (AutoFocus) return;
                value = Math.Min(1, Math.Max(0, value));
                if (value == _focus) return;
                _focus = value;
                NotifyPropertyChanged("Focus");
                SendToMacros(Constants.Commands.SetFocusValue, value);
            }
        }
        private bool _auto_iris;
        [VmBinding]
        public bool AutoIris
        {
            get
            {
                return _auto_iris;
            }
            set
            {
                if (value == _auto_iris) return;
                _auto_iris = value;
                NotifyPropertyChanged("AutoIris");
                Shortcuts.GetShortcuts().SetState(ShortcutPrefix + "set_auto_iris", value);
                SendToMacros(Constants.Commands.SetAutoIris, value);
            }
        }

        private double _iris;
        [VmBinding]
        public double Iris
        {
            get
            {
                return _iris;
            }
            set
            {
                if (AutoIris) return;
                // Iris is clamped to -1..1 and ignored while auto iris is on. For example, -1.5
                // becomes -1.
                value = Math.Min(1, Math.Max(-1, value));
                if (value == _iris) return;
                _iris = value;
                NotifyPropertyChanged("Iris");
                SendToMacros(Constants.Commands.SetIrisValue, value);
            }
        }
        private white_balance_enum _wb;
        [VmBinding("Wb")]
        public white_balance_enum WhiteBalance
        {
            get
            {
                return _wb;
            }
            set
            {
                if (value == _wb) return;
                _wb = value;
                NotifyPropertyChanged("WhiteBalance");
                // White balance is sent to macros as its integer value, the same number SetWB and
                // SetWhiteBalanceHandler accept.
                SendToMacros(Constants.Commands.SetWhiteBalance, (int)value);
            }
        }
        private Auth _credentials;
        [VmBinding]
        public Auth Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                if (value == _credentials) return;
                _credentials = value;
                NotifyPropertyChanged("Credentials");
            }
        }

        /// <summary>
        /// Valid hardware preset numbers derived from Specs, or null when no specs are set.
        /// </summary>
        public int[] HwPresets { get; private set; }
        /// <summary>
        /// True while a preset cycle is in progress. CycleThroughPresetByIndexHandler starts it,
        /// and the 3 second timer or CallCallingPresetHandler ends it.
        /// </summary>
        public bool PresetCycling { get; set; }
        public int PresetCyclingIndex { get; set; }
        /// <summary>
        /// Guards creation, restart and disposal of the preset cycle timer, which is also touched
        /// from the timer's own thread-pool callback.
        /// </summary>
        private object _presetCycleTimerLock = new object();
        private Timer _presetCycleTimer;

        public bool IsSelected
        {
            get
            {
                return _selected;
            }
            set
            {
                if (value == _selected) return;
                _selected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// True when the input index is out of range or points at a clean feed or DDR column.
        /// Virtual then treats an NDI camera as virtual whatever its caps say.
        /// </summary>
        public bool NonInput
        {
            get
            {
                return InputIndex < 0 || InputIndex >= Config.InputColumns.Length
                    || Config.InputColumns[InputIndex].Type == ColumnType.CT_CLEAN_FEED
                    || Config.InputColumns[InputIndex].Type == ColumnType.CT_DDR;
            }
        }

        /// <summary>
        /// Selects the NDI command path for every send method. An empty ProtocolId also counts,
        /// although the setter never stores one.
        /// </summary>
        public bool NDI
        {
            get
            {
                return string.IsNullOrEmpty(ProtocolId) || ProtocolId == NDI_PROTOCOL_ID;
            }
        }
        /// <summary>
        /// Virtual control needs Config support and the NDI protocol id. After that it is virtual
        /// for non-input columns, for a missing source and for sources without PTZ caps. Otherwise
        /// both the pan/tilt and zoom caps must read "virtual", compared case-insensitively.
        /// </summary>
        public bool Virtual
        {
            get
            {
                if (!Config.SupportsVirtualPTZ || ProtocolId != NDI_PROTOCOL_ID)
                    return false;
                if (NonInput)
                    return true;
                if (NDISource == null || !PTZ)
                    return true;
                var pt_caps = NDISource.GetCaps("ntk_pan_tilt");
                var z_caps = NDISource.GetCaps("ntk_zoom");
                return string.Compare(pt_caps, "virtual", ignoreCase: true) == 0 && string.Compare(z_caps, "virtual", ignoreCase: true) == 0;
            }
        }
        /// <summary>
        /// Non-NDI protocols are assumed to support PTZ. For NDI the source must report "ntk_ptz"
        /// exactly as "true"; other Supports* properties follow the same rule with their own caps
        /// keys.
        /// </summary>
        public bool PTZ
        {
            get
            {
                return ProtocolId != NDI_PROTOCOL_ID || (NDISource != null && NDISource.GetCaps("ntk_ptz") == "true");
            }
        }
        public bool SupportsWhiteBalance
        {
            get
            {
                return ProtocolId != NDI_PROTOCOL_ID || (NDISource != null && NDISource.GetCaps("ntk_white_balance") == "true");
            }
        }
        public bool SupportsExposure
        {
            get
            {
                return ProtocolId != NDI_PROTOCOL_ID || (NDISource != null && (NDISource.GetCaps("ntk_iris") == "true" || NDISource.GetCaps("ntk_exposure") == "true"));
            }
        }
        public bool SupportsFocus
        {
            get
            {
                return ProtocolId != NDI_PROTOCOL_ID || (NDISource != null && NDISource.GetCaps("ntk_focus") == "true");
            }
        }
        public bool SupportsAutoFocus
        {
            get
            {
                return ProtocolId != NDI_PROTOCOL_ID || (NDISource != null && NDISource.GetCaps("ntk_autofocus") == "true");
            }
        }
        /// <summary>
        /// Preset speed is offered for every protocol and source.
        /// </summary>
        public bool SupportsPresetSpeed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// True for the Lorvolin protocol id, or for an NDI source whose "ntk_ptz_custom" caps read
        /// "lorvolin". The OSD methods do nothing unless it holds.
        /// </summary>
        public bool IsLorvolin
        {
            get
            {
                return ProtocolId == Lorvolin_PROTOCOL_ID || 
                    (ProtocolId == NDI_PROTOCOL_ID && NDISource != null && NDISource.GetCaps("ntk_ptz_custom") == "lorvolin");
            }
        }

        /// <summary>
        /// True only for one fixed protocol id.
        /// </summary>
        public bool NeedsLogin { get { return ProtocolId == "92233D89-2A8E-445F-BFCE-00ADA39B71C0"; } }

        /// <summary>
        /// Recalls hardware preset n at the current PresetSpeed. NDI sends the speed as a float.
        /// Other protocols pack it into one value: preset number in the high bits and the speed
        /// percentage in the low 8 bits.
        /// </summary>
        public void CallHWPreset(int n)
        {
            if (NDI)
            {
                var speed = PresetSpeed;
                if (Virtual)
                {
                    // On virtual cameras the endpoints are remapped: speed 0 becomes 1 and speed 1
                    // becomes 0.999. All other speeds pass through unchanged.
                    if (speed == 0)
                    {
                        speed = 1;
                    }
                    else if (speed == 1)
                    {
                        speed = 0.999;
                    }
                }
                SendCommandNDI("ntk_ptz_recall_preset", new Dictionary<string, object> {
                    { "index", n },
                    { "speed", (float)speed }
                });
            }
            else
            {
                // For example, n = 3 with PresetSpeed 0.5 gives (3 << 8) | 50 = 818. The
                // percentage is clamped to 0..100 first.
                SendCommand(command_enum.CMD_RECALL_HW_MEM, (n << 8) | Math.Max(0, Math.Min(100, (int)(PresetSpeed * 100))));
            }
        }

        /// <summary>
        /// Stores hardware preset n, tells macros, then refreshes the snapshot of the matching dock
        /// slot. Slot lookup uses page n / 16 and slot n % 16.
        /// </summary>
        public void SaveHWPreset(int n)
        {
            if (NDI)
            {
                SendCommandNDI("ntk_ptz_store_preset", new Dictionary<string, object> {
                    { "index", n }
                });
            }
            else
            {
                SendCommand(command_enum.CMD_STORE_HW_MEM, n);
            }
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutPrefix + Constants.Commands.SavePreset, n);

            // Preset numbers beyond the dock pages have no slot to refresh. With one page, n = 20
            // maps to page 1 and returns here; n = 5 maps to page 0, slot 5.
            if (n / 16 >= MemPresetDockModels.Length)
                return;
            var dock_model = MemPresetDockModels[n / 16];
            if (dock_model == null)
                return;
            var mem = dock_model.MemPresets[n % 16] as MemPreset;
            if (mem == null)
                return;
            mem.SaveSnapshot();
        }
        public MemPresetDockModel[] MemPresetDockModels { get; private set; }

        /// <summary>
        /// Time window in milliseconds, shared by focus and iris, during which a redundant
        /// switch-off request is ignored.
        /// </summary>
        int _auto_focus_iris_timeout = 1000;
        DateTime _last_auto_focus_time;
        /// <summary>
        /// Sets auto focus on the camera and in the shortcut state. A switch-off request made while
        /// AutoFocus already reads off is dropped if less than 1000 ms have passed since the last
        /// switch-on here. For example, on at t = 0, AutoFocus cleared elsewhere, then off
        /// requested at t = 500 ms: the request is ignored.
        /// </summary>
        public void SetAutoFocus(bool value, bool check_time = true)
        {
            if (!value && AutoFocus == value && check_time)
            {
                if ((DateTime.Now - _last_auto_focus_time).TotalMilliseconds < _auto_focus_iris_timeout)
                {
                    return;
                }
            }
            AutoFocus = value;
            if (NDI)
            {
                SendCommandNDI("ntk_ptz_focus", new Dictionary<string, object> {
                    { "mode", value ? "auto" : "manual"}
                });
            }
            else
            {
                // Non-NDI protocols encode auto focus as -1 and manual mode as the current focus
                // distance.
                SendCommand(command_enum.CMD_SET_AUTO_FOCUS, value ? -1.0 : Focus);
            }
            Shortcuts.GetShortcuts().SetState(ShortcutPrefix + "set_auto_focus", value);
            // Only switch-on records a time; switch-off resets it to the default. After an
            // explicit off, further off requests are never debounced.
            _last_auto_focus_time = value ? DateTime.Now : default(DateTime);
        }
        /// <summary>
        /// Sends a manual focus distance. Requests are ignored while auto focus is on, so callers
        /// that adjust focus must first turn auto focus off, as SetFocusValueDeltaHandler does.
        /// </summary>
        public void SetFocusValue(double value)
        {
            if (AutoFocus) return;

            Focus = value;

            if (NDI)
            {
                SendCommandNDI("ntk_ptz_focus", new Dictionary<string, object> {
                    { "mode", "manual"},
                    { "distance", (float)value }
                });
            }
            else
            {
                SendCommand(command_enum.CMD_SET_FOCUS, value);
            }
        }

        DateTime _last_auto_iris_time;
        /// <summary>
        /// Mirrors SetAutoFocus for exposure, using the same 1000 ms debounce on redundant
        /// switch-off requests.
        /// </summary>
        public void SetAutoIris(bool value, bool check_time = true)
        {
            if (!value && AutoIris == value && check_time)
            {
                if ((DateTime.Now - _last_auto_iris_time).TotalMilliseconds < _auto_focus_iris_timeout)
                {
                    return;
                }
            }
            AutoIris = value;
            if (NDI)
            {
                SendCommandNDI("ntk_ptz_exposure", new Dictionary<string, object> {
                    { "mode", value ? "auto" : "manual"}
                });
            }
            else
            {
                // Non-NDI protocols receive auto exposure as 1 (on) or 0 (off).
                SendCommand(command_enum.CMD_SET_AUTO_EXPOSURE, value ? 1 : 0);
            }
            Shortcuts.GetShortcuts().SetState(ShortcutPrefix + "set_auto_iris", value);
            _last_auto_iris_time = value ? DateTime.Now : default(DateTime);
        }
        /// <summary>
        /// The toggle starts from the shortcut state, not the property. A missing or non-bool state
        /// counts as off, so the first toggle turns auto focus on.
        /// </summary>
        public void ToggleAutoFocus()
        {
            var currentState = Shortcuts.GetShortcuts().GetState(ShortcutPrefix + "set_auto_focus") as bool?;
            var newState = currentState.HasValue && currentState.Value ? false : true;
            SetAutoFocus(newState, check_time: true);
        }
        public void ToggleAutoIris()
        {
            var currentState = Shortcuts.GetShortcuts().GetState(ShortcutPrefix + "set_auto_iris") as bool?;
            var newState = currentState.HasValue && currentState.Value ? false : true;
            SetAutoIris(newState, check_time: true);
        }


        public void SetIrisValue(double value)
        {
            if (AutoIris) return;

            Iris = value;

            if (NDI)
            {
                SendCommandNDI("ntk_ptz_exposure", new Dictionary<string, object> {
                    { "mode", "manual"},
                    { "value", (float)value }
                });
            }
            else
            {
                SendCommand(command_enum.CMD_SET_EXPOSURE, value);
            }
        }

        /// <summary>
        /// Applies a white balance number. NDI maps it to a mode name, and other protocols receive
        /// the raw number.
        /// </summary>
        public void SetWB(int value)
        {
            WhiteBalance = (white_balance_enum)value;

            if (NDI)
            {
                bool lorvolin = false;
                string mode = "auto";
                // 1 indoor, 2 outdoor, 3 manual, 4 one_push; 1000 and 1001 are Lorvolin modes. Any
                // other number, including 0, falls back to "auto".
                switch (value)
                {
                    case 1:
                        mode = "indoor";
                        break;
                    case 2:
                        mode = "outdoor";
                        break;
                    case 3:
                        mode = "manual";
                        break;
                    case 4:
                        mode = "one_push";
                        break;
                    case 1000:
                        mode = "awb_a";
                        lorvolin = true;
                        break;
                    case 1001:
                        mode = "awb_b";
                        lorvolin = true;
                        break;
                }
                // Lorvolin modes are wrapped in an ntk_ptz_custom element, giving XML such as
                // <ntk_ptz_custom><lorvolin_ptz_white_balance mode="awb_a" /></ntk_ptz_custom>.
                if (lorvolin)
                {
                    SendCommandNDI(new System.Xml.Linq.XElement("ntk_ptz_custom",
                        new System.Xml.Linq.XElement("lorvolin_ptz_white_balance",
                            new System.Xml.Linq.XAttribute("mode", mode))).ToString());
                }
                else
                {
                    SendCommandNDI("ntk_ptz_white_balance", new Dictionary<string, object> {
                        { "mode", mode}
                    });
                }
            }
            else
            {
                SendCommand(command_enum.CMD_SET_WB, value);
            }
        }

        /// <summary>
        /// Sends the Lorvolin white balance execute command. It does so only on the NDI path; other
        /// protocols get nothing.
        /// </summary>
        public void AWBExecute()
        {
            if (NDI)
            {
                SendCommandNDI(new System.Xml.Linq.XElement("ntk_ptz_custom",
                        new System.Xml.Linq.XElement("lorvolin_ptz_white_balance_execute")).ToString());
            }
        }

        /// <summary>
        /// Flip is sent only over NDI. The Flip property and its macro echo are updated separately
        /// through SetFlipHandler.
        /// </summary>
        public void SetFlip(bool value)
        {
            if (NDI)
            {
                SendCommandNDI("ntk_ptz_flip", new Dictionary<string, object>{
                    {"enabled", value}
                });
            }
        }

        /// <summary>
        /// Shows or hides the on-screen menu on Lorvolin cameras. Over NDI this happens only when
        /// the source's model name starts with one of the two listed prefixes; otherwise nothing is
        /// sent.
        /// </summary>
        public void SetOSDVisibility(bool visible)
        {
            if (!IsLorvolin)
                return;
            if (NDI)
            {
                if (NDISource != null && !string.IsNullOrEmpty(NDISource.NDIModelName) &&
                    (NDISource.NDIModelName.StartsWith("AW-HE130") || NDISource.NDIModelName.StartsWith("AW-HN130")))
                {
                    SendCommandNDI(new System.Xml.Linq.XElement("ntk_ptz_custom",
                            new System.Xml.Linq.XElement("lorvolin_ptz_osd",
                                new System.Xml.Linq.XAttribute("visible", visible),
                                new System.Xml.Linq.XAttribute("ignore_priority", true))).ToString());
                }
            }
            else
            {
                SendCommand(command_enum.CMD_PTZ_LORVOLIN_OSD, visible ? 1 : 0);
            }
        }

        public enum OSDCursorMoveEnum
        {
            Left, Right, Up, Down,
        }
        /// <summary>
        /// Moves the on-screen menu cursor on Lorvolin cameras. NDI sends the lower-case direction
        /// name, such as "left", and other protocols send the enum ordinal (Left 0, Right 1, Up 2,
        /// Down 3).
        /// </summary>
        public void MoveOSDCursor(OSDCursorMoveEnum move)
        {
            if (!IsLorvolin)
                return;
            if (NDI)
            {
                SendCommandNDI(new System.Xml.Linq.XElement("ntk_ptz_custom",
                        new System.Xml.Linq.XElement("lorvolin_ptz_osd",
                            new System.Xml.Linq.XAttribute("cursor_move", move.ToString().ToLower()))).ToString());
            }
            else
            {
                SendCommand(command_enum.CMD_PTZ_LORVOLIN_OSD_CURSOR_MOVE, (int)move);
            }
        }

        /// <summary>
        /// Confirms the highlighted on-screen menu item on Lorvolin cameras and does nothing for
        /// other cameras.
        /// </summary>
        public void OSDCursorSelect()
        {
            if (!IsLorvolin)
                return;
            if (NDI)
            {
                SendCommandNDI(new System.Xml.Linq.XElement("ntk_ptz_custom",
                        new System.Xml.Linq.XElement("lorvolin_ptz_osd",
                            new System.Xml.Linq.XAttribute("cursor_select", true))).ToString());
            }
            else
            {
                SendCommand(command_enum.CMD_PTZ_LORVOLIN_OSD_CURSOR_SELECT);
            }
        }

        /// <summary>
        /// Applies any mix of axis speeds and absolute focus or iris values. Null means leave that
        /// axis alone. Inversion is applied first, then the command is sent on the protocol's path,
        /// and finally the resulting speeds are echoed to macros.
        /// </summary>
        public void MoveSpeed(double? pan = null, double? tilt = null, double? zoom = null, double? focus = null,
            double? focus_value = null, double? iris_value = null)
        {
            // With every argument null there is nothing to send or echo.
            if (pan == null && tilt == null && zoom == null && focus == null && focus_value == null && iris_value == null)
                return;

            // Inversion flips the sign before any sending. An inverted pan of 0.4 is therefore
            // handled as -0.4 everywhere below, including the macro echo.
            if (InvertPan && pan != null)
                pan = -pan;
            if (InvertTilt && tilt != null)
                tilt = -tilt;
            if (InvertZoom && zoom != null)
                zoom = -zoom;

            if (NDI)
            {
                if (pan != null || tilt != null)
                {
                    // Pan and tilt share one command, so a missing axis is filled with the last
                    // speed sent for it. Both are sent negated: a pan of 0.5 goes out as pan_speed
                    // -0.5.
                    SendCommandNDI("ntk_ptz_pan_tilt_speed", new Dictionary<string, object> {
                        { "pan_speed", pan != null ? -(float)pan : _currentPanSpeed },
                        { "tilt_speed", tilt != null ? -(float)tilt : _currentTiltSpeed }
                    });
                    // The last sent speeds are stored so a later call that changes only one axis
                    // keeps the other moving.
                    if (pan != null)
                        _currentPanSpeed = -(float)pan;
                    if (tilt != null)
                        _currentTiltSpeed = -(float)tilt;
                }

                if (zoom != null)
                {
                    SendCommandNDI("ntk_ptz_zoom_speed", new Dictionary<string, object> {
                        { "zoom_speed", (float)zoom }
                    });
                }

                if (focus != null)
                {
                    SendCommandNDI("ntk_ptz_focus_speed", new Dictionary<string, object> {
                        { "focus_speed", (float)focus }
                    });
                }

                // Focus is updated through its property, which is ignored in auto focus mode. The
                // manual focus command is still sent.
                if (focus_value != null)
                {
                    Focus = focus_value.Value;
                    SendCommandNDI("ntk_ptz_focus", new Dictionary<string, object> {
                        { "mode", "manual"},
                        { "distance", (float)focus_value.Value }
                    });
                }
                if (iris_value != null)
                {
                    Iris = iris_value.Value;
                    SendCommandNDI("ntk_ptz_exposure", new Dictionary<string, object> {
                        { "mode", "manual"},
                        { "value", (float)iris_value.Value }
                    });
                }
            }
            else
            {
                if (pan != null || tilt != null || zoom != null || focus != null)
                {
                    // The speed properties are written inside a change block. The body is rerun
                    // until Model.ChangedAndSync reports true for that block.
                    using (var block = new RootViewModel.ChangeBlock(Model))
                    {
                        do
                        {
                            UseSpeed = true;
                            if (pan != null)
                                PanSpeed = Math.Max(-1, Math.Min(1, pan.Value));
                            // Values are clamped to -1..1, and tilt is stored negated. For
                            // example, a tilt of 1.5 becomes -1.
                            if (tilt != null)
                                TiltSpeed = -Math.Max(-1, Math.Min(1, tilt.Value));
                            if (zoom != null)
                                ZoomSpeed = Math.Max(-1, Math.Min(1, zoom.Value));
                            if (focus != null)
                                FocusSpeed = Math.Max(-1, Math.Min(1, focus.Value));
                        } while (!Model.ChangedAndSync(block));
                    }
                }
                if (focus_value != null || iris_value != null)
                {
                    using (var block = new RootViewModel.ChangeBlock(Model))
                    {
                        do
                        {
                            // Absolute focus or iris switches to position mode. Both values are
                            // clamped to 0..1 before the setters, which still ignore them while
                            // auto focus or auto iris is on.
                            UseSpeed = false;
                            if (focus_value != null)
                                SetFocusValue(Math.Max(0, Math.Min(1, focus_value.Value)));
                            if (iris_value != null)
                                SetIrisValue(Math.Max(0, Math.Min(1, iris_value.Value)));
                        } while (!Model.ChangedAndSync(block));
                    }
                }
            }
            // Speeds are echoed to macros under one combined command with only the axes that were
            // given. Focus is included only in speed mode.
            if (pan != null || tilt != null || zoom != null || (focus != null && UseSpeed))
            {
                var args = new ShortcutEventArgs
                {
                    ShortcutName = ShortcutPrefix + Constants.Commands.SetPanTiltZoomFocusSpeed
                };
                if (pan != null)
                    args.SetValue("pan", pan.Value);
                if (tilt != null)
                    args.SetValue("tilt", tilt.Value);
                if (zoom != null)
                    args.SetValue("zoom", zoom.Value);
                if (focus != null && UseSpeed)
                    args.SetValue("focus", focus.Value);
                Shortcuts.GetShortcuts()
                    .SendShortcutToMacro(ShortcutPrefix + Constants.Commands.SetPanTiltZoomFocusSpeed, args);
            }
        }

        /// <summary>
        /// Raises change notifications for every derived capability property at once, for callers
        /// whose change affects all of them.
        /// </summary>
        private void NotifyCapabilities()
        {
            NotifyPropertyChanged("PTZ");
            NotifyPropertyChanged("NonInput");
            NotifyPropertyChanged("Virtual");
            NotifyPropertyChanged("SupportsWhiteBalance");
            NotifyPropertyChanged("SupportsExposure");
            NotifyPropertyChanged("SupportsFocus");
            NotifyPropertyChanged("SupportsAutoFocus");
            NotifyPropertyChanged("SupportsPresetSpeed");
            NotifyPropertyChanged("NeedsLogin");
        }

        /// <summary>
        /// Echoes a value to macros under this camera's prefix, for example "ptz_input1_" plus the
        /// command suffix.
        /// </summary>
        internal void SendToMacros(string state, object value)
        {
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutPrefix + state, value);
        }

        #region Shortcut handling

        private bool _selected;
        /// <summary>
        /// Last pan and tilt speeds sent over NDI, already negated. They fill the missing axis in
        /// the combined pan/tilt speed command.
        /// </summary>
        float _currentPanSpeed;
        float _currentTiltSpeed;
        /// <summary>
        /// Lazily created builder for the shared Network.inputs_ui state that carries queued NDI
        /// commands to the network side.
        /// </summary>
        inputs_ui.Builder _inputui;
        StateDataNonblocking<inputs_ui.Builder> _network_inputui_state;
        /// <summary>
        /// Reused builder for one queued NDI command. It is cleared before each use.
        /// </summary>
        inputs_ui.Types.ndi_send_command_type.Builder _ndicommand;

        /// <summary>
        /// The shortcut and macro handlers below swallow conversion and other errors, so a bad
        /// value is simply ignored. Absolute pan is ignored in speed mode.
        /// </summary>
        void SetPanValueHandler(object sender, ShortcutEventArgs state)
        {
            if (UseSpeed) return;
            try
            {
                var val = Convert.ToDouble(state.Value);
                Pan = val;
                if (NDI)
				{
                    // Both pan and tilt are sent together, so changing one axis resends the
                    // other's stored position. Non-NDI protocols only get the Pan property update.
                    SendCommandNDI("ntk_ptz_pan_tilt", new Dictionary<string, object> {
                        { "pan", (float)Pan },
                        { "tilt", (float)Tilt }
                    });
				}
            }
            catch { }
        }
        void SetTiltValueHandler(object sender, ShortcutEventArgs state)
        {
            if (UseSpeed) return;
            try
            {
                var val = Convert.ToDouble(state.Value);
                Tilt = val;
                if (NDI)
                {
                    SendCommandNDI("ntk_ptz_pan_tilt", new Dictionary<string, object> {
                        { "pan", (float)Pan },
                        { "tilt", (float)Tilt }
                    });
                }
            }
            catch { }
        }
        /// <summary>
        /// Absolute zoom is sent directly over NDI without touching the Zoom property. Other
        /// protocols only get the property update.
        /// </summary>
        void SetZoomValueHandler(object sender, ShortcutEventArgs state)
        {
            if (UseSpeed) return;
            try
            {
                var val = Convert.ToDouble(state.Value);
                if (NDI)
				{
                    SendCommandNDI("ntk_ptz_zoom", new Dictionary<string, object> {
                        { "zoom", (float)val }
                    });
				}
                else
				{
					Zoom = val;
				}
            }
            catch { }
        }
        /// <summary>
        /// Converts the shortcut value to a pan speed and passes it to MoveSpeed.
        /// </summary>
        void SetPanSpeedHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToDouble(state.Value);
                MoveSpeed(pan: Convert.ToDouble(state.Value));
            }
            catch { }
        }
        void SetTiltSpeedHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                MoveSpeed(tilt: Convert.ToDouble(state.Value));
            }
            catch { }
        }
        void SetZoomSpeedHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToDouble(state.Value);
                // Tiny zoom speeds below 0.0001 in magnitude are snapped to exactly 0, so a nearly
                // centred control stops the zoom.
                if (Math.Abs(val) < 0.0001)
                    val = 0;
                MoveSpeed(zoom: val);
            }
            catch { }
        }
        /// <summary>
        /// Any of the four named values may be missing, and only the present ones are passed to
        /// MoveSpeed. This is the same shape that MoveSpeed echoes to macros.
        /// </summary>
        void SetPanTiltZoomFocusSpeedHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                MoveSpeed(pan: state.HasValue("pan") ? Convert.ToDouble(state.GetValue("pan")) : (double?)null,
                          tilt: state.HasValue("tilt") ? Convert.ToDouble(state.GetValue("tilt")) : (double?)null,
                          zoom: state.HasValue("zoom") ? Convert.ToDouble(state.GetValue("zoom")) : (double?)null,
                          focus: state.HasValue("focus") ? Convert.ToDouble(state.GetValue("focus")) : (double?)null);
            }
            catch { }
        }
        /// <summary>
        /// Stops all motion by sending zero speed on every axis.
        /// </summary>
        void SetResetSpeedsHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                MoveSpeed(pan: 0, tilt: 0, zoom: 0, focus: 0);
            }
            catch { }
        }
        void SelectPresetHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToInt32(state.Value);
                CallHWPreset(val);
            }
            catch { }
        }
        void SavePresetHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToInt32(state.Value);
                SaveHWPreset(val);
            }
            catch { }
        }
        void SetPresetSpeedHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToInt32(state.Value);
                // The shortcut value is a percentage, so 75 becomes 0.75. The PresetSpeed setter
                // then echoes 75 back to macros.
                PresetSpeed = val / 100.0;
            }
            catch { }
        }

        /// <summary>
        /// Builds an XML element named after the command with one attribute per entry. For example,
        /// "ntk_ptz_zoom" with zoom 0.5 becomes &lt;ntk_ptz_zoom zoom="0.5" /&gt;.
        /// </summary>
        void SendCommandNDI(string command, Dictionary<string, object> values, bool force_virtual = false)
        {
            SendCommandNDI(new System.Xml.Linq.XElement(command,
                    values.Select(x => new System.Xml.Linq.XAttribute(x.Key, x.Value))).ToString());
        }

        /// <summary>
        /// Sends an NDI XML command for this camera's switcher input. It does nothing unless the
        /// input index points at a column with a switcher input number.
        /// </summary>
        void SendCommandNDI(string xml, bool force_virtual = false)
        {
            if (InputIndex < 0 || InputIndex >= Config.InputColumns.Length || !Config.InputColumns[InputIndex].SwitcherInputNumber.HasValue)
                return;

            int input = Config.InputColumns[InputIndex].SwitcherInputNumber.Value;
            int? input2 = null;

            // Virtual control writes the command to the switcher input's frame. For DDR columns it
            // is written to both DDR sources instead of the column's own input.
            if (force_virtual || Virtual)
            {
                if (Config.InputColumns[InputIndex].Type == ColumnType.CT_DDR)
                {
                    input = Config.InputColumns[InputIndex].DdrSourceA.Value;
                    input2 = Config.InputColumns[InputIndex].DdrSourceB.Value;
                }
                var comm = new Xml(xml);
                comm.Send(string.Format("switcher|input|{0}:frame", input));
                if (input2.HasValue)
                    comm.Send(string.Format("switcher|input|{0}:frame", input2.Value));
            }
            else
            {
                // Non-virtual commands are appended to the shared inputs_ui state. The builder and
                // state object are created on first use and synced first when the state asks for
                // it.
                if (_inputui == null)
                {
                    _inputui = inputs_ui.CreateBuilder();
                }

                if (_network_inputui_state == null)
                {
                    _network_inputui_state = new StateDataNonblocking<inputs_ui.Builder>("Network.inputs_ui", _inputui);
                }
                if (_network_inputui_state.SyncNeeded())
                {
                    _network_inputui_state.Sync();
                }
                if (_ndicommand == null)
                {
                    _ndicommand = inputs_ui.Types.ndi_send_command_type.CreateBuilder();
                }
                // The command builder is reused, so it is cleared before being filled. Build takes
                // a separate message for the list.
                _ndicommand.Clear();

                _ndicommand.SetSwitcherInput(input);
                _ndicommand.SetCommand(xml);
                _inputui.NdiSendCommandList.Add(_ndicommand.Build());

                // Marking the state changed lets the queued command list be published.
                _network_inputui_state.Changed();
            }
        }

        /// <summary>
        /// Sends a protocol-independent command message tagged with this camera's index. The value
        /// is optional, and some OSD commands carry none.
        /// </summary>
        void SendCommand(command_enum command, double? value = null)
        {
            var mes = command_message.CreateBuilder();
            mes.SetCameraIndex(Index);
            mes.SetCommand(command);
            if (value != null)
                mes.SetValue(value.Value);
            Messenger.Send(mes, "PTZ.command");
        }

        /// <summary>
        /// Switches to speed mode and flips auto focus from the current property value. The
        /// shortcut's own value is converted but does not decide the result.
        /// </summary>
        void ToggleAutoFocusHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToBoolean(state.Value);
                UseSpeed = true;
                SetAutoFocus(!AutoFocus, check_time: true);
            }
            catch { }
        }

        /// <summary>
        /// A null value toggles auto focus using the shortcut state. Any other value sets it
        /// explicitly, subject to the switch-off debounce.
        /// </summary>
        void SetAutoFocusHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                if (state.Value == null)
                {
                    ToggleAutoFocus();
                }
                else
                {
                    var value = Convert.ToBoolean(state.Value);
                    SetAutoFocus(value, check_time: true);
                }
            }
            catch { }
        }

        void SetFocusDeltaHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToDouble(state.Value);
                // The raw value is scaled down by 128, so 64 becomes a focus speed of 0.5.
                MoveSpeed(focus: val / 128);
            }
            catch { }
        }

        void SetFocusValueDeltaHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                // Auto focus is turned off first because SetFocusValue ignores values while it is
                // on.
                if (AutoFocus)
                {
                    SetAutoFocus(false, check_time: true);
                }

                var val = Convert.ToDouble(state.Value);
                // The step is added to the current focus and clamped to 0..1. For example, 0.95 +
                // 0.1 gives 1. No command is sent when the result equals the current focus.
                var new_val = Math.Max(0, Math.Min(1, Focus + val));
                if (Focus == new_val)
                    return;
                SetFocusValue(new_val);
            }
            catch { }
        }
        void SetFocusHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToDouble(state.Value);
                SetFocusValue(val);
            }
            catch { }
        }

        /// <summary>
        /// A null value toggles auto iris from the shortcut state; any other value sets it
        /// explicitly.
        /// </summary>
        void SetAutoIrisHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                if (state.Value == null)
                {
                    ToggleAutoIris();
                }
                else
                {
                    var value = Convert.ToBoolean(state.Value);
                    SetAutoIris(value, check_time: true);
                }
            }
            catch { }
        }
        void SetIrisHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToDouble(state.Value);
                SetIrisValue(val);
            }
            catch { }
        }

        /// <summary>
        /// Auto iris is turned off first so the manual iris value is accepted.
        /// </summary>
        void SetIrisValueDeltaHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                if (AutoIris)
                {
                    SetAutoIris(false, check_time: true);
                }

                var val = Convert.ToDouble(state.Value);
                // The stepped iris is clamped to 0..1 here and skipped when unchanged. For
                // example, 0.5 - 0.2 gives 0.3.
                var new_val = Math.Max(0, Math.Min(1, Iris + val));
                if (Iris == new_val)
                    return;
                SetIrisValue(new_val);
            }
            catch { }
        }
        /// <summary>
        /// The shortcut value uses the same white balance numbering as SetWB.
        /// </summary>
        void SetWhiteBalanceHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToInt32(state.Value);
                SetWB(val);
            }
            catch { }
        }
        void SetEnabledHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                var val = Convert.ToBoolean(state.Value);
                IsEnabled = val;
            }
            catch { }
        }

        void SetProtocolHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                // A non-string or null value becomes null, which the ProtocolId setter turns into
                // the NDI id.
                ProtocolId = state.Value as string;
            }
            catch { }
        }
        void SetInputHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                InputIndex = Convert.ToInt32(state.Value);
            }
            catch { }
        }
        /// <summary>
        /// The connection handlers write straight into Connection. A missing connection or bad
        /// value ends in the catch block with nothing changed.
        /// </summary>
        void SetSerialPortHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                Connection.Serial.Port = state.Value as string;
            }
            catch { }
        }
        void SetChainIndexHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                Connection.Serial.ChainIndex = Convert.ToInt32(state.Value);
            }
            catch { }
        }
        void SetSerialBaudrateHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                Connection.Serial.Speed = Convert.ToInt32(state.Value);
            }
            catch { }
        }
        void SetIPAddressHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                Connection.IP.Address = state.Value as string;
            }
            catch { }
        }
        void SetIPPortHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                Connection.IP.Port = Convert.ToInt32(state.Value);
            }
            catch { }
        }
        void SetFlipHandler(object sender, ShortcutEventArgs state)
        {
            try
            {
                Flip = Convert.ToBoolean(state.Value);
            }
            catch { }
        }

        /// <summary>
        /// Cycles a highlight through the 16 dock presets without recalling them. The first call
        /// starts the cycle at 0, and later calls step by the shortcut value. The cycle ends when 3
        /// seconds pass without another call, or when CallCallingPresetHandler recalls the
        /// highlighted preset.
        /// </summary>
        void CycleThroughPresetByIndexHandler(object sender, ShortcutEventArgs state)
        {
            // The dock that already has a highlighted preset is used; otherwise the first dock.
            var dock_model = MemPresetDockModels.FirstOrDefault(x => x.MemPresets.Any(y => y.IsHighlighted)) ?? MemPresetDockModels.First();
            try
            {
                lock (_presetCycleTimerLock)
                {
                    if (_presetCycleTimer == null)
                    {
                        // One-shot timer: due in 3000 ms with period -1, so it fires once. When it
                        // fires, it disposes itself under the lock, ends cycling and clears this
                        // dock's highlights.
                        _presetCycleTimer = new Timer((e) =>
                            {
                                lock (_presetCycleTimerLock)
                                {
                                    if (_presetCycleTimer != null)
                                    {
                                        _presetCycleTimer.Dispose();
                                        _presetCycleTimer = null;
                                    }
                                }
                                PresetCycling = false;
                                NotifyPropertyChanged("PresetCycling");
                                foreach (var pr in dock_model.MemPresets)
                                {
                                    pr.IsHighlighted = false;
                                }
                            }, null, 3000, -1);
                        PresetCycling = true;
                        NotifyPropertyChanged("PresetCycling");
                        PresetCyclingIndex = 0;
                    }
                    else
                    {
                        // Each further step pushes the timeout back to 3 seconds from now.
                        _presetCycleTimer.Change(3000, -1);
                        PresetCyclingIndex += Convert.ToInt32(state.Value);
                        // The index wraps within 0..15. For example, 15 + 1 gives 0, and 0 - 1
                        // gives 15.
                        if (PresetCyclingIndex >= 16)
                        {
                            PresetCyclingIndex = 0;
                        }
                        if (PresetCyclingIndex < 0)
                        {
                            PresetCyclingIndex = 15;
                        }
                    }
                }
                NotifyPropertyChanged("PresetCyclingIndex");
                // Only the preset whose Index equals the cycling index stays highlighted, and none
                // are highlighted once cycling has ended.
                foreach (var pr in dock_model.MemPresets)
                {
                    pr.IsHighlighted = PresetCycling && pr.Index == PresetCyclingIndex;
                }
            }
            catch { }
        }

        /// <summary>
        /// Recalls the preset highlighted by the cycle. It does so only while the cycle timer is
        /// running, so a call outside a cycle does nothing.
        /// </summary>
        private void CallCallingPresetHandler(object sender, ShortcutEventArgs state)
        {
            lock (_presetCycleTimerLock)
            {
                if (_presetCycleTimer == null)
                {
                    return;
                }
                // The timer is disposed inside the lock, so the timeout callback can no longer end
                // the cycle after this point.
                _presetCycleTimer.Dispose();
                _presetCycleTimer = null;
            }
            CallHWPreset(PresetCyclingIndex);
            PresetCycling = false;
            NotifyPropertyChanged("PresetCycling");
            foreach (var dock_model in MemPresetDockModels)
            {
                foreach (var pr in dock_model.MemPresets)
                {
                    pr.IsHighlighted = false;
                }
            }
        }

        #endregion Shortcut handling

        /// <summary>
        /// Identifier for the physical camera. NDI gives the NDI id and the source name. Other
        /// protocols give the protocol id, the address (or "s" plus the serial port) and the port
        /// or chain index. For example, serial port "COM3" with chain 2 gives [id, "sCOM3", "2"].
        /// </summary>
        public string[] GlobalId
        {
            get
            {
                if (NDI && NDISource != null)
                {
                    return new[]{NDI_PROTOCOL_ID, 
                        NDISource is ISourceBase ? (NDISource as ISourceBase).Name : "unknow ndi source"};
                }

                // Null is returned when no connection can be identified: no protocol, no id, no
                // connection type, TCP without an address, or RS232 without a port.
                if (Protocol == null || string.IsNullOrEmpty(Protocol.Id) || Protocol.Type == connection_type_enum.CONNECTION_NONE
                    || (Protocol.Type == connection_type_enum.CONNECTION_TCP && string.IsNullOrEmpty(Connection.IP.Address))
                    || (Protocol.Type == connection_type_enum.CONNECTION_RS232 && string.IsNullOrEmpty(Connection.Serial.Port)))
                {
                    return null;
                }

                // A TCP port of 0 is reported as null rather than "0".
                return new[]{
                    Protocol.Id,
                    Protocol.Type == connection_type_enum.CONNECTION_TCP ? Connection.IP.Address : ("s" + Connection.Serial.Port),
                    Protocol.Type == connection_type_enum.CONNECTION_TCP ? (Connection.IP.Port == 0 ? null : Connection.IP.Port.ToString()) : Connection.Serial.ChainIndex.ToString()
                };
            }
        }
        /// <summary>
        /// Asks every dock preset to refresh its thumbnail. Each preset is expected to be a
        /// MemPreset.
        /// </summary>
        internal void UpdateThumbnailPaths()
        {
            foreach (var dock_model in MemPresetDockModels)
            {
                foreach (var preset in dock_model.MemPresets)
                {
                    (preset as MemPreset).UpdateThumbnail();
                }
            }
        }
        /// <summary>
        /// Switches this camera back to the NDI protocol when the input's source changes. A
        /// non-forced call with the same source is ignored once more than 300 ms have passed since
        /// that source was set. A null source is always ignored.
        /// </summary>
        public void NotifyNDISourceChanged(IRemoteSource source, bool force = false)
        {
            if (source == null || (!force && source == NDISource && (DateTime.Now - _protocol_source_set_time).TotalMilliseconds > 300))
                return;
            ProtocolId = NDI_PROTOCOL_ID;
            // The ProtocolId setter returns early when the id is already NDI, so thumbnails are
            // refreshed here explicitly.
            if (ProtocolId == NDI_PROTOCOL_ID)
            {
                UpdateThumbnailPaths();
            }
        }

        /// <summary>
        /// Builds a "presets" element with one entry per preset of the first dock, holding its
        /// index and a checked thumbnail path. Without a first dock it writes 16 entries with empty
        /// thumbnails, for example &lt;preset index="0" thumbnail="" /&gt;.
        /// </summary>
        internal System.Xml.Linq.XElement GetXmlPage()
        {
            return new System.Xml.Linq.XElement("presets",
                MemPresetDockModels != null && MemPresetDockModels.Length > 0 && MemPresetDockModels[0] != null ?
                MemPresetDockModels[0].MemPresets.Select((preset, index) => new System.Xml.Linq.XElement("preset",
                    new System.Xml.Linq.XAttribute("index", index), new System.Xml.Linq.XAttribute("thumbnail",
                        preset != null ? cleanupDefaultThumbUri(preset.DefaultThumbUri) : string.Empty))) :

                Enumerable.Range(0, 16).Select(index => new System.Xml.Linq.XElement("preset",
                    new System.Xml.Linq.XAttribute("index", index), new System.Xml.Linq.XAttribute("thumbnail", string.Empty)))
                );
        }
        /// <summary>
        /// Turns a preset thumbnail URI into a local file path. It returns empty for a missing path
        /// or a file that does not exist.
        /// </summary>
        internal static string cleanupDefaultThumbUri(string thumbnail_path)
        {
            if (string.IsNullOrEmpty(thumbnail_path)) return string.Empty;
            if (thumbnail_path.StartsWith("file://"))
            {
                thumbnail_path = thumbnail_path.Substring("file://".Length);
            }
            try
            {
                // If the existence check throws, the exception is swallowed and the path is
                // returned unchanged.
                if (!System.IO.File.Exists(thumbnail_path))
                {
                    return string.Empty;
                }
            }
            catch { }
            return thumbnail_path;
        }
    }
}
