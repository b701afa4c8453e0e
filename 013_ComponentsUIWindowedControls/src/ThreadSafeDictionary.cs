namespace Components.UI.WindowedControls {
    using System.Collections.Generic;

    /// <summary>
    /// A dictionary whose every call holds one lock, so threads can share it. Values returns a
    /// copy taken under the lock.
    /// </summary>
    public class ThreadSafeDictionary<TKey, TValue> {
        private readonly Dictionary<TKey, TValue> m_items = new Dictionary<TKey, TValue>();

        public TValue this[TKey key] {
            get { lock (m_items) return m_items[key]; }
            set { lock (m_items) m_items[key] = value; }
        }

        public ICollection<TValue> Values {
            get { lock (m_items) return new List<TValue>(m_items.Values); }
        }

        public void Add(TKey key, TValue value) {
            lock (m_items) m_items.Add(key, value);
        }

        public bool ContainsKey(TKey key) {
            lock (m_items) return m_items.ContainsKey(key);
        }

        public bool Remove(TKey key) {
            lock (m_items) return m_items.Remove(key);
        }

        public void Clear() {
            lock (m_items) m_items.Clear();
        }
    }
}
