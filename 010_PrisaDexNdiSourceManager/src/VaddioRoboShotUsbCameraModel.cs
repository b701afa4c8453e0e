/*
 * Vaddio RoboSHOT USB model. It adds only the type label, a default of port 554 with a fixed
 * stream path, and a Clone that copies every field into a new instance.
 */
using System;

namespace PrisaDex.NdiSourceManager
{
    public class VaddioRoboShotUsbCameraModel : VaddioCameraModel
    {
        public VaddioRoboShotUsbCameraModel()
        {
            this.Port = 554;
            this.CameraPath = "vaddio-roboshot-usb-stream";
        }

        public VaddioRoboShotUsbCameraModel(String cameraName, String memo, String ip, String username, String password, Int32 port, String cameraPath)
        {
            this.CameraName = cameraName;
            this.Memo = memo;
            this.Ip = ip;
            this.Username = username;
            this.Password = password;
            this.Port = port;
            this.CameraPath = cameraPath;
        }

        public override String CameraType
        {
            get
            {
                return "Vaddio RoboSHOT USB";
            }
        }

        public override Object Clone()
        {
            return new VaddioRoboShotUsbCameraModel(this.CameraName, this.Memo, this.Ip, this.Username, this.Password, this.Port, this.CameraPath);
        }
    }
}
