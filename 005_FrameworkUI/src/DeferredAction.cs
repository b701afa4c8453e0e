using System;

namespace Framework.UI
{
    /// <summary>
    /// Defer execution of an action.
    /// Timers and their delegates belong to the thread they were created on,
    /// and delegates of a timer created on a thread with a dispatcher will get
    /// sent to that thread to execute. This class handles this by creating the
    /// timer on the calling thread, then having the timer events delegate back
    /// to the calling thread to execute the deferred action.
    /// This class is useful for Preview Playback, where the requests are
    /// created on the main GUI thread, but preview playback is currently
    /// executed on a separate engine thread.
    /// </summary>
    public class DeferredAction : IDisposable
    {
        /// <summary>
        /// Factory.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        /// <returns>Deferred action instance.</returns>
        public static DeferredAction Create( Action action )
        {
            // A null action would only fail later on the dispatcher thread, so it is rejected
            // here.
            if( action == null )
                throw new ArgumentNullException("action");

            return new DeferredAction(action, null);
        }

        /// <summary>
        /// As Create(action), but the action runs on the given dispatcher; null means the
        /// application's.
        /// </summary>
        public static DeferredAction Create( Action action, System.Windows.Threading.Dispatcher dispatcher )
        {
            if( action == null )
                throw new ArgumentNullException("action");

            return new DeferredAction(action, dispatcher);
        }

        private DeferredAction( Action action, System.Windows.Threading.Dispatcher dispatcher )
        {
            m_Pending = false;
            m_Cancelled = false;
            // The timer is created with no due time, so nothing runs until Defer is called.
            m_Timer = new System.Threading.Timer( ( a ) => { 
                // System.Threading.Timer would make control call the delegate on a different thread than the original
                if (dispatcher == null && System.Windows.Application.Current == null)  // When running in unit tests, this will be null.
                    return;

                // Invoke blocks the timer thread until the action has run on the dispatcher
                // thread.
                (dispatcher ?? System.Windows.Application.Current.Dispatcher).Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    // Pending clears before the cancel check, so a cancelled run leaves both flags
                    // false.
                    m_Pending = false; 
                    if (m_Cancelled)
                    {
                        // The cancel flag is consumed by the first callback that sees it, so the
                        // next Defer runs normally.
                        m_Cancelled = false;
                        return;
                    }
                    action();
                } );
            });
        }

        /// <summary>
        /// Indicates whether an action is currently pending.
        /// </summary>
        /// <returns>True if an action has been requested and is awaiting execution; false otherwise</returns>
        public bool Pending
        {
            get { return m_Pending; }
        }

        /// <summary>
        /// Defer the action by the specified delay.
        /// </summary>
        /// <param name="delay">The delay before the action should be executed.</param>
        public void Defer( TimeSpan delay )
        {
            // An interval of -1 indicates it will only run once
            m_Pending = (delay != TimeSpan.FromMilliseconds(-1));  
            // A new Defer overrides an earlier Cancel that has not yet reached the dispatcher.
            m_Cancelled = false;
            // Passing the same due time again restarts the countdown, so repeated calls push the
            // action later and it runs once.
            m_Timer.Change( delay, TimeSpan.FromMilliseconds(-1) );
        }

        /// <summary>
        /// Cancels the pending deferred action request.
        /// </summary>
        public void Cancel()
        {
            // Nothing is pending, so leave the cancel flag alone and do not disturb the timer.
            if( !m_Pending )
                return;

            m_Pending = false;
            m_Cancelled = true;
            // Due time -1 stops the timer; a callback already queued is caught by m_Cancelled.
            m_Timer.Change( TimeSpan.FromMilliseconds( -1 ), TimeSpan.FromMilliseconds( -1 ) );
        }

        /// <summary>
        /// Dispose member.
        /// </summary>
        public void Dispose()
        {
            // Safe to call twice; after disposal Defer and Cancel would dereference a null timer.
            if (m_Timer != null)
            {
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        #region Data Members
        private System.Threading.Timer m_Timer;
        private bool m_Pending;
        private bool m_Cancelled;
        #endregion
    }
}
