/*
 * Keeps a ProjectPlayer list in step with a PlaylistModel: collection changes on the model are
 * mirrored as PlayListItemPlayer objects at the same indices and reported through the base class
 * callbacks. Because the two lists share positions, the current item's offset can be read from the
 * model entry before it. Marks on the current item make the model recompute its end time, and
 * duration and music track come straight from the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Framework.UI;

namespace Modules2.Replay.WPF
{
    public class ProjectPlayerPlaylist : ProjectPlayer
    {
        PlaylistModel m_pl;

        public ProjectPlayerPlaylist(PlaylistModel pl):base()
        {
            m_pl = pl;
            m_pl.CollectionChanged += new NotifyCollectionChangedEventHandler(pl_CollectionChanged);
        }

        public override void Detach(int output)
        {
            // A new delegate for the same method still removes the earlier subscription, since
            // delegates compare by target and method.
            m_pl.CollectionChanged -= new NotifyCollectionChangedEventHandler(pl_CollectionChanged);
            base.Detach(output);
        }

        public override double GetDuration()
        {
            return m_pl.GetDuration();
        }

        public override MusicTrackModel GetMusicTrack()
        {
            return m_pl.MusicTrack;
        }

        /// <summary>
        /// The offset is the model's EndTime for the entry just before the current item, so a
        /// current item at index 2 gives m_pl[1].EndTime. The first item keeps offset 0 and still
        /// returns true, while a current item not in the list returns false.
        /// </summary>
        public override bool GetCurrentItemOffset(out double offset)
        {
            offset = 0;

            // Get the index for the current item
            int cur_idx = -1;
            if (m_current_item != null)
            {
                for (int i = 0; -1 == cur_idx && i < Count; i++)
                {
                    if (m_current_item.ID == this[i].ID)
                    {
                        cur_idx = i;
                    }
                }
            }

            if (cur_idx > 0)
            {
                offset = m_pl[cur_idx - 1].EndTime;
            }

            return (-1 != cur_idx);
        }

        public override bool MarkIn(int item_id, double time_code)
        {
            bool ret = base.MarkIn(item_id, time_code);
            if (ret)
            {
                m_pl.UpdateEndsAt(0); // Reset the "Ends At" field so that it is recalculated
            }
            return ret;
        }

        public override bool MarkOut(int item_id, double time_code)
        {
            bool ret = base.MarkOut(item_id, time_code);
            if (ret)
            {
                m_pl.UpdateEndsAt(0); // Reset the "Ends At" field so that it is recalculated
            }
            return ret;
        }
        /// <summary>
        /// Add wraps each new model item and inserts the players at the model's index. Remove
        /// detaches the players before dropping them, so their event subscriptions go with them.
        /// Move relocates one player, and other actions leave the list as it is.
        /// </summary>
        public void pl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (NotifyCollectionChangedAction.Add == e.Action)
            {
                List<ItemPlayer> items = new List<ItemPlayer>();
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    items.Add(new PlayListItemPlayer((PlayListItem)e.NewItems[i]));
                }
                InsertRange(e.NewStartingIndex, items);
                if (m_items_added_cb != null)
                {
                    m_items_added_cb(items);
                }
            }
            else if (NotifyCollectionChangedAction.Remove == e.Action)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    this[e.OldStartingIndex + i].Detach();
                }
                RemoveRange(e.OldStartingIndex, e.OldItems.Count);

                if (m_item_removed_cb != null)
                {
                    m_item_removed_cb(e.OldStartingIndex, e.OldItems.Count);
                }
            }
            else if (NotifyCollectionChangedAction.Move == e.Action)
            {
                // Only the single item at OldStartingIndex is moved: it is removed first, then
                // inserted at NewStartingIndex.
                ItemPlayer item = this[e.OldStartingIndex];
                RemoveAt(e.OldStartingIndex);
                Insert(e.NewStartingIndex, item);
                if (m_item_moved_cb != null)
                {
                    m_item_moved_cb(item.ID, e.OldStartingIndex, e.NewStartingIndex);
                }
            }
        }
    }
}
