/*
 * Keeps a process-wide stack of EventHandler callbacks and runs all of them when the current
 * AppDomain unloads or the process exits. The static field initializer creates the single
 * instance, and its constructor subscribes one method to both events. AddHandler pushes callbacks,
 * and SingletonDomainUnload enumerates the stack, so handlers run newest first. Both paths take
 * the same static lock, so registering a handler and running the handlers never interleave.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace Uninitialization
{
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// This lock is shared by AddHandler and SingletonDomainUnload, so pushing onto the stack
        /// and enumerating it are serialised.
        /// </summary>
        private static object @lock = new object();
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // Monitor.Enter takes lockTaken by reference, so the finally releases the lock
                // only when it was actually acquired, even if an exception arrives during the
                // call.
                Monitor.Enter(@lock, ref lockTaken);
                // The delegate is prepared now, at registration, so it can be called inside the
                // constrained region during unload without being compiled then.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload += handler;
            // The same handler is attached to both events, so if both fire, every registered
            // callback runs once for each event.
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                
                IEnumerator enumerator = base.GetEnumerator();
                try
                {
                    // Stack enumeration runs from the top down, so the handler added last runs
                    // first. A handler that throws stops the rest, but both finally blocks still
                    // dispose the enumerator and release the lock.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler) (enumerator.Current))(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
