/*
 * Models a camera whose stream URL is just its Ip text, with no port, path or credentials added.
 * It saves its fields to a registry key and copies itself through Clone.
 */
using System;
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    public class CustomCameraModel : IpCameraModel
    {
        public CustomCameraModel()
        {
        }

        public CustomCameraModel(String cameraName, String memo, String ip)
        {
            this.CameraName = cameraName;
            this.Memo = memo;
            this.Ip = ip;
        }

        public override String CameraType
        {
            get
            {
                return "Custom";
            }
        }

        public override String Url
        {
            get
            {
                // A null Ip gives an empty URL instead of null, so the unconditional "URL" write
                // in SaveToRegistry always gets a string.
                return this.Ip != null ? this.Ip : "";
            }
        }

        /// <summary>
        /// Writes fewer values than the other models here: no Manufacturer, credentials or port.
        /// Null fields are skipped because RegistryKey.SetValue rejects null. The key is closed at
        /// the end, so the caller must not use it afterwards.
        /// </summary>
        public override void SaveToRegistry(RegistryKey key)
        {
            key.SetValue("Enabled", this.Enabled ? 1 : 0, RegistryValueKind.DWord);
            key.SetValue("ClockType", this.ClockType, RegistryValueKind.DWord);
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

            key.Close();
        }

        public override Object Clone()
        {
            return new CustomCameraModel(this.CameraName, this.Memo, this.Ip);
        }
    }
}
