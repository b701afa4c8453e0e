using System.Collections.Generic;
using System.Linq;
using System;
using Components.UI.Config;
using Framework.UI;
using System.Collections;           //for IEnumerable
using System.Xml.Linq;
using System.Windows;

namespace Components.UI.Config
{
    /// <summary>
    /// Fixed-size list of serializers whose save names come from the list's save name and each
    /// item's position, so an item keeps the same persisted identity across sessions as long as its
    /// index does not change.
    /// </summary>
    public class DpRecorderList<T> : IEnumerable<T>
        where T : DpSerializer, new()
    {


        #region Class methods

        /// <summary>
        /// Construtor 
        /// </summary>
        /// <param name="saveName"></param>
        /// <param name="count"></param>
        public DpRecorderList(string saveName, int count)
        {
            // Lowercased so the derived item save names do not depend on the caller's casing; a
            // null saveName throws here.
            this.SaveName = saveName.ToLower();

            // Create list
            for (int i = 0; i < count; i++)
            {
                var he = new T();
                aggList.Add(he);

                // Must run after Add, because InitItem looks up the item's index in the list to
                // build its name.
                this.InitItem(he);
            }
        }

        // Indexer
        public T this[int index]
        {
            get { return this.aggList[index]; }
        }

        public int IndexOf(T item)
        {
            return aggList.IndexOf(item);
        }

        public int Count
        {
            get { return this.aggList.Count(); }
        }

        public string SaveName { set; get; }


        /// <summary>
        /// Resize
        /// In case of both the existence of more data and the size decrease takes place, the operator also reduces the data.
        /// </summary>
        /// <param name="ncount"></param>
        public void Resize(int ncount)
        {
            // Resizing bigger
            if (ncount > this.aggList.Count)
            {
                // Example: growing from 3 to 5 adds two items, named with "_lindex_3" and
                // "_lindex_4".
                int toAdd = ncount - this.aggList.Count;
                for (int i = 0; i < toAdd; i++)
                {
                    var e = new T();
                    this.aggList.Add(e);

                    this.InitItem(e);
                }
            }
            else
            {
                // Resizing smaller
                if(ncount >= 0)
                {
                    // Walks backward from the end so removing items never shifts the index of one
                    // still to be visited; a negative ncount leaves the list unchanged.
                    for (int i = this.aggList.Count-1; i >= ncount; i--)
                    {

                        // Cleanup runs before removal, while the item can still be reached through
                        // the list.
                        this.aggList[i].Cleanup();
                        // Remove by value deletes the first equal item, which is the one at index
                        // i only if no earlier entry equals it.
                        this.aggList.Remove(this.aggList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Cleanup saved data.
        /// </summary>
        public void Clear()
        {
            // Items are dropped without Cleanup, unlike in Resize.
            this.aggList.Clear();
        }

        public bool Contains(T item)
        {
            return this.aggList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.aggList.CopyTo(array, arrayIndex);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (T o in this.aggList)
            {
                yield return o;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (T o in this.aggList)
            {
                yield return o;
            }
        }
        #endregion

        #region Class privates

        private List<T> aggList = new List<T>();

        /// <summary>
        /// Initializes an item with a save name built from its index
        /// </summary>
        /// <param name="item"></param>
        private void InitItem(T item)
        {
            // Skips naming when the save name is empty or the item is not in the list; such an
            // item stays uninitialized.
            if (item == null)
                return;

            // Get the index within the list
            var index = IndexOf(item);
            // Example: save name "grid" at index 2 gives "grid_lindex_2".
            if (index >= 0 && index < this.aggList.Count() && !string.IsNullOrEmpty(this.SaveName))
                this.aggList[index].Initialize(this.SaveName + "_lindex_" + index);
        }

        #endregion

    }
}
