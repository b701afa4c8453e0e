/*
 * Flattens an observable collection of observable collections into one observable list that holds
 * every inner item in order, the first inner collection's items first. Changes to the outer list
 * add or drop whole blocks of items. Changes to an inner list are mirrored at that block's offset.
 * A Remove made on the composite itself is pushed back to the inner list that owns the item. Each
 * inner list has an entry holding its last mirrored count, and a block's offset is the sum of the
 * counts before it; a flag and a nesting level stop each side's edits from echoing back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Modules2.Replay.WPF
{
    public class CompositeCollectionEx<CollectionType, ItemType> : ObservableCollection<ItemType>
        where CollectionType : ObservableCollection<ItemType>
        where ItemType : class
    {
        ObservableCollection<CollectionType> m_Collections;
        /// <summary>
        /// One entry per inner collection, in outer-list order, so entry i's items start at the sum
        /// of the counts of entries 0 to i-1.
        /// </summary>
        List<CollectionEntry> m_CollectionEntries = new List<CollectionEntry>();
        /// <summary>
        /// Above zero while a source handler is editing the composite; the override then skips
        /// those edits instead of writing them back to the sources.
        /// </summary>
        int m_ProcessingSourceChangedLevel;
        /// <summary>
        /// While true, the override, OnSubCollectionChanged and the outer-list handler all return
        /// at once. It starts true so the constructor's fill is not mirrored anywhere.
        /// </summary>
        bool m_IgnoreSourceChanges = true;

        public CompositeCollectionEx( ObservableCollection<CollectionType> collections )
        {
            m_Collections = collections;
            CollectionChangedEventManager.AddHandler( m_Collections, OnCollectionChanged );

            // Without this, each Insert below would reach the override, which throws
            // NotImplementedException for Add.
            m_IgnoreSourceChanges = true;

            // create initial list of collected collections
            for ( int index = 0; index < m_Collections.Count; index++ )
                InsertCollection( index, m_Collections[index] );

            m_IgnoreSourceChanges = false;

        }

        ~CompositeCollectionEx()
        {
            foreach ( var item in m_CollectionEntries )
                item.Collection.CollectionChanged -= OnSubCollectionChanged;

            m_Collections.CollectionChanged -= OnCollectionChanged;
        }

        /// <summary>
        /// Raises the event through the base first. Then, only for edits made outside both guards,
        /// carries a Remove back to the inner collections; any other action reaching the switch
        /// throws NotImplementedException.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if ( m_IgnoreSourceChanges || m_ProcessingSourceChangedLevel > 0 )
                return;

            // While set, the inner collection's own Remove event is dropped by
            // OnSubCollectionChanged, since the composite has already lost the item.
            m_IgnoreSourceChanges = true;

            switch ( e.Action )
            {
                case NotifyCollectionChangedAction.Remove:

                    if ( e.OldItems != null )
                    {
                    	int offset = 0;
						// iterate through our collection entries until we see the item
						// This lets us see the item is on which entry and the index within, and the index if we remove it first...
						for ( int i = 0; i < m_CollectionEntries.Count; i++ )
						{
							// Finds the entry whose block holds the start index. Example: with
							// counts 3 and 2 and OldStartingIndex 4, the first block covers 0 to
							// 2, so offset becomes 3; the second covers 3 to 4, giving local index
							// 1.
							if ( (offset <= e.OldStartingIndex) && (e.OldStartingIndex < (offset + m_CollectionEntries[i].Count)) )
							{
								// remove the starting index
								int index = e.OldStartingIndex - offset;

								for ( int j = 0; j < e.OldItems.Count; j++ )
								{
                                    // remove from the collected collection, and from our own composite list
                                    m_CollectionEntries[i].Collection.RemoveAt( index );
                                    // Updated here because OnSubCollectionChanged returns early
                                    // while the flag is set and would not refresh it. When the
                                    // block runs out, the remaining removals continue at index 0
                                    // of the next entry.
                                    m_CollectionEntries[i].Count = m_CollectionEntries[i].Collection.Count;

                                    // jump to the next collection entry if we need to...
                                    if ( index >= m_CollectionEntries[i].Count )
                                    {
                                        i++;
                                        index = 0;
                                    }
								}

                                break;
							}
							offset += m_CollectionEntries[i].Count;
						}
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }

            m_IgnoreSourceChanges = false;
        }

        /// <summary>
        /// Sums only the entries before collectionIndex, so with counts 3, 0 and 2, index 2 gives 3
        /// and index 0 gives 0. This lets callers use it before that entry's own count is
        /// refreshed.
        /// </summary>
        int GetItemsOffset( int collectionIndex )
		{
			int offset = 0;
			for ( int i = 0; i < collectionIndex; i++ )
				offset += m_CollectionEntries[i].Count;
			return offset;
		}

		/// <summary>
		/// The entry is added before the items are copied in at its block's offset. Both callers
		/// hold one of the guards, so these Inserts are not pushed back.
		/// </summary>
		void InsertCollection( int index, CollectionType collection )
		{
            CollectionEntry collectionEntry = new CollectionEntry( collection );
            m_CollectionEntries.Insert( index, collectionEntry );
            CollectionChangedEventManager.AddHandler( collection, OnSubCollectionChanged );

            int insertionOffset = GetItemsOffset( index );
            for ( int i = 0; i < collection.Count; i++ )
                Insert( insertionOffset + i, collection[i] );
        }

        /// <summary>
        /// Uses the stored count rather than the live one, since the inner collection may already
        /// have changed. Removing at the same offset repeatedly works because later items shift
        /// down.
        /// </summary>
        void RemoveCollection( int index )
        {
            // remove all of our collected items from the entry
            int offset = GetItemsOffset( index );
            for ( int i = 0; i < m_CollectionEntries[index].Count; i++ )
                RemoveAt( offset );

            CollectionChangedEventManager.RemoveHandler( m_CollectionEntries[index].Collection, OnSubCollectionChanged );
            m_CollectionEntries.RemoveAt( index );
        }

        /// <summary>
        /// Mirrors one inner collection's change into the composite at that collection's block
        /// offset. The level is raised so the override does not send the edits back.
        /// </summary>
        void OnSubCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // find out who is changing for our index into m_CollectionEntries
            int index = m_CollectionEntries.FindIndex( o => sender == o.Collection );

            // if we don't find our entry then it must be fresh new!!
            if ( index < 0 )
                return;

            // we changed ourselves and this is an ignorable event
            if ( m_IgnoreSourceChanges )
                return;

            m_ProcessingSourceChangedLevel++;
            switch ( e.Action )
            {
                case NotifyCollectionChangedAction.Add:
                    if ( e.NewItems != null )
                    {
                        // Example: with counts 3 and 2, an add at index 1 of the second collection
                        // lands at 3 + 1 = 4.
                        int offset = GetItemsOffset( index ) + e.NewStartingIndex;
                        for ( int i = 0; i < e.NewItems.Count; i++ )
                            Insert( offset + i, e.NewItems[i] as ItemType );
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if ( e.OldItems != null )
                    {
                        int offset = GetItemsOffset( index ) + e.OldStartingIndex;
                        for ( int i = 0; i < e.OldItems.Count; i++ )
                            RemoveAt( offset );
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                // Both actions are replayed as removal of the old items, then insertion of the new
                // ones at NewStartingIndex.
                case NotifyCollectionChangedAction.Move:
                    if ( e.OldItems != null && e.NewItems != null )
                    {
                        // remove the old
                        int offset = GetItemsOffset( index ) + e.OldStartingIndex;
                        for ( int i = 0; i < e.OldItems.Count; i++ )
                            RemoveAt( offset );

                        // insert the new
                        offset = GetItemsOffset( index ) + e.NewStartingIndex;
                        for ( int i = 0; i < e.NewItems.Count; i++ )
                            Insert( offset + i, e.NewItems[i] as ItemType );
                    }
                    break;
                // The stored count, not the live one, tells how many mirrored items to drop.
                case NotifyCollectionChangedAction.Reset:
                    {
                        // remove all of our collected items from the entry
                        int offset = GetItemsOffset( index );
                        for ( int i = 0; i < m_CollectionEntries[index].Count; i++ )
                            RemoveAt( offset );
                    }
                    break;
            }

            // Refreshed only after the switch, since the Reset branch needs the count from before
            // the change.
            m_CollectionEntries[index].Count = m_CollectionEntries[index].Collection.Count;
            m_ProcessingSourceChangedLevel--;
        }

        /// <summary>
        /// Handles outer-list changes by adding or dropping whole blocks. The raised level keeps
        /// the resulting composite edits, including the Reset from Clear, away from the override,
        /// which would throw on them.
        /// </summary>
        private void OnCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            if ( m_IgnoreSourceChanges )
                return;

            m_ProcessingSourceChangedLevel++;
            
            switch ( e.Action )
            {
                case NotifyCollectionChangedAction.Add:
                    if ( e.NewItems != null )
                    {
                        for ( int i = 0; i < e.NewItems.Count; i++ )
                            InsertCollection( e.NewStartingIndex + i, e.NewItems[i] as CollectionType );
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if ( e.OldItems != null )
                    {
                        for ( int i = 0; i < e.OldItems.Count; i++ )
                            RemoveCollection( e.OldStartingIndex );
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    if ( e.OldItems != null && e.NewItems != null )
                    {
                        // remove the old
                        for ( int i = 0; i < e.OldItems.Count; i++ )
                            RemoveCollection( e.OldStartingIndex );

                        // insert the new
                        for ( int i = 0; i < e.NewItems.Count; i++ )
                            InsertCollection( e.NewStartingIndex + i, e.NewItems[i] as CollectionType );
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach ( var item in m_CollectionEntries )
                        CollectionChangedEventManager.RemoveHandler( item.Collection, OnSubCollectionChanged );

                    m_CollectionEntries.Clear();
                    Clear();
                    break;
            }

            m_ProcessingSourceChangedLevel--;
        }

        /// <summary>
        /// Count is the inner collection's size as last mirrored into the composite, and can differ
        /// from Collection.Count while a change is being handled.
        /// </summary>
        private class CollectionEntry
        {
            public CollectionType Collection;
            public int Count;

            public CollectionEntry( CollectionType collection )
            {
                Collection = collection;
                Count = collection.Count;
            }
        }
	}
}
