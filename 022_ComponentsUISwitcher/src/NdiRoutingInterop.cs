/*
 * Declares P/Invoke entry points into the native NDI send library for routing: a CPU support
 * check, creation of a routing instance from a description, switching its source, clearing it and
 * destroying it. The IntPtr returned by NDI_routing_create is the handle passed to the other
 * calls. All calls use the Cdecl convention, and the bool results are marshalled as one-byte
 * values.
 */
using System;
using System.Runtime.InteropServices;
using FrameWork.Data;

namespace Components.UI.Switcher
{
    public class NdiRoutingInterop
    {
        #region <DLL Import region>
        /// <summary>
        /// DllImport resolves this file when one of these methods is first called. If it cannot be
        /// found, that call throws DllNotFoundException.
        /// </summary>
        private const string NdiSendDllName = "Processing.NDI.Send.x64.dll";

        // Does this current CPU support NDIlib_routing
        [DllImport(NdiSendDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NDI_routing_is_supported_CPU")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static extern bool NDI_routing_is_supported_CPU();

        /// <summary>
        /// The returned handle is owned by the caller and is released with NDI_routing_destroy.
        /// </summary>
        [DllImport(NdiSendDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NDI_routing_create")]
        public static extern /*NDIlib_routing_instance_t */ IntPtr NDI_routing_create(/*const NDIlib_routing_create_t **/ NdiRoutingCreateDesc createDescription);

        [DllImport(NdiSendDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NDI_routing_destroy")]
        public static extern void NDI_routing_destroy(/* NDIlib_routing_instance_t */ IntPtr  NdiRouting);

        /// <summary>
        /// The receiver description names the source that the routing instance forwards.
        /// </summary>
        [DllImport(NdiSendDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NDI_routing_change")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static extern bool NDI_routing_change(/* NDIlib_routing_instance_t */ IntPtr NdiRouting, /* const NDIlib_recv_create_t */ NdiRecvClientDesc createDescription);

        /// <summary>
        /// Clears the current routing source without destroying the instance.
        /// </summary>
        [DllImport(NdiSendDllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NDI_routing_clear")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static extern bool NDI_routing_clear(/* NDIlib_routing_instance_t */ IntPtr NdiRouting);
        #endregion </DLL Import region>
    }
}
