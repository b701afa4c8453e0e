/*
 * Declares the managed side of a mixed native/managed module and keeps the module's startup and
 * shutdown bookkeeping. Most members are cdecl imports into NativeLibrary for bitmap reading,
 * pixel-format conversion, video messages, OpenGL devices and video effects, plus kernel32's
 * EncodePointer and DecodePointer. Small managed helpers act as standard-library allocators,
 * strings, error codes and bitmap accessors, and convert between 100-nanosecond times and frame
 * numbers. Load runs in this order: LanguageSupportConstruct creates a GCHandle root, then
 * LanguageSupportInitialize stores failure text in it, counts the domain and calls LoadModule. If
 * loading fails, Cleanup undoes the count, and DomainUnload does the same at most once per unload.
 * A reference-counted lock object and two encoded exit-callback tables hold the state these paths
 * share.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the life of the domain,
    /// so a pointer taken to one stays valid. Each Reset method below sets its field back to
    /// default, zero or false.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State vtablesInitialized;
    [FixedAddressValueType]
    internal static bool isDefaultDomain;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State nativeInitialized;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State perProcessInitialized;
    /// <summary>
    /// Stays 0 until DomainUnload swaps it to 1 with Interlocked.Exchange. Only the call that sees
    /// the old 0 goes on, so the unload work runs once until ResetUninitialized clears the flag.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized;
    /// <summary>
    /// DomainUnload does nothing while this is 0. ResetInitialized puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int initialized;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State perAppDomainInitialized;
    /// <summary>
    /// Capacity of the app-domain exit table, counted in entries. _initatexit_app_domain sets it to
    /// 32 next to a 256-byte block, which leaves 8 bytes per entry.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit table. It holds the value returned by EncodePointer, so it must
    /// go through DecodePointer before being dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// End of the used part of the table. _initatexit_app_domain sets it equal to the start, which
    /// marks an empty table.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Number of AddLockRef calls not yet matched by RemoveLockRef. When the count falls back to 0,
    /// RemoveLockRef calls FreeLockHandle.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;
    /// <summary>
    /// Raw value of a GCHandle for the lock, or null when there is none. GetLockHandle rebuilds a
    /// GCHandle from this value, and SetLockObject sets it to null first.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* lockHandle;

    /// <summary>
    /// DecodePointer reverses EncodePointer. The exit-table pointers are stored encoded, so reading
    /// them back needs this call.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);
    
    [System.Runtime.ConstrainedExecution.ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    public static extern unsafe void* EncodePointer(void* Ptr);

    /// <summary>
    /// Each DllImport(NativeLibrary) entry below binds by entry-point name with the cdecl
    /// convention, records the Win32 last error for Marshal.GetLastWin32Error, and skips the
    /// unmanaged-code security stack walk. A first parameter named self is the address of the
    /// native object the call works on.
    /// </summary>
    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.io.read_with_info.e_bitmap_type ReadWithInfoBitmapType(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale.id* LocaleIdConstruct(std.locale.id* self, ulong value);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void Fc3ToBgraDestroy(Processing.FX.format_conversion.fc3_to_bgra* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateAligned(ulong size, ulong alignment);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeAligned(void* memory);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ThrowBadAlloc();

    /// <summary>
    /// MarshalAs U1 on the return reads the native result as a single byte, so any nonzero byte
    /// becomes true. The same applies to the other bool results and parameters marked U1 below.
    /// </summary>
    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool BgraBitmapCreate(FrameWork.Bitmaps.bw* self, int xres, int yres, int align, int stride);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ConvertU16ToF32(FrameWork.Bitmaps.pixel_bgra_u16* source, FrameWork.Bitmaps.pixel_bgra_f32* destination, int width);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.pixel_bgra_u8* BgraBitmapLine(FrameWork.Bitmaps.bw* self, int line);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ConvertU8ToF32(FrameWork.Bitmaps.pixel_bgra_u8* source, FrameWork.Bitmaps.pixel_bgra_f32* destination, int width);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowLengthError(sbyte* message);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool MainReaderIsValid(Processing.FileReader.Main.main_reader* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.io.read_with_info* ReadWithInfoConstruct(FrameWork.Bitmaps.io.read_with_info* self, FrameWork.Bitmaps.cb* bitmap);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.cb* ReadWithInfoF32(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.rq* ReadWithInfoU16(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReadWithInfoReset(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ReadWithInfoWidth(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ReadWithInfoHeight(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool ReadWithInfoIsValid(FrameWork.Bitmaps.io.read_with_info* self);

    /// <summary>
    /// Overload of ReadWithInfoConstruct that takes a wide-character path, an index and a wide
    /// format string. The other two overloads take an existing bitmap instead.
    /// </summary>
    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.io.read_with_info* ReadWithInfoConstruct(FrameWork.Bitmaps.io.read_with_info* self, char* path, int index, char* format);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeObject(void* memory);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.bw* ReadWithInfoU8(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BgraBitmapCopy(FrameWork.Bitmaps.bw* self, FrameWork.Bitmaps.bw* source);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.io.read_with_info* ReadWithInfoCreate(FrameWork.Bitmaps.io.read_with_info* self, int xres, int yres, int align, [MarshalAs(UnmanagedType.U1)] bool option);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReadWithInfoDestroy(FrameWork.Bitmaps.io.read_with_info* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.io.read_with_info* ReadWithInfoConstruct(FrameWork.Bitmaps.io.read_with_info* self, FrameWork.Bitmaps.bw* bitmap);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.pixel_bgra_u8* BgraBitmapLineConst(FrameWork.Bitmaps.bw* self, int line);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int BgraBitmapStride(FrameWork.Bitmaps.bw* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BgraBitmapReference(FrameWork.Bitmaps.bw* self, FrameWork.Bitmaps.pixel_bgra_u8* data, int xres, int yres, int stride);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.bw* BgraBitmapConstruct(FrameWork.Bitmaps.bw* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool Fc3ToBgraConvert(Processing.FX.format_conversion.fc3_to_bgra* self, FrameWork.Bitmaps.bw* destination, FrameWork.Communication3.video.message* source, FrameWork.Communication3.video.message* previous);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Communication3.video.message.e_field_type VideoMessageFieldType(FrameWork.Communication3.video.message* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BgraBitmapDestroy(FrameWork.Bitmaps.bw* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.bw* BgraBitmapConstruct(FrameWork.Bitmaps.bw* self, int xres, int yres, int align, int stride);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Processing.FX.format_conversion.fc3_to_bgra* Fc3ToBgraConstruct(Processing.FX.format_conversion.fc3_to_bgra* self, Processing.FX.color_conversion.e_ycbcr_color_space colorSpace);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int BgraBitmapWidth(FrameWork.Bitmaps.bw* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int BgraBitmapHeight(FrameWork.Bitmaps.bw* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VideoMessageWidth(FrameWork.Communication3.video.message* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VideoMessageHeight(FrameWork.Communication3.video.message* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe float VideoMessageAspectRatio(FrameWork.Communication3.video.message* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* FrameRateNumerator(FrameWork.Communication3.video.message.frame_rate_type* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* FrameRateDenominator(FrameWork.Communication3.video.message.frame_rate_type* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MainReaderDestroy(Processing.FileReader.Main.main_reader* self);

    /// <summary>
    /// Each of the three option flags is passed as one byte because of its U1 marshalling.
    /// </summary>
    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Processing.FileReader.Main.main_reader* MainReaderConstruct(Processing.FileReader.Main.main_reader* self, char* path, [MarshalAs(UnmanagedType.U1)] bool option1, [MarshalAs(UnmanagedType.U1)] bool option2, [MarshalAs(UnmanagedType.U1)] bool option3);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Processing.FileReader.Main.mime_types* MimeTypesInstance();

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Processing.FileReader.Main.e_media_types MimeTypesMediaType(Processing.FileReader.Main.mime_types* self, std.dc* path, std.dc* mimeType);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* destination, void* source, ulong count);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowOutOfRange(sbyte* message);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* SystemErrorMessage(int code);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* WindowsErrorMessage(int code);

    /// <summary>
    /// Escaped with @ because new is a C# keyword. Every Allocate helper below calls it, and a null
    /// result makes those helpers call ThrowBadAlloc.
    /// </summary>
    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong size);

    /// <summary>
    /// Declared with MethodImpl Unmanaged and PreserveSig and no DllImport, so it is bound as an
    /// unmanaged method and not looked up by name in NativeLibrary. _getFiberPtrId and
    /// __security_init_cookie are declared the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateNoThrow(ulong size);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int state);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buffer);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ExceptionCopy(std.exception* self, std.exception* other);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ConvertF32ToU8(float* source, byte* destination, int count);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* memory);

    /// <summary>
    /// Single-argument release used by the Delete helpers and by every Deallocate method. The
    /// two-argument delete further down is a separate managed method with an empty body.
    /// </summary>
    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* memory);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ExceptionDestroy(std.exception* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern double _hypot(double x, double y);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* destination, void* source);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WarpImageDestroy(Utilities.VideoEffect.warp_image* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ContainerOrphanAll(std._Container_base0* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FreeLibrary(HINSTANCE__* module);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* LoadLibraryW(char* fileName);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe byte glewIsSupported(sbyte* name);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool DeviceIsValid(FrameWork.OpenGL.device* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeviceDestroy(FrameWork.OpenGL.device* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.OpenGL.device* DeviceConstruct(FrameWork.OpenGL.device* self, [MarshalAs(UnmanagedType.U1)] bool option1, FrameWork.OpenGL.device.e_gl_version version, [MarshalAs(UnmanagedType.U1)] bool option2);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CompilerDestroy(Utilities.VideoEffect.compiler* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Utilities.VideoEffect.compiler* CompilerConstruct(Utilities.VideoEffect.compiler* self, int width, int height, int arg3, int arg4, int arg5, [MarshalAs(UnmanagedType.U1)] bool option, Processing.FX.color_conversion.e_ycbcr_color_space colorSpace, Utilities.VideoEffect.compiler.e_transition_type transitionType);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Utilities.VideoEffect.warp_image* WarpImageConstruct(Utilities.VideoEffect.warp_image* self, FrameWork.Bitmaps.cb* map, FrameWork.Bitmaps.bw* source, FrameWork.Bitmaps.bw* destination);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FrameWork.Bitmaps.bw* WarpImageOutput(Utilities.VideoEffect.warp_image* self);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Utilities.VideoEffect.warp_image* WarpImageConstruct(Utilities.VideoEffect.warp_image* self, FrameWork.Bitmaps.cb* map, FrameWork.Bitmaps.bw* source);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Processing.FX.field_conversion.interlaced.progressive* ProgressiveConstruct(Processing.FX.field_conversion.interlaced.progressive* self, FrameWork.Bitmaps.bw* source, int field, FrameWork.Bitmaps.bw* destination);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BgraBitmapCopy(FrameWork.Bitmaps.bw* self, FrameWork.Bitmaps.pixel_bgra_u8* source);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _amsg_exit(int code);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [DllImport(NativeLibrary, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Runs the std.exception destructor on the same address. Destroying a runtime_error therefore
    /// only destroys its exception part; the three Destroy helpers after ErrorConditionValue do the
    /// same.
    /// </summary>
    internal unsafe static void RuntimeErrorDestroy(std.runtime_error* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    /// <summary>
    /// Writes nothing and returns self, so constructing this type leaves its memory as it was.
    /// </summary>
    internal unsafe static std._Ignore* IgnoreConstruct(std._Ignore* self)
    {
        return self;
    }

    /// <summary>
    /// Copies nothing from other and returns self, so callers can still chain the assignment.
    /// </summary>
    [SpecialName]
    internal unsafe static std.cp* CpAssign(std.cp* self, std.cp* other)
    {
        return self;
    }

    /// <summary>
    /// Each pixel is passed to ConvertF32ToU8 as four float channels, so the element count is width
    /// * 4. For example, a 1920-pixel line converts 7680 values.
    /// </summary>
    internal unsafe static void ConvertF32LineToU8(FrameWork.Bitmaps.pixel_bgra_f32* p_src, FrameWork.Bitmaps.pixel_bgra_u8* p_dst, int width)
    {
        ConvertF32ToU8((float*)p_src, (byte*)p_dst, width * 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ErrorCategoryEquals(std.error_category* self, std.error_category* _Right)
    {
        // Two categories are equal only when they are the same object, because the pointers are
        // compared as addresses. The byte detour only turns that comparison into a bool.
        return (byte)((nint)self == (nint)_Right != false ? 1 : 0) != 0;
    }

    internal unsafe static int ErrorCodeValue(std.error_code* self)
    {
        // The value is the first 4 bytes of the error_code object, read as an int.
        return *(int*)self;
    }

    internal unsafe static int ErrorConditionValue(std.error_condition* self)
    {
        // Same layout rule as ErrorCodeValue: the value is the first 4 bytes of the object.
        return *(int*)self;
    }

    internal unsafe static void SystemErrorBaseDestroy(std._System_error* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    internal unsafe static void SystemErrorDestroy(std.system_error* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    internal unsafe static void IosFailureDestroy(std.ios_base.failure* self)
    {
        ExceptionDestroy((std.exception*)self);
    }

    /// <summary>
    /// Destroys the converter in place. Only when bit 0 of flags is set does it also free the
    /// memory, so flags 1 destroys and frees while flags 0 only destroys. Either way it returns the
    /// original address.
    /// </summary>
    internal unsafe static void *Fc3ToBgraDelete(Processing.FX.format_conversion.fc3_to_bgra *self, uint flags)
    {
        Fc3ToBgraDestroy(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// Time is counted in 100-ns units, 1e7 to a second, and the cast truncates toward zero. For
    /// example, 20,000,000 units (2 s) at 25 fps gives 50; at 29.97 fps, 333,667 units gives 0.999…
    /// and truncates to frame 0.
    /// </summary>
    internal static long TimeToFrame(long time_100ns, double frame_rate)
    {
        return (long)(time_100ns / 1e7 * frame_rate);
    }

    internal static long FrameToTime(long frame_num, double frame_rate)
    {
        // Truncating here can land just before the frame's real start. For example, frame 1 at
        // 29.97 fps gives 10,000,000 / 29.97 = 333,667.0003, which becomes 333,667.
        long time_100ns = (long)(frame_num * 1e7 / frame_rate);

        // Maps the time back through the same formula as TimeToFrame. If that does not return
        // frame_num, the truncated time falls in the previous frame: 333,667 maps back to frame 0,
        // not 1.
        bool round_up = (long)(time_100ns / 1e7 * frame_rate) != frame_num;

        // Adds one 100-ns unit when the round trip missed, so TimeToFrame on the result gives
        // frame_num again. In the example, 333,668 maps to 1.000003 and so to frame 1.
        return (!round_up ? 0L : 1L) + time_100ns;
    }

    /// <summary>
    /// Same destroy-then-optionally-free pattern as Fc3ToBgraDelete on bit 0 of flags, but the
    /// memory is released through FreeObject, not delete.
    /// </summary>
    internal unsafe static void *ReadWithInfoDelete(FrameWork.Bitmaps.io.read_with_info *self, uint flags)
    {
        ReadWithInfoDestroy(self);
        if ((flags & 1) != 0)
        {
            FreeObject(self);
        }
        return self;
    }

    /// <summary>
    /// Tears down through bwu, the same call F32BitmapDestroy makes, then frees with delete when
    /// bit 0 of flags is set.
    /// </summary>
    internal unsafe static void *F32BitmapDelete(FrameWork.Bitmaps.cb *self, uint flags)
    {
        bwu(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// Hands the string to btm with true and 0. WideStringDestroy does the same through btu.
    /// </summary>
    internal unsafe static void NarrowStringDestroy(std.co* self)
    {
        btm(self, true, 0);
    }

    internal unsafe static void WideStringDestroy(std.dc* self)
    {
        btu(self, true, 0);
    }

    /// <summary>
    /// These allocator constructors and copies write nothing and return self, so any two of these
    /// allocators act the same.
    /// </summary>
    internal unsafe static std.qf* CharAllocatorConstruct(std.qf* self)
    {
        return self;
    }

    /// <summary>
    /// The copy uses the very allocator it was given: rhs comes back unchanged.
    /// </summary>
    internal unsafe static std.qh* CharAllocSelectOnCopy(std.qg* _Al, std.qh* rhs)
    {
        return rhs;
    }

    /// <summary>
    /// Returns _Right instead of self, so callers get _Right's address back. self is not written.
    /// </summary>
    internal unsafe static std.qh* CharAllocAssign(std.qh* self, std.qh* _Right)
    {
        return _Right;
    }

    internal unsafe static std.ql* WideAllocatorConstruct(std.ql* self)
    {
        return self;
    }

    internal unsafe static std.qn* WideAllocSelectOnCopy(std.qm* _Al, std.qn* rhs)
    {
        return rhs;
    }

    internal unsafe static std.qn* WideAllocAssign(std.qn* self, std.qn* _Right)
    {
        return _Right;
    }

    /// <summary>
    /// One below the 2^64 - 1 that CharAllocatorMaxSize and CharAllocatorTraitsMaxSize report.
    /// </summary>
    internal unsafe static ulong NarrowStringMaxSize(std.co* self)
    {
        return 18446744073709551614UL;
    }

    internal unsafe static std.qh* WrappedCharAllocConstruct(std.qh* self)
    {
        return self;
    }

    internal unsafe static std.qh* WrappedCharAllocConstruct(std.qh* self, std.qf* _Right)
    {
        return self;
    }

    /// <summary>
    /// _Count is ignored because delete takes only the pointer. The same holds for every Deallocate
    /// method below.
    /// </summary>
    internal unsafe static void WrappedCharAllocDeallocate(std.qh* self, sbyte* _Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal unsafe static std.qf* CharAllocatorCopy(std.qf* self, std.qf* _Al)
    {
        return self;
    }

    internal unsafe static std.qn* WrappedWideAllocConstruct(std.qn* self)
    {
        return self;
    }

    internal unsafe static std.qn* WrappedWideAllocConstruct(std.qn* self, std.ql* _Right)
    {
        return self;
    }

    internal unsafe static void WrappedWideAllocDeallocate(std.qn* self, char* _Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal unsafe static std.ql* WideAllocatorCopy(std.ql* self, std.ql* _Al)
    {
        return self;
    }

    internal unsafe static std.qf* CharAllocatorAssign(std.qf* self, std.qf* _Right)
    {
        return _Right;
    }

    [SpecialName]
    internal unsafe static std.qf* CharAllocatorConstruct(std.qf* self, std.qf* _Right)
    {
        return self;
    }

    internal unsafe static void CharAllocatorDeallocate(std.qf* self, sbyte* _Ptr, ulong unused)
    {
        delete(_Ptr);
    }

    internal unsafe static sbyte* WrappedCharAllocAllocate(std.qh* self, ulong _Count)
    {
        void* block = null;
        // Short-circuit: when _Count is 0, @new is never called and block keeps its null value,
        // which is returned as is.
        if (_Count == 0 || (block = @new(_Count)) != null)
        {
            return (sbyte*)block;
        }
        ThrowBadAlloc();
        // Only reached if ThrowBadAlloc returns; it exists so that every path returns a value.
        return null;
    }

    internal unsafe static ulong WrappedCharAllocMaxSize(std.qh* self)
    {
        return 18446744073709551615UL;
    }

    internal unsafe static ulong WideStringMaxSize(std.dc* self)
    {
        // One below the 2^63 - 1 that the wide allocators report as their maximum.
        return 9223372036854775806UL;
    }

    internal unsafe static std.ql* WideAllocatorAssign(std.ql* self, std.ql* _Right)
    {
        return _Right;
    }

    [SpecialName]
    internal unsafe static std.ql* WideAllocatorConstruct(std.ql* self, std.ql* _Right)
    {
        return self;
    }

    internal unsafe static void WideAllocatorDeallocate(std.ql* self, char* _Ptr, ulong unused)
    {
        delete(_Ptr);
    }

    internal unsafe static sbyte* CharAllocatorAllocate(std.qf* _Al, ulong _Count)
    {
        void* block = null;
        if (_Count == 0 || (block = @new(_Count)) != null)
        {
            return (sbyte*)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static ulong CharAllocatorMaxSize(std.qf* self)
    {
        return 18446744073709551615UL;
    }

    internal unsafe static char *WrappedWideAllocAllocate(std.qn* self, ulong _Count)
    {
        void *block = null;
        // Counts are in 2-byte chars. Capping _Count at 2^63 - 1 keeps _Count * 2 at or below 2^64
        // - 2, so the byte size cannot wrap. For example, a count of 10 asks @new for 20 bytes.
        if (_Count == 0 || _Count <= 9223372036854775807L && (block = @new(_Count * 2UL)) != null)
        {
            return (char*)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static ulong WrappedWideAllocMaxSize(std.qn* self)
    {
        // Largest char count whose byte size, times 2, still fits in 64 bits.
        return 9223372036854775807uL;
    }

    internal unsafe static ulong CharAllocatorTraitsMaxSize(std.qf* self)
    {
        // Same value as CharAllocatorMaxSize: one-byte elements need no scaling.
        return 18446744073709551615UL;
    }

    internal unsafe static char *WideAllocatorAllocate(std.ql* self, ulong _Count)
    {
        void *block = null;
        // Same overflow cap and zero-count rule as WrappedWideAllocAllocate.
        if (_Count == 0 || _Count <= 9223372036854775807L && (block = @new(_Count * 2UL)) != null)
        {
            return (char*)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static ulong WideAllocatorMaxSize(std.ql* self)
    {
        return 9223372036854775807uL;
    }

    internal unsafe static ulong WideAllocatorTraitsMaxSize(std.ql* self)
    {
        return 9223372036854775807uL;
    }

    /// <summary>
    /// Tears down through bwn. F32BitmapDestroy below uses bwu instead.
    /// </summary>
    internal unsafe static void U16BitmapDestroy(FrameWork.Bitmaps.rq* self)
    {
        bwn(self);
    }

    internal unsafe static void F32BitmapDestroy(FrameWork.Bitmaps.cb* self)
    {
        bwu(self);
    }

    /// <summary>
    /// Returns the pointer to the larger value; on a tie it returns _Left. For example, with both
    /// values 3 the result is _Left.
    /// </summary>
    internal unsafe static int *MaxRef(int *_Left, int *_Right)
    {
        if (*_Left >= *_Right)
        {
            return _Left;
        }
        return _Right;
    }

    /// <summary>
    /// Copies the 8-byte pointer value from *_Val into the slot at _Ptr. A null _Ptr returns at
    /// once and writes nothing.
    /// </summary>
    internal unsafe static void WrappedCharAllocConstructPtr(std.qh* self, sbyte **_Ptr, sbyte **_Val)
    {
        sbyte **place = _Ptr;
        try
        {
            if (_Ptr == null)
            {
                return;
            }
            *(long *)_Ptr = *(long *)_Val;
        }
        catch
        {
            // On any exception, calls the two-argument delete, which has an empty body here, and
            // then rethrows the same exception.
            delete(place, _Ptr);
            throw;
        }
    }

    /// <summary>
    /// Destroying a pointer slot releases nothing; the chars it points to are left alone. The other
    /// DestroyPtr and TraitsDestroy methods below behave the same.
    /// </summary>
    internal unsafe static void WrappedCharAllocDestroyPtr(std.qh* self, sbyte **_Ptr)
    {
    }

    /// <summary>
    /// Returns its argument unchanged. The other Forward methods do the same.
    /// </summary>
    internal unsafe static sbyte *ForwardCharPtr(sbyte *_Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same 8-byte slot copy and null-slot rule as WrappedCharAllocConstructPtr, for wide-char
    /// pointers.
    /// </summary>
    internal unsafe static void WrappedWideAllocConstructPtr(std.qn* self, char **_Ptr, char **_Val)
    {
        char **place = _Ptr;
        try
        {
            if (_Ptr == null)
            {
                return;
            }
            *(long *)_Ptr = *(long *)_Val;
        }
        catch
        {
            delete(place, _Ptr);
            throw;
        }
    }

    internal unsafe static void WrappedWideAllocDestroyPtr(std.qn* self, char **_Ptr)
    {
    }

    internal unsafe static char *ForwardWideCharPtr(char *_Val)
    {
        return _Val;
    }

    /// <summary>
    /// The bound equals ulong.MaxValue, so the range test always passes. One-byte chars need no
    /// scaling, so only the zero-count and null-result rules apply.
    /// </summary>
    internal unsafe static sbyte *AllocateChars(ulong _Count, sbyte *unused)
    {
        void *block = null;
        if (_Count == 0 || _Count <= 18446744073709551615L && (block = @new(_Count)) != null)
        {
            return (sbyte*)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static char *AllocateWideChars(ulong _Count, char *unused)
    {
        void *block = null;
        // Same 2^63 - 1 cap as the wide allocators, so _Count * 2 cannot wrap.
        if (_Count == 0 || _Count <= 9223372036854775807L && (block = @new(_Count * 2UL)) != null)
        {
            return (char*)block;
        }
        ThrowBadAlloc();
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool U16BitmapCreate(FrameWork.Bitmaps.rq* self, int xres, int yres, int align, int stride)
    {
        // The stride passed to bxe is stride * 8. It is computed in 64 bits and then narrowed to
        // int, so a stride of 1920 becomes 15,360.
        return bxe(self, xres, yres, align, (int)(stride * 8L));
    }

    internal unsafe static FrameWork.Bitmaps.pixel_bgra_u16* U16BitmapData(FrameWork.Bitmaps.rq* self)
    {
        // The pixel data pointer is the first pointer-sized field of the bitmap object.
        // U16BitmapDataConst reads the same field.
        return *(FrameWork.Bitmaps.pixel_bgra_u16**)self;
    }

    internal unsafe static FrameWork.Bitmaps.pixel_bgra_u16* U16BitmapDataConst(FrameWork.Bitmaps.rq* self)
    {
        return *(FrameWork.Bitmaps.pixel_bgra_u16**)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool F32BitmapCreate(FrameWork.Bitmaps.cb* self, int xres, int yres, int align, int stride)
    {
        // Like U16BitmapCreate but scales by 16 for bxf. A stride of 1920 becomes 30,720.
        return bxf(self, xres, yres, align, (int)(stride * 16L));
    }

    /// <summary>
    /// Reads the first pointer-sized field of the object, as U16BitmapData does.
    /// </summary>
    internal unsafe static FrameWork.Bitmaps.pixel_bgra_f32* F32BitmapData(FrameWork.Bitmaps.cb* self)
    {
        return *(FrameWork.Bitmaps.pixel_bgra_f32**)self;
    }

    internal unsafe static FrameWork.Bitmaps.pixel_bgra_f32* F32BitmapDataConst(FrameWork.Bitmaps.cb* self)
    {
        return *(FrameWork.Bitmaps.pixel_bgra_f32**)self;
    }

    internal unsafe static sbyte **ForwardCharPtrPtr(sbyte **_Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same slot copy as the other ConstructPtr methods. The copy happens only for a non-null _Ptr,
    /// and an exception reaches the empty two-argument delete before being rethrown.
    /// </summary>
    internal unsafe static void CharAllocTraitsConstruct(std.qf* _Al, sbyte **_Ptr, sbyte **_Val)
    {
        sbyte **place = _Ptr;
        try
        {
            if (_Ptr == null)
            {
                return;
            }
            *(long *)_Ptr = *(long *)_Val;
        }
        catch
        {
            delete(place, _Ptr);
            throw;
        }
    }

    internal unsafe static void CharAllocTraitsDestroy(std.qf* _Al, sbyte **_Ptr)
    {
    }

    internal unsafe static char **ForwardWideCharPtrPtr(char **_Arg)
    {
        return _Arg;
    }

    internal unsafe static void WideAllocTraitsConstruct(std.ql* _Al, char **_Ptr, char **_Val)
    {
        char **place = _Ptr;
        try
        {
            if (_Ptr == null)
            {
                return;
            }
            *(long *)_Ptr = *(long *)_Val;
        }
        catch
        {
            delete(place, _Ptr);
            throw;
        }
    }

    internal unsafe static void WideAllocTraitsDestroy(std.ql* _Al, char **_Ptr)
    {
    }

    internal unsafe static void CharAllocatorConstructPtr(std.qf* self, sbyte **_Ptr, sbyte **_Val)
    {
        sbyte **place = _Ptr;
        try
        {
            if (_Ptr == null)
            {
                return;
            }
            *(long *)_Ptr = *(long *)_Val;
        }
        catch
        {
            delete(place, _Ptr);
            throw;
        }
    }

    internal unsafe static void CharAllocatorDestroyPtr(std.qf* self, sbyte **_Ptr)
    {
    }

    internal unsafe static void WideAllocatorConstructPtr(std.ql* self, char **_Ptr, char **_Val)
    {
        char **place = _Ptr;
        try
        {
            if (_Ptr == null)
            {
                return;
            }
            *(long *)_Ptr = *(long *)_Val;
        }
        catch
        {
            delete(place, _Ptr);
            throw;
        }
    }

    internal unsafe static void WideAllocatorDestroyPtr(std.ql* self, char **_Ptr)
    {
    }

    internal unsafe static void NarrowStringValConstruct(std.yj *self)
    {
    }

    internal unsafe static void WideStringValConstruct(std.yk *self)
    {
    }

    internal unsafe static void IteratorBaseConstruct(std._Iterator_base12 *self)
    {
    }

    /// <summary>
    /// A non-null parent has its first 8 bytes copied into the start of self. A null parent leaves
    /// self unchanged.
    /// </summary>
    internal unsafe static void IteratorBaseAdopt(std._Iterator_base12 *self, std._Container_base12 *_Parent)
    {
        if (_Parent != null)
        {
            *(long *)self = *(long *)_Parent;
        }
    }

    internal unsafe static void delete(void *memory, void *place)
    {
    }

    /// <summary>
    /// Placement form: returns _Where unchanged and ignores size, so the object is built in memory
    /// the caller already has.
    /// </summary>
    internal unsafe static void *@new(ulong size, void *_Where)
    {
        return _Where;
    }

    /// <summary>
    /// Copies exactly two bytes, one wide char.
    /// </summary>
    internal unsafe static void AssignWideChar(char *_Left, char *_Right)
    {
        *(short *)_Left = *(short *)_Right;
    }

    internal unsafe static char *wmemmove(char *_S1, char *_S2, ulong _N)
    {
        // _N counts 2-byte chars while memmove counts bytes, so _N = 5 moves 10 bytes. memmove
        // allows the two ranges to overlap.
        return (char*)memmove(_S1, _S2, _N * 2UL);
    }

    internal unsafe static char *MoveWideChars(char *_First1, char *_First2, ulong _Count)
    {
        // A zero count returns the destination without calling memmove.
        if (_Count == 0)
        {
            return _First1;
        }
        return (char*)memmove(_First1, _First2, _Count * 2UL);
    }

    internal unsafe static void AssignChar(sbyte *_Left, sbyte *_Right)
    {
        *_Left = *_Right;
    }

    internal unsafe static sbyte *MoveChars(sbyte *_First1, sbyte *_First2, ulong _Count)
    {
        if (_Count == 0)
        {
            return _First1;
        }
        // Narrow chars are one byte each, so the byte count equals _Count.
        return (sbyte*)memmove(_First1, _First2, _Count * 1);
    }

    internal static double hypot(double x, double y)
    {
        return _hypot(x, y);
    }

    [SpecialName]
    internal unsafe static std.exception_ptr *ExceptionPtrAssign(std.exception_ptr* self, std.exception_ptr* _Rhs)
    {
        // The native copy fills self from _Rhs, and self is returned so assignments can chain.
        __ExceptionPtrCopy(self, _Rhs);
        return self;
    }

    [SpecialName]
    internal unsafe static std.ahd* ObjectAssign(std.ahd* self, std.ahd* _Right)
    {
        // Copies nothing from _Right and returns self.
        return self;
    }

    /// <summary>
    /// Same destroy, then free on bit 0 of flags, as the other Delete helpers, using
    /// BgraBitmapDestroy.
    /// </summary>
    internal unsafe static void *BgraBitmapDelete(FrameWork.Bitmaps.bw *self, uint flags)
    {
        BgraBitmapDestroy(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// Tears the vector down through byu, then frees the vector object itself when bit 0 of flags
    /// is set. F32BitmapVectorDelete does the same through bza.
    /// </summary>
    internal unsafe static void *BgraBitmapVectorDelete(std.agn* self, uint flags)
    {
        byu(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    internal unsafe static void *F32BitmapVectorDelete(std.ago* self, uint flags)
    {
        bza(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    internal unsafe static void BgraBitmapVectorDestroy(std.agn* self)
    {
        byu(self);
    }

    internal unsafe static FrameWork.Bitmaps.bw **BgraBitmapVectorAt(std.agn* self, ulong _Pos)
    {
        // The vector's first field points to its element storage, and the result is that pointer
        // plus _Pos. There is no range check here, so callers must keep _Pos below the element
        // count.
        return *(FrameWork.Bitmaps.bw***)self + _Pos;
    }

    internal unsafe static void F32BitmapVectorDestroy(std.ago* self)
    {
        bza(self);
    }

    internal unsafe static FrameWork.Bitmaps.cb** F32BitmapVectorAt(std.ago* self, ulong _Pos)
    {
        return *(FrameWork.Bitmaps.cb***)self + _Pos;
    }

    /// <summary>
    /// The elements are raw pointers, so destroying a range runs nothing and leaves the bitmaps
    /// they point to alone.
    /// </summary>
    internal unsafe static void BgraBitmapVectorDestroyRange(std.agn* self, FrameWork.Bitmaps.bw** _First, FrameWork.Bitmaps.bw** _Last)
    {
    }

    internal unsafe static std.aoz* BgraPtrAllocatorConstruct(std.aoz* self)
    {
        return self;
    }

    internal unsafe static std.apb* BgraPtrAllocSelectOnCopy(std.apa* _Al, std.apb* rhs)
    {
        return rhs;
    }

    internal unsafe static void F32BitmapVectorDestroyRange(std.ago* self, FrameWork.Bitmaps.cb** _First, FrameWork.Bitmaps.cb** _Last)
    {
    }

    internal unsafe static std.ape* F32PtrAllocatorConstruct(std.ape* self)
    {
        return self;
    }

    internal unsafe static std.apg* F32PtrAllocSelectOnCopy(std.apf* _Al, std.apg* rhs)
    {
        return rhs;
    }

    internal unsafe static ulong BgraBitmapVectorMaxSize(std.agn* self)
    {
        // With 8-byte elements, this is the largest count whose byte size, times 8, fits in 64
        // bits: (2^61 - 1) * 8 = 2^64 - 8.
        return 2305843009213693951UL;
    }

    internal unsafe static std.apb* WrappedBgraPtrAllocConstruct(std.apb* self)
    {
        return self;
    }

    internal unsafe static FrameWork.Bitmaps.bw **WrappedBgraPtrAllocAllocate(std.apb* self, ulong _Count)
    {
        void *block = null;
        // The cap keeps _Count * 8 from wrapping. For example, 4 pointers ask @new for 32 bytes,
        // and a zero count returns null without allocating.
        if (_Count == 0 || _Count <= 2305843009213693951L && (block = @new(_Count * 8UL)) != null)
        {
            return (FrameWork.Bitmaps.bw**)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static void WrappedBgraPtrAllocDeallocate(std.apb* self, FrameWork.Bitmaps.bw **_Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal unsafe static ulong F32BitmapVectorMaxSize(std.ago* self)
    {
        return 2305843009213693951UL;
    }

    internal unsafe static std.apg* WrappedF32PtrAllocConstruct(std.apg* self)
    {
        return self;
    }

    internal unsafe static FrameWork.Bitmaps.cb** WrappedF32PtrAllocAllocate(std.apg* self, ulong _Count)
    {
        void* block = null;
        if (_Count == 0 || _Count <= 2305843009213693951L && (block = @new(_Count * 8UL)) != null)
        {
            return (FrameWork.Bitmaps.cb**)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static void WrappedF32PtrAllocDeallocate(std.apg* self, FrameWork.Bitmaps.cb** _Ptr, ulong _Count)
    {
        delete(_Ptr);
    }

    internal unsafe static void BgraPtrAllocatorDeallocate(std.aoz* _Al, FrameWork.Bitmaps.bw** _Ptr, ulong unused)
    {
        delete(_Ptr);
    }

    internal unsafe static FrameWork.Bitmaps.bw **BgraPtrAllocatorAllocate(std.aoz* _Al, ulong _Count)
    {
        void *block = null;
        // Same 2^61 - 1 cap and 8-byte scaling as WrappedBgraPtrAllocAllocate.
        if (_Count == 0 || _Count <= 2305843009213693951L && (block = @new(_Count * 8UL)) != null)
        {
            return (FrameWork.Bitmaps.bw**)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static ulong WrappedBgraPtrAllocMaxSize(std.apb* self)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static void F32PtrAllocatorDeallocate(std.ape* self, FrameWork.Bitmaps.cb **_Ptr, ulong unused)
    {
        delete(_Ptr);
    }

    internal unsafe static FrameWork.Bitmaps.cb **F32PtrAllocatorAllocate(std.ape* self, ulong _Count)
    {
        void *block = null;
        if (_Count == 0 || _Count <= 2305843009213693951L && (block = @new(_Count * 8UL)) != null)
        {
            return (FrameWork.Bitmaps.cb**)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static ulong WrappedF32PtrAllocMaxSize(std.apg* self)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static ulong BgraPtrAllocTraitsMaxSize(std.aoz* _Al)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static ulong F32PtrAllocTraitsMaxSize(std.ape* self)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static ulong BgraPtrAllocatorMaxSize(std.aoz* self)
    {
        return 2305843009213693951uL;
    }

    internal unsafe static ulong F32PtrAllocatorMaxSize(std.ape* self)
    {
        return 2305843009213693951uL;
    }

    /// <summary>
    /// Returns the pointer to the smaller value; ties go to _Left, because equality meets the first
    /// test.
    /// </summary>
    internal unsafe static int *MinRef(int *_Left, int *_Right)
    {
        if (*_Right >= *_Left)
        {
            return _Left;
        }
        return _Right;
    }

    internal unsafe static FrameWork.Bitmaps.bw **UnfancyBgraPtr(FrameWork.Bitmaps.bw **_Val)
    {
        return _Val;
    }

    internal unsafe static void DestroyBgraPtrRange(FrameWork.Bitmaps.bw **_First, FrameWork.Bitmaps.bw **_Last, std.apb* _Al)
    {
    }

    internal unsafe static void DestroyF32PtrRange(FrameWork.Bitmaps.cb **_First, FrameWork.Bitmaps.cb **_Last, std.apg* _Al)
    {
    }

    internal unsafe static FrameWork.Bitmaps.bw **AllocateBgraPtrs(ulong _Count, FrameWork.Bitmaps.bw **unused)
    {
        void *block = null;
        if (_Count == 0 || _Count <= 2305843009213693951L && (block = @new(_Count * 8UL)) != null)
        {
            return (FrameWork.Bitmaps.bw**)block;
        }
        ThrowBadAlloc();
        return null;
    }

    internal unsafe static FrameWork.Bitmaps.cb **AllocateF32Ptrs(ulong _Count, FrameWork.Bitmaps.cb **unused)
    {
        void *block = null;
        if (_Count == 0 || _Count <= 2305843009213693951L && (block = @new(_Count * 8UL)) != null)
        {
            return (FrameWork.Bitmaps.cb**)block;
        }
        ThrowBadAlloc();
        return null;
    }

    /// <summary>
    /// Always returns null. The result is never a real pointer, only a value of the right type.
    /// </summary>
    internal unsafe static FrameWork.Bitmaps.bw **BgraPtrCategory(FrameWork.Bitmaps.bw **first)
    {
        return null;
    }

    /// <summary>
    /// Returns the default tag value, which carries no data.
    /// </summary>
    internal unsafe static std._Scalar_ptr_iterator_tag BgraPtrIteratorCategory(FrameWork.Bitmaps.bw **first, FrameWork.Bitmaps.bw **last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal unsafe static FrameWork.Bitmaps.cb **F32PtrCategory(FrameWork.Bitmaps.cb **first)
    {
        return null;
    }

    internal unsafe static std._Scalar_ptr_iterator_tag F32PtrIteratorCategory(FrameWork.Bitmaps.cb **first, FrameWork.Bitmaps.cb **last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Tag overload of the empty range destroy: it runs nothing for raw pointer elements.
    /// </summary>
    internal unsafe static void DestroyBgraPtrRange(FrameWork.Bitmaps.bw **_First, FrameWork.Bitmaps.bw **_Last, std.apb* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    internal unsafe static void DestroyF32PtrRange(FrameWork.Bitmaps.cb **_First, FrameWork.Bitmaps.cb **_Last, std.apg* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasDllMainReason()
    {
        // uint.MaxValue marks that no DllMain reason has been recorded. Any other value counts as
        // a reason.
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsProcessAttach()
    {
        // 1 is the Windows DLL_PROCESS_ATTACH reason.
        return __native_dllmain_reason == 1 != false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsProcessDetach()
    {
        // 0 is the Windows DLL_PROCESS_DETACH reason.
        return __native_dllmain_reason == 0 != false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNotAttachOrDetach()
    {
        // True when no reason is recorded or the reason is anything but 0 or 1. For example, 2
        // (thread attach) gives true.
        return __native_dllmain_reason == uint.MaxValue || __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
    }

    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        // Keeps both the failure that stopped the load and the one raised while cleaning up after
        // it.
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        // Adds the handler to the module uninitializer's list. InitializeUninitializer uses it to
        // register DomainUnload.
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    internal unsafe static int DefaultDomainCallback(void *cookie)
    {
        // The boxed int is kept alive only up to this call. The callback always reports 0.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitializationNeeded()
    {
        // && binds tighter than ||. So this is true when cbm() holds and bkc is clear, or when
        // cbn() holds, bkf is clear and native startup is still uninitialized.
        return cbm() && !bkc || cbn() && !bkf && __native_startup_state == __enative_startup_state.__uninitialized;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsProcessInitialized()
    {
        // Reports bke as it stands, with no other check.
        return bke;
    }

    /// <summary>
    /// Each Reset method below sets one piece of startup state back to zero, false or default.
    /// </summary>
    internal static void ResetInitialized()
    {
        initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        isDefaultDomain = false;
    }

    internal static void ResetVtablesInitialized()
    {
        vtablesInitialized = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetPerProcessInitialized()
    {
        perProcessInitialized = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetPerAppDomainInitialized()
    {
        perAppDomainInitialized = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetNativeInitialized()
    {
        nativeInitialized = default(CrtImplementationDetails.Progress.State);
    }

    [SecurityCritical]
    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        // Records this failure text in the root before cbq runs. GcRootGet returns the last text
        // stored, so a later failure reports it.
        GcRootAssign((apx*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        cbq();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support)
    {
        // Stores the registration failure text, then hooks DomainUnload into module
        // uninitialization.
        GcRootAssign((apx*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal unsafe static int NativeExitCallback(void *cookie)
    {
        // The exit callbacks run first. After that, the native runtime is only shut down with
        // _cexit when bko is set, and startup state returns to uninitialized so a later start
        // begins again.
        _exit_callback();
        // Cleared before the bko branch, so it is false whether or not _cexit runs.
        bkc = false;
        if (bko)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            bko = false;
        }
        // Cleared last, after any _cexit call. The callback always returns 0.
        bkf = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void DomainUnload(object source, System.EventArgs arguments)
    {
        // Nothing happens unless initialization finished. The atomic swap lets only the first of
        // several unload notifications continue.
        if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
        {
            // Checked before the exit callbacks run: only the domain that brings the count to 0
            // also calls cch.
            bool last = Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (last)
            {
                cch();
            }
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal unsafe static void Cleanup(CrtImplementationDetails.LanguageSupport* support, System.Exception innerException)
    {
        try
        {
            // Undoes the increment made in LanguageSupportInitialize, runs the exit callbacks, and
            // calls cch when no domain is left.
            bool last = Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (last)
            {
                cch();
            }
        }
        catch (System.Exception nestedException)
        {
            // A failure during cleanup is wrapped together with the load failure that caused it,
            // so neither is lost.
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            // Handles throws that are not System.Exception; there is no nested exception object to
            // pass, so it passes null.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal unsafe static CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* support)
    {
        // Creates the GCHandle root inside the support object. GcRootAssign and GcRootGet need it
        // before they can be used.
        GcRootConstruct((apx*)support);
        return support;
    }

    [SecurityCritical]
    internal unsafe static void LanguageSupportDestroy(CrtImplementationDetails.LanguageSupport* support)
    {
        // Frees the root's GCHandle. The support object must not be assigned or read again
        // afterwards.
        GcRootDestroy((apx*)support);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* support)
    {
        // incremented records whether the counter increment happened, so on failure Cleanup only runs
        // when there is a matching decrement to make.
        bool incremented = false;
        // Marks the try/finally below as a constrained region so its finally runs with resources
        // prepared in advance.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // The generic failure text is stored before anything can throw, so the catch blocks
            // always have a message to report.
            GcRootAssign((apx*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The try is empty so the increment sits in a finally. A thread abort cannot split the
            // count update from setting incremented.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref domainCount);
                incremented = true;
            }
            // LoadModule runs only after the domain has been counted, so a failure there is always
            // undone by Cleanup.
            LoadModule(support);
        }
        catch (System.Exception ex)
        {
            // Cleanup decrements domainCount, so it runs only when the increment happened.
            // Otherwise the count would drop below the true number of domains.
            if (incremented)
            {
                Cleanup(support, ex);
            }
            // Throws a ModuleLoadException with the text last stored in the root and the original
            // exception as its inner exception.
            ThrowModuleLoadException(GcRootGet((apx*)support), ex);
        }
        catch
        {
            if (incremented)
            {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(GcRootGet((apx*)support), null);
        }
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static apx* GcRootConstruct(apx* root)
    {
        // Allocates a normal-strength handle with no target yet. Its IntPtr value is stored in the
        // first 8 bytes of the root.
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(void**)root = intPtr.ToPointer();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void GcRootDestroy(apx* root)
    {
        // Rebuilds the GCHandle from the stored 8-byte value. Zeroing the slot after Free leaves
        // no handle value behind in the root.
        IntPtr intPtr = new IntPtr(*(long*)root);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)root = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static apx* GcRootAssign(apx* root, string text)
    {
        IntPtr intPtr = new IntPtr(*(long*)root);
        GCHandle gchandle = (GCHandle)intPtr;
        // Replaces the handle's target, so only the most recent message is kept. The handle must
        // come from GcRootConstruct.
        gchandle.Target = text;
        return root;
    }

    [SecuritySafeCritical]
    internal unsafe static string GcRootGet(apx* root)
    {
        IntPtr intPtr = new IntPtr(*(long*)root);
        GCHandle gchandle = (GCHandle)intPtr;
        // Casts the target back to string. A handle with no target yet returns null.
        return (string)gchandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static System.ValueType GetLockHandle()
    {
        // Returns a boxed GCHandle when a handle value is stored, and null otherwise.
        if (lockHandle != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(lockHandle));
        }
        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetLockObject(object value)
    {
        // Drops the old handle value before StoreLockObject stores the new object.
        lockHandle = null;
        StoreLockObject(value);
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        // The lock counts as present only while GetLockObject returns a non-null object.
        return GetLockObject() != null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AddLockRef()
    {
        // The first reference creates the lock object and restarts the count at 0. Each call then
        // adds one, so two calls from scratch leave lockRefCount at 2.
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockRefCount = 0;
        }
        lockRefCount++;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void RemoveLockRef()
    {
        // Each call removes one reference. When the count hits 0, the lock handle is freed and the
        // next AddLockRef creates a new object.
        lockRefCount--;
        if (lockRefCount == 0)
        {
            FreeLockHandle();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Blocks until the monitor on the shared lock object is taken. It needs the lock to exist,
        // which TryEnterLock checks first.
        Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // Returns false without locking when no lock object exists. Otherwise it takes the monitor
        // and returns true.
        bool result = false;
        if (IsLockInitialized())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        // Same check as TryEnterLock: releases the monitor only if a lock object exists, and
        // reports whether it did.
        bool result = false;
        if (IsLockInitialized())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Adds a reference, creating the lock if needed, and then reports whether a lock object
        // now exists.
        AddLockRef();
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseLock()
    {
        RemoveLockRef();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        // Returns 0 when the lock could not be set up, and 1 once the exit table exists.
        int result = 0;
        if (InitializeLock())
        {
            // 256 bytes from the process heap, with room for 32 entries of 8 bytes each, matching
            // the capacity set below.
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            // The table start is stored encoded, and the end starts equal to it, which marks an
            // empty table.
            __onexitbegin_m = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32UL;
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32UL;
        }
        // Always returns 1. When InitializeLock fails, the app-domain exit table is left as it
        // was.
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Takes the module handle of the module that defines CrtImplementationDetails.ThisModule.
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        // Reads the pointer value as a metadata token, resolves it to a method through this
        // module's handle, and returns that method's native entry point.
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(long)methodToken).GetFunctionPointer().ToPointer();
    }
}
