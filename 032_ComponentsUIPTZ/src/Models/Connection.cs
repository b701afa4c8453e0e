/*
 * View models for a camera's connection settings. Connection holds the connection type and the
 * serial and IP sub-settings, and each sub-setting reaches its camera through the parent chain.
 * Setters ignore unchanged values and raise change notification. The serial and IP setters also
 * forward the new value to macros with the matching config command. Type, serial port, chain
 * index, IP address and IP port changes make the camera refresh its thumbnail paths, while a baud
 * rate change only goes to macros.
 */
using Components.UI.PTZ.Constants;
using Framework.UI;
using Framework.UI.Video;
using System;

namespace Components.UI.PTZ.Models
{
    /// <summary>
    /// Camera is the parent cast to Camera, which is null when the parent is of another type.
    /// </summary>
    public class Connection : ViewModel<FrameWork.Data.PTZ.config.Types.connection_setting.Builder>
    {
        private FrameWork.Data.PTZ.config.Types.connection_type_enum _type;
        private Connection_Serial _serial;
        private Connection_IP _ip;

        public Connection(RootViewModel owner, ViewModel parent)
            :base(owner, parent)
        {
        }

        [VmBinding]
        public FrameWork.Data.PTZ.config.Types.connection_type_enum Type
        {
            get { return _type; }
            set
            {
                if (value == _type) return;
                _type = value;
                NotifyPropertyChanged("Type");
                // Unlike the serial and IP setters, a type change sends no macro command.
                Camera.UpdateThumbnailPaths();
            }
        }

        [VmBinding]
        public Connection_Serial Serial
        {
            get { return _serial; }
            set
            {
                if (value == _serial) return;
                _serial = value;
                NotifyPropertyChanged("Serial");
            }
        }

        [VmBinding("Ip")]
        public Connection_IP IP
        {
            get { return _ip; }
            set
            {
                if (value == _ip) return;
                _ip = value;
                NotifyPropertyChanged("IP");
            }
        }

        public Camera Camera
        {
            get { return _parent as Camera; }
        }
    }

    /// <summary>
    /// Serial settings are port, baud rate (Speed) and chain index, each sent to macros when it
    /// changes.
    /// </summary>
    public class Connection_Serial : ViewModel<FrameWork.Data.PTZ.config.Types.connection_serial_setting.Builder>
    {
        private string _port;
        private int _chain_Index;
        private int _speed;

        public Connection_Serial(RootViewModel owner, ViewModel parent)
            :base(owner, parent)
        {
        }

        [VmBinding]
        public string Port
        {
            get { return _port; }
            set
            {
                if (value == _port) return;
                _port = value;
                NotifyPropertyChanged("Port");
                // This goes through Connection.Camera, so the object must sit under a Connection
                // whose parent is a Camera, or the setter dereferences null.
                Connection.Camera.SendToMacros(Commands.SetSerialPort, value);
                Connection.Camera.UpdateThumbnailPaths();
            }
        }

        [VmBinding]
        public int Speed
        {
            get { return _speed; }
            set
            {
                if (value == _speed) return;
                _speed = value;
                NotifyPropertyChanged("Speed");
                // A baud rate change does not refresh thumbnail paths.
                Connection.Camera.SendToMacros(Commands.SetSerialBaudrate, value);
            }
        }

        [VmBinding]
        public int ChainIndex
        {
            get { return _chain_Index; }
            set
            {
                if (value == _chain_Index) return;
                _chain_Index = value;
                NotifyPropertyChanged("ChainIndex");
                Connection.Camera.SendToMacros(Commands.SetChainIndex, value);
                Connection.Camera.UpdateThumbnailPaths();
            }
        }

        public Connection Connection
        {
            get { return _parent as Connection; }
        }
    }

    /// <summary>
    /// The IP settings use the IP settings builder type as their data model.
    /// </summary>
    public class Connection_IP : ViewModel<FrameWork.Data.PTZ.config.Types.connection_ip_setting.Builder>
    {
        /// <summary>
        /// Both fields are sent to macros on change and also refresh the camera's thumbnail paths.
        /// </summary>
        private string _address;
        private int _port;

        public Connection_IP(RootViewModel owner, ViewModel parent)
            :base(owner, parent)
        {
        }

        [VmBinding]
        public string Address
        {
            get { return _address; }
            set
            {
                if (value == _address) return;
                _address = value;
                NotifyPropertyChanged("Address");
                Connection.Camera.SendToMacros(Commands.SetIPAddress, value);
                Connection.Camera.UpdateThumbnailPaths();
            }
        }

        [VmBinding]
        public int Port
        {
            get { return _port; }
            set
            {
                if (value == _port) return;
                _port = value;
                NotifyPropertyChanged("Port");
                Connection.Camera.SendToMacros(Commands.SetIPPort, value);
                Connection.Camera.UpdateThumbnailPaths();
            }
        }

        public Connection Connection
        {
            get { return _parent as Connection; }
        }
    }
}
