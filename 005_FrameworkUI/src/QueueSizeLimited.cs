/*
 * Keeps a thread-safe FIFO of at most Limit items. Enqueue adds to the tail, then drops the oldest
 * entries until the count is back within the limit. Count and enumeration read the shared counter
 * and queue without locking.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Framework.UI
{
    public class QueueSizeLimited<T> : IReadOnlyCollection<T>
    {
        public int Limit { get; private set; }
        private readonly ConcurrentQueue<T> _queue = new ConcurrentQueue<T>();
        /// <summary>
        /// Kept apart from the queue so the number of items to trim can be claimed atomically.
        /// </summary>
        private int  _count;
        
        public QueueSizeLimited( int limit)
        {
            this.Limit = limit;
        }

        public void Enqueue(T obj)
        {
            this._queue.Enqueue(obj);
            Interlocked.Increment(ref this._count);

            // Calculate the number of items to be removed by this thread in a thread safe manner
            int currentCount;
            int finalCount;
            // Compare-and-swap loop. For example, with limit 3 the count rises to 4, so this
            // thread swaps 4 for 3 and owns one dequeue of the oldest item. A race with another
            // Enqueue makes it retry.
            do
            {
                currentCount = this._count;
                finalCount = Math.Min(currentCount, Limit);
            }
            while (currentCount != Interlocked.CompareExchange(ref this._count, finalCount, currentCount));

            T overflow;
            while (currentCount > finalCount && this._queue.TryDequeue(out overflow)) currentCount--;
        }

        public int Count
        {
            get { return this._count; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _queue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _queue.GetEnumerator();
        }
    }
}
