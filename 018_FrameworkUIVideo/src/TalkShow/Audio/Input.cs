/*
 * View model for one talk-show audio input: level, equalizer, compressor, hardware and network
 * connection types, a back-channel copy flag and a network flag. Connection is derived: it returns
 * NetConnection for a network input and HwConnection otherwise. UseInputBackChannels is kept in a
 * WPF dependency property and recomputed as Connection == sdi_3_4 after Init and after most
 * setters. LevelChanged and ConnectionChanged tell outside listeners about level and connection
 * changes. The two subclasses differ only in the default they give Level.
 */
using System;
using System.Windows;
using static FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types;

namespace Framework.UI.Video.TalkShow.Audio
{
    public class Input : ViewModel
    {
        private float _Level;
        private Eq _Equalizer;
        private Compressor _Compressor;
        private connection_enum _HwConnection;
        private connection_enum _NetConnection;
        private bool _CopyToOutputBackChannels;
        private int? _HardwareInputIndex;
        private bool _IsNetworkInput;
        public event EventHandler LevelChanged;
        public event EventHandler ConnectionChanged;

        public Input(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {

        }

        public override void Init()
        {
            // Connection has no setter, so after base.Init its notice and ConnectionChanged are
            // raised by hand. This lets bindings and listeners see the starting connection, and
            // the back-channel flag is set to match.
            base.Init();
            UseInputBackChannels = Connection == connection_enum.sdi_3_4;
            NotifyPropertyChanged("Connection");
            if (ConnectionChanged != null)
                ConnectionChanged(this, EventArgs.Empty);
        }
        
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Level
        {
            get { return _Level; }
            set
            {
                if (value == _Level)
                {
                    return;
                }
                _Level = value;
                NotifyPropertyChanged("Level");
                if (LevelChanged != null)
                    LevelChanged(this, EventArgs.Empty);
                // The same recompute follows every tracked change. For example, HwConnection
                // sdi_3_4 on a hardware input gives true, and switching the input to network with
                // NetConnection sdi gives false.
                UseInputBackChannels = Connection == connection_enum.sdi_3_4;
            }
        }

        [VmBinding("Eq")]
        public Eq Equalizer
        {
            get { return _Equalizer; }
            set
            {
                if (value == _Equalizer)
                {
                    return;
                }
                _Equalizer = value;
                NotifyPropertyChanged("Equalizer");
                // Listeners of LevelChanged are also raised here when the equalizer object is
                // replaced, as well as from the Level setter.
                if (LevelChanged != null)
                    LevelChanged(this, EventArgs.Empty);
                UseInputBackChannels = Connection == connection_enum.sdi_3_4;
            }
        }

        [VmBinding]
        public Compressor Compressor
        {
            get { return _Compressor; }
            set
            {
                if (value == _Compressor)
                {
                    return;
                }
                _Compressor = value;
                // No event is raised for a new compressor object, unlike Equalizer and Level.
                NotifyPropertyChanged("Compressor");
                UseInputBackChannels = Connection == connection_enum.sdi_3_4;
            }
        }

        [VmBinding("HwConnectionType")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, connection_enum.sdi)]
        public connection_enum HwConnection
        {
            get { return _HwConnection; }
            set
            {
                if (value == _HwConnection)
                {
                    return;
                }
                _HwConnection = value;
                NotifyPropertyChanged("HwConnection");
                // Connection depends on this value, so its notice and ConnectionChanged fire even
                // when IsNetworkInput is true and the effective connection has not changed.
                NotifyPropertyChanged("Connection");
                if (ConnectionChanged != null)
                    ConnectionChanged(this, EventArgs.Empty);
                UseInputBackChannels = Connection == connection_enum.sdi_3_4;
            }
        }

