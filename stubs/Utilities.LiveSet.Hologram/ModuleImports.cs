// Stand-in for the native side of Utilities.LiveSet.Compiler.CLR: the LiveSet hologram engine (preview,
// cube maps, LiveSet files, bitmaps) and the C runtime's new/delete. It keeps the state the bridge sets and
// writes and reads LiveSet files in the form the LiveSet controls read; it renders nothing (the preview output stays blank).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using FrameWork.Bitmaps;
using Utilities.LiveSet.Hologram;

namespace FrameWork.Bitmaps
{
    /// <summary>A BGRA bitmap in native memory (24 bytes, as the bridge allocates it).</summary>
    public unsafe struct BitmapHandle { public byte* bits; public int xres, yres, stride, align; }
}

namespace Utilities.LiveSet.Hologram
{
    /// <summary>A BGRA image in native memory.</summary>
    public unsafe struct cube_map_image { public byte* bits; public int xres, yres; }

    /// <summary>A loaded cube map image handed to the UI as an IntPtr.</summary>
    public unsafe struct _cube_map_state { public cube_map_image* _state; }

    /// <summary>The cube map the preview projects, with its projection settings (80 bytes at most).</summary>
    public unsafe struct compile_cube_map
    {
        public cube_map_image* image;
        public bool x_is_projective, y_is_projective;
        public float x_fov, y_fov;
        public int resolution;
    }

    /// <summary>One video layer over the projection.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public unsafe struct video_layer
    {
        public bool enabled, is_masked;
        public float scale, xangle, yangle, zangle;
        public cube_map_image* image;
    }

    /// <summary>The preview rasterizer's state (400 bytes at most, as the bridge allocates it).</summary>
    public unsafe struct preview
    {
        public const int Layers = 4, Presets = 8;
        public compile_cube_map* cube_map;
        public cube_map_image* file_image;
        public bool clamping;
        public double thumbnail_pan, thumbnail_tilt, thumbnail_zoom;
        public fixed byte layers[Layers * 32];
        public fixed double presets[Presets * 3];
    }
}

public static unsafe partial class ModuleImports
{
    public static readonly sbyte* borders_default_filename = (sbyte*)Marshal.StringToHGlobalAnsi("Default.psd");

    public static void* @new(ulong size) { return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer(); }

    public static void delete(void* memory)
    {
        if (memory != null)
            Marshal.FreeHGlobal((IntPtr)memory);
    }

    static void Zero(void* memory, int size) { for (int i = 0; i < size; i++) ((byte*)memory)[i] = 0; }

    /// <summary>An empty std::string: no characters, the 15-character local buffer.</summary>
    public static void InitializeNativeBlock32(void* block, bool built, int size)
    {
        Zero(block, 32);
        *(ulong*)((byte*)block + 24) = 15;
    }

    public static BitmapHandle* BitmapHandleConstruct(BitmapHandle* self, int xres, int yres, int align, int stride)
    {
        self->xres = xres;
        self->yres = yres;
        self->align = align;
        self->stride = stride > 0 ? stride : (xres * 4 + align - 1) / align * align;
        self->bits = (byte*)@new((ulong)((long)self->stride * yres));
        Zero(self->bits, self->stride * yres);
        return self;
    }

    public static void BitmapHandleDestroy(BitmapHandle* self) { delete(self->bits); self->bits = null; }

    public static cube_map_image* ImageCreate(int xres, int yres, void* bgra, int stride)
    {
        cube_map_image* image = (cube_map_image*)@new((ulong)sizeof(cube_map_image));
        image->xres = xres;
        image->yres = yres;
        image->bits = (byte*)@new((ulong)(xres * 4L * yres));
        for (int y = 0; y < yres; y++)
            Buffer.MemoryCopy((byte*)bgra + (long)y * stride, image->bits + y * xres * 4L, xres * 4L, xres * 4L);
        return image;
    }

    /// <summary>Reads an image file into BGRA; an alpha file, when given, sets the alpha from its brightness.</summary>
    public static cube_map_image* ImageLoad(string path, string alpha, bool maskInverted)
    {
        if (!File.Exists(path))
            return null;
        using (var source = new Bitmap(path))
        {
            cube_map_image* image = ImageFrom(source);
            if (!string.IsNullOrEmpty(alpha) && File.Exists(alpha))
                using (var mask = new Bitmap(alpha, false))
                    for (int y = 0; y < Math.Min(mask.Height, image->yres); y++)
                        for (int x = 0; x < Math.Min(mask.Width, image->xres); x++)
                        {
                            int level = (int)(mask.GetPixel(x, y).GetBrightness() * 255);
                            image->bits[(y * image->xres + x) * 4 + 3] = (byte)(maskInverted ? 255 - level : level);
                        }
            return image;
        }
    }

