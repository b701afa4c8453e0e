/*
 * Declares opaque value types that each reserve a fixed number of bytes for native data, named by
 * that size. The StructLayout Size argument sets each block's size. The single private field is
 * never read; it gives the struct content and alignment, an 8-byte long in most blocks and a
 * 4-byte int in the last five. Every block is marked as a native C++ class. UnsafeValueType,
 * present only on the long-field blocks, asks the runtime to guard stack buffers of that type
 * against overruns. The types carry no behaviour, so code reaches their bytes through pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DWORD = System.UInt32;
using int32_t = System.Int32;
using size_t = System.UInt32;
using uint32_t = System.UInt32;
using uint64_t = System.UInt64;

// ---------------------------------------------------------------------------
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 113)]
[UnsafeValueType]
internal struct NativeBlock113
{
    /// <summary>
    /// The Size argument above, not this field, decides how many bytes the block takes; the long
    /// only sets content and alignment.
    /// </summary>
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 91)]
[UnsafeValueType]
internal struct NativeBlock91
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 78)]
[UnsafeValueType]
internal struct NativeBlock78
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 72)]
[UnsafeValueType]
internal struct NativeBlock72
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 68)]
[UnsafeValueType]
internal struct NativeBlock68
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 66)]
[UnsafeValueType]
internal struct NativeBlock66
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 62)]
[UnsafeValueType]
internal struct NativeBlock62
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 61)]
[UnsafeValueType]
internal struct NativeBlock61
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 60)]
[UnsafeValueType]
internal struct NativeBlock60
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 51)]
[UnsafeValueType]
internal struct NativeBlock51
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 50)]
[UnsafeValueType]
internal struct NativeBlock50
{
    private long value;
};

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 49)]
[NativeCppClass]
internal struct NativeBlock49
{
    private long value;
};

[StructLayout(LayoutKind.Sequential, Size = 47)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock47
{
    private long value;
};

[StructLayout(LayoutKind.Sequential, Size = 44)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock44
{
    private long value;
};

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 43)]
[NativeCppClass]
internal struct NativeBlock43
{
    private long value;
};

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 42)]
[NativeCppClass]
internal struct NativeBlock42
{
    private long value;
};

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 41)]
[NativeCppClass]
internal struct NativeBlock41
{
    private long value;
};

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct NativeBlock40
{
    private long value;
};

[StructLayout(LayoutKind.Sequential, Size = 39)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock39
{
    private long value;
};

[StructLayout(LayoutKind.Sequential, Size = 38)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock38
{
    private long value;
};

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 37)]
internal struct NativeBlock37
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
internal struct NativeBlock36
{
    private long value;
};

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 35)]
internal struct NativeBlock35
{
    private long value;
};

/// <summary>
/// This is the largest block. Like the others it has no constructor, so a default instance is all
/// zero bytes.
/// </summary>
[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 134)]
internal struct NativeBlock134
{
    private long value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 130)]
[UnsafeValueType]
internal struct NativeBlock130
{
    private long value;
};

/// <summary>
/// NativeBlock20 and NativeBlock20B have the same size and field but are separate types, so a
/// pointer to one can't be passed where the other is expected without a cast.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct NativeBlock20
{
    private int value;
};

/// <summary>
/// Same Size as NativeBlock44, but with an int field and no UnsafeValueType, so its alignment is
/// four bytes rather than eight.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct NativeBlock44B
{
    private int value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct NativeBlock20B
{
    private int value;
};

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct NativeBlock36B
{
    private int value;
};

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeBlock28
{
    private int value;
};
