/*
 * Declares native entry points for two probe families. One discovers devices and reports each
 * one's MAC and IP address by index; the other reports COM ports by index. Each create call
 * returns an opaque handle, and the matching count, get and destroy calls take that handle as
 * their first argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Framework.UI
{
    public class SurfaceInterop
    {
        /// <summary>
        /// All entry points below load from this one library, so it must be findable on the
        /// process's library search path.
        /// </summary>
        const string SurfaceDllName = "Module.Surface3.x86.dll";

        /// <summary>
        /// The probe calls use cdecl, while the COM-probe calls further down keep the platform
        /// default calling convention.
        /// </summary>
        [DllImport(SurfaceDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "surface_probe_create")]
        public static extern IntPtr SurfaceProbeCreate();

        [DllImport(SurfaceDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "surface_probe_destroy")]
        public static extern void SurfaceProbeDestroy(IntPtr SurfaceProbe);

        /// <summary>
        /// Discovery must run on a handle before count and the per-index getters have results to
        /// report.
        /// </summary>
        [DllImport(SurfaceDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "surface_probe_discover")]
        public static extern void SurfaceProbeDiscover(IntPtr SurfaceProbe);

        [DllImport(SurfaceDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "surface_probe_count")]
        public static extern int SurfaceProbeCount(IntPtr SurfaceProbe);

        /// <summary>
        /// The address is returned as a 64-bit integer rather than a string; index should stay
        /// below the value from SurfaceProbeCount.
        /// </summary>
        [DllImport(SurfaceDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "surface_probe_get_mac_address")]
        public static extern long SurfaceProbeGetMacAddress(IntPtr SurfaceProbe, int index);

        [DllImport(SurfaceDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "surface_probe_get_ip_address")]
        public static extern long SurfaceProbeGetIpAddress(IntPtr SurfaceProbe, int index);

        [DllImport(SurfaceDllName, EntryPoint = "surface_com_probe_create", CharSet = CharSet.Ansi)]
        public static extern IntPtr SurfaceComProbeCreate();

        [DllImport(SurfaceDllName, EntryPoint = "surface_com_probe_destroy", CharSet = CharSet.Ansi)]
        public static extern void SurfaceComProbeDestroy(IntPtr SurfaceComProbe);

        /// <summary>
        /// The port is returned as an integer for the entry at index on the given COM-probe handle.
        /// </summary>
        [DllImport(SurfaceDllName, EntryPoint = "surface_com_probe_get_com_port", CharSet = CharSet.Ansi)]
        public static extern int SurfaceComProbeGetComPort(IntPtr SurfaceComProbe, int index);
    }
}