    static cube_map_image* ImageFrom(Bitmap source)
    {
        using (var bitmap = source.Clone(new Rectangle(0, 0, source.Width, source.Height), PixelFormat.Format32bppArgb))
        {
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            cube_map_image* image = ImageCreate(bitmap.Width, bitmap.Height, data.Scan0.ToPointer(), data.Stride);
            bitmap.UnlockBits(data);
            return image;
        }
    }

    public static void ImageFree(cube_map_image* image)
    {
        if (image == null)
            return;
        delete(image->bits);
        delete(image);
    }

    public static void CubeMapStateDestroy(_cube_map_state* self) { ImageFree(self->_state); self->_state = null; }
    public static int CubeMapXValues(cube_map_image* state) { return state->xres; }
    public static int CubeMapYValues(cube_map_image* state) { return state->yres; }

    public static compile_cube_map* CompileCubeMapConstruct(compile_cube_map* self, cube_map_image* state, bool x_is_projective, float x_fov, bool y_is_projective, float y_fov, int resolution)
    {
        self->image = ImageCreate(state->xres, state->yres, state->bits, state->xres * 4);
        self->x_is_projective = x_is_projective;
        self->x_fov = x_fov;
        self->y_is_projective = y_is_projective;
        self->y_fov = y_fov;
        self->resolution = resolution;
        return self;
    }

    public static void CompileCubeMapDestroy(compile_cube_map* self) { ImageFree(self->image); self->image = null; }

    public static preview* PreviewConstruct(preview* self)
    {
        Zero(self, sizeof(preview));
        return self;
    }

    /// <summary>Builds the preview from a LiveSet file held in memory; bad data leaves it empty.</summary>
    public static preview* PreviewConstruct(preview* self, void* file, int size)
    {
        PreviewConstruct(self);
        try
        {
            using (var stream = new UnmanagedMemoryStream((byte*)file, size))
                PreviewRead(self, stream);
        }
        catch (Exception) { }
        return self;
    }

