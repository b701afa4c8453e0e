/*
 * Runs a singleton queue that transcodes media clips into the session's Clips\Import folder, so
 * that sources needing a transcode are converted once and then reused. Add registers clips by
 * lowercased source path, and CheckForTranscode starts queued sources while fewer than four are
 * running or starting. Transcode then queues a task that creates and begins a transcoder through
 * ITranscodingService. These tasks run one at a time, but the transcodes they begin can run side
 * by side. Each finished source goes through FinishTranscode, which updates its clips, records the
 * result beside the source for later lookup, and frees the slot for the next source. All shared
 * dictionaries, the process list and the counters are guarded by m_lock.
 */
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.DDR.Models;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Components.UI.DDR
{
    public class Transcoder
    {
        /// <summary>
        /// Guards every collection and counter below, plus m_transcoder and m_exit; it is
        /// re-entered freely, for example when Remove calls Cancel.
        /// </summary>
        private object m_lock = new object();
        /// <summary>
        /// Caches lowercased source path to transcoded file path for this run, so
        /// FindTranscodedFile can skip reading the marker again.
        /// </summary>
        private SortedDictionary<string, string> m_sessionTranscodes = new SortedDictionary<string, string>();
        /// <summary>
        /// Clips waiting for or undergoing a transcode, keyed by lowercased source path; an entry
        /// stays here until FinishTranscode or a cancel removes it.
        /// </summary>
        private SortedDictionary<string, List<ClipModel>> m_items = new SortedDictionary<string, List<ClipModel>>();
        /// <summary>
        /// Sources not yet started: lowercased key to the path as found on disk; CheckForTranscode
        /// takes the first key in sort order.
        /// </summary>
        private SortedDictionary<string, string> m_list = new SortedDictionary<string, string>();
        /// <summary>
        /// Seconds of clip duration finished per DDR index since the queue was last idle; feeds
        /// GetProgressByDDR and is cleared when transcoding stops.
        /// </summary>
        private SortedDictionary<int, double> m_completed = new SortedDictionary<int, double>();
        /// <summary>
        /// Transcodes that have begun and not yet reached FinishTranscode.
        /// </summary>
        private List<ProcessState> m_processes = new List<ProcessState>();
        /// <summary>
        /// Sources taken from m_list whose start task has not yet added a process or failed.
        /// </summary>
        private int m_starting;

        private ITranscodingService m_transcoder;
        private bool m_exit;

        /// <summary>
        /// Limit on m_processes.Count plus m_starting checked in CheckForTranscode.
        /// </summary>
        private const int NUM_CONCURRENT_TRANSCODERS = 4;

        public event EventHandler IsTranscodingChanged;

        public static Transcoder Instance { get; private set; }

        /// <summary>
        /// Creates the single instance on first use; the constructor needs a running WPF
        /// Application for its dispatcher.
        /// </summary>
        static Transcoder()
        {
            Instance = new Transcoder();
        }

        private Transcoder()
        {
            // Hooks Application.Exit on the UI thread; on exit, new starts are blocked, running
            // transcodes are cancelled, and exit waits until each one has been finished.
            System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                System.Windows.Application.Current.Exit += (c, d) =>
                {
                    List<System.Threading.ManualResetEvent> events = new List<System.Threading.ManualResetEvent>();

                    // Events are collected under the lock but waited on outside it, because
                    // FinishTranscode needs m_lock before it sets the event.
                    lock (m_lock)
                    {
                        m_exit = true;
                        foreach (ProcessState state in m_processes)
                        {
                            if (state.Event != null)
                            {
                                events.Add(state.Event);
                            }

                            if (state.TranscodeItem != null)
                            {
                                state.TranscodeItem.Cancel();
                            }
                        }
                    }

                    foreach (System.Threading.ManualResetEvent ev in events)
                    {
                        ev.WaitOne();
                    }
                };
            });

            // The transcoding service can arrive after clips were queued, so queued work is
            // started as soon as it is known.
            ServiceResolver.AddServiceNotifier<ITranscodingService>((ITranscodingService service) =>
            {
                lock (m_lock)
                {
                    m_transcoder = service;
                }

                CheckForTranscode();
            });

            {
                // Makes sure the import folder exists up front; failure is ignored because
                // Transcode tries again.
                string targetDir = System.IO.Path.Combine(Config.SessionHandler.GetSessionHandler().GetDirectory(), "Clips\\Import");
                try
                {
                    if (!System.IO.Directory.Exists(targetDir)) System.IO.Directory.CreateDirectory(targetDir);
                }
                catch { }
            }
        }

        /// <summary>
        /// Kept in step with whether any source is running or starting by CheckForTranscode, which
        /// raises IsTranscodingChanged on each change.
        /// </summary>
        public bool IsTranscoding { get; set; }

        public string FindTranscodedFile(string path)
        {
            // Returns the file an earlier transcode produced for path, or null when there is none,
            // when the source is still queued or running, or when any lookup step throws.
            if (string.IsNullOrEmpty(path)) return null;

            path = path.ToLower();

            string transcodedPath = null;
            lock (m_lock)
            {
                // A source that is still pending or running returns null, so a half-written output
                // is never handed out.
                if (m_processes.Any(x => x.Source.ToLower() == path) || m_items.ContainsKey(path)) return null;

                if (m_sessionTranscodes.ContainsKey(path))
                {
                    transcodedPath = m_sessionTranscodes[path];
                }
            }

            // A cached result is trusted only while the file still exists; otherwise the marker on
            // disk is checked again.
            if (!string.IsNullOrEmpty(transcodedPath) && System.IO.File.Exists(transcodedPath))
            {
                return transcodedPath;
            }

            try
            {
                transcodedPath = null;
                System.IO.FileStream fileStream = null;

                // On NTFS the marker is an alternate data stream of the source; elsewhere it is a
                // sidecar file with the same suffix. FinishTranscode writes the same two forms.
                if (Framework.UI.IoPathUtilities.DriveIsNTFS(path, true) && Framework.UI.AlternateStreams.FileStreamSearcher.GetStreams(path).Any(x => x.StartsWith(":WELLEDEX_Transcode")))
                {
                    fileStream = API.NativeMethods.CreateFileStream(path + ":WELLEDEX_Transcode", FileAccess.Read, FileMode.Open, FileShare.Read);
                }

                if (fileStream == null)
                {
                    if (System.IO.File.Exists(path + ".WELLEDEX_Transcode"))
                    {
                        fileStream = API.NativeMethods.CreateFileStream(path + ".WELLEDEX_Transcode", FileAccess.Read, FileMode.Open, FileShare.Read);
                    }
                }

                if (fileStream != null)
                {
                    using (StreamReader reader = new StreamReader(fileStream))
                    {
                        // The marker's first line is the transcoded path; it is cached only if
                        // that file exists.
                        transcodedPath = reader.ReadLine();
                        if (!string.IsNullOrEmpty(transcodedPath) && System.IO.File.Exists(transcodedPath))
                        {
                            m_sessionTranscodes[path] = transcodedPath;
                            return transcodedPath;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public void Add(ClipModel clip)
        {
            // Missing files are never queued.
            if (clip == null || string.IsNullOrEmpty(clip.Path) || !clip.FileExists) return;

            string path = clip.Path.ToLower();
            string ext = Framework.UI.ExtensionMethods.GetFileExtension(path);

            // A source already transcoded in an earlier run is reused by repointing the clip, with
            // no new work.
            string transcodedPath = FindTranscodedFile(path);
            if (!string.IsNullOrEmpty(transcodedPath))
            {
                clip.Path = transcodedPath;
                clip.ShouldTranscode = false;
                return;
            }
            else
            {
                using (var ri = new QuickTimeStubs.RecordingFileInfo(path))
                {
                    // Recordings that already carry a video index and a preview stream are used as
                    // they are.
                    if (ri.HasVideoIndexStream() && ri.HasPreviewStream())
                    {
                        clip.ShouldTranscode = false;
                        return;
                    }
                }
            }

            clip.IsTranscoding = true;
            lock (m_lock)
            {
                // Several clips can share one source; they join the same entry and get one
                // transcode, and the same clip object is not added twice.
                if (m_items.ContainsKey(path))
                {
                    var list = m_items[path];
                    if (!list.Contains(clip))
                    {
                        list.Add(clip);
                    }
                }
                else
                {
                    string[] dirs = null;
                    // Searching with the file name as pattern gives the path in its on-disk
                    // casing, since the key is lowercased; if that fails, clip.Path is used as is.
                    try { dirs = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(clip.Path), System.IO.Path.GetFileName(clip.Path)); }
                    catch { }

                    List<ClipModel> list = new List<ClipModel>();
                    list.Add(clip);
                    m_items[path] = list;

                    m_list.Add(path, dirs != null && dirs.Length > 0 ? dirs[0] : clip.Path);
                }
            }
            
            CheckForTranscode();
        }

        public void Remove(ClipModel clip)
        {
            if (clip == null || string.IsNullOrEmpty(clip.Path)) return;
            string path = clip.Path.ToLower();
            lock (m_lock)
            {
                // A clip not flagged as transcoding is not in any entry, so there is nothing to
                // detach.
                if (!clip.IsTranscoding) return;
                if (m_items.ContainsKey(path))
                {
                    var list = m_items[path];
                    if (list.Contains(clip)) list.Remove(clip);

                    // The transcode is dropped only when no clip still waits on the source.
                    if (list.Count < 1)
                    {
                        Cancel(path);
                        m_items.Remove(path);
                    }
                }
            }
        }
        
        /// <summary>
        /// Stops a running transcode whose source or destination matches, or else drops a queued
        /// source and clears its clips' flags.
        /// </summary>
        public void Cancel(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            path = path.ToLower();

            lock (m_lock)
            {
                foreach (var item in m_processes)
                {
                    // A running transcode is only signalled here; its entry in m_items and its
                    // clips are cleaned up later by FinishTranscode, which sees Canceled and skips
                    // the error notice.
                    if (item.Source == path || item.Destination == path)
                    {
                        if (item.TranscodeItem != null)
                        {
                            item.Canceled = true;
                            item.TranscodeItem.Cancel();
                            return;
                        }
                    }
                }

                if (m_items.ContainsKey(path))
                {
                    var list = m_items[path];
                    m_items.Remove(path);
                    m_list.Remove(path);

                    if (list != null)
                    {
                        foreach (var item in list) item.IsTranscoding = false;
                    }
                }
            }
        }

        /// <summary>
        /// Drops every pending source and marks its clips to be transcoded again later, then
        /// cancels running transcoders. Their FinishTranscode finds no entry in m_items, so it
        /// changes no clip.
        /// </summary>
        public void CancelAll()
        {
            lock (m_lock)
            {
                foreach (var clips in m_items)
                {
                    foreach (var item in clips.Value)
                    {
                        item.ShouldTranscode = true;
                        item.IsTranscoding = false;
                        item.TranscodeProgress = 0;
                    }
                }

                m_items.Clear();
                m_list.Clear();

                foreach (var item in m_processes)
                {
                    if (item.TranscodeItem != null) item.TranscodeItem.Cancel();
                }
            }
        }

        /// <summary>
        /// Swaps a path, through ref, for an earlier transcode result; skipped for clips that are
        /// still transcoding.
        /// </summary>
        public void ReplaceDuplicatePath(ClipModel clip, ref string path)
        {
            if (clip == null || clip.IsTranscoding || string.IsNullOrEmpty(path)) return;

            string transcodedPath = FindTranscodedFile(path);
            if (!string.IsNullOrEmpty(transcodedPath))
            {
                path = transcodedPath;
            }
        }

        /// <summary>
        /// Attaches a clip to a pending transcode of its source so that it gets the result; clips
        /// already flagged are left alone.
        /// </summary>
        public void UpdateTranscodingInfo(ClipModel clip)
        {
            if (clip == null || clip.IsTranscoding || string.IsNullOrEmpty(clip.Path)) return;

            string path = clip.Path.ToLower();
            lock (m_lock)
            {
                if (m_items.ContainsKey(path))
                {
                    m_items[path].Add(clip);
                    clip.IsTranscoding = true;
                }
            }
        }

        /// <summary>
        /// Starts at most one queued source per call, so each Add, finish, failure and service
        /// arrival pulls in the next one while slots are free.
        /// </summary>
        private void CheckForTranscode()
        {
            KeyValuePair<string, string>? trans = null;
            try
            {
                lock (m_lock)
                {
                    // m_starting counts sources taken from m_list whose task has not yet run.
                    // Without it, calls arriving before the task adds a process could start more
                    // than four.
                    if (m_transcoder == null || m_processes.Count + m_starting >= NUM_CONCURRENT_TRANSCODERS || m_list.Count < 1) return;

                    trans = m_list.First();
                    m_list.Remove(trans.Value.Key);
                    m_starting++;
                }

                if (trans != null) Transcode(trans.Value);
            }
            finally
            {
                lock (m_lock)
                {
                    // Example: one running process and no starting ones gives true. When the count
                    // drops to zero, m_completed is reset so the next batch's progress starts from
                    // zero.
                    bool transcoding = m_processes.Count + m_starting > 0;
                    if (transcoding != IsTranscoding)
                    {
                        if (!transcoding) m_completed.Clear();
                        IsTranscoding = transcoding;
                        // Raised while m_lock is held, so handlers run inside the lock.
                        if (IsTranscodingChanged != null) IsTranscodingChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns percent complete for one DDR. The total is finished duration plus the duration
        /// of each pending or running source with a clip on that DDR; done is finished duration
        /// plus each running source's duration times its progress. Example: 60 s finished, two 30 s
        /// sources pending, one of them at 50 % gives 75 of 120, or 62.5.
        /// </summary>
        internal double GetProgressByDDR(int ddrIndex, out bool transcoding)
        {
            lock (m_lock)
            {
                double completed = 0;
                if (m_completed.ContainsKey(ddrIndex)) completed = m_completed[ddrIndex];

                // Duration is taken from the first clip of each source, so a source shared by
                // several clips is counted once.
                ClipModel[] clips = m_items.Where(item => item.Value.Any(x => x.Preset.DDR.DDRIndex == ddrIndex)).Select(item => item.Value.FirstOrDefault()).ToArray();
                transcoding = clips.Length > 0;

                double total = completed + clips.Sum(x => x == null ? 0 : x.Duration);
                double count = completed + m_processes.Select(p => new { p, path = p.Source.ToLower() }).Where(c => m_items.ContainsKey(c.path) && m_items[c.path].Any(x => x.Preset.DDR.DDRIndex == ddrIndex)).Select(c => m_items[c.path].FirstOrDefault()).Sum(x => x == null ? 0 : x.Duration * (x.TranscodeProgress / 100.0));
                return total == 0 ? 0 : (count / total) * 100;
            }
        }
        
        /// <summary>
        /// Picks a free destination name, then queues a task that creates and begins the
        /// transcoder; the m_starting slot reserved by CheckForTranscode is released on every path.
        /// </summary>
        private void Transcode(KeyValuePair<string, string> path)
        {
            string dpath, dir = System.IO.Path.Combine(Config.SessionHandler.GetSessionHandler().GetDirectory(), "Clips\\Import");
            try
            {
                lock (m_lock)
                {
                    if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
                }
            }
            catch { }

            int idx = 0;
            // Finds an unused name: "clip.mov", then "clip (1) .mov", "clip (2) .mov" and so on.
            do { dpath = System.IO.Path.Combine(dir, System.IO.Path.GetFileNameWithoutExtension(path.Value) + (idx == 0 ? string.Empty : " (" + idx + ") ") + ".mov"); idx++; }
            while (System.IO.File.Exists(dpath));

            List<ClipModel> list = null;
            bool error = false, onlyPreview = false;
            lock (m_lock)
            {
                // After application exit no new transcode is started, and the reserved slot is
                // given back.
                if (m_exit) { m_starting--; return; }
                // The source was cancelled between being taken from m_list and now, so the slot is
                // given back.
                if (m_items.ContainsKey(path.Key)) list = m_items[path.Key];
                else m_starting--;
            }
            
            if (list != null)
            {
                bool force_copy = false;
                // Recordings without a video index stream are passed to the transcoder with
                // force_copy set.
                using (var fi = new QuickTimeStubs.RecordingFileInfo(path.Value))
                    force_copy = !fi.HasVideoIndexStream();

                Task t = new Task(() =>
                {
                    IImportableItem item = m_transcoder.CreateTranscoder(path.Value, dpath, force_copy);
                    // When the transcoder cannot be created or started, the clips are reset so
                    // they can be queued again, and the next source is tried.
                    if (item == null || !item.BeginTranscoding(force_copy))
                    {
                        error = true;
                        lock (m_lock)
                        {
                            m_items.Remove(path.Key);
                            m_starting--;
                        }

                        foreach (ClipModel clip in list)
                        {
                            clip.IsTranscoding = false;
                            clip.ShouldTranscode = true;
                        }

                        CheckForTranscode();
                        return;
                    }

                    // When the service reports the source itself as the target, only a preview is
                    // produced; FinishTranscode then keeps the clip path and deletes only the
                    // ".preview" file on error.
                    onlyPreview = string.Compare(path.Key, item.TargetLocation, true) == 0;

                    ProcessState process = new ProcessState() { Source = path.Key, Destination = dpath.ToLower(), TranscodeItem = item, Event = new System.Threading.ManualResetEvent(false) };
                    lock (m_lock)
                    {
                        m_processes.Add(process);
                        m_starting--;
                    }

                    item.ProgressChanged += (s, e) =>
                    {
                        List<ClipModel> l = null;
                        double progress = item.Progress;
                        // A negative progress value is read as failure.
                        if (progress < 0)
                        {
                            error = true;
                        }
                        else
                        {
                            foreach (ClipModel clip in list)
                            {
                                clip.TranscodeProgress = (int)progress;
                            }
                        }

                        if (error || progress >= 100)
                        {
                            // l is still null here, so FinishTranscode takes the clip list from
                            // m_items.
                            FinishTranscode(l, path, item, process, error, onlyPreview);
                        }
                    };
                });

                // Tasks in the queue run one after another: each finished task removes itself from
                // the head and starts the next.
                t.ContinueWith(x =>
                    {
                        lock (_probeAndTranscodeTaskQueue)
                        {
                            if (_probeAndTranscodeTaskQueue.Count >= 1) _probeAndTranscodeTaskQueue.Dequeue();
                            if (_probeAndTranscodeTaskQueue.Count >= 1) _probeAndTranscodeTaskQueue.Peek().Start();
                        }
                    });

                lock (_probeAndTranscodeTaskQueue)
                {
                    _probeAndTranscodeTaskQueue.Enqueue(t);
                    // Only an empty queue starts the new task at once; otherwise the continuation
                    // above starts it.
                    if (_probeAndTranscodeTaskQueue.Count == 1) _probeAndTranscodeTaskQueue.First().Start();
                }
            }
        }

        /// <summary>
        /// Ends one transcode: checks the output, updates the clips, records the result beside the
        /// source, cleans up after failure, and always frees the slot.
        /// </summary>
        private void FinishTranscode(List<ClipModel> list, KeyValuePair<string, string> pathkv, IImportableItem tritem, ProcessState process, bool error, bool onlyPreview)
        {
            try
            {
                string targetPath = tritem.TargetLocation;
                // A missing or zero-length output counts as failure even when progress reached
                // 100.
                error = error || !System.IO.File.Exists(targetPath) || new System.IO.FileInfo(targetPath).Length == 0;

                bool canceled = false;
                lock (m_lock)
                {
                    if (m_items.ContainsKey(pathkv.Key))
                    {
                        list = m_items[pathkv.Key];
                        m_items.Remove(pathkv.Key);
                    }

                    // The process leaves the list here, which frees its slot for the
                    // CheckForTranscode in the finally block.
                    canceled = process.Canceled;
                    m_processes.Remove(process);
                }

                if (list != null)
                {
                    foreach (ClipModel model in list)
                    {
                        model.SelectOnAdd = false;
                        if (!error && !onlyPreview) model.Path = targetPath;
                        model.IsTranscoding = false;
                        // After failure the clips are flagged so they can be queued again.
                        model.ShouldTranscode = error;
                        model.TranscodeProgress = 0;
                    }

                    if (!error && list.Count > 0)
                    {
                        lock (m_lock)
                        {
                            // Each DDR among the finished clips gets the first clip's duration
                            // added once. Example: three clips of 40 s, two on DDR 0 and one on
                            // DDR 1, give 40 s to each DDR.
                            foreach (var item in list.GroupBy(x => x.Preset.DDR))
                            {
                                if (m_completed.ContainsKey(item.Key.DDRIndex))
                                    m_completed[item.Key.DDRIndex] += list.First().Duration;
                                else
                                    m_completed.Add(item.Key.DDRIndex, list.First().Duration);
                            }
                        }
                    }
                }

                if (!onlyPreview && !error)
                {
                    try
                    {
                        lock (m_lock) { m_sessionTranscodes[pathkv.Key] = targetPath; }

                        // Writes the marker that FindTranscodedFile reads, using the on-disk-cased
                        // source path; a failure here only loses reuse in later runs.
                        using (FileStream fileStream = API.NativeMethods.CreateFileStream(pathkv.Value + (Framework.UI.IoPathUtilities.DriveIsNTFS(pathkv.Value, true) ? ":" : ".") + "WELLEDEX_Transcode", FileAccess.Write, FileMode.Create, FileShare.Read))
                        {
                            if (fileStream != null)
                            {
                                using (StreamWriter writer = new StreamWriter(fileStream))
                                {
                                    writer.WriteLine(targetPath);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Copies the source's thumbnail, kept as a stream or a sidecar in the same
                        // two forms, to the new file.
                        using (FileStream fileStream = API.NativeMethods.CreateFileStream(pathkv.Key + (Framework.UI.IoPathUtilities.DriveIsNTFS(pathkv.Key, true) ? ":WELLEDEX_Thumbnail" : ".Thumbnail"), FileAccess.Read, FileMode.Open, FileShare.Read))
                        {
                            if (fileStream != null)
                            {
                                using (FileStream outputFile = API.NativeMethods.CreateFileStream(targetPath + (Framework.UI.IoPathUtilities.DriveIsNTFS(targetPath, true) ? ":WELLEDEX_Thumbnail" : ".Thumbnail"), FileAccess.Write, FileMode.Create, FileShare.Read))
                                {
                                    if (outputFile != null)
                                    {
                                        byte[] data = new byte[fileStream.Length];
                                        fileStream.Read(data, 0, data.Length);
                                        outputFile.Write(data, 0, data.Length);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (error)
                {
                    // Cancelled transcodes are cleaned up without telling the user.
                    if (!canceled)
                    {
                        Config.NotificationSystem.Instance.AddMessage(string.Format(Framework.UI.Localization.Strings.TranscodeError, pathkv.Value), Config.PriorityLevel.Error);
                    }
                    int idx = 0;
                    // Deletion is tried up to four times, 500 ms apart, in case the output is
                    // still held open.
                    do
                    {
                        try
                        {
                            if (!onlyPreview && System.IO.File.Exists(targetPath))
                            {
                                System.IO.File.Delete(targetPath);
                            }

                            if (System.IO.File.Exists(targetPath + ".preview"))
                            {
                                System.IO.File.Delete(targetPath + ".preview");
                            }

                            break;
                        }
                        catch
                        {
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                    while (idx++ < 3);
                }
            }
            finally
            {
                // Setting the event lets the exit handler's wait return once this transcode is
                // fully finished.
                if (process != null && process.Event != null) process.Event.Set();
                CheckForTranscode();
            }
        }

        /// <summary>
        /// One running transcode; Source and Destination are lowercased so Cancel can match either.
        /// </summary>
        private class ProcessState
        {
            public string Source;
            public string Destination;
            public bool Canceled;

            public IImportableItem TranscodeItem;
            public System.Threading.ManualResetEvent Event;
        }

        /// <summary>
        /// Holds the transcoder start tasks so that only one runs at a time.
        /// </summary>
        private Queue<Task> _probeAndTranscodeTaskQueue = new Queue<Task>();
        private object _probeAndTranscodeLock = new object();
    }
}
