/*
 * Builds JvcCameraModel instances, either with JVC defaults or from a settings dictionary holding
 * name, memo, address, credentials, port and UDP flag.
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public class JvcCameraBrand : CameraBrand
    {
        public override String CameraType
        {
            get
            {
                return "JVC";
            }
        }

        public override IpCameraModel CreateCameraModel()
        {
            return new JvcCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<String, String> cameraConfig)
        {
            String name = cameraConfig["name"];
            String memo = cameraConfig["memo"];
            String ip = cameraConfig["ip"];
            String username = cameraConfig["username"];
            String password = cameraConfig["password"];
            // Convert.ToInt32 gives 0 for a null value and throws FormatException on non-numeric
            // text.
            Int32 port = Convert.ToInt32(cameraConfig["port"]);
            // Only the exact text "True", as Boolean.ToString writes it, turns UDP mode on; "true"
            // does not.
            Boolean udpMode = cameraConfig["udpMode"] == "True";
            return new JvcCameraModel(name, memo, ip, username, password, port, udpMode);
        }
    }
}
