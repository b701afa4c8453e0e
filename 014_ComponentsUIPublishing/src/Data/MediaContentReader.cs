using Processing.FileReader.Main.CLR;
using Processing.FileReader.Main.CLR.Base;

using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Components.UI.Publishing.Data
{
    /// <summary>
    /// Used for accessing media files. Make sure to call the ReleaseResources method before disposing of this object.
    /// </summary>
    public sealed class MediaContentReader
    {
        #region Properties
        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public double Duration
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public double Framerate
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public bool IsClip
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public bool HasError
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public ImageSource ThumbnailSource
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public ImageSource CurrentFrameSource
        {
            get;
            set;
        }

        /// <summary>
        /// Not Threadsafe
        /// </summary>
        public bool IsReadingFrame
        {
            get;
            private set;
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Threadsafe
        /// </summary>
        private bool IsRenderingComplete
        {
            get
            {
                bool isComplete = false;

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

        #region Fields
        /// <summary>
        /// Not Threadsafe
        /// </summary>
        private BaseReader FileReader;

        /// <summary>
        /// AutoResetEvent for info request
        /// </summary>
        private AutoResetEvent InitializedResetEvent;

        /// <summary>
        /// AutoResetEvent for thumbnail request
        /// </summary>
        private AutoResetEvent ThumbnailResetEvent;

        /// <summary>
        /// AutoResetEvent for current image request
        /// </summary>
        private AutoResetEvent CurrentImageResetEvent;

        /// <summary>
        /// Threadsafe
        /// </summary>
        private bool _IsRenderingComplete;

        private object SyncObject = new object();
        #endregion

        #region Public Contants

        /// <summary>
        /// The name of the dll file used for getting a thumbnail image.
        /// "Processing.FileReader.Main.CLR.x64.dll"
        /// </summary>
        public const string FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MediaContentReader(string fileLocation)
        {
            InitializedResetEvent = new AutoResetEvent(false);

            // This event starts signalled, but SetThumbnail resets it before each request, so the
            // starting state does not matter.
            ThumbnailResetEvent = new AutoResetEvent(true);

            CurrentImageResetEvent = new AutoResetEvent(false);

            try
            {
                // A missing file is recorded in HasError and ErrorMessage instead of being thrown,
                // so callers must check HasError.
                if (!string.IsNullOrEmpty(fileLocation) && System.IO.File.Exists(Path.GetFullPath(fileLocation)))
                {
                    InitializedResetEvent.Reset();

                    Type readerType = null;

                    try
                    {
                        // The reader is loaded from the folder of this assembly by file name. A
                        // load failure leaves FileReader null and is reported as an error below.
                        Assembly fileReader = Assembly.LoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName);

                        readerType      = fileReader.GetType("Processing.FileReader.Main.CLR.Reader", false, true);
                    }
                    catch (Exception exception)
                    {
                        readerType = null;
                    }

                    if (readerType != null)
                    {
                        // The callback is found by its private name and the EventHandler
                        // signature, so renaming OnReaderInitializationComplete breaks reader
                        // creation.
                        MethodInfo callbackMethod = this.GetType().GetMethod("OnReaderInitializationComplete", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(object), typeof(EventArgs) }, null);
                        Delegate callback         = Delegate.CreateDelegate(typeof(EventHandler), this, callbackMethod);

                        FileReader                = (BaseReader)Activator.CreateInstance(readerType, new object[] { fileLocation, callback });
                    }

                    // Blocks until the reader raises its initialization callback. If the reader
                    // type was not found, no callback comes, so the wait is skipped.
                    if (FileReader != null)
                    {
                        InitializedResetEvent.WaitOne();
                    }
                    else
                    {
                        HasError     = true;
                        ErrorMessage = "Unable to load reader " + FileReaderDllName;
                    }
                }
                else
                {
                    HasError     = true;
                    ErrorMessage = "Unable to find file @ " + fileLocation;
                }
            }
            catch (Exception exception)
            {
                HasError = true;
                ErrorMessage = "Unable to find file @ " + fileLocation;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The thumbnail will be updated on the background thread and an eventhandler will be invoked when the operation is complete.
        /// </summary>
        /// <param name="framePosition">The frame index of the requested thumbnail</param>
        public void SetThumbnail(double framePosition)
        {
            if (FileReader == null || FileReader.Error())
            {
                return;
            }
            
            // Each request resets its event before it starts, so only the callback for this
            // request can release the wait.
            ThumbnailResetEvent.Reset();

            // Blocks the caller until OnThumbnailUpdated runs. Calling this on the thread the
            // reader calls back on would deadlock.
            FileReader.UpdateThumb(framePosition);

            ThumbnailResetEvent.WaitOne();
        }

        /// <summary>
        /// This method should be called when the media container gets notified that its PreviewPosition has changed.
        /// </summary>
        public void UpdateCurrentFrame(float framePosition)
        {
            if (FileReader == null || FileReader.Error())
            {
                return;
            }

            // True only for the duration of the blocking read, so it is seen as true only from a
            // different thread.
            IsReadingFrame = true;

            CurrentImageResetEvent.Reset();

            FileReader.ReadFrame(framePosition);

            CurrentImageResetEvent.WaitOne();

            IsReadingFrame = false;
        }

        /// <summary>
        /// Releases the allocated memory references
        /// </summary>
        public void ReleaseResources()
        {
            if (FileReader != null)
            {
                // Handlers are removed before Dispose so that late callbacks cannot reach this
                // object after the reader is gone.
                FileReader.Flush();

                FileReader.OnInitialized -= OnReaderInitializationComplete;
                FileReader.OnImageUpdated -= OnCurrentImageUpdated;
                FileReader.OnThumbnailUpdated -= OnThumbnailUpdated;

                FileReader.Dispose();

                FileReader = null;
            }
        }

        private void OnReaderInitializationComplete(object sender, EventArgs args)
        {
            if (sender != null && sender is BaseReader)
            {
                BaseReader file = (BaseReader)sender;

                if (file != null)
                {
                    Duration     = file.Duration();
                    ErrorMessage = file.Error() ? "Error reading file" : String.Empty;
                    // The frame rate is a rational number, for example 30000 / 1001 ≈ 29.97. If
                    // FrameRate_D returns 0, the result is infinity or NaN, not an exception.
                    Framerate    = (double)file.FrameRate_N() / (double)file.FrameRate_D();
                    HasError     = file.Error();
                    IsClip       = !file.IsStill();

                    // The image handlers are attached only after initialization, so frames can be
                    // requested only once construction is complete.
                    if (FileReader != null)
                    {
                        FileReader.OnThumbnailUpdated += OnThumbnailUpdated;
                        FileReader.OnImageUpdated     += OnCurrentImageUpdated;
                    }
                }

                // Signalled only when the sender is a BaseReader; any other sender leaves the
                // constructor waiting.
                InitializedResetEvent.Set();
            }
        }

        private void OnThumbnailUpdated(object sender, BitmapUpdatedEventArgs args)
        {
            double dpiVal = 96.0;

            int width = args.Xres;
            int height = args.Yres;
            IntPtr argbValue = args.ImageData;

            int stride = args.Stride;
            // Stride is the byte length of one row, padding included. For example, a 160×90 Bgra32
            // image has a stride of at least 640, giving 57600 bytes.
            int arraySize = stride * height;

            ThumbnailSource = BitmapSource.Create(width, height, dpiVal, dpiVal, System.Windows.Media.PixelFormats.Bgra32, BitmapPalettes.WebPaletteTransparent, argbValue, arraySize, stride);
            // Freezing lets the image be used on the UI thread even though it was created on the
            // reader's callback thread.
            ThumbnailSource.Freeze();

            // Signalled only after ThumbnailSource has been assigned, so the waiting caller always
            // sees the new image.
            ThumbnailResetEvent.Set();
        }

        private void OnCurrentImageUpdated(object sender, BitmapUpdatedEventArgs args)
        {
            double dpiVal = 96.0;

            int width = args.Xres;
            int height = args.Yres;
            IntPtr argbValue = args.ImageData;

            int stride = args.Stride;
            int arraySize = stride * height;

            CurrentFrameSource = BitmapSource.Create(width, height, dpiVal, dpiVal, System.Windows.Media.PixelFormats.Bgra32, BitmapPalettes.WebPaletteTransparent, argbValue, arraySize, stride);
            CurrentFrameSource.Freeze();

            // Signalled after CurrentFrameSource has been assigned, which releases
            // UpdateCurrentFrame.
            CurrentImageResetEvent.Set();
        }
        #endregion
    }
}
