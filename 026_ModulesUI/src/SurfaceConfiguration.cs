using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// The control surfaces the configuration script names as supported (TCHDCommand reads its
    /// "surface_config" element into it). Nothing in the program reads them back yet.
    /// </summary>
    public static class SurfaceConfiguration
    {
        private static List<string> s_SupportedSurfaces = new List<string>();

        /// <summary>
        /// Whether every surface is supported, whatever the list holds.
        /// </summary>
        public static bool AreAllSurfacesSupported { get; set; }

        public static void SetSupportedSurfaces(List<string> surfaces)
        {
            s_SupportedSurfaces = new List<string>(surfaces);
        }
    }
}
