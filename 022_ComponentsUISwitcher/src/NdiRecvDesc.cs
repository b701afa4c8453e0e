/*
 * Sequential-layout structs for native interop; each string field marshals as a pointer to a
 * null-terminated ANSI string in declared order, so field order must match the native layout.
 */
using System.Runtime.InteropServices;

namespace Components.UI.Switcher
{
    [StructLayout(LayoutKind.Sequential)]
    public struct NdiRecvClientDesc
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string p_ndi_name;
        [MarshalAs(UnmanagedType.LPStr)]
        public string p_ip_address;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct NdiRoutingCreateDesc
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string p_ndi_name;
        [MarshalAs(UnmanagedType.LPStr)]
        public string p_groups;
    }
}
