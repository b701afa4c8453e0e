/*
 * Owns a native frame bitmap of xres by yres pixels and records that resolution; Preview.Update
 * renders into this bitmap. The constructor allocates the handle with ModuleImports.@new and
 * constructs it in place, and frees the raw memory if construction throws. Dispose destroys and
 * frees the bitmap, then nulls the pointer, so a second Dispose does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using FrameWork.Bitmaps;
using DWORD = System.UInt32;
using size_t = System.UInt32;


namespace Utilities.LiveSet.Compiler.CLR
{


// ---------------------------------------------------------------------------

public unsafe class OutputState: IDisposable {
    internal int m_xres;
    internal int m_yres;
    /// <summary>
    /// Null when the allocation returned null, and again after disposal.
    /// </summary>
    internal void* FrameBitmap;

    public OutputState(int xres, int yres)
    {
        m_xres = xres;
        m_yres = yres;
        BitmapHandle* bitmap = (BitmapHandle*)ModuleImports.@new(24);
        bool constructed = false;
        try
        {
            FrameBitmap = bitmap != null ? ModuleImports.BitmapHandleConstruct(bitmap, xres, yres, 16, 0) : null;
            constructed = true;
        }
        finally
        {
            // constructed stays false only when BitmapHandleConstruct threw. Only then is the raw
            // block freed, with no destructor run on it.
            if (!constructed)
                ModuleImports.delete(bitmap);
        }
    }

    public int Xres() {
        return m_xres;
    }

    public int Yres() {
        return m_yres;
    }

    void Destroy()
    {
        UnsafeDestroy();
    }

    void UnsafeDestroy()
    {

        if(FrameBitmap != null)
        {
            BitmapHandle* bitmap = (BitmapHandle*)(FrameBitmap);
            ModuleImports.BitmapHandleDestroy(bitmap);
            ModuleImports.delete(bitmap);
            FrameBitmap = null;
        };
    }


    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
                  Destroy();
        else
                   UnsafeDestroy();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }};}
