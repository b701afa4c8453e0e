// The C runtime's managed start-up support that Module1 uses (namespace CrtImplementationDetails, beside 035's ModuleUninitializer).
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// The native functions were linked into the mixed-mode module itself. Nothing native stands behind
    /// this name here, and nothing in the rebuild calls them.
    /// </summary>
    internal const string NativeLibrary = "Processing.QuickTime.CLR.native";

    // The C runtime's start-up state: the reason DllMain was last called with (none yet), the native
    // start-up, whether each step has run, the app domains still holding the module, and the exit list.
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool bkc, bkf, bke, bko;
    internal static int domainCount;
    internal unsafe static delegate*<void>* __onexitbegin_m;
    internal unsafe static delegate*<void>* __onexitend_m;
    internal static ulong __exit_list_size;

    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void btm(std.co* self, [MarshalAs(UnmanagedType.U1)] bool built, ulong size);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void btu(std.dc* self, [MarshalAs(UnmanagedType.U1)] bool built, ulong size);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bwn(FrameWork.Bitmaps.rq* self);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bwu(FrameWork.Bitmaps.cb* self);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern unsafe bool bxe(FrameWork.Bitmaps.rq* self, int xres, int yres, int align, int stride);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern unsafe bool bxf(FrameWork.Bitmaps.cb* self, int xres, int yres, int align, int stride);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void byu(std.agn* self);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bza(std.ago* self);
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool cbm();
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool cbn();
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern void cbq();
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern void cch();
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern void _app_exit_callback();
    [DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl)] internal static extern void _exit_callback();

    /// <summary>Loads the module in this app domain: registers for the unload events, then marks it loaded.</summary>
    internal unsafe static void LoadModule(CrtImplementationDetails.LanguageSupport* support)
    {
        InitializeUninitializer(support);
        initialized = 1;
    }

    /// <summary>The lock object, kept in a GCHandle.</summary>
    internal unsafe static void StoreLockObject(object value) { lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer(); }

    internal static object GetLockObject()
    {
        object handle = GetLockHandle();
        return handle == null ? null : ((GCHandle)handle).Target;
    }

    internal unsafe static void FreeLockHandle()
    {
        GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
        lockHandle = null;
    }
}

namespace CrtImplementationDetails
{
    internal class Progress { internal enum State { NotStarted, Started, Completed } }

    /// <summary>Holds, in a gcroot, the message reported if the module fails to load.</summary>
    internal struct LanguageSupport { private apx message; }

    internal class ThisModule { }

    [Serializable]
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }
}
