// Stand-in for the engine's media file reader bridge (Processing.FileReader.Main.CLR.x64.dll: the Reader and
// MediaInfoReader that the programs load by name, over the Base classes they are cast to). A clip's length, size, codec and
// frame count come from its QuickTime atoms (read by the Processing.QuickTime.VideoLib stand-in); a still is
// opened with System.Drawing. No video is decoded, so a clip's thumbnails and frames are blank.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace Processing.FileReader.Main.CLR.Base
{
    /// <summary>A frame handed to a reader's caller: BGRA pixels, Stride bytes a row, valid during the call.</summary>
    public class BitmapUpdatedEventArgs : EventArgs
    {
        public BitmapUpdatedEventArgs(int xres, int yres, IntPtr imageData, int stride)
        {
            Xres = xres; Yres = yres; ImageData = imageData; Stride = stride;
        }

        public int Xres { get; private set; }
        public int Yres { get; private set; }
        public IntPtr ImageData { get; private set; }
        public int Stride { get; private set; }
    }

    /// <summary>What a media file is: a still image, or a clip with its length in seconds and frame count.</summary>
    internal sealed class MediaFile : IDisposable
    {
        public Bitmap Still;
        public NativeMethods.Movie Movie;

        public MediaFile(string path)
        {
            Movie = NativeMethods.ReadMovie(path);
            if (!Movie.Complete)
            {
                try { Still = new Bitmap(path); }
                catch (Exception) { Still = null; }
            }
        }

        public bool IsStill { get { return Still != null; } }
        public bool Error { get { return Still == null && (!Movie.Complete || Movie.Frames == 0); } }
        public double Duration { get { return IsStill ? 0 : Movie.Duration; } }
        /// <summary>Frames a second as a fraction over 1000 (0 for a still).</summary>
        public long FrameRateN { get { return Movie.Duration > 0 ? (long)Math.Round(Movie.Frames * 1000 / Movie.Duration) : 0; } }
        public int Width { get { return IsStill ? Still.Width : (Movie.Width > 0 ? Movie.Width : 160); } }
        public int Height { get { return IsStill ? Still.Height : (Movie.Height > 0 ? Movie.Height : 90); } }

        /// <summary>Hands the picture, drawn at width by height, to the handler (a clip's picture is blank).</summary>
        public void Raise(object sender, EventHandler<BitmapUpdatedEventArgs> handler, int width, int height)
        {
            using (var frame = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                if (IsStill)
                    using (var graphics = Graphics.FromImage(frame))
                        graphics.DrawImage(Still, 0, 0, width, height);
                BitmapData bits = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try { if (handler != null) handler(sender, new BitmapUpdatedEventArgs(width, height, bits.Scan0, bits.Stride)); }
                finally { frame.UnlockBits(bits); }
            }
        }

        public void Dispose()
        {
            if (Still != null)
                Still.Dispose();
        }
    }

    /// <summary>
    /// Opens a media file on a worker thread and raises OnInitialized when its information is known; then
    /// hands thumbnails and frames to OnThumbnailUpdated and OnImageUpdated, before the request returns.
    /// </summary>
    public class BaseReader : IDisposable
    {
        public const int ThumbnailWidth = 160;

        MediaFile file;
        readonly object sync = new object();

        public event EventHandler OnInitialized;
        public event EventHandler<BitmapUpdatedEventArgs> OnThumbnailUpdated;
        public event EventHandler<BitmapUpdatedEventArgs> OnImageUpdated;

        protected BaseReader(string path, EventHandler onInitialized)
        {
            OnInitialized += onInitialized;
            ThreadPool.QueueUserWorkItem(state =>
            {
                lock (sync)
                    file = new MediaFile(path);
                EventHandler initialized = OnInitialized;
                if (initialized != null)
                    initialized(this, EventArgs.Empty);
            });
        }

        public bool Error() { lock (sync) return file == null || file.Error; }
        public double Duration() { lock (sync) return file == null ? 0 : file.Duration; }
        public long FrameRate_N() { lock (sync) return file == null ? 0 : file.FrameRateN; }
        public long FrameRate_D() { return 1000; }
        public bool IsStill() { lock (sync) return file != null && file.IsStill; }

        /// <summary>The thumbnail at the position, ThumbnailWidth wide.</summary>
        public void UpdateThumb(double position)
        {
            lock (sync)
                if (file != null && !file.Error)
                    file.Raise(this, OnThumbnailUpdated, ThumbnailWidth, Math.Max(1, file.Height * ThumbnailWidth / file.Width));
        }

        /// <summary>The frame at the position, at the file's size.</summary>
        public void ReadFrame(float position)
        {
            lock (sync)
                if (file != null && !file.Error)
                    file.Raise(this, OnImageUpdated, file.Width, file.Height);
        }

        /// <summary>Requests are answered before they return, so none is left to wait for.</summary>
        public void Flush() { }

        public void Dispose()
        {
            lock (sync)
            {
                if (file != null)
                    file.Dispose();
                file = null;
            }
        }
    }

    /// <summary>A media file's information, read when it is made.</summary>
    public class BaseMediaInfoReader
    {
        protected BaseMediaInfoReader(string path)
        {
            using (var file = new MediaFile(path))
            {
                HasError = file.Error;
                IsClip = !file.IsStill;
                Duration = file.Duration;
                Framerate = file.FrameRateN / 1000.0;
                Width = file.Width;
                Height = file.Height;
                string codec = file.Movie.Codec ?? string.Empty;
                IsMov = file.Movie.Complete && string.Equals(System.IO.Path.GetExtension(path), ".mov", StringComparison.OrdinalIgnoreCase);
                IsProRes = codec.StartsWith("ap", StringComparison.Ordinal) && codec.Length == 4;
                IsSHQ = codec.StartsWith("SHQ", StringComparison.Ordinal);
                HasAlpha = file.IsStill ? Image.IsAlphaPixelFormat(file.Still.PixelFormat) : file.Movie.Depth == 32;
                IsAudio = file.Movie.Complete && file.Movie.VideoTracks == 0 && file.Movie.Handlers.Contains("soun");
            }
        }

        /// <summary>The importer asks for the full information (second argument true); it is always read here.</summary>
        protected BaseMediaInfoReader(string path, bool full) : this(path) { }

        public bool IsClip { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>A QuickTime movie (.mov).</summary>
        public bool IsMov { get; private set; }
        /// <summary>The video codec's format is a ProRes one ("ap.." four-character code).</summary>
        public bool IsProRes { get; private set; }
        /// <summary>The video codec's format is an SHQ one ("SHQ" and a digit).</summary>
        public bool IsSHQ { get; private set; }
        /// <summary>A still with an alpha channel, or a clip whose video is 32 bits deep.</summary>
        public bool HasAlpha { get; private set; }
        /// <summary>A movie with sound and no video track.</summary>
        public bool IsAudio { get; private set; }
        public double Framerate { get; private set; }
        public double Duration { get; private set; }
        public bool HasError { get; private set; }
    }
}

namespace Processing.FileReader.Main.CLR
{
    using Processing.FileReader.Main.CLR.Base;

    public class Reader : BaseReader
    {
        public Reader(string path, EventHandler onInitialized) : base(path, onInitialized) { }
    }

    public class MediaInfoReader : BaseMediaInfoReader
    {
        public MediaInfoReader(string path) : base(path) { }
        public MediaInfoReader(string path, bool full) : base(path, full) { }
    }
}