        [VmBinding("NetConnectionType")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, connection_enum.sdi)]
        public connection_enum NetConnection
        {
            get { return _NetConnection; }
            set
            {
                if (value == _NetConnection)
                {
                    return;
                }
                _NetConnection = value;
                // This mirrors HwConnection. Both stored values persist, and IsNetworkInput picks
                // which one Connection returns.
                NotifyPropertyChanged("NetConnection");
                NotifyPropertyChanged("Connection");
                if (ConnectionChanged != null)
                    ConnectionChanged(this, EventArgs.Empty);
                UseInputBackChannels = Connection == connection_enum.sdi_3_4;
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool CopyToOutputBackChannels
        {
            get { return _CopyToOutputBackChannels; }
            set
            {
                if (value == _CopyToOutputBackChannels)
                {
                    return;
                }
                // This value is stored and notified only; it does not feed UseInputBackChannels.
                _CopyToOutputBackChannels = value;
                NotifyPropertyChanged("CopyToOutputBackChannels");
            }
        }

        /// <summary>
        /// Plain property: assigning it raises no notice and triggers no recompute.
        /// </summary>
        public int? HardwareInputIndex
        {
            get { return _HardwareInputIndex; }
            set { _HardwareInputIndex = value; }
        }

        public bool UseInputBackChannels
        {
            // The value is held in the dependency property registered below rather than in a
            // field, so WPF bindings track it through the property system. The cast relies on the
            // bool type given at registration.
            get { return (bool)GetValue(UseInputBackChannelsProperty); }
            set { SetValue(UseInputBackChannelsProperty, value); }
        }

        public bool IsNetworkInput
        {
            get
            {
                return _IsNetworkInput;
            }
            // There is no equality check, so every assignment, even of the same value, recomputes
            // the flag and raises the Connection notice and ConnectionChanged.
            set
            {
                _IsNetworkInput = value;
                UseInputBackChannels = Connection == connection_enum.sdi_3_4;
                NotifyPropertyChanged("Connection");
                if (ConnectionChanged != null)
                    ConnectionChanged(this, EventArgs.Empty);
            }
        }

        public connection_enum Connection
        {
            // For example, IsNetworkInput true, NetConnection dante and HwConnection sdi give
            // dante; with IsNetworkInput false the same values give sdi.
            get
            {
                if (IsNetworkInput)
                    return NetConnection;
                else
                    return HwConnection;
            }
        }

        public System.Collections.Generic.Dictionary<connection_enum, string> HwConnectionEnumWithCaptions
        {
            get
            {
                // A new dictionary is built on each read, so changes made by a caller do not
                // persist. Line is offered for hardware only.
                return new System.Collections.Generic.Dictionary<connection_enum, string>
                {
                    {connection_enum.sdi, "SDI Embedded"},
                    {connection_enum.sdi_3_4, "SDI Embedded 3, 4"},
                    {connection_enum.line, "Line"},
                    {connection_enum.dante, "Dante DVS Receive"}
                };
            }
        }

        public System.Collections.Generic.Dictionary<connection_enum, string> NetworkConnectionEnumWithCaptions
        {
            get
            {
                return new System.Collections.Generic.Dictionary<connection_enum, string>
                {
                    {connection_enum.sdi, "Net Input"},
                    {connection_enum.sdi_3_4, "Net Input 3, 4"},
                    {connection_enum.dante, "Dante DVS Receive"}
                };
            }
        }

        public System.Collections.Generic.Dictionary<connection_enum, string> HwConnectionEnumWithXmlAlias
        {
            get
            {
                // sdi and sdi_3_4 share the alias "sdi", so an alias cannot be mapped back to one
                // connection. This class has no alias map for network connections.
                return new System.Collections.Generic.Dictionary<connection_enum, string>
                {
                    {connection_enum.sdi, "sdi"},
                    {connection_enum.sdi_3_4, "sdi"},
                    {connection_enum.line, "analog"},
                    {connection_enum.dante, "dante"}
                };
            }
        }

        /// <summary>
        /// Registered once for Input with default false, and shared by both subclasses.
        /// </summary>
        public static readonly DependencyProperty UseInputBackChannelsProperty = DependencyProperty.Register("UseInputBackChannels", typeof(bool), typeof(Input), new PropertyMetadata(false));
    }

    public class VideoReturnInput : Input
    {
        public VideoReturnInput(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
            // Set after base.Init; 10^0.6 is about 3.981 as a float.
            SetDefault("Level", (float)Math.Pow(10.0, 0.6));
        }     
    }

    public class SkypeCallInput : Input
    {
        public SkypeCallInput(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
            // Same pattern with 10^-0.6, about 0.2512.
            SetDefault("Level", (float)Math.Pow(10.0, -0.6));
        }
    }
}
