/*
 * Builds SonyCameraModel instances, blank or from a settings dictionary whose streamIndex entry
 * picks the zero-based stream.
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public class SonyCameraBrand : CameraBrand
    {
        public override String CameraType
        {
            get
            {
                return "Sony";
            }
        }

        public override IpCameraModel CreateCameraModel()
        {
            return new SonyCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<String, String> cameraConfig)
        {
            String name = cameraConfig["name"];
            String memo = cameraConfig["memo"];
            String ip = cameraConfig["ip"];
            String username = cameraConfig["username"];
            String password = cameraConfig["password"];
            // Convert.ToInt32 maps a null value to 0 and throws FormatException on non-numeric
            // text, so a null streamIndex selects stream 0. A missing key throws
            // KeyNotFoundException.
            Int32 port = Convert.ToInt32(cameraConfig["port"]);
            Int32 streamIndex = Convert.ToInt32(cameraConfig["streamIndex"]);
            return new SonyCameraModel(name, memo, ip, username, password, port, streamIndex);
        }
    }
}
