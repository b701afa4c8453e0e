/*
 * Models a PTZOptics camera reached over RTSP at its address and port, picking stream path /1 or
 * /2 by PreviewMode. It saves its settings, including the built URL, to a registry key and copies
 * itself through Clone.
 */
using System;
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    public class PtzOpticsCameraModel : IpCameraModel
    {
        public PtzOpticsCameraModel()
        {
            // Username and Password stay null here, which formatUsernameAndPassword turns into no
            // credentials in the URL.
            this.Port = 554;
            this.PreviewMode = false;
        }

        public PtzOpticsCameraModel(String cameraName, String memo, String ip, String username, String password, Int32 port, Boolean previewMode)
        {
            this.CameraName = cameraName;
            this.Memo = memo;
            this.Ip = ip;
            this.Username = username;
            this.Password = password;
            this.Port = port;
            this.PreviewMode = previewMode;
        }

        public override String Manufacturer
        {
            get
            {
                return "PTZOptics";
            }
        }

        public override String CameraType
        {
            get
            {
                return "PTZ Optics";
            }
        }

        public override String Url
        {
            get
            {
                return "rtsp://" + IpCameraModel.formatUsernameAndPassword(this.Username, this.Password) + this.Ip + ":" + this.Port + (this.PreviewMode ? "/2" : "/1");
            }
        }

        public String Username { get; set; }
        public String Password { get; set; }
        public Int32 Port { get; set; }
        public Boolean PreviewMode { get; set; }

        /// <summary>
        /// Manufacturer here is the overridden "PTZOptics", not the CameraType. Null strings are
        /// skipped because SetValue rejects null, leaving any older value of that name in place.
        /// The key is closed at the end, so the caller must not reuse it.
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
            key.SetValue("PreviewMode", this.PreviewMode ? 1 : 0, RegistryValueKind.DWord);
            key.Close();
        }

        public override Object Clone()
        {
            return new PtzOpticsCameraModel(this.CameraName, this.Memo, this.Ip, this.Username, this.Password, this.Port, this.PreviewMode);
        }
    }
}
