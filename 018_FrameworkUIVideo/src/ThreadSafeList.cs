using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Framework.UI.Video
{
    /// <summary>
    /// A list whose reads and writes are made under one lock; enumeration walks a copy, so the
    /// list may change while it is being enumerated.
    /// </summary>
    public class ThreadSafeList<T> : IList<T>, IList
    {
        private readonly List<T> _items = new List<T>();
        private readonly object _lock = new object();

        public T this[int index]
        {
            get { lock (_lock) return _items[index]; }
            set { lock (_lock) _items[index] = value; }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        public int Count { get { lock (_lock) return _items.Count; } }

        public bool IsReadOnly { get { return false; } }

        bool IList.IsFixedSize { get { return false; } }

        bool ICollection.IsSynchronized { get { return true; } }

        object ICollection.SyncRoot { get { return _lock; } }

        public void Add(T item)
        {
            lock (_lock) _items.Add(item);
        }

        int IList.Add(object value)
        {
            lock (_lock)
            {
                _items.Add((T)value);
                return _items.Count - 1;
            }
        }

        public void Clear()
        {
            lock (_lock) _items.Clear();
        }

        public bool Contains(T item)
        {
            lock (_lock) return _items.Contains(item);
        }

        bool IList.Contains(object value)
        {
            return value is T && Contains((T)value);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_lock) _items.CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(System.Array array, int index)
        {
            lock (_lock) ((ICollection)_items).CopyTo(array, index);
        }

        public int IndexOf(T item)
        {
            lock (_lock) return _items.IndexOf(item);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T)value) : -1;
        }

        public void Insert(int index, T item)
        {
            lock (_lock) _items.Insert(index, item);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        public bool Remove(T item)
        {
            lock (_lock) return _items.Remove(item);
        }

        void IList.Remove(object value)
        {
            if (value is T)
                Remove((T)value);
        }

        public void RemoveAt(int index)
        {
            lock (_lock) _items.RemoveAt(index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            lock (_lock) copy = _items.ToList();
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
