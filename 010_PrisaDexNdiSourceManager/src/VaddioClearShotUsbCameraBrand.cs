/*
 * Creates Vaddio ClearSHOT USB camera models, either empty or from a saved settings dictionary
 * that also carries the camera path.
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public class VaddioClearShotUsbCameraBrand : CameraBrand
    {
        /// <summary>
        /// MainWindow picks this brand when a saved entry's CameraType equals this exact string.
        /// </summary>
        public override string CameraType => "Vaddio ClearSHOT USB";

        public override string Manufacturer => "Vaddio";

        public override IpCameraModel CreateCameraModel()
        {
            return new VaddioClearShotUsbCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<string, string> cameraConfig)
        {
            // Port arrives as text, converted by MainWindow from the saved DWORD.
            var port = Convert.ToInt32(cameraConfig["port"]);
            return new VaddioClearShotUsbCameraModel(
                cameraConfig["name"],
                cameraConfig["memo"],
                cameraConfig["ip"],
                cameraConfig["username"],
                cameraConfig["password"],
                port,
                cameraConfig["cameraPath"]);
        }
    }
}
