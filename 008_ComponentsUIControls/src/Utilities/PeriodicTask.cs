/*
 * Runs delegates on a timer in two ways. The Run overloads are async loops that await Task.Delay
 * for the period and then call the action inline, so calls come one at a time and the gap between
 * starts is the period plus the action's own run time. The first call comes only after one full
 * period. A cancel during the delay makes Task.Delay throw, so the returned task ends Canceled
 * rather than completing. An exception from the action faults the task and stops the loop. The
 * RunSuccessive overloads instead chain a fixed list of actions as task continuations, with a
 * blocking pause between neighbours.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Components.UI.Controls.Utilities
{
    /// <summary>
    /// Problem with PeriodicTaskFactory, is if the task doesn't complete before it is time to start the next task,
    /// it won't know to start the next task late. 
    /// </summary>
    public static class PeriodicTask
    {
        /// <summary>
        /// Loops until the token is cancelled; with no cancel and no throwing action, the returned
        /// task never completes. A negative period other than Timeout.InfiniteTimeSpan makes
        /// Task.Delay throw on the first pass.
        /// </summary>
        public static async Task Run(Action action, TimeSpan 
period, CancellationToken cancellationToken)
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                // Covers a cancel that lands after the delay has finished but before the call, so
                // no call is made once cancellation is seen.
                if(!cancellationToken.IsCancellationRequested)
                    action();
            }
        }

        /// <summary>
        /// Same loop bounded by a count: maxIterations of zero or less makes no calls and returns
        /// an already completed task. With maxIterations 3 and a one-second period, calls come at
        /// about 1 s, 2 s and 3 s, plus the time each call takes.
        /// </summary>
        public static async Task Run(Action action, TimeSpan 
period, int maxIterations, CancellationToken cancellationToken)
        {
            int iter = 0;
            while((maxIterations > 0) && (iter < maxIterations) && ! cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action();

                // Counts the pass even when the call was skipped for cancellation; the loop test
                // then stops on the token anyway.
                iter++;
            }
        }
        /// <summary>
        /// Same as the unbounded loop, passing the one stored argument t to every call.
        /// </summary>
        public static async Task Run<T>(Action<T> action, T t, TimeSpan period, CancellationToken cancellationToken)
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action(t);
            }
        }

        /// <summary>
        /// Bounded form of the one-argument loop; the same t is reused on every call.
        /// </summary>
        public static async Task Run<T>(Action<T> action, T t, TimeSpan 
period, int maxIterations, CancellationToken cancellationToken)
        {
            int iter = 0;
            while((maxIterations > 0) && (iter < maxIterations) && ! cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action(t);

                iter++;
            }
        }
        /// <summary>
        /// Two-argument unbounded loop; t and u are fixed for every call.
        /// </summary>
        public static async Task Run<T, U>(Action<T,U> action, T t, U u, TimeSpan period, CancellationToken cancellationToken)
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action(t,u);
            }
        }

        /// <summary>
        /// Two-argument bounded loop with the same count rules as the argument-free version.
        /// </summary>
        public static async Task Run<T, U>(Action<T,U> action, T t, U u, TimeSpan 
period, int maxIterations, CancellationToken cancellationToken)
        {
            int iter = 0;
            while((maxIterations > 0) && (iter < maxIterations) && ! cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action(t,u);

                iter++;
            }
        }
        /// <summary>
        /// Three-argument unbounded loop; t, u and v are fixed for every call.
        /// </summary>
        public static async Task Run<T, U, V>(Action<T,U,V> action, T t, U u, V v, TimeSpan period, CancellationToken cancellationToken)
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action(t,u,v);
            }
        }

        /// <summary>
        /// Three-argument bounded loop with the same count rules as the argument-free version.
        /// </summary>
        public static async Task Run<T, U, V>(Action<T,U,V> action, T t, U u, V v, TimeSpan 
period, int maxIterations, CancellationToken cancellationToken)
        {
            int iter = 0;
            while((maxIterations > 0) && (iter < maxIterations) && ! cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(period, cancellationToken);

                if(!cancellationToken.IsCancellationRequested)
                    action(t,u,v);

                iter++;
            }
        }
        /// <summary>
        /// Runs without any token, so only an exception from the action ends it.
        /// </summary>
        public static Task Run(Action action, TimeSpan 
period)
        {
            return Run(action, period, CancellationToken.None);
        }

        /// <summary>
        /// Runs actions[0] at once on the thread pool, then each later action as a continuation of
        /// the previous step, pausing for period before it. With three actions and a two-second
        /// period, action 1 starts about two seconds after action 0 finishes, and action 2 about
        /// two seconds after action 1. Continuations run whether the previous step completed,
        /// faulted or was cancelled, so one throwing action does not stop the chain. An empty array
        /// leaves task null, and null is returned.
        /// </summary>
        public static Task RunSuccessive(TimeSpan 
period, CancellationToken cancellationToken, params Action[] actions)
        {
            Task task = null;
            for(int i = 0; i < actions.Count(); i++)
            {
                if(i == 0)
                {
                    // A token already cancelled here means the first task is cancelled and
                    // actions[0] never runs.
                    task = Task.Factory.StartNew(() =>
                        {
                            actions[0]();
                        }, cancellationToken);
                }
                else
                {
                    // Copies the loop variable: a for loop shares one i across iterations, so a
                    // closure capturing i would see its final value by the time it runs.
                    int index = i;
                    // Passing the token also cancels this continuation outright if the token is
                    // set before it starts.
                    task = task.ContinueWith((ant) =>
                        {
                            // Cancel if the overall abort is flagged.
                            if(cancellationToken.IsCancellationRequested)
                                return;

                            // Return if the delegate is null.
                            if(actions[index] == null)
                                return;

                            // Reached only for non-null entries, so a null entry skips its pause
                            // as well as its call. Waiting on the token's handle blocks a pool
                            // thread but lets a cancel end the wait early instead of sleeping the
                            // whole period; a zero or negative period skips the pause.
                            if(period.TotalMilliseconds > 0)
                                cancellationToken.WaitHandle.WaitOne(period);

                            actions[index]();

                        }, cancellationToken);
                }
            }
            // The last continuation in the chain, so waiting on it waits for every step.
            return task;
        }

        /// <summary>
        /// Pairs actions[i] with Ts[i] by position; returns null without running anything when the
        /// two arrays differ in length.
        /// </summary>
        public static Task RunSuccessive<T>(TimeSpan period, CancellationToken cancellationToken, Action<T>[] actions, T[] Ts)
        {
            if(actions.Count() != Ts.Count())
                return null;

            Task task = null;
            for(int i = 0; i < actions.Count(); i++)
            {
                if(i == 0)
                {
                    task = Task.Factory.StartNew(() =>
                        {
                            actions[0](Ts[0]);
                        }, cancellationToken);
                }
                else
                {
                    int index = i;
                    // Same chaining as the argument-free version; index is copied for the same
                    // closure reason.
                    task = task.ContinueWith((ant) =>
                        {
                            // Cancel if the overall abort is flagged.
                            if(cancellationToken.IsCancellationRequested)
                                return;

                            // Return if the delegate is null.
                            if(actions[index] == null)
                                return;

                            if(period.TotalMilliseconds > 0)
                                cancellationToken.WaitHandle.WaitOne(period);

                            actions[index](Ts[index]);

                        }, cancellationToken);
                }
            }
            return task;
        }

        /// <summary>
        /// Pairs actions[i] with Ts[i] and Us[i]; returns null when actions and Ts differ in
        /// length.
        /// </summary>
        public static Task RunSuccessive<T, U>(TimeSpan period, CancellationToken cancellationToken, Action<T,U>[] actions, T[] Ts, U[] Us)
        {
            if(actions.Count() != Ts.Count())
                return null;

            Task task = null;
            for(int i = 0; i < actions.Count(); i++)
            {
                if(i == 0)
                {
                    task = Task.Factory.StartNew(() =>
                        {
                            actions[0](Ts[0], Us[0]);
                        }, cancellationToken);
                }
                else
                {
                    int index = i;
                    task = task.ContinueWith((ant) =>
                        {
                            // Cancel if the overall abort is flagged.
                            if(cancellationToken.IsCancellationRequested)
                                return;

                            // Return if the delegate is null.
                            if(actions[index] == null)
                                return;

                            if(period.TotalMilliseconds > 0)
                                cancellationToken.WaitHandle.WaitOne(period);

                            actions[index](Ts[index], Us[index]);

                        }, cancellationToken);
                }
            }
            return task;
        }

        /// <summary>
        /// Three-argument form of the same chain, pairing each action with Ts[i], Us[i] and Vs[i].
        /// </summary>
        public static Task RunSuccessive<T, U, V>(TimeSpan period, CancellationToken cancellationToken, Action<T,U,V>[] actions, T[] Ts, U[] Us, V[] Vs)
        {
            if(actions.Count() != Ts.Count())
                return null;

            Task task = null;
            for(int i = 0; i < actions.Count(); i++)
            {
                if(i == 0)
                {
                    task = Task.Factory.StartNew(() =>
                        {
                            actions[0](Ts[0], Us[0], Vs[0]);
                        }, cancellationToken);
                }
                else
                {
                    int index = i;
                    task = task.ContinueWith((ant) =>
                        {
                            // Cancel if the overall abort is flagged.
                            if(cancellationToken.IsCancellationRequested)
                                return;

                            // Return if the delegate is null.
                            if(actions[index] == null)
                                return;

                            if(period.TotalMilliseconds > 0)
                                cancellationToken.WaitHandle.WaitOne(period);

                            actions[index](Ts[index], Us[index], Vs[index]);

                        }, cancellationToken);
                }
            }
            return task;
        }
    }
}
