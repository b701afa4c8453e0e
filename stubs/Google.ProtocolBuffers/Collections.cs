// Stand-in for the Google.ProtocolBuffers runtime: the repeated-field lists of generated lite code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Google.ProtocolBuffers.Collections
{
    public interface IPopsicleList<T> : IList<T>
    {
        void Add(IEnumerable<T> collection);
    }

    /// <summary>A list that a built message freezes: once read-only, every change throws.</summary>
    public sealed class PopsicleList<T> : Collection<T>, IPopsicleList<T>
    {
        private bool readOnly;

        public void MakeReadOnly() { readOnly = true; }

        public void Add(IEnumerable<T> collection)
        {
            ThrowHelper.ThrowIfNull(collection, "collection");
            foreach (T item in collection) Add(item);
        }

        private void CheckWritable()
        {
            if (readOnly) throw new NotSupportedException("List is read-only");
        }

        protected override void InsertItem(int index, T item)
        {
            CheckWritable();
            ThrowHelper.ThrowIfNull(item, "item");
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            CheckWritable();
            ThrowHelper.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index) { CheckWritable(); base.RemoveItem(index); }
        protected override void ClearItems() { CheckWritable(); base.ClearItems(); }
    }

    public static class Lists
    {
        public static IList<T> AsReadOnly<T>(IList<T> list) { return new ReadOnlyCollection<T>(list); }
    }

    public static class Lists<T>
    {
        public static IList<T> AsReadOnly(IList<T> list) { return Lists.AsReadOnly(list); }
    }
}
