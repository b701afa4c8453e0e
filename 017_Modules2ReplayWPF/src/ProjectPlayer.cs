/*
 * Holds an ordered list of ItemPlayer objects for one project and tracks which of them is on an
 * output. SetCurrentItem switches output bits from the old item to the new one and caches its HUD
 * label, and MarkIn and MarkOut edit only that current item. Each instance gets a number from a
 * static counter. Callbacks for add, remove and move are public fields for derived classes to
 * invoke, and Detach clears them and detaches every item.
 */
using System.Collections.Generic;
using Framework.UI;

namespace Modules2.Replay.WPF
{
    public class ProjectPlayer: List<ItemPlayer>
    {
        public delegate void Delegate_ItemsAdded(List<ItemPlayer> items);

        public delegate void Delegate_ItemRemoved(int idx, int count);

        public delegate void Delegate_ItemMoved(int item_id, int from_idx, int to_idx);

        /// <summary>
        /// Shared by all instances: the first ProjectPlayer gets ID 1 and each later one the next
        /// number.
        /// </summary>
        static int ms_id = 1;
        int m_id;

        protected ItemPlayer m_current_item = null;
        int m_current_item_camera = 0;
        string m_current_item_hud_label="";

        public Delegate_ItemsAdded m_items_added_cb;
        public Delegate_ItemRemoved m_item_removed_cb;
        public Delegate_ItemMoved m_item_moved_cb;

        public ProjectPlayer()
        {
            m_id = ms_id++;
            StartItemID = 0;
            StartItemTimecode = double.MinValue;
        }

        /// <summary>
        /// Callbacks are dropped first, so none fire while items detach. The current item's output
        /// bit is then cleared, but m_current_item itself is kept.
        /// </summary>
        public virtual void Detach(int output)
        {
            m_items_added_cb = null;
            m_item_removed_cb = null;
            m_item_moved_cb = null;

            for (int i = 0; i < Count; i++)
            {
                this[i].Detach();
            }

            if (m_current_item != null)
            {
                m_current_item.OffOutput(output);
            }
        }

        public int ID
        {
            get { return m_id; }
        }

        public int StartItemID
        {
            get;
            set;
        }

        public double StartItemTimecode
        {
            get;
            set;
        }

        public int CurrentCamera
        {
            get { return m_current_item_camera; }
        }

        public virtual double GetDuration()
        {
            double dur = 0.0;
            foreach (ItemPlayer item in this)
            {
                dur += item.GetDuration();
            }
            return dur;
        }

        public virtual MusicTrackModel GetMusicTrack()
        {
            return null;
        }

        /// <summary>
        /// The camera is recorded even when the item stays the same. For the same item ID, OnOutput
        /// and the HUD label are refreshed only if the camera changed. Otherwise the old item's
        /// output is switched off and the first item with the new ID becomes current; if no ID
        /// matches, there is no current item and the label is empty.
        /// </summary>
        public void SetCurrentItem(int item_id, int camera, int output, bool b_media_missing)
        {
            bool update_cam = false;
            if (camera != m_current_item_camera)
            {
                update_cam = true;
                m_current_item_camera = camera;
            }

            if (m_current_item != null) 
            {
                if (item_id == m_current_item.ID)
                {
                    if (update_cam)
                    {
                        m_current_item.OnOutput(output, b_media_missing);
                        m_current_item_hud_label = m_current_item.ToHUDString();
                    }
                    return;
                }
                m_current_item.OffOutput(output);
            }
            m_current_item = Find((ItemPlayer i) => i.ID == item_id);
            if (m_current_item != null)
            {
                m_current_item.OnOutput(output, b_media_missing);
                m_current_item_hud_label = m_current_item.ToHUDString();
            }
            else
            {
                m_current_item_hud_label = "";
            }
        }

        public ItemPlayer GetCurrentItem()
        {
            return m_current_item;
        }

        public string GetCurrentItemHUDLabel()
        {
            return m_current_item_hud_label;
        }

        /// <summary>
        /// The base class has no offset to give; it reports 0 and whether any item is current.
        /// </summary>
        public virtual bool GetCurrentItemOffset(out double offset)
        {
            offset = 0;
            return m_current_item != null;
        }

        /// <summary>
        /// Succeeds only when item_id names the current item; any other ID, or no current item,
        /// returns false and changes nothing.
        /// </summary>
        public virtual bool MarkIn(int item_id, double time_code)
        {
            if (m_current_item == null)
            {
                return false;
            }
            if (item_id != m_current_item.ID)
            {
                return false;
            }
            m_current_item.UpdateIn(time_code);
            return true;
        }

        /// <summary>
        /// Same rule as MarkIn, applied to the out point.
        /// </summary>
        public virtual bool MarkOut(int item_id, double time_code)
        {
            if (m_current_item == null)
            {
                return false;
            }
            if (item_id != m_current_item.ID)
            {
                return false;
            }
            m_current_item.UpdateOut(time_code);
            return true;
        }
    }
}
