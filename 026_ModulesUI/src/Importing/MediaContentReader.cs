/*
 * Opens a media file through a reader type loaded by reflection from an assembly beside the
 * executing one. It exposes the file's duration, frame rate and still-or-clip flag, and renders
 * frames as frozen WPF image sources. The reader answers through events, and each request blocks
 * on an AutoResetEvent until the matching handler signals it: the constructor waits for
 * initialization, SetThumbnail for a thumbnail and UpdateCurrentFrame for a frame. Failures
 * surface through HasError and ErrorMessage, not exceptions. ReleaseResources frees the reader,
 * while Dispose frees only the wait handles.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Processing.FileReader.Main.CLR.Base;

namespace Modules.UI.Importing
{
    /// <summary>
	/// This class is used for reading file metadata and rendering thumbnails
    /// </summary>
    public sealed class MediaContentReader : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Prototype file reader
        /// </summary>
        public const String FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";
        /// <summary>
        /// Null when the assembly or type could not be loaded, which makes both frame methods
        /// return at once.
        /// </summary>
        private BaseReader FileReader;

        /// <summary>
        /// State events
        /// </summary>
        AutoResetEvent _InitializedResetEvent;
        AutoResetEvent _ThumbnailResetEvent;
        AutoResetEvent _CurrentImageResetEvent;
        #endregion

        #region Public Properties
        public Double Duration { get; set; }
        public Double Framerate { get; set; }
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
        public Boolean IsClip { get; set; }

        public Boolean HasError { get; set; }
        public string ErrorMessage { get; set; }

        public ImageSource ThumbnailSource { get; set; }
        public ImageSource CurrentFrameSource { get; set; }
        #endregion
        #region Construction
        public MediaContentReader(String fileLocation)
        {
            // _ThumbnailResetEvent starts signalled and the other two start unsignalled. Each
            // request resets its event before asking the reader, so a wait only ends after a fresh
            // callback.
            _InitializedResetEvent = new AutoResetEvent(false);
            _ThumbnailResetEvent = new AutoResetEvent(true);
            _CurrentImageResetEvent = new AutoResetEvent(false);
            try
            {
                //Check if the filelocation exists
                if (!String.IsNullOrEmpty(fileLocation) && File.Exists(Path.GetFullPath(fileLocation)))
                {
                    _InitializedResetEvent.Reset();

                    // 
                    // Init reader dynamically
                    // 
                    Type fileReaderType = null;

                    // 
                    // Catch errors (eg. dll not found)
                    // 
                    try
                    {
                        // The type is looked up ignoring case and without throwing. A missing
                        // assembly throws instead and is caught below; either way the type ends up
                        // null.
                        fileReaderType = Assembly.LoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName).GetType("Processing.FileReader.Main.CLR.Reader",
                        false, true);
                    }
                    catch
                    {
                        fileReaderType = null;
                    }

                    // 
                    // Check if the reader exists
                    // 
                    if (fileReaderType != null)
                    {
                        // The handler is found by name and signature. Renaming
                        // OnReaderInitializationComplete or changing its parameters makes this
                        // null, and CreateDelegate then throws, which the outer catch reports as a
                        // missing file.
                        MethodInfo onReaderInitializationCompletedMethod = this.GetType().GetMethod("OnReaderInitializationComplete",
                            BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Object), typeof(EventArgs) }, null);

                        Delegate initializedDelegate = Delegate.CreateDelegate(typeof(System.EventHandler), this, onReaderInitializationCompletedMethod);

                        // CreateInstance looks for a constructor that accepts the path and the
                        // EventHandler.
                        FileReader = (BaseReader)Activator.CreateInstance(fileReaderType, fileLocation, initializedDelegate);
                    }

                    // 
                    // Wait until we've recieved initialization from reader data
                    // 
                    if (FileReader != null)
                    {
                        // There is no timeout: construction blocks until the reader raises
                        // initialization with a BaseReader sender.
                        _InitializedResetEvent.WaitOne();
                    }
                    else
                    {
                        HasError = true;
                        ErrorMessage = String.Concat("Unable to load reader ", FileReaderDllName);
                    }
                }
                else // File does not exist
                {
                    HasError = true;
                    ErrorMessage = String.Concat("Unable to find file @ ", fileLocation);
                }
            }
            catch
            {
                // Fallback if reading the file failed
                HasError = true;
                // Every exception lands here, including reflection and reader failures, and gets
                // the same not-found message.
                ErrorMessage = String.Concat("Unable to find file @ ", fileLocation);
            }
        }
        #endregion
        
        #region Public Methods
        /// <summary>
        /// Updates the thumbnail
        /// </summary>
        /// <param name="framePosition"></param>
        public void SetThumbnail(double framePosition)
        {
            // Without a reader, or when the reader reports an error, the method returns and
            // ThumbnailSource keeps its previous image.
            if (FileReader == null || FileReader.Error())
                return;

            _ThumbnailResetEvent.Reset();
            FileReader.UpdateThumb(framePosition);
            // Blocks until OnThumbnailUpdated has stored the new image and signalled.
            _ThumbnailResetEvent.WaitOne();
        }

        /// <summary>
        /// Updates the current frame;
        /// </summary>
        /// <param name="framePosition"></param>
        public void UpdateCurrentFrame(Single framePosition)
        {
            if (FileReader == null || FileReader.Error())
                return;

            // IsReadingFrame stays true for the whole wait, so other code can see that a frame
            // request is outstanding.
            IsReadingFrame = true;
            _CurrentImageResetEvent.Reset();
            FileReader.ReadFrame(framePosition);
            _CurrentImageResetEvent.WaitOne();
            IsReadingFrame= false;            
        }

        /// <summary>
        /// Releases the file reader
        /// </summary>
        public void ReleaseResources()
        {
            //
            // Release resources in call dll
            //
            if (FileReader != null)
            {
                // All three handlers are removed before disposal, so no late callback reaches this
                // instance after the reader is gone.
                FileReader.Flush();
                FileReader.OnInitialized -= OnReaderInitializationComplete;
                FileReader.OnImageUpdated -= OnCurrentImageUpdated;
                FileReader.OnThumbnailUpdated -= OnThumbnailUpdated;

                FileReader.Dispose();
                FileReader = null;
            }
        }
        #endregion

        ~MediaContentReader()
        {
            // Passing false means only the disposed flag is set here.
            Dispose(false);
        }

        #region Dispose
        /// <summary>
        /// Flagged as disposed
        /// </summary>
        private Boolean _Disposed = false;

        public void Dispose()
        {
            // This releases only the three wait handles; it does not call ReleaseResources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    if (_InitializedResetEvent != null)
                        _InitializedResetEvent.Dispose();

                    if (_ThumbnailResetEvent != null)
                        _ThumbnailResetEvent.Dispose();

                    if (_CurrentImageResetEvent != null)
                        _CurrentImageResetEvent.Dispose();
                }

                _Disposed = true;
            }
        }

        #endregion

        #region Event Handling

        #region OnReaderInitializationComplete
        /// <summary>
        /// Invoked when the file reader has finished initializing
        /// </summary>
        private void OnReaderInitializationComplete(Object sender, EventArgs args)
        {
            // Only a BaseReader sender is handled; any other sender leaves the constructor
            // waiting.
            if (sender != null && sender is BaseReader)
            {
                BaseReader reader = (BaseReader)sender;
                if (reader != null)
                {
                    Duration = reader.Duration();
                    ErrorMessage = reader.Error() ? "Error reading file" : String.Empty;
                    // The rate is numerator over denominator; for example, 30000 / 1001 gives
                    // about 29.97. A zero denominator yields infinity or NaN rather than an
                    // exception, because both operands are doubles.
                    Framerate = (Double)reader.FrameRate_N() / (Double)reader.FrameRate_D();
                    HasError = reader.Error();
                    // Anything the reader does not report as a still counts as a clip.
                    IsClip = !reader.IsStill();

                    // Subscribe to image updates
                    if (FileReader != null)
                    {
                        // Image handlers are attached only here, after initialization, and only if
                        // FileReader has already been assigned.
                        FileReader.OnThumbnailUpdated += OnThumbnailUpdated;
                        FileReader.OnImageUpdated += OnCurrentImageUpdated;
                    }
                }
                // Signalled for any BaseReader sender, even one reporting an error, so the
                // constructor returns with HasError set.
                _InitializedResetEvent.Set();
            }
        }
        #endregion OnReaderInitializationComplete

        #region OnThumbnailUpdated
        /// <summary>
        /// Invoked when the file reader recieves a new thumbnail
        /// </summary>
        private void OnThumbnailUpdated(Object sender, BitmapUpdatedEventArgs args)
        {
            Double DPI = 96;
            int width = args.Xres;
            int height = args.Yres;
            IntPtr data = args.ImageData;
            int stride = args.Stride;          // number of bytes per row
            // For example, a 640-pixel-wide Bgra32 row needs at least 2560 bytes, so at height 360
            // the buffer is 2560 x 360 = 921600 bytes.
            int bufferSize = stride * height;  // total number of bytes

            this.ThumbnailSource = BitmapSource.Create(width, height, DPI, DPI, System.Windows.Media.PixelFormats.Bgra32, BitmapPalettes.WebPaletteTransparent, data, bufferSize, stride);
            // Freezing lets the image be read from any thread, including the UI thread.
            ThumbnailSource.Freeze();
            // SetThumbnail's wait is released only after ThumbnailSource is in place.
            _ThumbnailResetEvent.Set();
        }
        #endregion OnThumbnailUpdated

        #region OnCurrentImageUpdated
        /// <summary>
        /// Invoked when the file reader recieves a new current frame
        /// </summary>
        private void OnCurrentImageUpdated(Object sender, BitmapUpdatedEventArgs args)
        {
            Double DPI = 96;
            int width = args.Xres;
            int height = args.Yres;
            IntPtr data = args.ImageData;
            int stride = args.Stride;          // number of bytes per row
            int bufferSize = stride * height;  // total number of bytes

            // Width and Height come from the last frame read, not from initialization.
            Width = args.Xres;
            Height = args.Yres;
            
            this.CurrentFrameSource = BitmapSource.Create(width, height, DPI, DPI, System.Windows.Media.PixelFormats.Bgra32, BitmapPalettes.WebPaletteTransparent, data, bufferSize, stride);
            CurrentFrameSource.Freeze();
            _CurrentImageResetEvent.Set();
        }
        #endregion OnCurrentImageUpdated

        #endregion

        #region IsRenderingComplete

        private Boolean _IsRenderingComplete = false;
        private Object SyncObject = new Object();

        public Boolean IsReadingFrame { get; private set; }

        /// <summary>
        /// Reads and writes both go through SyncObject, so each access is atomic with respect to
        /// the others.
        /// </summary>
        private Boolean IsRenderingComplete
        {
            get
            {
                Boolean isComplete = false;
                lock (SyncObject)
                {
                    isComplete = _IsRenderingComplete;
                }
                return isComplete;
            }
            set
            {
                lock (SyncObject)
                {
                    _IsRenderingComplete = value;
                }
            }
        }
        #endregion
    }
}
