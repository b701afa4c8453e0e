using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using Utilities.LiveSet.Compiler.CLR;
using System;

namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// represents an output state for a render preview of a holoset
    /// </summary>
    public class HolosetOutputState
    {

        /// <summary>
        /// initializes an output state specifying the x / y resolutions
        /// </summary>
        /// <param name="xres"></param>
        /// <param name="yres"></param>
        public HolosetOutputState(int xres, int yres)
        {
            // Each state wraps its own native output buffer with a fixed resolution.
            _outputState = new OutputState(xres, yres);
        }

        /// <summary>
        /// internally references the output state object
        /// </summary>
        internal OutputState OutputState
        {
            get { return _outputState; }
        }

        /// <summary>
        /// x resolution
        /// </summary>
        public int Width
        {
            get
            {
                // Reads back from the native state, so it may differ from the requested xres.
                return _outputState.Xres();
            }
        }

        /// <summary>
        /// y resolution
        /// </summary>
        public int Height
        {
            get
            {
                return _outputState.Yres();
            }
        }

        /// <summary>
        /// internal member
        /// </summary>
        private readonly OutputState _outputState;
    }

    /// <summary>
    /// represents a holoset that can be rendered and previewed with a preview rasterizer
    /// </summary>
    public class HolosetPreview : IDisposable
    {
        /// <summary>
        /// the underlying preview rasterizer
        /// </summary>
        private readonly Preview _preview;

        /// <summary>
        /// output states by name
        /// </summary>
        private readonly Dictionary<string, HolosetOutputState> _outputStates;

        /// <summary>
        /// instantiates a holoset preview instance
        /// </summary>
        public HolosetPreview()
        {
            _preview = new Preview();
            _outputStates = new Dictionary<string, HolosetOutputState>();
        }

        /// <summary>
        /// path to this preview
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// instantiates a holoset preview instance from a path to the holoset
        /// </summary>
        public HolosetPreview(string path)
        {
            // Path is assigned before the error check, but the object is not returned on failure.
            _preview = new Preview(path);
            Path = path;
            // Only the path constructor checks for a load error; the default and byte-array ones
            // do not.
            if (_preview.Error())
            {
                throw new Exception(string.Format("couldn't load holoset : {0}", path));
            }
            _outputStates = new Dictionary<string, HolosetOutputState>();
        }

        /// <summary>
        /// instantiates a holoset from a byte array
        /// </summary>
        /// <param name="file"></param>
        public HolosetPreview(byte[] file)
        {
            // A null array throws on Length before any native call.
            _preview = new Preview(file, file.Length);
            _outputStates = new Dictionary<string, HolosetOutputState>();
        }

        /// <summary>
        /// adds an output state maker with the specified name and resolution
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="xres"></param>
        /// <param name="yres"></param>
        /// <returns></returns>
        public HolosetOutputState AddOutputState(string tag, int xres, int yres)
        {
            var state = new HolosetOutputState(xres, yres);
            // Dictionary.Add throws on a duplicate tag, so each name can be registered once.
            _outputStates.Add(tag, state);
            return state;
        }

        /// <summary>
        /// gets an output state maker by name
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public HolosetOutputState GetOutputState(string tag)
        {
            // An unknown tag gives null rather than throwing; callers skip rendering on null.
            if (!_outputStates.ContainsKey(tag))
                return null;
            return _outputStates[tag];
        }

        /// <summary>
        /// calls the raster function to update a bitmap based on a preview output state marker specific to that bitmapsource
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="offset"></param>
        /// <param name="state"></param>
        /// <param name="wb"></param>
        /// <param name="antialias"></param>
        public void Update(double scale, Point offset, HolosetOutputState state, WriteableBitmap wb, bool antialias)
        {
            // The antialias argument is ignored; false is always passed. Values are narrowed to
            // float.
            _preview.Update((float)scale, (float)offset.X, (float)offset.Y, state.OutputState, wb, false);
        }

        /// <summary>
        /// sets the video layer path of the overlay video
        /// </summary>
        /// <param name="index"></param>
        /// <param name="path"></param>
        public void SetVideoLayerImage(int index, string path)
        {
            _preview.SetVideoLayerImage(index, path);
        }

        /// <summary>
        /// sets the image of the video layer based on a raw data path and dimensions
        /// </summary>
        /// <param name="index"></param>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetVideoLayerImage(int index, IntPtr src, int width, int height)
        {
            _preview.SetVideoLayerImage(index, src, width, height);
        }

        /// <summary>
        /// sets if the video layer is enabled (visible) in the compositing result
        /// </summary>
        /// <param name="index"></param>
        /// <param name="enabled"></param>
        public void SetVideoLayerEnabled(int index, bool enabled)
        {
            _preview.SetVideoLayerEnabled(index, enabled);
        }

        /// <summary>
        /// sets if the video layer masks the references holoset out of the compositing results
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isMasked"></param>
        public void SetVideoLayerIsMasked(int index, bool isMasked)
        {
            _preview.SetVideoLayerIsMasked(index, isMasked);
        }

        /// <summary>
        /// sets the relative position of the overlay on top of the source projection (360, holoset, etc)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="scale"></param>
        /// <param name="xangle"></param>
        /// <param name="yangle"></param>
        /// <param name="zangle"></param>
        public void SetVideoLayerPosition(int index, double scale, double xangle, double yangle, double zangle)
        {
            // Angles and scale are narrowed to float for the native call.
            _preview.SetVideoLayerPosition(index, (float)scale, (float)xangle, (float)yangle, (float)zangle);
        }

        /// <summary>
        /// attempts to load the specified CubeMapImage (360 video) from the specified path into a state struct which can be used
        /// as innput for the preview
        /// </summary>
        /// <param name="path"></param>
        /// <param name="alpha"></param>
        /// <param name="maskInverted"></param>
        /// <returns></returns>
        public IntPtr LoadCubeMapImage(string path, string alpha, bool maskInverted)
        {
            // The returned handle belongs to the caller, who must give it back with
            // ReleaseCubeMapState.
            return _preview.LoadCubeMapImage(path, alpha, maskInverted);
        }

        /// <summary>
        /// attempts to load a cubemap note from raw data in native memory (src)
        /// </summary>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public IntPtr LoadCubeMapImage(IntPtr src, int width, int height)
        {
            return _preview.LoadCubeMapImage(src, width, height);
        }

        /// <summary>
        /// sets projectinv parameters of the cube map if loaded.
        /// </summary>
        /// <param name="state"> loaded state, loaded from LoadCubeMapImage</param>
        /// <param name="x_is_projective"> determines if the image x axis is projective parametric or spherical</param>
        /// <param name="x_fov"> lets you set the horizontal fov of the image, assuming it is projective parametric</param>
        /// <param name="y_is_projective"> determines if the image y axis is projective parametric or spherical</param>
        /// <param name="y_fov"> lets you set the vertical fov of the image, assuming it is projective parametric</param>
        public void SetCubeMapImage(IntPtr state, bool x_is_projective, double x_fov, bool y_is_projective, double y_fov, int resolution)
        {
            // The fov values only apply on axes marked projective, as the parameter notes say.
            _preview.SetCubeMapImage(state, x_is_projective, (float)x_fov, y_is_projective, (float)y_fov, resolution);
        }

        /// <summary>
        /// releases a cubemap state (if loaded)
        /// </summary>
        /// <param name="state"></param>
        public void ReleaseCubeMapState(IntPtr state)
        {
            _preview.ReleaseCubeMapState(state);
        }

        /// <summary>
        /// writes the file to the harddisk, as well as params to configure the thumbnail image,
        /// this function doesn't "compile" to a different format, it simply copies the same exact bits aligned properly
        /// </summary>
        /// <param name="path"></param>
        /// <param name="thumbnailPan"></param>
        /// <param name="thumbnailTilt"></param>
        /// <param name="thumbnailZoom"></param>
        /// <returns></returns>
        public bool Compile(string path, double thumbnailPan, double thumbnailTilt, double thumbnailZoom)
        {
            // Thumbnail pan, tilt and zoom go through as doubles and are stored with the file.
            return _preview.Compile(path, thumbnailPan, thumbnailTilt, thumbnailZoom);
        }

        /// <summary>
        /// returns a boxed struct representing the dimensions of the cube map
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public System.Drawing.Size CubeMapSize(IntPtr state)
        {
            // Both sizes are read from the given state handle, so it must be a live handle from
            // LoadCubeMapImage.
            return new System.Drawing.Size(_preview.CubeMapXRes(state), _preview.CubeMapYRes(state));
        }

        /// <summary>
        /// allows the resources of the holoset preview to be disposed of when its complete
        /// </summary>
        public void Dispose()
        {
            // Only drops the managed references to output states; the preview object itself is not
            // released here.
            _outputStates.Clear();
        }

        /// <summary>
        /// returns true if this holo can be panned to the left
        /// </summary>
        public bool CanPanLeft
        {
            get { return _preview.CanPanLeft(); }
        }

        /// <summary>
        /// returns true if this holo can be panned to the right
        /// </summary>
        public bool CanPanRight
        {
            get { return _preview.CanPanRight(); }
        }

        /// <summary>
        /// returns true if this holo can be tilted upwards
        /// </summary>
        public bool CanTiltUp
        {
            get { return _preview.CanTiltUp(); }
        }

        /// <summary>
        /// returns true if this holo can be tilted downwards
        /// </summary>
        public bool CanTiltDown
        {
            get { return _preview.CanTiltDown(); }
        }

        /// <summary>
        /// sets a index-based preset
        /// </summary>
        /// <param name="index"></param>
        /// <param name="pan"></param>
        /// <param name="tilt"></param>
        /// <param name="zoom"></param>
        public void SetPreset(int index, double pan, double tilt, double zoom)
        {
            // Pan, tilt and zoom go through as doubles, unlike Update, which narrows to float.
            _preview.SetPreset(index, pan, tilt, zoom);
        }

        /// <summary>
        /// sets/unsets fisheye clamping
        /// </summary>
        /// <param name="clamping"></param>
        public void SetClamping(bool clamping)
        {
            _preview.SetClamping(clamping);
        }
    }
}
