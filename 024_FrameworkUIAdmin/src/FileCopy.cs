using System;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Event types of a file copy (Robocopy raises them).
    /// </summary>
    public static class FileCopy
    {
        public delegate void FileCopyCompletedEventHandler(object sender, FileCopyCompletedEventArgs e);

        /// <summary>Copy progress, in percent.</summary>
        public class CopyProgressEventArgs : EventArgs
        {
            public readonly decimal percentage;

            public CopyProgressEventArgs(decimal percentage)
            {
                this.percentage = percentage;
            }
        }

        public class FileCopyCompletedEventArgs : EventArgs
        {
            public bool Successful { get; private set; }

            public FileCopyCompletedEventArgs(bool successful)
            {
                Successful = successful;
            }
        }
    }
}
