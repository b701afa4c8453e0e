using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Framework.UI.Video
{
    /// <summary>
    /// An observable collection that view models fill from the bus's threads. Changes are made
    /// under one lock, and each change handler that belongs to a dispatcher (a bound view) is
    /// called on that dispatcher's thread.
    /// </summary>
    public partial class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        private readonly object _lock = new object();

        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            lock (_lock) base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            lock (_lock) base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            lock (_lock) base.SetItem(index, item);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (_lock) base.MoveItem(oldIndex, newIndex);
        }

        protected override void ClearItems()
        {
            lock (_lock) base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handlers = CollectionChanged;
            if (handlers == null)
                return;

            using (BlockReentrancy())
            {
                foreach (NotifyCollectionChangedEventHandler handler in handlers.GetInvocationList())
                {
                    DispatcherObject owner = handler.Target as DispatcherObject;
                    if (owner != null && !owner.CheckAccess())
                        owner.Dispatcher.Invoke(handler, DispatcherPriority.DataBind, this, e);
                    else
                        handler(this, e);
                }
            }
        }
    }
}
