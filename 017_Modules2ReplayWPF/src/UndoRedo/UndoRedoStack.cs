using System;

namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>    
    /// Fixed capacity stack
    /// This is a LIFO and turns around the stack
    /// if the last position is at the end of the array
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class UndoRedoStack<T>
    {
        #region Fields
        /// <summary>
        /// The array has one more slot than the capacity. When top equals bottom the stack is full;
        /// when top is one past bottom it is empty.
        /// </summary>
        private int _capacity;
        private T[] _items;
        int bottom = 0;
        int top = 1;
        #endregion // Fields

        #region Constructors
        public UndoRedoStack(int capacity)
        {
            _capacity = capacity;
            _items = new T[capacity + 1];
        }
        #endregion // Constructors

        #region Properties
        public int Count
        {
            get
            {
                // Wraps negative distances. With capacity 3, length 4, bottom 0 and top 1, the
                // count is 0.
                int count = top - bottom - 1;
                if (count < 0)
                    count += _items.Length;
                return count;
            }
        }
        public bool IsFull
        {
            get { return (top == bottom); }
        }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Pop does no empty check and reads whatever slot top points at, so callers must check
        /// Count first.
        /// </summary>
        public T Pop()
        {
            int count = Count;
            T item = _items[top];
            _items[top--] = default(T); //Library function that returns the default value for any type of variable
            if (top < 0)
                top += _items.Length;
            return item;
        }

        public void Push(T item)
        {
            // When full, bottom advances so the oldest entry is overwritten, keeping only the most
            // recent _capacity items.
            if (IsFull)
            {
                // overwrite one stage up and move the reference for the future    
                bottom += 1;
                if (bottom >= _items.Length)    // turn around bottom reference
                    bottom -= _items.Length;
            }
            if (++top >= _items.Length) // turn around top reference
                top -= _items.Length;
            _items[top] = item;
        }

        public T Peek()
        {
            return _items[top];
        }

        public void Clear()
        {
            // The indexes are reset to the empty state (bottom 0, top 1) only when items are
            // present.
            if (Count > 0)
            {
                for (int x = 0; x < _items.Length; x++)
                {
                    _items[x] = default(T);
                }
                bottom = 0;
                top = 1;
            }
        }
        #endregion //Methods
    }
}
