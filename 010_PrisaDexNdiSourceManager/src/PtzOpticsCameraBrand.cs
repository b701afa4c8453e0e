/*
 * Builds PtzOpticsCameraModel instances, blank or from settings. The display type "PTZ Optics"
 * differs from the Manufacturer text "PTZOptics".
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public class PtzOpticsCameraBrand : CameraBrand
    {
        public override String CameraType
        {
            get
            {
                return "PTZ Optics";
            }
        }

        public override String Manufacturer
        {
            get
            {
                return "PTZOptics";
            }
        }

        public override IpCameraModel CreateCameraModel()
        {
            return new PtzOpticsCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<String, String> cameraConfig)
        {
            String name = cameraConfig["name"];
            String memo = cameraConfig["memo"];
            String ip = cameraConfig["ip"];
            String username = cameraConfig["username"];
            String password = cameraConfig["password"];
            // A missing key throws KeyNotFoundException. A null port becomes 0, and previewMode is
            // on only for the exact text "True".
            Int32 port = Convert.ToInt32(cameraConfig["port"]);
            Boolean previewMode = cameraConfig["previewMode"] == "True";

            return new PtzOpticsCameraModel(name, memo, ip, username, password, port, previewMode);
        }
    }
}
