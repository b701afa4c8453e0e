/*
 * Int32-backed processing states. Error and Cancelled share the values of Failed and Canceled, so
 * they compare equal to them.
 */
using System;
using System.Timers;


namespace Framework.Publishing
{
    public enum ProcessingState
        : Int32
    {
        /// <summary>
        /// Values are numbered from zero in declaration order: Authenticating is 0, Failed is 7,
        /// Canceled is 8 and Previewing is 12.
        /// </summary>
        Authenticating,
        Waiting,
        Configured,
        Processing,
        ProcessingComplete,
        Uploading,
        Complete,
        Failed,
        Canceled,
        Pending,
        Parsed,
        AwaitingConversion,
        Previewing,
        // The publishing window's names for Failed and Canceled.
        Error = Failed,
        Cancelled = Canceled
    }
}
