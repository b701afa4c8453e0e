/*
 * Fills in thumbnails for media files on one background thread. Add queues a request and signals
 * the thread. The thread drains the queue and drops duplicate clip ids. For each clip it tries an
 * existing thumbnail from an alternate stream or a ".Thumbnail" side file, and otherwise generates
 * a 210x118 image. Generated images are applied on the UI dispatcher. Application exit sets m_exit
 * and signals the exit event to end the loop. The single instance is built in the static
 * constructor, so Application.Current must exist when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Framework.UI;

namespace Components.UI.Ext
{
    public class ThumbnailGenerator
    {
        /// <summary>
        /// Indexes into ThumbnailEvents; NumberOfThumbnailEvents is the array size, 2.
        /// </summary>
        private enum ThumbnailEventTypes
        {
            ClipAdded = 0,
            ThreadExit,
            NumberOfThumbnailEvents
        }

        public static ThumbnailGenerator Instance { get; private set; }

        /// <summary>
        /// Shared placeholder images loaded from pack resources; IsDefaultThumbnail compares
        /// against them by reference.
        /// </summary>
        public static readonly ImageSource VideoThumbnail;
        public static readonly ImageSource AudioThumbnail;
        public static readonly ImageSource StillThumbnail;
        public static readonly ImageSource DefaultThumbnail;

        static ThumbnailGenerator()
        {
            VideoThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/Video.bmp", UriKind.Absolute));
            AudioThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/Audio.bmp", UriKind.Absolute));
            StillThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/Still.bmp", UriKind.Absolute));
            DefaultThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.RemoteCapture;component/Images/DefaultNdiThumbnail.png", UriKind.Absolute));
            Instance = new ThumbnailGenerator();
        }

        private List<ThumbnailRequest> m_ThumbRequestList = new List<ThumbnailRequest>();
        /// <summary>
        /// One auto-reset event per type, so WaitAny wakes on either a new request or exit, and
        /// each signal is consumed by a single wait.
        /// </summary>
        private AutoResetEvent[] ThumbnailEvents = new AutoResetEvent[(int)ThumbnailEventTypes.NumberOfThumbnailEvents];
        /// <summary>
        /// Set by the Exit handler on the UI thread and read by the worker loop at the top of each
        /// pass.
        /// </summary>
        private bool m_exit;

        private ThumbnailGenerator()
        {
            for (int i = 0; i < (int)ThumbnailEventTypes.NumberOfThumbnailEvents; ++i)
            {
                ThumbnailEvents[i] = new AutoResetEvent(false);
            }

            // After the exit signal wakes the wait, the current pass completes, and then the while
            // test sees m_exit and the loop ends.
            Application.Current.Exit += delegate(object d, ExitEventArgs e)
            {
                m_exit = true; //Tell Thumbnail Generator Thread to Stop
                ThumbnailEvents[(int)ThumbnailEventTypes.ThreadExit].Set();
            };

            Thread t = new Thread(Thread);
            // A background thread does not keep the process alive if the loop is still waiting at
            // shutdown.
            t.IsBackground = true;
            t.Start(null);
        }

        public static bool IsDefaultThumbnail(ImageSource thumbnail)
        {
            // Reference equality against the video, audio and still placeholders; an image loaded
            // separately from the same file does not match.
            return thumbnail == ThumbnailGenerator.VideoThumbnail ||
                   thumbnail == ThumbnailGenerator.AudioThumbnail ||
                   thumbnail == ThumbnailGenerator.StillThumbnail;
        }


        public static ImageSource LoadImage(string path)
        {
            try
            {
                using (FileStream fs = ExtNativeMethods.CreateFileStream(path, FileAccess.Read, FileMode.Open, FileShare.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    using (MemoryStream mem = new MemoryStream(bytes))
                    {
                        // OnLoad decodes the image fully during Create, which lets the stream be
                        // disposed afterwards.
                        BitmapFrame result = BitmapFrame.Create(mem,
                            BitmapCreateOptions.None,
                            BitmapCacheOption.OnLoad);
                        if (result != null)
                        {
                            // Freezing makes the frame usable from threads other than the one that
                            // created it, such as the worker thread handing it to the UI.
                            result.Freeze();
                        }
                        return result;
                    }
                }
            }
            catch
            {
                // Any failure, such as a missing file or undecodable data, gives null rather than
                // an exception.
                return null;
            }
        }

        public bool Add(MediaFileModel media)
        {
            // Null media or an empty path is rejected and nothing is queued.
            if ((media == null) || String.IsNullOrEmpty(media.Path))
            { return false; }

            lock (m_ThumbRequestList)
            {
                m_ThumbRequestList.Add(
                    new ThumbnailRequest()
                    {
                        ClipId = media.Id,
                        MediaFileModel = media,
                        ClipPath = media.Path
                    }
                );
            }

            // Signalled after the lock is released; the worker takes everything queued so far on
            // its next pass.
            ThumbnailEvents[(int)ThumbnailEventTypes.ClipAdded].Set();

            return true;
        }
          
        
        /// <summary>
        /// Returns true once it has assigned a thumbnail, which stops the worker from generating
        /// one.
        /// </summary>
        private bool TryToLoadExistingThumbnail(MediaFileModel mediaFile, string clipPath)
        {
            try
            {
                // These operations can fail for non-file types.
                if (AlternateStreams.HasWelledexThumbnail(clipPath))
                {
                    var thumb = AlternateStreams.LoadWelledexThumbnail(clipPath);

                    if (thumb != null)
                    {
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            mediaFile.MediaThumb = thumb;
                            mediaFile.HasThumbnail = true;
                        });

                        return true;
                    }
                }
            }
            catch
            {
            }

            // Fail-safe for non-GC-containters (e.g. QT file)
            if (File.Exists(clipPath + ".Thumbnail"))
            {
                // For clip.mov this loads clip.mov.Thumbnail.
                var thumb = LoadImage(clipPath + ".Thumbnail");

                if (thumb != null)
                {
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        mediaFile.MediaThumb = thumb;
                        mediaFile.HasThumbnail = true;
                    });

                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Each pass waits, takes all queued requests, builds thumbnails off the UI thread, then
        /// applies them in one dispatcher call.
        /// </summary>
        private void Thread(object state)
        {
            while (m_exit == false)
            {
                WaitHandle[] Events = ThumbnailEvents;
                WaitHandle.WaitAny(Events);

                ThumbnailRequest[] reqs;
                lock (m_ThumbRequestList)
                {
                    reqs = m_ThumbRequestList.ToArray();
                    // Under the lock this empties the list; requests added afterwards wait for the
                    // next pass.
                    for (int i = 0; i < reqs.Length; ++i)
                    {
                        m_ThumbRequestList.RemoveAt(0);
                    }
                }
                
                //Incase all of them were removed for some reason, like cleared
                if (reqs.Length > 0)
                {
                    List<KeyValuePair<MediaFileModel, ImageSource>> res = new List<KeyValuePair<MediaFileModel, ImageSource>>();
                    // Grouping by ClipId keeps one request per clip: for ids 5, 7, 5, only the
                    // later 5 and the 7 are processed.
                    foreach (var r in reqs
                        .GroupBy(x => x.ClipId) //De-Dupe based on id
                        .Select(x => x.Last())  //Take last result for a given request.  Probably should just be the same request dupe'd, so doesn't matter
                        .ToArray())
                    {
                        bool needThumbnail = true;
                        // A model whose Thumbnail is set is always processed; a model without one
                        // is skipped when HasThumbnail is already true.
                        if (r.MediaFileModel.Thumbnail == null)
                            needThumbnail = !r.MediaFileModel.HasThumbnail;
                        if (needThumbnail)
                        {
                            try
                            {
                                // A thumbnail is generated only when no existing one was found.
                                // Exceptions from either step are swallowed, and that clip is
                                // skipped.
                                if(!TryToLoadExistingThumbnail(r.MediaFileModel, r.ClipPath))
                                    res.Add(new KeyValuePair<MediaFileModel, ImageSource>(
                                        r.MediaFileModel,
                                        Components.UI.Controls.ThumbnailGenerator.GenerateThumbnail(r.ClipPath, 210, 118, false)));
                            }                            
                            catch
                            {
                            }
                        }
                    }

                    // Invoke blocks the worker until the UI thread has applied this batch at
                    // Background priority.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (var r in res)
                        {
                            // Null results are skipped, and a model that gained a thumbnail in the
                            // meantime keeps it.
                            if (r.Value != null && r.Key.HasThumbnail == false)
                            {
                                r.Key.HasThumbnail = true;
                                r.Key.MediaThumb = r.Value;
                            }
                        }
                    }), DispatcherPriority.Background );

                    lock (m_ThumbRequestList)
                    {
                        // Re-signals if requests arrived during the pass, so the next wait returns
                        // at once.
                        if (m_ThumbRequestList.Count > 0)
                        {
                            ThumbnailEvents[(int)ThumbnailEventTypes.ClipAdded].Set();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A queued request; the worker removes duplicates by ClipId.
    /// </summary>
    public struct ThumbnailRequest
    {
        public int ClipId { get; set; }
        public MediaFileModel MediaFileModel { get; set; }
        public string ClipPath { get; set; }
    }

}
