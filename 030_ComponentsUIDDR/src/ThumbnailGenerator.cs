/*
 * Makes thumbnails for clip panels on one background worker thread. The same thread also applies
 * thumbnails whose files appear on disk later, and deletes thumbnail files after a delay. Add,
 * AddDeferedThumbnail and DeferedDeleteThumbnail only queue work under a lock on their own list,
 * then set a matching event. The worker waits on those events and, on each pass, handles deferred
 * thumbnails, then due deletions, then up to ten clip requests. Every write to a ClipPanel or
 * ClipModel goes through the WPF dispatcher, and the worker stops on the Application's Exit event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Framework.UI;
using Framework.UI.Video;

namespace Components.UI.DDR
{
    public class ThumbnailGenerator
    {
        /// <summary>
        /// Created once by the static constructor, and the constructor is private, so one worker
        /// thread serves every caller.
        /// </summary>
        public static ThumbnailGenerator Instance { get; private set; }

        /// <summary>
        /// The three default images are loaded before Instance is built, so IsDefaultThumbnail can
        /// compare against them as soon as the class is first used.
        /// </summary>
        static ThumbnailGenerator()
        {
            VideoThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.DDR;component/Images/Video.bmp"));
            AudioThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.DDR;component/Images/Audio.bmp"));
            StillThumbnail = new BitmapImage(new Uri("pack://application:,,,/Components.UI.DDR;component/Images/Still.bmp"));
            Instance = new ThumbnailGenerator();
        }

        public static readonly ImageSource VideoThumbnail;
        public static readonly ImageSource AudioThumbnail;
        public static readonly ImageSource StillThumbnail;

        /// <summary>
        /// Compares by reference, so only these exact objects count as placeholders; an image
        /// loaded separately from the same resource does not match.
        /// </summary>
        public static bool IsDefaultThumbnail(System.Windows.Media.ImageSource thumbnail)
        {
            return thumbnail == VideoThumbnail || thumbnail == AudioThumbnail || thumbnail == StillThumbnail;
        }

        /// <summary>
        /// Pending clip requests in arrival order, shared with the worker and only touched under a
        /// lock on the list itself.
        /// </summary>
        private List<ThumbnailRequest> _clips = new List<ThumbnailRequest>();
        /// <summary>
        /// Maps a thumbnail path to the time its deletion was requested; being keyed by path, each
        /// file is pending at most once.
        /// </summary>
        private SortedDictionary<string, DateTime> _deletingThumbnails = new SortedDictionary<string, DateTime>();
        /// <summary>
        /// Thumbnails whose files may not exist yet; each entry waits about eight seconds for its
        /// file before the worker drops it.
        /// </summary>
        private List<DeferedThumbnail> _deferedThumbnails = new List<DeferedThumbnail>();

        /// <summary>
        /// Set by the Exit handler on the UI thread and read by the worker at the top of each loop.
        /// </summary>
        private bool exit = false;

        /// <summary>
        /// One AutoResetEvent per event type, indexed by the enum value, so the worker can wait on
        /// all of them at once.
        /// </summary>
        private System.Threading.AutoResetEvent[] ThumbnailEvents = new System.Threading.AutoResetEvent[(int)ThumbnailEventTypes.NumberOfThumbnailEvents];

        private enum ThumbnailEventTypes
        {
            ClipAdded,
            DeferedAdded,
            DeferredDeleted,
            ThreadExit,
            /// <summary>
            /// Not an event: its value equals the number of entries above it and sizes
            /// ThumbnailEvents.
            /// </summary>
            NumberOfThumbnailEvents,
        }

        private ThumbnailGenerator()
        {
            for (int i = 0; i < (int)ThumbnailEventTypes.NumberOfThumbnailEvents; i++)
            {
                // Events start unsignaled, so the worker blocks until the first request or exit
                // arrives.
                ThumbnailEvents[i] = new System.Threading.AutoResetEvent(false);
            }

            // Needs Application.Current to be non-null. The flag is set before ThreadExit is
            // signalled, so the woken worker finishes its current pass and then leaves the loop.
            System.Windows.Application.Current.Exit += delegate
            {
                this.exit = true;
                this.ThumbnailEvents[(int)ThumbnailEventTypes.ThreadExit].Set();
            };
            System.Threading.Thread worker = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(Thread));
            // A background thread, so a still-running loop does not keep the process alive.
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Returns false without queueing when the panel or clip is null, the path is empty or the
        /// file is missing. True only means the request was queued, not that a thumbnail was made.
        /// </summary>
        public bool Add(ClipPanel clipPanel, Models.ClipModel clip, bool fromPopup)
        {
            if (clipPanel == null || clip == null || string.IsNullOrEmpty(clip.Path) || !clip.FileExists)
                return false;

            // The clip's paths are copied into the request now, so later changes to the clip do
            // not alter this request.
            lock (this._clips)
            {
                this._clips.Add(new ThumbnailRequest
                {
                    ClipId = clip.Id,
                    ClipPanel = clipPanel,
                    ClipPath = clip.Path,
                    ThumbnailPath = clip.ThumbnailPath,
                    FromPopup = fromPopup,
                });
            }

            this.ThumbnailEvents[(int)ThumbnailEventTypes.ClipAdded].Set();

            return true;
        }

        /// <summary>
        /// Tries three sources in order: the explicit thumbnail path, the NTK thumbnail stored with
        /// the clip, then a sibling file named clip path plus ".Thumbnail". The first bitmap that
        /// loads is set on the panel through the dispatcher and the method returns true. Errors
        /// from the first two sources are swallowed so the next one is tried; false means none gave
        /// an image.
        /// </summary>
        private bool TryToLoadExistingThumbnail(ClipPanel clipPanel, string thumbnailPath, string clipPath)
        {
            // A "fade" clip gets the preset default image, but the method carries on, so a file
            // found below replaces it and the result can still be false.
            if (clipPath == "fade")
            {
                Framework.UI.NetUtilities.InvokeIfNecessary(new Action(delegate
                {
                    clipPanel.Thumbnail = Components.UI.VideoControls.Onyx_Preset.DefaultThumbnailSource;
                    clipPanel.HasThumbnail = true;
                }));
            }

            try
            {
                if (!string.IsNullOrEmpty(thumbnailPath) && System.IO.File.Exists(thumbnailPath))
                {
                    BitmapSource bitmapSource = null;

                    bitmapSource = Framework.UI.AlternateStreams.LoadImage(thumbnailPath);
                    if (bitmapSource != null)
                    {
                        Framework.UI.NetUtilities.InvokeIfNecessary(new Action(delegate
                        {
                            clipPanel.Thumbnail = bitmapSource;
                            clipPanel.HasThumbnail = true;

                        }));

                        return true;
                    }
                }
            }
            catch
            {

            }
            
            try
            {
                if (Framework.UI.AlternateStreams.HasNtkThumbnail(clipPath))
                {
                    BitmapSource bitmapSource = null;

                    bitmapSource = Framework.UI.AlternateStreams.LoadNtkThumbnail(clipPath);
                    if (bitmapSource != null)
                    {
                        Framework.UI.NetUtilities.InvokeIfNecessary(new Action(delegate
                        {
                            clipPanel.Thumbnail = bitmapSource;
                            clipPanel.HasThumbnail = true;

                        }));

                        return true;
                    }
                }
            }
            catch
            {

            }

            // This last source is outside any try block, so an error here reaches the caller's
            // catch, which then skips the request.
            if (System.IO.File.Exists(clipPath + ".Thumbnail"))
            {
                BitmapSource bitmapSource = null;

                bitmapSource = Framework.UI.AlternateStreams.LoadImage(clipPath + ".Thumbnail");
                if (bitmapSource != null)
                {
                    Framework.UI.NetUtilities.InvokeIfNecessary(new Action(delegate
                    {
                        clipPanel.Thumbnail = bitmapSource;
                        clipPanel.HasThumbnail = true;

                    }));

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The file is only deleted at least 10 seconds after this call, and only when the worker
        /// next wakes. While deletions are pending, the worker wakes periodically to check them.
        /// </summary>
        public void DeferedDeleteThumbnail(string path)
        {
            lock (this._deletingThumbnails)
            {
                // SortedDictionary.Add throws if this path is already pending, so a repeat request
                // before deletion fails rather than restarting the delay.
                this._deletingThumbnails.Add(path, DateTime.Now);
            }

            this.ThumbnailEvents[(int)ThumbnailEventTypes.DeferredDeleted].Set();
        }

        /// <summary>
        /// The worker applies the file to every listed clip once it exists; otherwise it drops the
        /// entry once more than eight seconds have passed since this time.
        /// </summary>
        public void AddDeferedThumbnail(Models.ClipModel[] clips, string thumbnailPath)
        {
            lock (this._deferedThumbnails)
            {
                this._deferedThumbnails.Add(new DeferedThumbnail
                {
                    Clips = clips,
                    ThumbnailPath = thumbnailPath,
                    Time = DateTime.Now,
                });
            }

            this.ThumbnailEvents[(int)ThumbnailEventTypes.DeferedAdded].Set();
        }

        /// <summary>
        /// Each pass waits for any event, or for one second while deferred work is pending. It then
        /// processes all three queues in a fixed order, whichever event woke it.
        /// </summary>
        private void Thread(object state)
        {
            while (!this.exit)
            {
                {
                    // The counts are read under each list's own lock only to choose the timeout.
                    // Work queued after this still sets an event, so it is not missed.
                    int pending;
                    lock (this._deferedThumbnails)
                    {
                        pending = this._deferedThumbnails.Count;
                    }
                    lock (this._deletingThumbnails)
                    {
                        pending += this._deletingThumbnails.Count;
                    }

                    // While deferred work is waiting, the worker also wakes periodically to recheck it.
                    System.Threading.WaitHandle.WaitAny(this.ThumbnailEvents, pending > 0 ? 1000 : System.Threading.Timeout.Infinite);

                    DeferedThumbnail[] deferedThumbnails = null;

                    lock (this._deferedThumbnails)
                    {
                        // Taking a snapshot lets the file checks and blocking dispatcher calls run
                        // without holding the lock.
                        deferedThumbnails = this._deferedThumbnails.ToArray();
                    }

                    try
                    {
                        // i tracks where the current snapshot entry sits in the live list.
                        // Example: with snapshot [A, B, C], A is applied and removed at 0 with i
                        // left at 0; B is still missing, so i becomes 1; C is applied and removed
                        // at 1. Entries added meanwhile go after the snapshot's entries.
                        int i = 0;
                        foreach (DeferedThumbnail deferedThumbnail in deferedThumbnails)
                        {
                            bool processed = false;
                            if (System.IO.File.Exists(deferedThumbnail.ThumbnailPath))
                            {
                                // Invoke blocks until the clips are updated on the UI thread at
                                // Background priority, so the entry is removed only after the
                                // thumbnail is applied.
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    foreach (Models.ClipModel clip in deferedThumbnail.Clips)
                                    {
                                        clip.SetThumbnail(deferedThumbnail.ThumbnailPath, true);
                                    }
                                }), DispatcherPriority.Background);

                                processed = true;
                            }

                            // An entry leaves the list once applied, or once it is more than eight
                            // seconds old even if its file never appeared.
                            if (processed || (DateTime.Now - deferedThumbnail.Time).TotalSeconds > 8)
                            {
                                lock (this._deferedThumbnails)
                                {
                                    _deferedThumbnails.RemoveAt(i);
                                }
                            }
                            else
                            {
                                i++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }

                    try
                    {
                        List<string> deleteThumbnailsQueue = new List<string>();

                        lock (this._deletingThumbnails)
                        {
                            // ToArray copies the pairs, so entries can be removed from the
                            // dictionary during the loop.
                            foreach (KeyValuePair<string, DateTime> deletingThumbnails in this._deletingThumbnails.ToArray())
                            {
                                // Only deletions requested more than ten seconds ago are taken;
                                // the rest wait for a later pass, which the one-second timeout
                                // provides.
                                if ((DateTime.Now - deletingThumbnails.Value).TotalSeconds > 10)
                                {
                                    deleteThumbnailsQueue.Add(deletingThumbnails.Key);

                                    this._deletingThumbnails.Remove(deletingThumbnails.Key);
                                }
                            }
                        }

                        // Files are deleted outside the lock, so callers queuing new deletions are
                        // not blocked by disk access; a path that no longer exists is skipped.
                        foreach (string file in deleteThumbnailsQueue)
                        {
                            if (System.IO.File.Exists(file))
                                System.IO.File.Delete(file);
                        }
                    }
                    catch (Exception e)
                    {
                    }

                    ThumbnailRequest[] clips = null;

                    lock (this._clips)
                    {
                        // Takes at most 10 requests per pass, in queue order. Removing that many
                        // from index 0 drops exactly the ones taken, because they were the head of
                        // the list and the lock keeps it unchanged. Any left over wake the next pass.
                        clips = (this._clips.Count < 10 ? this._clips : this._clips.Take(10)).ToArray();

                        for (int i = 0; i < clips.Length; i++)
                        {
                            this._clips.RemoveAt(0);
                        }
                        // Leftover requests re-signal ClipAdded, so the next WaitAny returns at
                        // once and takes the next batch.
                        if (this._clips.Count > 0)
                            this.ThumbnailEvents[(int)ThumbnailEventTypes.ClipAdded].Set();
                    }

                    if (clips.Length > 0)
                    {
                        List<KeyValuePair<ClipPanel, ImageSource>> res = new List<KeyValuePair<ClipPanel, ImageSource>>();
                        foreach (ThumbnailRequest kv in clips.ToArray())
                        {
                            // A request without an explicit thumbnail path is skipped if the panel
                            // already has a thumbnail. One with a path is always loaded, so a
                            // newer file replaces the shown image.
                            bool loadThumbnail = true;
                            if (string.IsNullOrEmpty(kv.ThumbnailPath))
                                loadThumbnail = !kv.ClipPanel.HasThumbnail;

                            if (loadThumbnail)
                            {
                                try
                                {
                                    if (!this.TryToLoadExistingThumbnail(kv.ClipPanel, kv.ThumbnailPath, kv.ClipPath))
                                    {
                                        // For paths whose extension contains "cgxml", the stored
                                        // NTK thumbnail is refreshed and loading is retried. If
                                        // that still fails, the page is rendered at 210 by 118 on
                                        // the UI thread; Invoke is synchronous, so the image is in
                                        // res before the loop moves on.
                                        if (kv.ClipPath.GetFileExtension().Contains("cgxml"))
                                        {
                                            Components.UI.CG.PageUtilities.UpdateNtkThumbnail(kv.ClipPath);

                                            if (!this.TryToLoadExistingThumbnail(kv.ClipPanel, kv.ThumbnailPath, kv.ClipPath))
                                            {
                                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                                                {
                                                    res.Add(new KeyValuePair<ClipPanel, ImageSource>(kv.ClipPanel, Components.UI.CG.PageUtilities.RenderThumbnail(kv.ClipPath, 210, 118)));
                                                }), DispatcherPriority.Background);
                                            }
                                        }
                                        else
                                        {
                                            // Other media are generated at the same size. Popup
                                            // requests pass SIIGBF_INCACHEONLY and others
                                            // SIIGBF_RESIZETOFIT, the Windows shell image factory
                                            // flags for cached-only and resized images.
                                            res.Add(new KeyValuePair<ClipPanel, ImageSource>(kv.ClipPanel, Components.UI.Controls.ThumbnailGenerator.GenerateThumbnail(kv.ClipPath, 210, 118, false, (kv.FromPopup) ? Framework.UI.SIIGBF.SIIGBF_INCACHEONLY : Framework.UI.SIIGBF.SIIGBF_RESIZETOFIT)));
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                }
                            }
                        }
                        // All generated images are applied in one dispatcher call. A null image,
                        // or a panel that got a thumbnail meanwhile, is left unchanged.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            foreach (KeyValuePair<ClipPanel, ImageSource> kv in res)
                            {
                                if (kv.Value != null && !kv.Key.HasThumbnail)
                                {
                                    kv.Key.HasThumbnail = true;
                                    kv.Key.Thumbnail = kv.Value;
                                }
                            }
                        }), DispatcherPriority.Background);

                        // If requests remain after this batch, ClipAdded is set again so the next
                        // pass starts without waiting.
                        lock (this._clips)
                        {
                            if (this._clips.Count > 0)
                            {
                                this.ThumbnailEvents[(int)ThumbnailEventTypes.ClipAdded].Set();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A value type holding copies of the clip's data taken by Add, plus a reference to the panel
    /// to update.
    /// </summary>
    public struct ThumbnailRequest
    {
        public int ClipId { get; set; }
        public ClipPanel ClipPanel { get; set; }
        public string ClipPath { get; set; }
        public string ThumbnailPath { get; set; }
        public bool FromPopup { get; set; }
    }
    /// <summary>
    /// Time is when AddDeferedThumbnail queued the entry and is the base of the worker's
    /// eight-second expiry.
    /// </summary>
    public class DeferedThumbnail
    {
        public Models.ClipModel[] Clips { get; set; }
        public string ThumbnailPath { get; set; }
        public DateTime Time { get; set; }
    }
}
