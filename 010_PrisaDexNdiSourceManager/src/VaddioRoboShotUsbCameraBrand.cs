/*
 * Builds VaddioRoboShotUsbCameraModel instances, blank or from a settings dictionary; the brand
 * reports Manufacturer "Vaddio".
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public class VaddioRoboShotUsbCameraBrand : CameraBrand
    {
        public override String CameraType
        {
            get
            {
                return "Vaddio RoboSHOT USB";
            }
        }

        public override String Manufacturer
        {
            get
            {
                return "Vaddio";
            }
        }

        public override IpCameraModel CreateCameraModel()
        {
            return new VaddioRoboShotUsbCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<String, String> cameraConfig)
        {
            String name = cameraConfig["name"];
            String memo = cameraConfig["memo"];
            String ip = cameraConfig["ip"];
            String username = cameraConfig["username"];
            String password = cameraConfig["password"];
            // All seven keys must be present or the indexer throws KeyNotFoundException. A null
            // port becomes 0, and cameraPath is used as given, so a saved path replaces the
            // model's default.
            Int32 port = Convert.ToInt32(cameraConfig["port"]);
            String cameraPath = cameraConfig["cameraPath"];
            return new VaddioRoboShotUsbCameraModel(name, memo, ip, username, password, port, cameraPath);
        }
    }
}
