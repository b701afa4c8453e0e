/*
 * Wraps a native preview engine object and drives it from managed code: loading a project, setting
 * up video layers and presets, attaching a cube map, rendering frames and compiling the result to
 * a file. Each instance owns one native preview and at most one compiled cube map, and Dispose
 * frees both. Cube map images travel as an opaque IntPtr state: LoadCubeMapImage creates it,
 * SetCubeMapImage builds a cube map from it, CubeMapXRes and CubeMapYRes query it, and
 * ReleaseCubeMapState frees it. Update renders into an OutputState's bitmap, copies the pixels
 * into a WPF WriteableBitmap and records which pan directions are clamped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using Utilities.LiveSet.Hologram;
using DWORD = System.UInt32;
using preview = Utilities.LiveSet.Hologram.preview;
using FrameWork.Bitmaps;
using int32_t = System.Int32;
using size_t = System.UInt32;
using uint32_t = System.UInt32;


namespace Utilities.LiveSet.Compiler.CLR
{


// ---------------------------------------------------------------------------

public unsafe class Preview: IDisposable
{
    private bool error;
    private string m_filename;
    private void* native_preview;
    private void* cube_map;
    /// <summary>
    /// Bit flags from the last PreviewRender; a set bit blocks one direction: 0x01 left, 0x02
    /// right, 0x04 tilt up, 0x08 tilt down. The value is zero until Update runs.
    /// </summary>
    private uint clamp_query;

    public Preview(Object file,int size)
    {
        // GCHandleType.Pinned requires a blittable object such as a byte array, or Alloc throws
        // ArgumentException. The pin lasts only until gch.Free below, so the object can move once
        // the constructor returns.
        GCHandle gch = GCHandle.Alloc(file, GCHandleType.Pinned);
        preview* allocated = (preview*)ModuleImports.@new(400);
        bool constructed = false;
        try
        {
            native_preview = allocated != null ? ModuleImports.PreviewConstruct(allocated, (void*)gch.AddrOfPinnedObject(), size) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                ModuleImports.delete(allocated);
        }
        gch.Free();
    }

    public Preview()
    {
        cube_map = null;
        preview* allocated = (preview*)ModuleImports.@new(400);
        bool constructed = false;
        try
        {
            native_preview = allocated != null ? ModuleImports.PreviewConstruct(allocated) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                ModuleImports.delete(allocated);
        }
    }


    /// <summary>
    /// Chains to the parameterless constructor first, so native_preview exists before PreviewLoad
    /// uses it. Error() then reports whether the load failed.
    /// </summary>
    public Preview(string filename) : this()
    {
        m_filename = filename;
        error = !ModuleImports.PreviewLoad((preview*)native_preview, filename);
    }

    /// <summary>
    /// Renders the view (offset x, y at the given scale) into the state's bitmap, copies it into the
    /// WriteableBitmap and keeps which directions the view can still pan.
    /// </summary>
    public void Update(float scale, float x, float y, OutputState state, WriteableBitmap wb, [MarshalAs(UnmanagedType.U1)] bool antialias)
    {
        BitmapHandle* bitmap = (BitmapHandle*)state.FrameBitmap;
        clamp_query = ModuleImports.PreviewRender((preview*)native_preview, scale, x, y, bitmap);
        // Only the overlap of the two sizes is copied. For example, a 1920x1080 frame written into
        // a 1280x720 WriteableBitmap fills the top-left 1280x720 block, stepping rows by the
        // frame's own stride.
        int width = Math.Min(bitmap->xres, wb.PixelWidth), height = Math.Min(bitmap->yres, wb.PixelHeight);
        wb.WritePixels(new Int32Rect(0, 0, width, height), (IntPtr)bitmap->bits, bitmap->stride * bitmap->yres, bitmap->stride);
    }

    public void SetVideoLayerImage(int index, string path)
    {
        // The layer is looked up through PreviewGetFile on every call, then the loaded image is
        // attached to it.
        ModuleImports.VideoStateSetImage(ModuleImports.PreviewGetFile((preview*)native_preview, index), ModuleImports.ImageLoad(path, null, false));
    }

    public void SetVideoLayerImage(int index, IntPtr src, int width, int height)
    {
        // width * 4 is the source row stride, so src must hold tightly packed 4-byte pixels; a
        // 640-pixel-wide image means 2560 bytes per row.
        ModuleImports.VideoStateSetImage(ModuleImports.PreviewGetFile((preview*)native_preview, index), ModuleImports.ImageCreate(width, height, src.ToPointer(), width * 4));
    }

    public void SetVideoLayerPosition(int index, float scale, float xangle, float yangle, float zangle)
    {
        ModuleImports.VideoStateSetPosition(ModuleImports.PreviewGetFile((preview*)native_preview, index), scale, xangle, yangle, zangle);
    }

    /// <summary>
    /// Loads a cube map image, and its alpha from a second image, into a state for SetCubeMapImage.
    /// Returns zero when the image can't be read; otherwise the caller releases it with ReleaseCubeMapState.
    /// </summary>
    public IntPtr LoadCubeMapImage(string path, string alpha, [MarshalAs(UnmanagedType.U1)] bool maskInverted)
    {
        return CubeMapState(ModuleImports.ImageLoad(path, alpha, maskInverted));
    }

    /// <summary>Copies a BGRA image of width by height pixels into a state for SetCubeMapImage.</summary>
    public IntPtr LoadCubeMapImage(IntPtr src, int width, int height)
    {
        return CubeMapState(ModuleImports.ImageCreate(width, height, src.ToPointer(), width * 4));
    }

    /// <summary>
    /// Wraps the image in a separately allocated state block, so the caller holds a single opaque
    /// pointer. A null image returns IntPtr.Zero and allocates nothing.
    /// </summary>
    static IntPtr CubeMapState(cube_map_image* image)
    {
        if (image == null)
            return IntPtr.Zero;
        _cube_map_state* state = (_cube_map_state*)ModuleImports.@new((ulong)sizeof(_cube_map_state));
        state->_state = image;
        return new IntPtr(state);
    }

    public void SetPreset(int index, double pan, double tilt, double zoom)
    {
        ModuleImports.PreviewSetPreset((preview*)native_preview, index, pan, tilt, zoom);
    }

    /// <summary>Writes the LiveSet file with the thumbnail's pan, tilt and zoom; false when it can't.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean Compile(string path, double thumbnailPan, double thumbnailTilt, double thumbnailZoom)
    {
        return ModuleImports.PreviewCompile((preview*)native_preview, path, thumbnailPan, thumbnailTilt, thumbnailZoom);
    }

    void Destroy()
    {
        UnsafeDestroy();
    }

    void UnsafeDestroy()
    {
        if(native_preview != null)
        {
            // The cube map is destroyed first, and the preview's pointer to it is cleared before
            // PreviewDestroy runs, so the preview no longer refers to the freed cube map.
            compile_cube_map* old_cube_map = (compile_cube_map*)cube_map;
            if( old_cube_map != null )
            {
                ModuleImports.CompileCubeMapDestroy(old_cube_map);
                ModuleImports.delete(old_cube_map);
            }
            *ModuleImports.PreviewCubeMap((preview*)native_preview) = null;
            preview* nativePreview = (preview*)native_preview;
            if( nativePreview != null )
            {
                ModuleImports.PreviewDestroy(nativePreview);
                ModuleImports.delete(nativePreview);
            }
            cube_map = null;
            native_preview = null;
        };
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean Error()
    {
        return error;
    }

    /// <summary>
    /// Returns a state whose FrameBitmap matches the requested resolution; the caller disposes it.
    /// </summary>
    public OutputState CreateOutputState(int xres, int yres)
    {
        OutputState state = new OutputState(xres,yres);



        state.m_xres = xres;
        state.m_yres = yres;
        BitmapHandle* bitmap = (BitmapHandle*)ModuleImports.@new(24);
        bool constructed = false;
        try
        {
            state.FrameBitmap = bitmap != null ? ModuleImports.BitmapHandleConstruct(bitmap, xres, yres, 16, 0) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                ModuleImports.delete(bitmap);
        }
 

        return state;
    }

    public void SetVideoLayerEnabled(int index, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
         *ModuleImports.VideoStateEnabled(ModuleImports.PreviewGetFile((preview*)native_preview, index)) = enabled;
    }

    public void SetVideoLayerIsMasked(int index, [MarshalAs(UnmanagedType.U1)] bool isMasked)
    {
        *ModuleImports.VideoStateIsMasked(ModuleImports.PreviewGetFile((preview*)native_preview, index)) = isMasked;
    }

    public void SetCubeMapImage(IntPtr state,
            [MarshalAs(UnmanagedType.U1)] bool x_is_projective, float x_fov,
            [MarshalAs(UnmanagedType.U1)] bool y_is_projective, float y_fov,
            int resolution)
    {
       if( state != IntPtr.Zero )
       {
           // The new cube map is built and attached to the preview before the old one is
           // destroyed, so the preview never holds a freed cube map. A zero state leaves the
           // current cube map in place.
           _cube_map_state* true_state = (_cube_map_state*)state.ToPointer();
           compile_cube_map* old_cube_map = (compile_cube_map*)cube_map;
           compile_cube_map* allocated = (compile_cube_map*)ModuleImports.@new(80);
           bool constructed = false;
           try
           {
               cube_map = allocated != null ? ModuleImports.CompileCubeMapConstruct(allocated, true_state->_state, x_is_projective, x_fov,
                       y_is_projective, y_fov, resolution) : null;
               constructed = true;
           }
           finally
           {
               if (!constructed)
                   ModuleImports.delete(allocated);
           }
           *ModuleImports.PreviewCubeMap((preview*)native_preview) = (compile_cube_map*)cube_map;
           if( old_cube_map != null )
           {
               ModuleImports.CompileCubeMapDestroy(old_cube_map);
               ModuleImports.delete(old_cube_map);
           }
       }
    }

    public void ReleaseCubeMapState(IntPtr state)
    {
        // A zero handle is ignored. Otherwise CubeMapStateDestroy runs before the block's memory
        // is deleted, matching the allocation in CubeMapState.
        if( state != IntPtr.Zero )
        {
            _cube_map_state* s_peer = (_cube_map_state*)state.ToPointer();

            if( s_peer != null )
            {
                ModuleImports.CubeMapStateDestroy(s_peer);
                ModuleImports.delete(s_peer);
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean CubeMapLoaded()
    {
        return false;
    }

    public int CubeMapXRes(IntPtr state)
    {
        // There is no zero check here, unlike ReleaseCubeMapState, so the state must come from a
        // successful LoadCubeMapImage.
        _cube_map_state* s_peer = (_cube_map_state*)state.ToPointer();
        return ModuleImports.CubeMapXValues(s_peer->_state);
    }

    public int CubeMapYRes(IntPtr state)
    {
        _cube_map_state* s_peer = (_cube_map_state*)state.ToPointer();
        return ModuleImports.CubeMapYValues(s_peer->_state);
    }



    // -----------------------------------------------------------------------
    // Can the user pan the cube map in a given direction?
    // This is returned as a function of how much of the cube map we're
    // using for our current output resolution
    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean CanPanLeft() {
        // For example, clamp_query 0x05 makes CanPanLeft and CanTiltUp false, while CanPanRight
        // and CanTiltDown stay true.
        if ((clamp_query & 0x01) != 0) {
            return false;
        } else {
            return true;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean CanPanRight() {
        if ((clamp_query & 0x02) != 0) {
            return false;
        } else {
            return true;
        }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean CanTiltUp() {
        if ((clamp_query & 0x04) != 0) {
            return false;
        } else {
            return true;
        }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean CanTiltDown() {
        if ((clamp_query & 0x08) != 0) {
            return false;
        } else {
            return true;
        }
    }

    // -----------------------------------------------------------------------
    //  During normal UIing, we prevent the user from panning to undefined
    //  areas of the cube map. When a sequence is exported, though, we must
    //  not clamp the pan and tilt coordinates, because the sequence assumes
    //  that we'll have an evenly spaced lattice.
    public void SetClamping([MarshalAs(UnmanagedType.U1)] Boolean clamping)
    {
        *ModuleImports.PreviewClamping((preview*)native_preview) = clamping;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Both paths run the same native teardown, because Destroy only calls UnsafeDestroy.
        if (disposing)
            Destroy();
        else
            UnsafeDestroy();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}



}

namespace std
{
    /// <summary>
    /// An opaque 32-byte block. Construct initialises it in place at the given address through
    /// InitializeNativeBlock32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct NativeBlock32
    {
        private long value;

        [SpecialName]
        public static unsafe void Construct(NativeBlock32* block)
        {
            ModuleImports.InitializeNativeBlock32(block, true, 0);
        }
    };
}
