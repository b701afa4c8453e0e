/*
 * Flattens an observable collection of observable collections into one observable list, with the
 * items placed in the order of their inner collections. Each inner collection gets a
 * CollectionEntry that caches its item count, and an inner collection's block starts at the sum of
 * the cached counts before it. Changes to the outer collection add or remove whole blocks, and
 * changes inside an inner collection are copied into that collection's block. Removals made
 * directly on the flat list are pushed back to the inner collections. Two flags keep these paths
 * from echoing each other's events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Components.UI.Ext
{
    public class CompositeCollectionEx<CollectionType, ItemType> :
        ObservableCollection<ItemType>, IDisposable
         where CollectionType : ObservableCollection<ItemType> 
         where ItemType : class
    {
        /// <summary>
        /// Pairs an inner collection with its item count as this class last saw it. Offsets and
        /// removal loops read this cached count, not the live one.
        /// </summary>
        private class CollectionEntry
        {
            public CollectionType Collection;
            public int Count;

            public CollectionEntry(CollectionType collection)
            {
                Collection = collection;
                Count = collection.Count;
            }
        }

        private ObservableCollection<CollectionType> m_Collections;
        /// <summary>
        /// Holds one entry per inner collection, in the same order as m_Collections, so an entry
        /// index equals an outer index.
        /// </summary>
        private List<CollectionEntry> m_CollectionEntries =
            new List<CollectionEntry>();
        /// <summary>
        /// This is above zero while a source change is being copied into the flat list. It stops
        /// the OnCollectionChanged override from writing those flat-list edits back to the inner
        /// collections.
        /// </summary>
        private int m_ProcessingSourceChangedLevel;
        /// <summary>
        /// This is true while the constructor fills the flat list or while a flat-list removal is
        /// written back. Inner and outer events raised during that time are dropped.
        /// </summary>
        private bool m_IgnoreSourceChanges = true;

        public CompositeCollectionEx(ObservableCollection<CollectionType> collections)
        {
            m_Collections = collections;
            // The handler is subscribed before the loop fills the list, but m_IgnoreSourceChanges
            // keeps it and the inner handlers inactive until the loop ends.
            m_Collections.CollectionChanged += OnCollectionChanged;

            m_IgnoreSourceChanges = true;
            for (var i = 0; i < m_Collections.Count; i++)
            {
                InsertCollection(i, m_Collections[i]);
            }
            m_IgnoreSourceChanges = false;
        }

        /// <summary>
        /// Detaches every handler. The inner collections keep this object reachable until this
        /// is called.
        /// </summary>
        public void Dispose()
        {
            foreach (CollectionEntry collectionEntry in m_CollectionEntries)
            {
                collectionEntry.Collection.CollectionChanged -= OnSubCollectionChanged;
            }
            m_Collections.CollectionChanged -= OnCollectionChanged;
            // The handlers are already detached, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handlers are also detached here, but the inner collections keep this object reachable
        /// until Dispose is called.
        /// </summary>
        ~CompositeCollectionEx()
        {
            foreach(CollectionEntry collectionEntry in m_CollectionEntries)
            {
                collectionEntry.Collection.CollectionChanged -= OnSubCollectionChanged;
            }
            m_Collections.CollectionChanged -= OnCollectionChanged;
        }

        /// <summary>
        /// Handles the flat list's own events. Subscribers are notified first. A removal is then
        /// applied to the inner collections, unless the change came from a source or from the
        /// constructor. No other action is written back.
        /// </summary>
        protected override void OnCollectionChanged(
            NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (m_IgnoreSourceChanges || m_ProcessingSourceChangedLevel > 0)
            {
                return;
            }

            // Because this flag is set, OnSubCollectionChanged ignores the inner Remove events
            // that RemoveAt raises below, so the cached Count is refreshed by hand.
            m_IgnoreSourceChanges = true;
            switch(e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        var effectiveOldIndex = 0;
                        for (var i = 0; i < m_CollectionEntries.Count; i++)
                        {
                            if (effectiveOldIndex <= e.OldStartingIndex &&
                                e.OldStartingIndex <
                                    effectiveOldIndex +
                                    m_CollectionEntries[i].Count)
                            {
                                // Converts the flat index to a local index. For example, with
                                // counts 2 and 3 and flat index 3, the running offset passes 2,
                                // the second entry covers 2..4, and the local index is 3 - 2 = 1.
                                effectiveOldIndex = e.OldStartingIndex -
                                                    effectiveOldIndex;
                                for (var j = 0;
                                    j < e.OldItems.Count;
                                    j++)
                                {
                                    // Removing again at the same local index takes consecutive
                                    // items, because later items shift down after each removal.
                                    m_CollectionEntries[i].Collection.RemoveAt(
                                        effectiveOldIndex);
                                    m_CollectionEntries[i].Count =
                                        m_CollectionEntries[i].Collection.Count;

                                    // Once the local index reaches the end of this entry, the
                                    // remaining removed items are taken from the start of the next
                                    // entry.
                                    if (effectiveOldIndex >=
                                        m_CollectionEntries[i].Count)
                                    {
                                        i++;
                                        effectiveOldIndex = 0;
                                    }
                                }
                                break;
                            }
                            effectiveOldIndex += m_CollectionEntries[i].Count;
                        }
                    }
                    break;
            }
            m_IgnoreSourceChanges = false;
        }

        /// <summary>
        /// Sums the cached counts of the entries before collectionIndex. With counts 2, 3 and 4,
        /// index 2 gives 5 and index 0 gives 0.
        /// </summary>
        private int GetItemsOffset(int collectionIndex)
        {
            var itemOffset = 0;
            for (var i = 0; i < collectionIndex; i++)
            {
                itemOffset += m_CollectionEntries[i].Count;
            }
            return itemOffset;
        }

        private void InsertCollection(int index,
            CollectionType collection)
        {
            var collectionEntry = new CollectionEntry(collection);
            m_CollectionEntries.Insert(index, collectionEntry);
            collection.CollectionChanged +=
                OnSubCollectionChanged;

            var itemsOffset = GetItemsOffset(index);
            for (var i = 0; i < collection.Count; i++)
            {
                // Each Insert raises the flat list's event. The override drops it, because either
                // m_IgnoreSourceChanges or m_ProcessingSourceChangedLevel is set on both callers'
                // paths.
                Insert(itemsOffset + i, collection[i]);
            }
        }

        private void RemoveCollection(int index)
        {
            var itemsOffset = GetItemsOffset(index);
            // Uses the cached count, so the removed block is the one the flat list currently
            // holds.
            for (var i = 0; i < m_CollectionEntries[index].Count; i++)
            {
                RemoveAt(itemsOffset);
            }
            m_CollectionEntries[index].Collection.CollectionChanged -=
                OnSubCollectionChanged;
            m_CollectionEntries.RemoveAt(index);
        }

        /// <summary>
        /// Copies one inner collection's change into its block. The event's indices are local to
        /// the sender, so they are shifted by the block's start.
        /// </summary>
        private void OnSubCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // Matches by reference, and events from untracked collections are ignored.
            var collectionIndex = m_CollectionEntries.FindIndex(
                o => sender == o.Collection);
            if (collectionIndex < 0)
            {
                return;
            }

            if (m_IgnoreSourceChanges)
            {
                return;
            }

            // While the level is raised, the Insert and RemoveAt calls below are not written back
            // by the override.
            m_ProcessingSourceChangedLevel++;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        var itemsOffset = GetItemsOffset(collectionIndex) +
                                          e.NewStartingIndex;
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            Insert(itemsOffset + i, e.NewItems[i] as ItemType);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        var itemsOffset = GetItemsOffset(collectionIndex) +
                                          e.OldStartingIndex;
                        for (var i = 0; i < e.OldItems.Count; i++)
                        {
                            RemoveAt(itemsOffset);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    if (e.OldItems != null && e.NewItems != null)
                    {
                        // Replace and Move are both handled as remove-then-insert. For example,
                        // moving one item from local 1 to local 3 in a block that starts at 4
                        // removes flat 5 and then inserts at flat 7.
                        var itemsOffset = GetItemsOffset(collectionIndex) +
                                          e.OldStartingIndex;
                        for (var i = 0; i < e.OldItems.Count; i++)
                        {
                            RemoveAt(itemsOffset);
                        }
                        itemsOffset = GetItemsOffset(collectionIndex) +
                                      e.NewStartingIndex;

                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            Insert(itemsOffset + i, e.NewItems[i] as ItemType);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Removes as many items as the cached count says this block held before the
                    // reset. Nothing is re-added from the inner collection.
                    var itemsOffset2 = GetItemsOffset(collectionIndex);
                    for (var i = 0;
                         i < m_CollectionEntries[collectionIndex].Count;
                         i++)
                    {
                        RemoveAt(itemsOffset2);
                    }
                    break;
            }
            // The count is refreshed only after the switch, because Reset relies on the old cached
            // count. GetItemsOffset reads only earlier entries, so it is unaffected.
            m_CollectionEntries[collectionIndex].Count =
                m_CollectionEntries[collectionIndex].Collection.Count;
            m_ProcessingSourceChangedLevel--;
        }

        /// <summary>
        /// Handles the outer collection's events by inserting or removing whole blocks. The event's
        /// indices are entry indices.
        /// </summary>
        private void OnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            if (m_IgnoreSourceChanges)
            {
                return;
            }

            m_ProcessingSourceChangedLevel++;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            InsertCollection(e.NewStartingIndex + i,
                                e.NewItems[i] as CollectionType);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            // Removes at the same index once per old item, because later entries
                            // shift down after each removal.
                            RemoveCollection(e.OldStartingIndex);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    if (e.OldItems != null && e.NewItems != null)
                    {
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            RemoveCollection(e.OldStartingIndex);
                        }
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            InsertCollection(e.NewStartingIndex + i,
                                e.NewItems[i] as CollectionType);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Detaches every inner handler and empties the flat list. No blocks are
                    // rebuilt from the outer collection's current contents.
                    foreach (var collectionEntry in m_CollectionEntries)
                    {
                        collectionEntry.Collection.CollectionChanged -=
                            OnSubCollectionChanged;
                    }
                    m_CollectionEntries.Clear();

                    // Clear raises a Reset on the flat list, which the override ignores because
                    // the level is raised.
                    Clear();
                    break;
            }
            m_ProcessingSourceChangedLevel--;
        }
    }
}
