/*
 * Models a Sony camera reached over RTSP, with the media path taken from a selected SonyStream.
 * The stream is kept twice. SelectedStreamIndex is what Clone copies and the registry stores,
 * while Url reads the SelectedStream object. Only the full constructor sets both together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    public class SonyCameraModel : IpCameraModel
    {
        public SonyCameraModel()
        {
            this.Port = 554;
            // SelectedStream is not set here, so it must be assigned before Url or SaveToRegistry
            // is used.
            this.SelectedStreamIndex = 0;
        }

        public SonyCameraModel(String cameraName, String memo, String ip, String username, String password, Int32 port, Int32 streamIndex)
        {
            this.CameraName = cameraName;
            this.Memo = memo;
            this.Ip = ip;
            this.Username = username;
            this.Password = password;
            this.Port = port;
            this.SelectedStreamIndex = streamIndex;
            this.SelectedStream = new SonyStream(streamIndex);
        }

        public override String CameraType
        {
            get
            {
                return "Sony";
            }
        }

        public override String Url
        {
            get
            {
                return "rtsp://" + IpCameraModel.formatUsernameAndPassword(this.Username, this.Password) + this.Ip + ":" + this.Port + "/media/" + this.SelectedStream.GetUrl();
            }
        }

        public String Username { get; set; }
        public String Password { get; set; }
        public Int32 Port { get; set; }
        /// <summary>
        /// Builds a new list on every read, holding streams for indexes 0 and 1, shown as "Stream
        /// 1" and "Stream 2".
        /// </summary>
        public static List<SonyStream> AvailableStreams
        {
            get
            {
                // Fun arbitrary Sony fact.  Default is 0 index but labeled as 1.
                List<SonyStream> streams = new List<SonyStream>();
                for (Int32 i = 0; i < 2; i++)
                {
                    streams.Add(new SonyStream(i));
                }

                return streams;
            }
        }

        public SonyStream SelectedStream { get; set; }

        /// <summary>
        /// Not kept in step with SelectedStream: assigning one leaves the other unchanged.
        /// </summary>
        public Int32 SelectedStreamIndex { get; set; }

        /// <summary>
        /// The stored URL comes from SelectedStream, while StreamIndex comes from
        /// SelectedStreamIndex. Null strings are skipped because SetValue rejects null, and the key
        /// is closed at the end.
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
            key.SetValue("StreamIndex", this.SelectedStreamIndex, RegistryValueKind.DWord);
            key.Close();
        }

        public override Object Clone()
        {
            return new SonyCameraModel(this.CameraName, this.Memo, this.Ip, this.Username, this.Password, this.Port, this.SelectedStreamIndex);
        }
    }
}
