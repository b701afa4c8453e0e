using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Camera brand interaction for all Lorvolin handheld (i.e. 200 series) camera models.
    /// </summary>
    public class LorvolinHandheldCameraBrand : CameraBrand
    {
        /// <summary>
        /// Must equal LorvolinHandheldCameraModel.CameraType so saved handheld entries load.
        /// </summary>
        public override string CameraType => "Lorvolin Handheld";

        public override string Manufacturer => "Lorvolin";

        public override IpCameraModel CreateCameraModel()
        {
            return new LorvolinHandheldCameraModel();
        }

        /// <summary>
        /// Stream index and mode flags in the config are ignored for handhelds.
        /// </summary>
        public override IpCameraModel CreateCameraModel(Dictionary<string, string> cameraConfig)
        {
            var port = Convert.ToInt32(cameraConfig["port"]);
            return new LorvolinHandheldCameraModel(
                cameraConfig["name"],
                cameraConfig["memo"],
                cameraConfig["ip"],
                cameraConfig["username"],
                cameraConfig["password"],
                port);
        }
    }
}
