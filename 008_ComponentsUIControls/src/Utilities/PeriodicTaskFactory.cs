/*
 * Starts a long-running task that calls an action repeatedly. After an optional initial sleep,
 * each pass starts the action as a child task attached to the outer task and optionally waits for
 * it. It then pauses for the interval on an event that is never set, which acts as a cancellable
 * sleep. The loop stops when no interval is given (one call), when maxIterations calls have been
 * started, when the stopwatch passes duration, or when cancellation throws
 * OperationCanceledException out of the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Components.UI.Controls.Utilities
{
    public static class PeriodicTaskFactory
    {
        /// <summary>
        /// Defaults give a single call, because an intervalInMilliseconds of Timeout.Infinite
        /// breaks after the first pass. A duration of zero or less means no time limit;
        /// maxIterations of -1 means no count limit, and 0 means no call at all.
        /// </summary>
        public static Task Start(Action action,
            Int32 intervalInMilliseconds = Timeout.Infinite,
            Int32 delayInMilliseconds = 0,
            Int32 duration = Timeout.Infinite,
            Int32 maxIterations = -1,
            Boolean synchronous = false,
            CancellationToken cancelToken = new CancellationToken(),
            TaskCreationOptions periodicTaskCreationOptions = TaskCreationOptions.None)
        {
            var stopWatch = new Stopwatch();
            // Checks the token again inside the child task, so a child that starts after a cancel
            // throws instead of calling the action.
            Action wrapperAction = () =>
            {
                CheckIfCancelled(cancelToken);
                action();
            };

            Action mainAction = ()
                => MainPeriodicTaskAction(intervalInMilliseconds, delayInMilliseconds,
                                          duration, maxIterations, cancelToken, stopWatch, synchronous, wrapperAction, periodicTaskCreationOptions);

            // LongRunning gives the loop its own thread, since it blocks in Thread.Sleep and in
            // waits.
            return Task.Factory.StartNew(mainAction, cancelToken, TaskCreationOptions.LongRunning, TaskScheduler.Current);
        }

        /// <summary>
        ///  The action to wrap and invoke periodically
        /// </summary>
        private static void MainPeriodicTaskAction(int intervalInMilliseconds, int delayInMilliseconds,
                                                   int duration, int maxIterations, CancellationToken cancelToken,
                                                   Stopwatch stopWatch, bool synchronous,
                                                   Action wrapperAction, TaskCreationOptions periodicTaskCreationOptions)
        {
            // AttachedToParent makes the outer task finish only after every started action task
            // has finished.
            var localTaskCreationOptions = TaskCreationOptions.AttachedToParent | periodicTaskCreationOptions;

            //check for cancellation
            CheckIfCancelled(cancelToken);

            //initial delay
            if(delayInMilliseconds > 0)
                Thread.Sleep(delayInMilliseconds);

            // Exit if no iterations
            if(maxIterations == 0)
                return;

            // Counted after each call is started, and the count check comes before the interval
            // wait, so maxIterations 3 starts three calls with two waits between them.
            var iterations = 0;

            // Nothing ever sets this event, so Wait always runs the full interval unless the token
            // is cancelled, in which case it throws.
            using(var handle = new ManualResetEventSlim(false))
            {
                do
                {
                    //check for cancellation
                    CheckIfCancelled(cancelToken);

                    var task = Task.Factory.StartNew(wrapperAction, cancelToken, localTaskCreationOptions, 
TaskScheduler.Current);
                    if(synchronous)
                    {
                        // The stopwatch runs only during these waits and the interval waits, so
                        // duration counts that time, not time spent by actions started
                        // asynchronously. Example: interval 1000, duration 5000, asynchronous: the
                        // elapsed count reaches 5000 after the fifth interval wait, so five calls
                        // are started.
                        stopWatch.Start();
                        // Swallowing the exception keeps the loop going when the action throws or
                        // this wait is cancelled; a cancel is then seen by a later check or wait.
                        try
                        {
                            task.Wait(cancelToken);
                        }
                        catch
                        {
                            //do nothing, this try/catch is in place to prevent breaking the loop if the action throws an exception
                        }
                        stopWatch.Stop();
                    }

                    // Exit if no interval specified
                    if(intervalInMilliseconds == Timeout.Infinite)
                        break;

                    //increment the number of iterations
                    iterations++;

                    //check if the maximum number of iterations has been reached
                    if(maxIterations > 0 && iterations >= maxIterations)
                        break;

                    #region hybrid solution , only on .NET 4.0 and greater

                    try
                    {
                        stopWatch.Start();
                        handle.Wait(intervalInMilliseconds, cancelToken);
                        stopWatch.Stop();
                    }
                    finally
                    {
                        handle.Reset();
                    }

                    //check for cancellation
                    CheckIfCancelled(cancelToken);

                    #endregion

                    // Exit if the duration has been reached
                } while(duration <= 0 || stopWatch.ElapsedMilliseconds < duration);
            } // using
        }

        /// <summary>
        /// Throws OperationCanceledException carrying the token, which ends the task as Canceled
        /// when thrown inside it.
        /// </summary>
        private static void CheckIfCancelled(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
