using System;
using System.Collections.Generic;

namespace Framework.UI
{
    /// <summary>
    /// Stack on a linked list whose top is First; when full, the bottom (Last) item is discarded on
    /// push.
    /// </summary>
    public class StackSizeLimited<T> : LinkedList<T>
    {
        private readonly int _maxSize;

        public StackSizeLimited(int maxSize)
        {
            _maxSize = maxSize;
        }

        /// <summary>
        /// Pushes a value on top of the stack, dropping the bottom item when the stack is full.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Push(T value)
        {
            // Uses equality, so the limit holds only while items are added through Push; AddFirst
            // or AddLast inherited from LinkedList can exceed it.
            if (Count == _maxSize)
                RemoveLast();

            base.AddFirst(value);
        }

        /// <summary>
        /// Removes and returns the top value.
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            // An empty stack throws rather than returning a default value, matching the behaviour
            // of Stack<T>.
            if (Count > 0)
            {
                var value = First.Value;
                RemoveFirst();
                return value;
            }

            throw new InvalidOperationException("The Stack is empty");
        }

        /// <summary>
        /// Returns the top value without removing it.
        /// </summary>
        /// <returns></returns>
        public T Peek()
        {
            if (Count > 0)
                return First.Value;

            throw new InvalidOperationException("The Stack is empty");
        }

        /// <summary>
        /// Determines whether the given value is on top of the stack.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public bool IsTop(T value)
        {
            var isTop = false;
            // Peek is only reached when not empty, so IsTop never throws; a null top item would
            // throw on Equals.
            if (Count > 0)
                isTop = Peek().Equals(value);

            return isTop;
        }
    }
}
