/*
 * Lets a ReaderWriterLockSlim be held for the span of a using block. Read and Write return a token
 * whose constructor enters the read or write lock and whose Dispose exits it.
 */
using System;
using System.Threading;
namespace Components.UI.Controls.Utilities
{
    public static class ReaderWriterLockSlimExtensions
    {
        private sealed class ReadLockToken : IDisposable
        {
            private ReaderWriterLockSlim _sync;
            public ReadLockToken(ReaderWriterLockSlim sync)
            {
                _sync = sync;
                sync.EnterReadLock();
            }
            public void Dispose()
            {
                // Clearing _sync after the exit makes a second Dispose do nothing instead of
                // exiting the lock twice.
                if (_sync != null)
                {
                    _sync.ExitReadLock();
                    _sync = null;
                }
            }
        }
        private sealed class WriteLockToken : IDisposable
        {
            private ReaderWriterLockSlim _sync;
            public WriteLockToken(ReaderWriterLockSlim sync)
            {
                _sync = sync;
                sync.EnterWriteLock();
            }
            public void Dispose()
            {
                if (_sync != null)
                {
                    _sync.ExitWriteLock();
                    _sync = null;
                }
            }
        }
        /// <summary>
        /// The lock is already entered when this returns. Dispose must run on the thread that
        /// entered it, because ReaderWriterLockSlim ties each hold to a thread.
        /// </summary>
        public static IDisposable Read(this ReaderWriterLockSlim obj)
        {
            return new ReadLockToken(obj);
        }
        public static IDisposable Write(this ReaderWriterLockSlim obj)
        {
            return new WriteLockToken(obj);
        }
    }

}
