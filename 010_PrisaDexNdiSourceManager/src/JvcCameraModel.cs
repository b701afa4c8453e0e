/*
 * Models a JVC camera reached either over RTSP at its own address or, in UDP mode, on a local UDP
 * port. Switching UdpMode resets Port to that mode's default. It also raises notifications for
 * Port, IsNotUdpMode and Ip, so bound fields refresh and the address check runs again; in UDP mode
 * that check always passes. The registry write stores the URL built for the current mode along
 * with every field.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    public class JvcCameraModel : IpCameraModel, IDataErrorInfo
    {
        public JvcCameraModel()
        {
            // The field is already false, so this assignment changes nothing, and Port is set
            // directly below.
            this.UdpMode = false;
            this.Port = 554;
            this.Username = "jvc";
        }

        public JvcCameraModel(String cameraName, String memo, String ip, String username, String password, Int32 port, Boolean udpMode)
        {
            this.CameraName = cameraName;
            this.Memo = memo;
            this.Ip = ip;
            this.Username = username;
            this.Password = password;
            // UdpMode is assigned before Port because its setter overwrites Port with 6504 or 554.
            // In the other order, a stored custom port would be lost whenever udpMode is true.
            this.UdpMode = udpMode;
            this.Port = port;
        }

        public override String CameraType
        {
            get
            {
                return "JVC";
            }
        }

        public override String Url
        {
            get
            {
                if (this.UdpMode)
                {
                    return "udp://127.0.0.1:" + this.Port + "/";
                }

                return "rtsp://" + IpCameraModel.formatUsernameAndPassword(this.Username, this.Password) + this.Ip + ":" + this.Port + "/stream";
            }
        }

        public String Username { get; set; }
        public String Password { get; set; }
        public Int32 Port { get; set; }
        private Boolean _UdpMode;
        public Boolean UdpMode 
        {
            get
            {
                return _UdpMode;
            }
            set
            {
                if (_UdpMode == value)
                {
                    return;
                }

                // Port is replaced on every actual switch, so a custom port does not survive
                // toggling the mode.
                this.Port = value == true ? 6504 : 554;
                _UdpMode = value;
                this.NotifyPropertyChanged("Port");
                this.NotifyPropertyChanged("IsNotUdpMode");
                this.NotifyPropertyChanged("Ip");
            }
        }
        public Boolean IsNotUdpMode 
        {
            get
            {
                return _UdpMode == false;
            }
        }

        /// <summary>
        /// Null strings are skipped because RegistryKey.SetValue rejects null, so any older value
        /// under that name stays in the key. The key is closed at the end and must not be used by
        /// the caller afterwards.
        /// </summary>
        public override void SaveToRegistry(RegistryKey key)
        {
            key.SetValue("Enabled", this.Enabled ? 1 : 0, RegistryValueKind.DWord);
            key.SetValue("ClockType", this.ClockType, RegistryValueKind.DWord);
            key.SetValue("Manufacturer", this.Manufacturer);
            key.SetValue("CameraType", this.CameraType);

            //
            // url
            //
            key.SetValue("URL", this.Url);

            if (this.CameraName != null)
            {
                key.SetValue("Name", this.CameraName);
            }

            if (this.Memo != null)
            {
                key.SetValue("Memo", this.Memo);
            }

            if (this.Ip != null)
            {
                key.SetValue("IP", this.Ip);
            }

            if (this.Username != null)
            {
                key.SetValue("Username", this.Username);
            }

            if (this.Password != null)
            {
                key.SetValue("Password", this.Password);
            }

            key.SetValue("Port", this.Port, RegistryValueKind.DWord);
            key.SetValue("UdpMode", this.UdpMode ? 1 : 0, RegistryValueKind.DWord);
            key.Close();
        }

        public override Object Clone()
        {
            return new JvcCameraModel(this.CameraName, this.Memo, this.Ip, this.Username, this.Password, this.Port, this.UdpMode);
        }

        String IDataErrorInfo.Error
        {
            get { return null; }
        }

        String IDataErrorInfo.this[string columnName]
        {
            get
            {
                // In UDP mode every column passes and IsValid is forced true, because the URL does
                // not use the address then.
                if (this.UdpMode)
                {
                    this.IsValid = true;
                    return null;
                }

                if (columnName == "Ip")
                {
                    if (Regex.IsMatch(this.Ip != null ? this.Ip.ToLower().Replace("https://", "").Replace("http://", "") : "", @"^[a-z0-9-.]+[.][a-z0-9-.]+$") == false)
                    {
                        this.IsValid = false;
                        return "IP or Domains only. Ex: 192.0.2.0 or example.com";
                    }

                    this.IsValid = true;
                }

                return null;
            }
        }
    }
}
