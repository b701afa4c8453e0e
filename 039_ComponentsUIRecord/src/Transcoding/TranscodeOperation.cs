/*
 * Tracks one transcoding run for a preset. Start builds the operation and begins it, which marks
 * it active and processing only when the preset names a recording, a file name and an export
 * location, and that location exists or can be created. The work then runs on a thread-pool task
 * that receives the full output path. The State and Progress setters raise their own events only
 * when the stored value changes, and Cancel acts only on an active operation, ending in the
 * Canceled state.
 */
using Framework.Debug;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Framework.Services;
using Components.UI.Controls;

namespace Components.UI.Record.Transcoding
{
    public sealed class TranscodeOperation : DynamicBindableObject
    {
        bool mIsCanceling;
        double mProgress;
        TranscodingState mState;
        Mutex mCancelMutex;
        PresetConfiguration mConfiguration;

        public event EventHandler OnProgressChanged;
        public event EventHandler OnStateChanged;

        public Boolean IsActive
        {
            get { return GetPropertyValue<Boolean>(); }
            private set { SetPropertyValue(value); }
        }

        public TranscodingState State
        {
            get { return GetPropertyValue<TranscodingState>(); }
            private set
            {
                // The previous state is kept in mState so the event fires only on a real change:
                // Waiting to Processing raises OnStateChanged, and Processing to Processing does
                // not.
                mState = this.State;
                SetPropertyValue(value);
                if (mState != this.State && OnStateChanged != null)
                    OnStateChanged(this, EventArgs.Empty);
            }
        }

        public double Progress
        {
            get { return GetPropertyValue<double>(); }
            private set
            {
                // Same rule as State: the event fires only when the new value differs, so setting
                // 0.0 twice raises it once at most.
                mProgress = this.Progress;
                SetPropertyValue(value);
                if (mProgress != this.Progress && OnProgressChanged != null)
                    OnProgressChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Private, so instances come only from Start. The initial assignments go through the
        /// setters, but no handler can be attached yet, so they raise no events.
        /// </summary>
        private TranscodeOperation(PresetConfiguration configuration)
        {
            IsActive = false;
            State = TranscodingState.Waiting;
            Progress = 0.0;
            mCancelMutex = new Mutex();
            mConfiguration = configuration;
        }
        public void Cancel()
        {
            // An inactive operation is left alone, so one that failed the checks in BeginOperation
            // keeps its Waiting state.
            if (IsActive == true)
            {
                mIsCanceling = true;
                mCancelMutex.WaitOne();
                mCancelMutex.Close();
                mCancelMutex.Dispose();
                IsActive = false;
                State = TranscodingState.Canceled;
            }
        }
        public Task CancelAsync()
        {
            // Runs Cancel on a thread-pool thread, so callers can await it instead of blocking on
            // the mutex wait.
            return Task.Run(() => { this.Cancel(); });
        }
        private void BeginOperation()
        {
            // If any check fails, the operation stays inactive, in Waiting, with zero progress.
            if (mConfiguration != null && !string.IsNullOrEmpty(mConfiguration.FileRecording) && !string.IsNullOrEmpty(mConfiguration.FileName) && !string.IsNullOrEmpty(mConfiguration.ExportLocation) && this.CheckOrCreateDirectory(mConfiguration.ExportLocation))
            {
                IsActive = true;
                // For example, ExportLocation C:\Exports and FileName clip.mp4 give
                // C:\Exports\clip.mp4; a relative location is resolved against the current
                // directory.
                string transcodeLocation = Path.GetFullPath(Path.Combine(mConfiguration.ExportLocation, mConfiguration.FileName));
                Progress = 0.0;
                State = TranscodingState.Processing;
                Task.Run(() => { this.StartOperation(transcodeLocation); }).ConfigureAwait(false);
            }
        }

        private void StartOperation(String transcodeLocation)
        {
            mIsCanceling = false;
            var isCanceling = mIsCanceling;
            mCancelMutex.ReleaseMutex();
        }

        private bool CheckOrCreateDirectory(string directoryLocation)
        {
            // Any exception from checking or creating the directory gives false instead of
            // propagating. The check reads mConfiguration.ExportLocation, the same value
            // BeginOperation passes in.
            bool value = false;
            try
            {
                if (!Directory.Exists(mConfiguration.ExportLocation))
                {
                    Directory.CreateDirectory(mConfiguration.ExportLocation); 
                }
                value = true;
            }
            catch
            { }
            return value;
        }

        /// <summary>
        /// The operation is returned even when it did not start; callers can tell from IsActive or
        /// State.
        /// </summary>
        public static TranscodeOperation Start(PresetConfiguration configuration)
        {
            var operation = new TranscodeOperation(configuration);
            operation.BeginOperation();
            return operation;
        }
    }
}
