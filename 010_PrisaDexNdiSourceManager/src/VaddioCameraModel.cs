/*
 * Shared base for the Vaddio camera models. It holds credentials, port and a per-model stream
 * path, builds the RTSP URL from them and writes every setting to the registry. Subclasses supply
 * only the type label, defaults and Clone.
 */
using System;
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    public abstract class VaddioCameraModel : IpCameraModel
    {
        public String Username { get; set; }
        public String Password { get; set; }
        public Int32 Port { get; set; }
        public String CameraPath { get; set; }

        public override String Url
        {
            get
            {
                return "rtsp://" + IpCameraModel.formatUsernameAndPassword(this.Username, this.Password) + this.Ip + ":" + this.Port + "/" + this.CameraPath;
            }
        }

        public override String Manufacturer
        {
            get
            {
                return "Vaddio";
            }
        }

        /// <summary>
        /// Null strings are skipped because SetValue rejects null, so any older value of that name
        /// stays untouched. The key is closed at the end, so the caller must not use it afterwards.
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
            if (this.CameraPath != null)
            {
                key.SetValue("CameraPath", this.CameraPath);
            }
            key.Close();
        }
    }
}
