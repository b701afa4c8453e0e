/*
 * Holds connection settings for one Lorvolin PTZ camera plus the chosen stream, builds its RTSP
 * address and writes everything to a registry key. The stream is kept twice: as an index that gets
 * saved, and as a LorvolinPtzStream whose GetUrl supplies the last path segment of Url. The
 * seven-argument constructor sets both from the same index. Entries loaded by MainWindow and
 * clones get their stream this way.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Represents all Lorvolin PTZ brand cameras.
    /// </summary>
    public class LorvolinPtzCameraModel : IpCameraModel
    { 
        public string Username { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Each read builds a new list of four streams with indexes 0 to 3, so callers never share
        /// one list.
        /// </summary>
        public static List<LorvolinPtzStream> AvailableStreams
        {
            get
            {
                // PTZ cameras have up to four available streams to them.
                var streams = new List<LorvolinPtzStream>();
                for (var i = 0; i < 4; i++)
                {
                    streams.Add(new LorvolinPtzStream(i));
                }
                return streams;
            }
        }
        public LorvolinPtzStream SelectedStream { get; set; }

        public int SelectedStreamIndex { get; set; }

        public LorvolinPtzCameraModel() : base()
        {
            Port = 554;
            SelectedStreamIndex = 0;
        }

        public LorvolinPtzCameraModel(string cameraName, string memo, string ip, string username,
            string password, int port, int streamIndex)
        {
            CameraName = cameraName;
            Memo = memo;
            Ip = ip;
            Username = username;
            Password = password;
            Port = port;
            SelectedStreamIndex = streamIndex;
            SelectedStream = new LorvolinPtzStream(streamIndex);
        }

        public override string Manufacturer => "Lorvolin";

        public override string CameraType => "Lorvolin PTZ";

        public override string Url => "rtsp://" + formatUsernameAndPassword(Username, Password) + Ip + ":" + Port + "/MediaInput/h264/" + SelectedStream.GetUrl();

        public override void SaveToRegistry(RegistryKey key)
        {
            key.SetValue("Enabled", Enabled ? 1 : 0,
                RegistryValueKind.DWord);
            key.SetValue("ClockType", ClockType, RegistryValueKind.DWord);
            key.SetValue("Manufacturer", Manufacturer); 
            key.SetValue("CameraType", CameraType);
            key.SetValue("URL", Url);

            if (CameraName != null)
                key.SetValue("Name", CameraName);
            if (Memo != null)
                key.SetValue("Memo", Memo);
            if (Ip != null)
                key.SetValue("IP", Ip);
            if (Username != null)
                key.SetValue("Username", Username);
            if (Password != null)
                key.SetValue("Password", Password);
            key.SetValue("Port", Port, RegistryValueKind.DWord);
            // Saved as a DWORD; MainWindow reads it back under the same name and uses -1 when it
            // is missing.
            key.SetValue("StreamIndex", SelectedStreamIndex, RegistryValueKind.DWord);

            // Closing here means the caller's key cannot be used after this call.
            key.Close();
        }

        public override object Clone()
        {
            return new LorvolinPtzCameraModel(
                this.CameraName, this.Memo, this.Ip, this.Username, this.Password, this.Port,
                this.SelectedStreamIndex);
        }
    }
}
