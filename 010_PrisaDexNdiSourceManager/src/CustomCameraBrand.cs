/*
 * Builds CustomCameraModel instances, either empty or from the "name", "memo" and "ip" entries of
 * a settings dictionary.
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public class CustomCameraBrand : CameraBrand
    {
        public override String CameraType
        {
            get
            {
                return "Custom";
            }
        }

        public override IpCameraModel CreateCameraModel()
        {
            return new CustomCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<String, String> cameraConfig)
        {
            // Each lookup throws KeyNotFoundException if its key is absent, so the dictionary must
            // carry all three keys.
            String name = cameraConfig["name"];
            String memo = cameraConfig["memo"];
            String ip = cameraConfig["ip"];
            return new CustomCameraModel(name, memo, ip);
        }
    }
}
