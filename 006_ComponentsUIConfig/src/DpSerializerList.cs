using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Components.UI.Config
{
	/// This class provides serialization support in collections of serializable DP objects
	/// created by subclassing the DpSerializer class.  It is up to you to ensure that the
	/// serializer object provided can be unambiguously identified in the session data saved
	/// to the userprofile.  One easy way to do this is to provide a unique first column that
	/// you ignore during serialization, but which is used as the reference key to select the
	/// data object to be deserialized.  The custom serializer you create should then use
	/// that first element to access the object in the DpList.
	public class DpSerializerList<T>
		: IEnumerable<T>
		where T : DpSerializer, new()
	{
		public string SaveName { get; set; }

		private List<T> aggList = new List<T>();

		// Constructors
		public DpSerializerList(string saveName, int count)
		{
			this.SaveName = saveName;

			for (int i = 0; i < count; ++i)
			{
				// The parameterless constructor does not hook session loading, so items get their
				// name only from InitItem.
				T item = new T();
				// Must be added before InitItem, which finds the item's position through IndexOf.
				this.aggList.Add(item);
				this.InitItem(item);
			}
		}

		// Indexer
		public T this[int index]
		{
			get { return this.aggList[index]; }
		}

		// Methods
		public int IndexOf(T item)
		{
			return this.aggList.IndexOf(item);
		}

		// Props
		public int Count
		{
			get { return this.aggList.Count(); }
		}

		public void Resize(int ncount)
		{
			// A negative count is ignored.
			if (ncount > this.aggList.Count)
			{
				int addCount = ncount - this.aggList.Count;
				for (int i = 0; i < addCount; i++)
				{
					T item = new T();
					this.aggList.Add(item);
					this.InitItem(item);
				}
			}
			else if (ncount >= 0)
			{
				for (int i = this.aggList.Count - 1; i >= ncount; i--)
				{
					this.aggList[i].Cleanup();
					this.aggList.Remove(this.aggList[i]);
				}
			}
		}

		public void Clear()
		{
			// Items are dropped without Cleanup, so they are not saved here and stay subscribed to
			// SaveForExit.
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
			foreach (T item in this.aggList)
			{
				yield return item;
			}
		}
		public IEnumerator<T> GetEnumerator()
		{
			foreach (T item in this.aggList)
			{
				yield return item;
			}
		}

		private void InitItem(T item)
		{
			if (item == null) return;

			int itemIndex = this.IndexOf(item);

			// With a null or empty SaveName, items are left without a session name.
			if (itemIndex >= 0 && itemIndex < this.aggList.Count() && this.SaveName != null && this.SaveName != "")
			{
				// Session name example: SaveName "presets" and index 2 give "presets_lindex_2".
				// Initialize lowercases it.
				this.aggList[itemIndex].Initialize(this.SaveName + "_lindex_" + itemIndex.ToString());
			}
		}
	}
}
