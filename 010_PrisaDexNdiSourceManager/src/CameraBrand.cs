/*
 * Abstract factory for one kind of IP camera. Each subclass names its type and builds a matching
 * IpCameraModel, either blank or from a string settings dictionary.
 */
using System;
using System.Collections.Generic;

namespace PrisaDex.NdiSourceManager
{
    public abstract class CameraBrand
    {
        /// <summary>
        /// Display text is the type label plus " Camera", for example "JVC Camera" or "PTZ Optics
        /// Camera".
        /// </summary>
        public override String ToString()
        {
            return this.CameraType + " Camera";
        }

        public abstract String CameraType { get; }
        public abstract IpCameraModel CreateCameraModel();
        public abstract IpCameraModel CreateCameraModel(Dictionary<String, String> cameraConfig);
        public virtual String Manufacturer
        {
            get
            {
                return this.CameraType;
            }
        }
    }
}
