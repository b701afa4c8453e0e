/*
 * Holds connection settings for one Lorvolin handheld camera, builds its RTSP address from them,
 * and writes them to a registry key. The default constructor starts with port 554, and the other
 * constructor takes every value the brand class reads from a saved entry. The value names written
 * in SaveToRegistry are the ones MainWindow reads back at start, so renaming one stops that value
 * from loading.
 */
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Represents all Lorvolin handheld (i.e. 200 series) camera models.
    /// </summary>
    public class LorvolinHandheldCameraModel : IpCameraModel
    { 
        public string Username { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public LorvolinHandheldCameraModel() : base()
        {
            Port = 554;
        }

        public LorvolinHandheldCameraModel(string cameraName, string memo, string ip, string username,
            string password, int port)
        {
            CameraName = cameraName;
            Memo = memo;
            Ip = ip;
            Username = username;
            Password = password;
            Port = port;
        }

        public override string Manufacturer => "Lorvolin";

        public override string CameraType => "Lorvolin Handheld";

        public override string Url => "rtsp://" + formatUsernameAndPassword(Username, Password) + Ip + ":" + Port + "/stream";

        public override void SaveToRegistry(RegistryKey key)
        {
            key.SetValue("Enabled", Enabled ? 1 : 0,
                RegistryValueKind.DWord);
            key.SetValue("ClockType", ClockType, RegistryValueKind.DWord);
            key.SetValue("Manufacturer", Manufacturer);
            key.SetValue("CameraType", CameraType);
            key.SetValue("URL", Url);

            // Null strings are skipped rather than written.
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

            // The method closes the key it is given, so the caller must not write to it
            // afterwards.
            key.Close();
        }

        public override object Clone()
        {
            return new LorvolinHandheldCameraModel(
                this.CameraName, this.Memo, this.Ip, this.Username, this.Password, this.Port);
        }
    }
}
