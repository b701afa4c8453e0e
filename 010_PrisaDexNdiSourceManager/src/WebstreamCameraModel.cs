/*
 * Holds a camera described by one full address stored in Ip, which Url returns as it is. It writes
 * its settings to a registry key under the names MainWindow reads back. Clones copy the name, memo
 * and address.
 */
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Represents a generic full url camera model (i.e. RTSP, UDP).
    /// </summary>
    public class WebstreamCameraModel : IpCameraModel
    {    
        /// <summary>
        /// Overrides the base clock type with 2, which SaveToRegistry stores as a DWORD.
        /// </summary>
        public override int ClockType => 2;

        /// <summary>
        /// A default constructor used in binding.
        /// </summary>
        public WebstreamCameraModel() : base()
        {

        }

        public WebstreamCameraModel(string cameraName, string memo, string ip) : base()
        {
            CameraName = cameraName;
            Memo = memo;
            Ip = ip;
        }

        public override string CameraType => "Webstream";

        /// <summary>
        /// A null Ip gives an empty URL rather than null.
        /// </summary>
        public override string Url => Ip ?? "";

        public override void SaveToRegistry(RegistryKey key)
        {
            key.SetValue("Enabled", Enabled ? 1 : 0,
                RegistryValueKind.DWord);
            key.SetValue("ClockType", ClockType, RegistryValueKind.DWord);
            key.SetValue("CameraType", CameraType);
            key.SetValue("URL", Url);

            if (CameraName != null)
                key.SetValue("Name", CameraName);
            if (Memo != null)
                key.SetValue("Memo", Memo);
            if (Ip != null)
                key.SetValue("IP", Ip);

            // The key is closed here, so the caller must not use it after this call.
            key.Close();
        }

        public override object Clone()
        {
            return new WebstreamCameraModel(
                this.CameraName, this.Memo, this.Ip);
        }
    }
}
