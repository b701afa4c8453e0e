/*
 * Inspects a source media file with a reader type loaded at run time from a library next to the
 * executing assembly, then copies the reader's properties into an import item configuration.
 * CreateTranscoder does this synchronously and returns null when the reader cannot be loaded. The
 * private CreateItem runs the same probe on a long-running task and always returns an item.
 * Initialize creates one instance and registers it with the service resolver. StartTranscoding
 * reports false, and CancelTranscoding throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using System.Threading.Tasks;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Interfaces.Events;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces;

namespace Modules.UI.Importing
{
    /// <summary>
    /// This is a Default Implemntation of the ITranscodingService. 
    /// It loads the media file reader library that is part of this distribution to inspect the source media
    /// 
    /// Not intended for end-user extension - the Service is registered as the ITranscodingService by calling <see cref="Initialize"/>
    /// </summary>
    public sealed class TranscoderService : ITranscodingService
    {
        /// <summary>
        /// Both probes join this name to the executing assembly's directory, so the library must
        /// sit beside that assembly.
        /// </summary>
        public const string FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";

        /// <summary>
        /// Holds the dispatcher of the thread that last called CreateItem; each call overwrites it.
        /// </summary>
        static Dispatcher gDispatcher;
        /// <summary>
        /// Set by Initialize; once it is non-null, later Initialize calls return at once.
        /// </summary>
        static TranscoderService gInstance;

        private TranscoderService()
        {
        }

        #region ITranscodingService members

        /// <summary>
        /// Produces no item: result is always null and the return value is always false.
        /// </summary>
        public bool StartTranscoding(string source, string destination, out IImportableItem result)
        {
            result = null;

            return false;
        }

        [Obsolete("Not Implemented, Pleas use the 'CreateTranscoder' method instead")]
        public void CancelTranscoding()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies the reader's media properties into a new configuration, and both duration fields
        /// get the full duration. Returns null when the library or type cannot be found.
        /// </summary>
        public IImportableItem CreateTranscoder(string source, string destination, bool force_copy)
        {
            #region Block of Separate-App Code to perform transcoding
            string sourceIn = source;
            string targetIn = destination;

            Processing.FileReader.Main.CLR.Base.BaseMediaInfoReader mediaInfo = null;
            Type reader_type = null;

            try
            {
                string dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName;

                // With throwOnError false and ignoreCase true, a missing type gives null; a
                // missing or unloadable file throws and is caught below, which also leaves
                // reader_type null.
                reader_type = Assembly.LoadFrom(dllPath).GetType("Processing.FileReader.Main.CLR.MediaInfoReader", false, true);
            }
            catch { reader_type = null; }

            // The constructor call below is outside the try, so an exception that the reader's
            // constructor raises for this source reaches the caller.
            if (reader_type != null)
            {
                //
                // if can create instance of MediaInfo the media can be inspected
                //

                mediaInfo = (Processing.FileReader.Main.CLR.Base.BaseMediaInfoReader)Activator.CreateInstance(reader_type, sourceIn);
            }

            if (mediaInfo != null)
            {
                ImportItemConfiguration item = new ImportItemConfiguration
                {
                    FileLocation = source,
                    TargetLocation = destination,
                };

                item.IsClip = mediaInfo.IsClip;
                item.IsProRes = mediaInfo.IsProRes;
                item.HasAlpha = mediaInfo.HasAlpha;
                item.IsAudio = mediaInfo.IsAudio;
                item.IsMov = mediaInfo.IsMov;
                item.IsSHQ = mediaInfo.IsSHQ;
                item.Framerate = mediaInfo.Framerate;
                item.FullDuration = mediaInfo.Duration;
                item.FrameWidth = mediaInfo.Width;
                item.FrameHeight = mediaInfo.Height;

                item.ClipDuration = mediaInfo.Duration;

                // Unless a copy is forced, a MOV source flagged SHQ keeps its own path as target.
                // For example, source a.mov, destination b.mov and force_copy false give
                // TargetLocation a.mov.
                if(!force_copy && item.IsMov && item.IsSHQ )
                    item.TargetLocation = sourceIn;

                return item;
            }
            else
                return null;

            #endregion
        }

        #endregion

        /// <summary>
        /// Runs the same probe as CreateTranscoder, but on a LongRunning task with the new
        /// configuration as task state, and it uses the reader's two-argument constructor. If
        /// probing fails, the item still comes back with only its locations set.
        /// </summary>
        private Task<IImportableItem> CreateItem(string source, string desitination)
        {
            // Captured on the calling thread before the task starts, because inside the task
            // CurrentDispatcher would belong to the worker thread.
            gDispatcher = Dispatcher.CurrentDispatcher;
            Object itemConfig = new ImportItemConfiguration { FileLocation = source, TargetLocation = desitination };

            return Task<IImportableItem>.Factory.StartNew((Object ImportableItem) =>
            {
                ImportItemConfiguration item = ImportableItem as ImportItemConfiguration;

                if (item != null && !String.IsNullOrEmpty(item.FileLocation))
                {
                    #region Block of Separate-App Code to perform transcoding
                    string sourceIn = item.FileLocation;

                    Processing.FileReader.Main.CLR.Base.BaseMediaInfoReader mediaInfo = null;
                    Type reader_type = null;

                    try
                    {
                        string dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName;

                        reader_type = Assembly.LoadFrom(dllPath).GetType("Processing.FileReader.Main.CLR.MediaInfoReader", false, true);
                    }
                    catch { reader_type = null; }

                    if (reader_type != null)
                    {
                        //
                        // if can create instance of MediaInfo the media can be inspected
                        //

                        mediaInfo = (Processing.FileReader.Main.CLR.Base.BaseMediaInfoReader)Activator.CreateInstance(reader_type, item.FileLocation, true);
                    }

                    if (mediaInfo != null)
                    {
                        double inpoint = item.Inpoint;
                        double outpoint = item.Outpoint;

                        item.IsClip = mediaInfo.IsClip;
                        item.IsProRes = mediaInfo.IsProRes;
                        item.HasAlpha = mediaInfo.HasAlpha;
                        item.IsAudio = mediaInfo.IsAudio;
                        item.IsMov = mediaInfo.IsMov;
                        item.IsSHQ = mediaInfo.IsSHQ;
                        item.Framerate = mediaInfo.Framerate;
                        item.FullDuration = mediaInfo.Duration;
                        item.FrameWidth = mediaInfo.Width;
                        item.FrameHeight = mediaInfo.Height;

                        // For a clip with inpoint 2 and outpoint 7, the duration is 5. An outpoint
                        // of 0, an outpoint below the inpoint, or a non-clip source falls back to
                        // the full duration.
                        item.ClipDuration = (mediaInfo.IsClip && outpoint >= inpoint && outpoint > 0) ? (outpoint - inpoint) : mediaInfo.Duration;

                        // There is no force-copy option here, so every MOV SHQ source keeps its
                        // own path as target.
                        if(item.IsMov && item.IsSHQ )
                            item.TargetLocation = source;
                    }
                    #endregion
                }

                return item;
            }, itemConfig, TaskCreationOptions.LongRunning);
        }


        /// <summary>
        /// Repeated calls keep the first instance and register nothing more.
        /// </summary>
        public static void Initialize()
        {
            if (gInstance != null)
            {
                return;
            }

            gInstance = new TranscoderService();
            ServiceResolver.Register<ITranscodingService>(gInstance);
        }

        static object SyncContext = false;
    }
}
