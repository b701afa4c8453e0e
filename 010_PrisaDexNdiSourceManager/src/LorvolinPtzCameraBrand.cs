using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Camera brand interaction for all Lorvolin PTZ cameras.
    /// </summary>
    public class LorvolinPtzCameraBrand : CameraBrand
    {
        /// <summary>
        /// Must match LorvolinPtzCameraModel.CameraType, or saved PTZ entries are not matched on
        /// load.
        /// </summary>
        public override string CameraType => "Lorvolin PTZ";

        public override string Manufacturer => "Lorvolin";

        public override IpCameraModel CreateCameraModel()
        {
            return new LorvolinPtzCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<string, string> cameraConfig)
        {
            var port = Convert.ToInt32(cameraConfig["port"]);
            // The stored stream index passes through unchecked, including -1 when the value is
            // missing.
            var streamIndex = Convert.ToInt32(cameraConfig["streamIndex"]);

            return new LorvolinPtzCameraModel(
                cameraConfig["name"],
                cameraConfig["memo"],
                cameraConfig["ip"],
                cameraConfig["username"],
                cameraConfig["password"],
                port,
                streamIndex);
        }
    }
}
