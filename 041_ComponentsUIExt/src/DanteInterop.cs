/*
 * Declares P/Invoke bindings to a native 64-bit DLL that exposes two kinds of objects. Each kind
 * has a create function returning an opaque handle, a destroy function, a channel-count query and
 * a channel-mapping setter.
 */
using System;
using System.Runtime.InteropServices;

namespace Components.UI.Ext
{
	public class DanteInterop
	{
		private const string DanteSendDllName = "Utilities.Network.Dante.x64.dll";

		/// <summary>
		/// Every entry point uses cdecl. A handle from a create call is passed to the matching
		/// functions and released with the matching destroy.
		/// </summary>
		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr dante_to_ndi_create();

		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void dante_to_ndi_destroy(IntPtr danteToNdiObj);

		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern int dante_to_ndi_no_channels(IntPtr danteToNdiObj);

		/// <summary>
		/// channelMappingSize is passed separately because the native side receives only a pointer
		/// to the int array.
		/// </summary>
		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void dante_to_ndi_set_mapping(IntPtr danteToNdiObj, int ndiOutputNum, int channelMappingSize, int[] channelMapping);

		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr ndi_to_dante_create();

		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void ndi_to_dante_destroy(IntPtr ndiToDanteObj);

		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ndi_to_dante_no_channels(IntPtr ndiToDanteObj);

		/// <summary>
		/// ndiSource is marshalled as a null-terminated ANSI string.
		/// </summary>
		[DllImport(DanteSendDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void ndi_to_dante_set_mapping(IntPtr ndiToDanteObj, int ndiOutputNum, [MarshalAs(UnmanagedType.LPStr)] string ndiSource, int channelMappingSize, int[] channelMapping);
	}

}