    public static bool PreviewLoad(preview* self, string path)
    {
        try
        {
            using (var stream = File.OpenRead(path))
                PreviewRead(self, stream);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static void PreviewDestroy(preview* self)
    {
        ImageFree(self->file_image);
        self->file_image = null;
        for (int i = 0; i < preview.Layers; i++)
        {
            ImageFree(PreviewGetFile(self, i)->image);
            PreviewGetFile(self, i)->image = null;
        }
    }

    public static compile_cube_map** PreviewCubeMap(preview* self) { return &self->cube_map; }
    public static bool* PreviewClamping(preview* self) { return &self->clamping; }

    public static video_layer* PreviewGetFile(preview* self, int index)
    {
        if (index < 0 || index >= preview.Layers)
            throw new IndexOutOfRangeException("video layer " + index);
        return (video_layer*)self->layers + index;
    }

    public static bool* VideoStateEnabled(video_layer* self) { return &self->enabled; }
    public static bool* VideoStateIsMasked(video_layer* self) { return &self->is_masked; }

    public static void VideoStateSetImage(video_layer* self, cube_map_image* image)
    {
        ImageFree(self->image);
        self->image = image;
    }

    public static void VideoStateSetPosition(video_layer* self, float scale, float xangle, float yangle, float zangle)
    {
        self->scale = scale;
        self->xangle = xangle;
        self->yangle = yangle;
        self->zangle = zangle;
    }

    public static void PreviewSetPreset(preview* self, int index, double pan, double tilt, double zoom)
    {
        if (index < 0 || index >= preview.Presets)
            throw new IndexOutOfRangeException("preset " + index);
        self->presets[index * 3] = pan;
        self->presets[index * 3 + 1] = tilt;
        self->presets[index * 3 + 2] = zoom;
    }

    /// <summary>
    /// Stands in for the rasterizer: the output stays blank. Returns the directions the view can't move
    /// (0x01 left, 0x02 right, 0x04 up, 0x08 down) when clamping is on: the view, 1/scale of the map wide,
    /// centred on the offset, may not leave the map's -0.5..0.5 range.
    /// </summary>
    public static uint PreviewRender(preview* self, float scale, float x, float y, BitmapHandle* output)
    {
        Zero(output->bits, output->stride * output->yres);
        if (!self->clamping)
            return 0;
        float half = 0.5f / Math.Max(scale, 1e-6f);
        return (x - half <= -0.5f ? 1u : 0) | (x + half >= 0.5f ? 2u : 0) | (y - half <= -0.5f ? 4u : 0) | (y + half >= 0.5f ? 8u : 0);
    }

    /// <summary>
    /// Writes the LiveSet file that the LiveSet controls read: a holoset mesh whose set name is the file's
    /// name, an input for each enabled video layer and the presets (pan and tilt as the offset, zoom as the
    /// scale), with the thumbnail's view and the projected image (a PNG), which PreviewLoad reads back.
    /// </summary>
    public static bool PreviewCompile(preview* self, string path, double pan, double tilt, double zoom)
    {
        cube_map_image* image = self->cube_map != null ? self->cube_map->image : self->file_image;
        if (image == null)
            return false;
        var inputs = new XElement("inputs");
        for (int i = 0; i < preview.Layers; i++)
        {
            video_layer* layer = PreviewGetFile(self, i);
            if (layer->enabled)
                inputs.Add(new XElement("input", new XAttribute("no", i), new XAttribute("masked", layer->is_masked), new XAttribute("scale", layer->scale),
                    new XAttribute("xangle", layer->xangle), new XAttribute("yangle", layer->yangle), new XAttribute("zangle", layer->zangle)));
        }
        var presets = new XElement("presets");
        for (int i = 0; i < preview.Presets; i++)
            presets.Add(new XElement("preset", new XAttribute("offsetX", self->presets[i * 3]), new XAttribute("offsetY", self->presets[i * 3 + 1]), new XAttribute("scale", self->presets[i * 3 + 2])));
        try
        {
            using (var bitmap = new Bitmap(image->xres, image->yres, image->xres * 4, PixelFormat.Format32bppArgb, (IntPtr)image->bits))
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                new XElement("mesh", new XAttribute("version", "5"), new XAttribute("type", "holoset1"),
                    new XElement("info", new XAttribute("set_name", Path.GetFileNameWithoutExtension(path)), inputs, presets),
                    new XElement("thumbnail", new XAttribute("pan", pan), new XAttribute("tilt", tilt), new XAttribute("zoom", zoom)),
                    new XElement("image", Convert.ToBase64String(png.ToArray()))).Save(path);
            }
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }

    static void PreviewRead(preview* self, Stream stream)
    {
        XElement mesh = XElement.Load(stream), info = mesh.Element("info"), thumbnail = mesh.Element("thumbnail");
        if (mesh.Name != "mesh" || info == null || mesh.Element("image") == null)
            throw new InvalidDataException("not a holoset LiveSet file");
        foreach (XElement input in info.Elements("inputs").Elements("input"))
        {
            video_layer* layer = PreviewGetFile(self, (int)input.Attribute("no"));
            layer->enabled = true;
            layer->is_masked = (bool?)input.Attribute("masked") ?? false;
            VideoStateSetPosition(layer, (float?)input.Attribute("scale") ?? 0, (float?)input.Attribute("xangle") ?? 0, (float?)input.Attribute("yangle") ?? 0, (float?)input.Attribute("zangle") ?? 0);
        }
        int index = 0;
        foreach (XElement preset in info.Elements("presets").Elements("preset").Take(preview.Presets))
            PreviewSetPreset(self, index++, (double?)preset.Attribute("offsetX") ?? 0, (double?)preset.Attribute("offsetY") ?? 0, (double?)preset.Attribute("scale") ?? 0);
        if (thumbnail != null)
        {
            self->thumbnail_pan = (double?)thumbnail.Attribute("pan") ?? 0;
            self->thumbnail_tilt = (double?)thumbnail.Attribute("tilt") ?? 0;
            self->thumbnail_zoom = (double?)thumbnail.Attribute("zoom") ?? 0;
        }
        using (var source = new Bitmap(new MemoryStream(Convert.FromBase64String(mesh.Element("image").Value))))
            self->file_image = ImageFrom(source);
    }
}

public static unsafe partial class ModuleImports
{
    /// <summary>Checks a Photoshop file's header: the "8BPS" signature and version 1 (PSD) or 2 (PSB).</summary>
    public static bool PsdRead(string path)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
            return false;
        using (var stream = File.OpenRead(path))
        {
            var header = new byte[6];
            return stream.Read(header, 0, 6) == 6 && header[0] == '8' && header[1] == 'B' && header[2] == 'P' && header[3] == 'S' && header[4] == 0 && (header[5] == 1 || header[5] == 2);
        }
    }
}
