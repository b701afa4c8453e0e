using System;
using System.Windows.Threading;

namespace Framework.UI
{
    /// <summary>
    /// Defers an action taking arguments: each Defer restarts the delay and replaces the
    /// arguments, so only the last call runs, once, on the dispatcher of the thread that made it.
    /// </summary>
    public class DeferAction<T> : IDisposable
    {
        private bool _deferring;
        private readonly Action<T> _action;
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private readonly System.Threading.Timer _timer;
        private T _arg;

        public DeferAction(Action<T> action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            _action = action;
            _timer = new System.Threading.Timer(a => _dispatcher.BeginInvoke((Action)(() => { _deferring = false; _action(_arg); })));
        }

        public void Defer(TimeSpan delay, T arg)
        {
            _arg = arg;
            _deferring = true;
            _timer.Change(delay, TimeSpan.FromMilliseconds(-1));
        }

        /// <summary>
        /// True from a Defer until its action has run.
        /// </summary>
        public bool IsCurrentlyDeferring()
        {
            return _deferring;
        }

        /// <summary>
        /// Drops a pending action and stops the timer.
        /// </summary>
        public void Dispose()
        {
            _deferring = false;
            _timer.Dispose();
        }
    }

    public class DeferAction<T1, T2> : IDisposable
    {
        private readonly DeferAction<Tuple<T1, T2>> _deferred;

        public DeferAction(Action<T1, T2> action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            _deferred = new DeferAction<Tuple<T1, T2>>(args => action(args.Item1, args.Item2));
        }

        public void Defer(TimeSpan delay, T1 arg1, T2 arg2)
        {
            _deferred.Defer(delay, Tuple.Create(arg1, arg2));
        }

        /// <summary>
        /// Drops a pending action and stops the timer.
        /// </summary>
        public void Dispose()
        {
            _deferred.Dispose();
        }
    }

    public class DeferAction<T1, T2, T3>
    {
        private readonly DeferAction<Tuple<T1, T2, T3>> _deferred;

        public DeferAction(Action<T1, T2, T3> action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            _deferred = new DeferAction<Tuple<T1, T2, T3>>(args => action(args.Item1, args.Item2, args.Item3));
        }

        public void Defer(TimeSpan delay, T1 arg1, T2 arg2, T3 arg3)
        {
            _deferred.Defer(delay, Tuple.Create(arg1, arg2, arg3));
        }
    }
}

namespace Framework.UI
{
    /// <summary>
    /// Runs an action once, after a delay, on the dispatcher of the calling thread.
    /// </summary>
    public static class DeferOneTimeActionDelay
    {
        // Holds each pending action, so that its timer is not collected before it fires.
        private static readonly System.Collections.Generic.HashSet<IDisposable> _pending = new System.Collections.Generic.HashSet<IDisposable>();

        public static void DoDelayAction<T>(Action<T> action, T arg, TimeSpan delay)
        {
            DeferAction<T> deferAction = null;
            deferAction = new DeferAction<T>(a =>
            {
                lock (_pending) _pending.Remove(deferAction);
                deferAction.Dispose();
                action(a);
            });
            lock (_pending) _pending.Add(deferAction);
            deferAction.Defer(delay, arg);
        }
    }
}
