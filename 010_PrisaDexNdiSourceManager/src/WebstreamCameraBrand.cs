/*
 * Creates Webstream models for a camera given as a complete address, either empty or from saved
 * settings.
 */
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Represents a generic full url brand (i.e. RTSP, UDP).
    /// </summary>
    public class WebstreamCameraBrand : CameraBrand
    {
        /// <summary>
        /// Returns the display label for this brand in place of the type name.
        /// </summary>
        public override string ToString()
        {
            return "Webstream or File";
        }

        public override string CameraType => "Webstream";

        public override IpCameraModel CreateCameraModel()
        {
            return new WebstreamCameraModel();
        }

        public override IpCameraModel CreateCameraModel(Dictionary<string, string> cameraConfig)
        {
            // Only name, memo and ip are used, and ip holds the whole address.
            return new WebstreamCameraModel(
                cameraConfig["name"],
                cameraConfig["memo"],
                cameraConfig["ip"]);
        }
    }
}
